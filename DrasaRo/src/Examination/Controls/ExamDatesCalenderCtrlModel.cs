/*
 * Fills a week-view exam calendar: once the control loads, UpdateView fetches the assessments of
 * seven consecutive days for AcademicYearRef from StartDate, adds one grid column per day, and
 * builds rows in which exams are grouped by start time. The per-day results stay in _assesmentDic,
 * so AddRowCommand can rebuild the rows without querying again. Each cell hosts a SelectedExamCtrl
 * bound two-way to a DayN property of an ExamDateItem row.
 */
using DatabaseInterface;
using SelnoNor.Exams;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DrasaRo.Examination.Controls
{
    public class ExamDatesCalenderCtrlModel : ControlViewModel
    {
        private Dictionary<DateTime, AssesmentContent[]> _assesmentDic;

        private static AssesmentContents _assesmentContents => DatabaseFactory.Model<AssesmentContents>();

        public ExamDatesCalenderCtrlModel()
        {
            this.AddRowCommand = new Command(this.AddRowCommandExecute);
        }

        public Command AddRowCommand { get; set; }

        /// <summary>
        /// Rebuilds the rows from the cached dictionary and relies on UpdateView having run first,
        /// since _assesmentDic is unset before then.
        /// </summary>
        private void AddRowCommandExecute(object param)
        {
            this.ExamSetupRows = new ObservableCollection<ExamDateItem>(this.CreateExamDate(this._assesmentDic));
            this.NotifyPropertyChanged("ExamSetupRows");
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
        }

        //--------------------------------------
        protected override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);
            this.UpdateView();
        }

        //------------------------------------------
        public string AcademicYearRef
        {
            get => Getstring(nameof(AcademicYearRef));
            set => SetValue(nameof(AcademicYearRef), value);
        }

        //------------------------------------------
        public ObservableCollection<ExamDateItem> ExamSetupRows
        {
            get => GetValue<ObservableCollection<ExamDateItem>>(nameof(ExamSetupRows));
            set => SetValue(nameof(ExamSetupRows), value);
        }

        //------------------------------------------
        public string ExamSetupHeader
        {
            get => Getstring(nameof(ExamSetupHeader));
            set => SetValue(nameof(ExamSetupHeader), value);
        }

        //------------------------------------------
        public DateTime StartDate { get; set; }

        //-------------------------------------
        public override void UpdateView()
        {
            this.ExamSetupRows = new ObservableCollection<ExamDateItem>();
            this._assesmentDic = new Dictionary<DateTime, AssesmentContent[]>();

            // UpdateView and CreateExamDate reach the grid through Root, so Ctrl must be an
            // ExamDatesCalenderCtrl. Columns are cleared before the loop adds seven new ones, so
            // repeated calls never stack columns; CreateExamDate later reads these columns, so
            // they must exist before rows are built.
            Root._dataGrid.RowHeaderWidth = 50;
            Root._dataGrid.Columns.Clear();
            // StartDate is a plain property without change notification, so a new value takes
            // effect only when UpdateView runs again; its time of day is dropped here.
            DateTime date = this.StartDate.Date;
            // Keys are the seven consecutive dates starting at StartDate, at midnight, as the
            // exams are matched to them by date. The column binding paths are Day1 to Day7 in the
            // same order.
            for (int day = 0; day < 7; day++)
            {
                this._assesmentDic[date] = _assesmentContents.GetItems(this.AcademicYearRef, date);
                this.AddDataGridColumn(date, $"Day{day + 1}", true);
                date = date.AddDays(1);
            }
            // The loop leaves date one day past the last column, hence AddDays(-1): the header
            // spans StartDate through StartDate plus six days.
            this.ExamSetupHeader = "From " + this.StartDate.ToString("dd MMM yyyy") + " To " + date.AddDays(-1).ToString("dd MMM yyyy");
            this.ExamSetupRows = new ObservableCollection<ExamDateItem>(this.CreateExamDate(this._assesmentDic));
        }

        private ExamDateItem[] CreateExamDate(Dictionary<DateTime, AssesmentContent[]> assesments)
        {
            var buf = new Dictionary<(TimeSpan, int), ExamDateItem>();
            foreach (DateTime date in assesments.Keys)
            {
                // Exams that start at the same time of day share one row, whatever their date; the
                // second exam at that time on one day goes to the second row of that time.
                foreach (var time in assesments[date].GroupBy(x => x.AssesmentDate.TimeOfDay))
                {
                    var n = 0;
                    foreach (AssesmentContent obj in time)
                    {
                        // Example: day one has two exams at 09:00 and one at 14:00, and day two
                        // has one at 09:00; the keys (09:00,0), (09:00,1) and (14:00,0) result,
                        // and day two's exam joins row (09:00,0).
                        var key = (time.Key, n++);
                        if (!buf.TryGetValue(key, out var item))
                        {
                            // A new row gets all seven dates and shows its time, e.g. 09:00:00, as
                            // its header.
                            buf[key] = item = new ExamDateItem(assesments.Keys.ToArray()) { RowHeaderText = time.Key.ToString() };
                        }
                        item.SetDay(Root._dataGrid.Columns.ToArray(), obj);
                    }
                }
            }

            var rows = new List<ExamDateItem>();
            // Tuple ordering sorts rows by time of day, then by index within that time.
            foreach (var key in buf.Keys.OrderBy(x => x))
            {
                rows.Add(buf[key]);
            }
            // Pads the grid with empty rows up to 20; with 20 or more filled rows nothing is
            // added.
            for (int ii = rows.Count; ii < 20; ii++)
            {
                rows.Add(new ExamDateItem(assesments.Keys.ToArray()));
            }
            return rows.ToArray();
        }

        //------------------------------------------
        private ExamDatesCalenderCtrl Root => this.Ctrl as ExamDatesCalenderCtrl;

        //------------------------------------------
        private void AddDataGridColumn(DateTime dateTime, string bindingPath, bool readOnly)
        {
            // Header text is the weekday name, a line break, then the date as day, short month and
            // year.
            string title = string.Format("{0}\n{1}", dateTime.DayOfWeek, dateTime.ToString("dd MMM yyyy"));

            var cellTemplate = new DataTemplate();
            var factory = new FrameworkElementFactory(typeof(SelectedExamCtrl));
            var dataBinding = new Binding();

            // The path DayN resolves on each row's ExamDateItem, so a cell's SelectedExamCtrl gets
            // that row's entry for that day as DataContext, and two-way mode writes changes back.
            dataBinding.Path = new PropertyPath(bindingPath);
            dataBinding.Mode = BindingMode.TwoWay;

            factory.SetBinding(FrameworkElement.DataContextProperty, dataBinding);
            // Each cell control and the header TextBox carry the column's date in Tag.
            factory.SetValue(FrameworkElement.TagProperty, dateTime);

            cellTemplate.VisualTree = factory;

            var header = new TextBox
            {
                Tag = dateTime,
                FontSize = 18,
                Text = title,
                Foreground = Brushes.DarkBlue,
                FontWeight = FontWeights.SemiBold,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                Height = 50,
                BorderThickness = new Thickness(0)
            };

            var column = new DataGridTemplateColumn
            {
                Header = header,
                CellTemplate = cellTemplate,
                IsReadOnly = readOnly
            };
            Root._dataGrid.Columns.Add(column);
        }
    }
}
