/*
 * Drives the month view. It fills six week rows of day cells, starting from the Sunday before the
 * first of the displayed month, and builds a day timeline when a cell reports itself selected.
 * UpdateView() must run first to set the database context and the academic-year store; until then
 * the private UpdateView only clears the rows. Academic-year data loads in Task.Run, and the rows
 * are built inside DispatchService.Invoke. Setting DisplayDate or SelectedDate redraws the grid
 * for that date.
 */
using DatabaseInterface;
using SelnoNor.Calendar;
using DrasaRo.Calendar.Days;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DrasaRo.Calendar
{
    public class MonthCtrlViewModel : ViewModel
    {
        /// <summary>
        /// Set only by UpdateView(); the cells and the day timeline receive this context.
        /// </summary>
        private IDatabaseContext _activeDB = null;
        private IEnumerable<AcademicDates> _currentYear = null;
        private AcademicYears _academicYearContextDB = null;

        public string AcademicYear
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public double DataRowHeight
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public DateTime DisplayDate
        {
            get { return GetValue<DateTime>(); }
            set
            {
                SetValue(value);
                UpdateView(value);
            }
        }

        public DateTime SelectedDate
        {
            get { return GetValue<DateTime>(); }
            set
            {
                SetValue(value);
                UpdateView(value);
            }
        }

        public ObservableCollection<MonthWeeks> SelectedRows
        {
            get { return GetValue<ObservableCollection<MonthWeeks>>(); } set { SetValue(value); }
        }

        public WeekDayCtrlViewModel WeekDayViewModel
        {
            get { return GetValue<WeekDayCtrlViewModel>(); }
            set { SetValue(value); }
        }

        public MonthCtrlViewModel()
        {
            DataRowHeight = 0;
            SelectedRows = new ObservableCollection<MonthWeeks>();
            // The academic-year store is still null here, so this only clears the rows.
            DisplayDate = DateTime.Now;
        }

        public override void UpdateView()
        {
            AcademicYear = "Academic Year " + DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
            _activeDB = DatabaseFactory.ActiveContext;
            _academicYearContextDB = new AcademicYears(_activeDB);

            UpdateView(DisplayDate);
        }

        private async void UpdateView(DateTime date)
        {
            SelectedRows.Clear();
            if(_academicYearContextDB == null)
            {
                return;
            }

            await Task.Run(() =>
            {
                // AcademicYear briefly holds the bare year so it can be passed to GetItems; it is
                // then overwritten with the labelled text.
                AcademicYear = _academicYearContextDB.GetCurrentAcademicYear();
                _currentYear = _academicYearContextDB.GetItems(AcademicYear);
                AcademicYear = "Academic Year " + DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();

                DateTime startDate = new DateTime(date.Year, date.Month, 1);
                // Steps back to the Sunday before the 1st. When the 1st is a Sunday it goes back a
                // full week, so a 1st on Wednesday gives -3 and a 1st on Sunday gives -7.
                int dif = 0 - (int)startDate.DayOfWeek;
                if (dif == 0)
                {
                    dif = -7;
                }

                DispatchService.Invoke(() =>
                {
                    // An update started earlier may have added its rows since the grid was
                    // cleared, so the grid is cleared again: it holds this update's rows only.
                    SelectedRows.Clear();
                    // Six rows give 42 days, which covers a month because at most 7 lead-in days
                    // plus 31 month days fit; each call returns the next row's Sunday.
                    var temp = AddDataGridRow(startDate.AddDays(dif));
                    temp = AddDataGridRow(temp);
                    temp = AddDataGridRow(temp);
                    temp = AddDataGridRow(temp);
                    temp = AddDataGridRow(temp);
                    temp = AddDataGridRow(temp);
                });
            });
        }

        /// <summary>
        /// A day cell calls this when it is selected. It receives the context, which the timeline
        /// constructor needs before it loads anything, and a new timeline is built for that day.
        /// </summary>
        private void MonthDayChanged(MonthDayViewModel value)
        {
            value.ActiveDB = _activeDB;
            WeekDayViewModel = new WeekDayCtrlViewModel(value);
            NotifyPropertyChanged(nameof(WeekDayViewModel));
        }

        private DateTime AddDataGridRow(DateTime date)
        {
            // Each cell creates WPF TextBlocks and queries its date's events as it is built; the
            // columns run Sunday through Saturday from the given date.
            SelectedRows.Add(new MonthWeeks()
            {
                Sunday = new MonthDayViewModel(DataRowHeight, date, _currentYear, MonthDayChanged) { ActiveDB = _activeDB },
                Monday = new MonthDayViewModel(DataRowHeight, date.AddDays(1), _currentYear, MonthDayChanged) { ActiveDB = _activeDB },
                Tuesday = new MonthDayViewModel(DataRowHeight, date.AddDays(2), _currentYear, MonthDayChanged) { ActiveDB = _activeDB },
                Wednesday = new MonthDayViewModel(DataRowHeight, date.AddDays(3), _currentYear, MonthDayChanged) { ActiveDB = _activeDB },
                Thursday = new MonthDayViewModel(DataRowHeight, date.AddDays(4), _currentYear, MonthDayChanged) { ActiveDB = _activeDB },
                Friday = new MonthDayViewModel(DataRowHeight, date.AddDays(5), _currentYear, MonthDayChanged) { ActiveDB = _activeDB },
                Saturday = new MonthDayViewModel(DataRowHeight, date.AddDays(6), _currentYear, MonthDayChanged) { ActiveDB = _activeDB }
            });
            return date.AddDays(7);
        }
    }
}
