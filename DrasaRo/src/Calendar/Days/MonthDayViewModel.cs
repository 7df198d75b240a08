/*
 * Holds the display state of one day cell in the month grid: its date, a weekend background,
 * Islamic day and month text, a border that marks today, and the text blocks drawn inside it. The
 * public constructor fills all of this. It builds the blocks from the academic date ranges that
 * cover the date, plus the calendar events returned for it. UpdateCanvasItems rebuilds the blocks
 * and can be called again after events change. SelectionChanged is the callback through which the
 * owning grid learns which day is selected.
 */
using DatabaseInterface;
using SelnoNor.Calendar;
using SyreRex.IslamicCalender;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DrasaRo.Calendar.Days
{
    public class MonthDayViewModel : ViewModel
    {
        /// <summary>
        /// Academic date ranges supplied by the grid; while null, UpdateCanvasItems returns without
        /// touching CanvasItems.
        /// </summary>
        private IEnumerable<AcademicDates> _currentYears = null;

        public IDatabaseContext ActiveDB { get; set; } = null;

        public double DataRowHeight
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public DateTime CurrentDate { get; }
        public Action<MonthDayViewModel> SelectionChanged { get; set; }

        public string BackgroundColor
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public double CellWidth
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public int UkDay
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        public string UkDayOfWeek
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public int IslamicDay
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        public string IslamicMonth
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Message
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<Object> CanvasItems
        {
            get { return GetValue<ObservableCollection<Object>>(); }
            set { SetValue(value); }
        }

        public int BorderSize
        {
            get { return GetValue<int>(); }
            set
            {
                // Only a real change does anything; a positive new size reports this day through
                // SelectionChanged before the value is stored.
                if (BorderSize != value)
                {
                    if (value > 0)
                    {
                        SelectionChanged?.Invoke(this);
                    }
                    SetValue(value);
                }
            }
        }

        /// <summary>
        /// The 200 default is replaced by the row height that the public constructor receives.
        /// </summary>
        private MonthDayViewModel()
        {
            DataRowHeight = 200;
        }

        private MonthDayViewModel(DateTime date, Action<MonthDayViewModel> selectionChanged) : this()
        {
            SelectionChanged = selectionChanged;
            CurrentDate = date;
            // Today's cell gets size 2, and because SelectionChanged is assigned first, building
            // today's cell reports it as selected straight away.
            BorderSize = (DateTime.Now.Day == date.Day && DateTime.Now.Month == date.Month && DateTime.Now.Year == date.Year ? 2 : 0);
            BackgroundColor = BackgroundColour(date);
            // Holds the day-of-month number as text, e.g. "14" for the 14th.
            UkDayOfWeek = date.Day.ToString();
            IslamicDay = Calender.Day(date);
            // The day number is followed by the month name, both taken from Calender for the same
            // date.
            IslamicMonth = string.Format("{0} {1}", Calender.Day(date), Calender.MonthName(date));
        }

        public MonthDayViewModel(double rowHeight, DateTime date, IEnumerable<AcademicDates> currentYears, Action<MonthDayViewModel> selectionChanged) : this(date, selectionChanged)
        {
            DataRowHeight = rowHeight;
            _currentYears = currentYears;
            UpdateCanvasItems();
        }

        public void UpdateCanvasItems()
        {
            if (_currentYears == null)
            {
                return;
            }

            // Keeps ranges with StartDate <= CurrentDate <= EndDate, both ends inclusive: a range
            // ending on CurrentDate still matches, while one ending the day before does not.
            var academicYears = _currentYears.Where(x => x.StartDate.CompareTo(CurrentDate) <= 0 && !(x.EndDate.CompareTo(CurrentDate) < 0)).ToArray();
            var tbs = new List<TextBlock>();
            foreach (var data in academicYears)
            {
                // Ranges that share a description produce one block only, from the first such
                // range.
                if (tbs.FirstOrDefault(x => x.Text == data.Description) == null)
                {
                    // Colours come from ColourText. When it is null the block falls back to a white
                    // background and black text.
                    tbs.Add(new TextBlock() { Text = data.Description, Background = data.ColourText?.Background ?? Brushes.White, Foreground = data.ColourText?.Foreground ?? Brushes.Black, FontSize = 13, Height = 17 });
                }
            }

            // Event blocks follow the range blocks, and each carries its event record in Tag.
            var events = DatabaseFactory.Model<EventCalendars>().GetItems(CurrentDate);
            foreach (var ev in events)
            {
                tbs.Add(new TextBlock() { Tag = ev, Text = ev.Description, Background = ev.ColourText?.Background ?? Brushes.White, Foreground = ev.ColourText?.Foreground ?? Brushes.Black, FontSize = 13, Height = 17 });
            }
            // The whole collection is replaced on each call rather than edited in place.
            CanvasItems = new ObservableCollection<object>(tbs);
        }

        /// <summary>
        /// On a double click of a text block, opens the booking dialog with the EventCalendar held
        /// in the block's Tag.
        /// </summary>
        private void OnMonthDayViewModelPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var actTextBlk = sender as TextBlock;
            if (e.ClickCount > 1 && actTextBlk != null)
            {
                var newEvent = new BookAppointmentDlg(actTextBlk.Tag as EventCalendar);
                newEvent.ShowDialog();
            }
        }

        /// <summary>
        /// Saturday and Sunday get WhiteSmoke and other days White, returned as colour strings.
        /// </summary>
        private string BackgroundColour(DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday ? Colors.WhiteSmoke.ToString() : Colors.White.ToString();
        }
    }
}
