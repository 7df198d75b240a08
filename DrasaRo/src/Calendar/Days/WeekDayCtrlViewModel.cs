/*
 * Builds a single-day timeline: a canvas of 24 hour rows, 30 units each, with a block for each
 * calendar event on the chosen date and, for today, a red line at the current time. A
 * MonthDayViewModel supplies the date and background. The constructor prepares the event query,
 * and UpdateView(MonthDayViewModel) stores the day before redrawing. Each redraw creates a fresh
 * canvas and publishes it as the only item of CanvasItems. Clicking an event opens the booking
 * dialog, and the timeline redraws when the dialog returns true.
 */
using DatabaseInterface;
using SelnoNor.Calendar;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DrasaRo.Calendar.Days
{
    public class WeekDayCtrlViewModel : ViewModel
    {
        private Canvas _canvas = null;
        private MonthDayViewModel _model = null;
        private IEnumerable<EventCalendar> _dates;

        public double ActualWidth
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public string BackgroundColour
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<Object> CanvasItems
        {
            get { return GetValue<ObservableCollection<Object>>(); }
            set { SetValue(value); }
        }

        public string DayLabel
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public WeekDayCtrlViewModel()
        {
            // Only the label is set here; UpdateView needs a MonthDayViewModel before it can draw.
            DayLabel = "Monday";
        }

        public WeekDayCtrlViewModel(MonthDayViewModel value)
        {
            // Without a database context the model stays empty: no width, no events and no canvas.
            if (value.ActiveDB == null)
            {
                return;
            }
            ActualWidth = 300;
            // The filter reads _model, which is still null at this point. It works because Where
            // is deferred and first enumerated in ShowEvents, after UpdateView has set _model.
            _dates = DatabaseFactory.Model<EventCalendars>().GetItems().Where((x) => { return x.StartDate.Day == _model.CurrentDate.Day && x.StartDate.Month == _model.CurrentDate.Month && x.StartDate.Year == _model.CurrentDate.Year; });

            UpdateView(value);
        }

        public void UpdateView(MonthDayViewModel value)
        {
            _model = value;
            DayLabel = _model.CurrentDate.DayOfWeek.ToString();
            BackgroundColour = _model.BackgroundColor;
            UpdateView();
        }

        public override void UpdateView()
        {
            _canvas = new Canvas();

            // Row i is labelled i+1 in two digits, so row 0 reads "01" and row 23 reads "24".
            for (int i = 0; i < 24; i++)
            {
                SetPageLayout(i, 200, string.Format("{0:00}", i + 1));
            }

            // Later canvas children draw over earlier ones, so events cover the hour rows and the
            // time line covers both.
            ShowEvents();

            if (_model.CurrentDate.Day == DateTime.Now.Day && _model.CurrentDate.Month == DateTime.Now.Month && _model.CurrentDate.Year == DateTime.Now.Year)
            {
                // A red bar 2 units high, starting 15 units from the left at the current hour and
                // minute.
                SetTimeLine(DateTime.Now.TimeOfDay.Hours, DateTime.Now.TimeOfDay.Minutes, 15, 2, Brushes.Red, Brushes.Black);
            }

            CanvasItems = new ObservableCollection<object>(new object[] { _canvas });
        }

        private void SetPageLayout(int loc, double width, string text)
        {
            var border = new Border();
            border.BorderThickness = new Thickness(0.2, 0.2, 0, 0.2);
            border.BorderBrush = new BrushConverter().ConvertFrom("#000") as SolidColorBrush;
            border.Width = ActualWidth;
            border.Height = 30;
            Canvas.SetLeft(border, 0);
            // Row loc starts at loc*30. After the last row (23) the canvas is 750 high, one row
            // more than the 720 units of rows.
            Canvas.SetTop(border, loc * 30);
            _canvas.Children.Add(border);

            // The label sits 10 units in and 10 units down inside its row; the border has no
            // background, so Transparent is passed.
            SetText(10, loc * 30 + 10, text, "", border.Background ?? Brushes.Transparent, Brushes.Black);
            _canvas.Height = loc * 30 + 60;
        }

        private TextBlock SetText(int left, int top, string text, string toolTip, Brush background, Brush foreground)
        {
            // The background must be a SolidColorBrush, whose colour is reused at alpha 52 of 255.
            // The width leaves 60 units beyond the left offset: a width of 300 at left 10 gives
            // 230.
            var color = (background as SolidColorBrush).Color;
            TextBlock txt = new TextBlock()
            {
                Text = text,
                Background = new SolidColorBrush(Color.FromArgb(52, color.R, color.G, color.B)),
                Foreground = foreground,
                Width = ActualWidth - left - 60,
                Height = 20
            };
            if (!string.IsNullOrEmpty(toolTip))
            {
                txt.ToolTip = toolTip;
            }
            Canvas.SetLeft(txt, left);
            Canvas.SetTop(txt, top);
            _canvas.Children.Add(txt);
            return txt;
        }

        private Border SetTimeLine(int hr, int min, int left, int height, Brush background, Brush foreground)
        {
            var color = (background as SolidColorBrush).Color;
            var border = new Border();
            // This is a tint at alpha 84. Borders taller than 5 units also get a half-unit outline
            // in the foreground brush, so the 2-high time line has none.
            border.Background = new SolidColorBrush(Color.FromArgb(84, color.R, color.G, color.B));
            if (height > 5)
            {
                border.BorderThickness = new Thickness(0.5);
                border.BorderBrush = foreground;
            }
            border.Width = ActualWidth - 60 - left;
            border.Height = height;
            Canvas.SetLeft(border, left);
            // The minute adds min*30/60 with integer division: 09:45 gives 270 + 1350/60 = 270 +
            // 22 = 292.
            Canvas.SetTop(border, hr * 30 + min * 30 / 60);
            _canvas.Children.Add(border);
            return border;
        }

        private void ShowEvents()
        {
            // map is the left offset of the next event block and prv is the top of the previous
            // one.
            int map = 30;
            int prv = 0;
            foreach (var date in _dates)
            {
                int sHr = 0;
                int sMin = 0;
                // A time without ':' counts as the start or end of the day, so an event lacking
                // both spans 0 to 720.
                int eHr = 24;
                int eMin = 0;
                if (date.StartTime.Contains(":"))
                {
                    // Parsed with Convert.ToDateTime under the current culture; a string that
                    // contains ':' but does not parse throws.
                    DateTime dt = Convert.ToDateTime(date.StartTime);
                    sHr = dt.Hour; sMin = dt.Minute;
                }
                if (date.EndTime.Contains(":"))
                {
                    DateTime ed = Convert.ToDateTime(date.EndTime);
                    eHr = ed.Hour; eMin = ed.Minute;
                }

                int top = sHr * 30 + sMin * 30 / 60;
                // Example: 09:00 to 10:30 gives top 270 and height 45.
                int height = eHr * 30 + eMin * 30 / 60 - top;
                // An event starting more than 40 units (80 minutes) below the previous one returns
                // to offset 30. Closer events keep the offset, which grows 10 per event, so
                // overlapping blocks cascade to the right.
                if (top - prv > 40)
                {
                    map = 30;
                }

                // As in the month view, an event without a colour is white with black text.
                var colour = date.ColourText;
                var background = colour?.Background ?? Brushes.White;
                var foreground = colour?.Foreground ?? Brushes.Black;
                var timeLineBorder = SetTimeLine(sHr, sMin, map, height, background, foreground);
                // The border and each text block carry the event in Tag and share OnMouseUp, so a
                // click on any part opens the same event.
                timeLineBorder.Tag = date;
                timeLineBorder.MouseUp += OnMouseUp;

                var textBlk = SetText(map + 5, top + 5, date.TypeString, date.Description, background, foreground);
                textBlk.Tag = date;
                textBlk.MouseUp += OnMouseUp;

                // Blocks taller than 50 units (over 100 minutes) also show the description below
                // the type label.
                if (height > 50)
                {
                    var txt = SetText(map + 5, top + 25, date.Description, "", Brushes.Transparent, foreground);
                    txt.Tag = date;
                    txt.MouseUp += OnMouseUp;
                }
                prv = top;
                map += 10;
            }
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount < 1)
            {
                return;
            }
            var element = sender as FrameworkElement;
            var date = element.Tag as EventCalendar;
            var newEvent = new BookAppointmentDlg(date);
            // The timeline redraws only when the dialog returns true, and the redraw enumerates
            // the same _dates query again.
            if (newEvent.ShowDialog() == true)
            {
                UpdateView();
            }
        }
    }
}
