/*
 * Models for a calendar that has a month tab and a week tab. MonthCtrlModel lays a month out as
 * six Monday-first weeks and cuts each event into one band per week, giving each band the lowest
 * free lane. WeekCtrlModel lists the seven days of a date's week. CalendarTabCtrlModel holds the
 * selected date and updates both models whenever that date changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NNViewModel;

namespace NNCalendar.Controls
{
    /// <summary>One day cell of a month or week.</summary>
    public class CalendarDay
    {
        public CalendarDay(DateTime date, bool inMonth) { Date = date; InMonth = inMonth; }
        public DateTime Date { get; }
        public bool InMonth { get; }
        public int Day => Date.Day;
        /// <summary>
        /// The text follows the current culture, for example "Mon 3 Feb" in English.
        /// </summary>
        public string DayName => Date.ToString("ddd d MMM");

        /// <summary>The Monday that starts the week of a date.</summary>
        public static DateTime Monday(DateTime date) => date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
    }

    /// <summary>The part of an event that falls in one week row: its columns and its lane.</summary>
    public class MonthBand
    {
        public MonthEvent Event { get; set; }
        public int Column { get; set; }
        public int ColumnSpan { get; set; }
        public int Lane { get; set; }
    }

    public class MonthWeek
    {
        public List<CalendarDay> Days { get; } = new List<CalendarDay>();
        public List<MonthBand> Bands { get; } = new List<MonthBand>();

        /// <summary>The bands lane by lane, the first lane on top.</summary>
        public IEnumerable<MonthBand[]> Lanes => Bands.GroupBy(b => b.Lane).OrderBy(g => g.Key).Select(g => g.ToArray());
    }

    /// <summary>
    /// The month of a date as six week rows from Monday, with each event cut into a band per week
    /// it touches.
    /// </summary>
    public class MonthCtrlModel : ViewModel
    {
        public void UpdateView(DateTime date, List<MonthEvent> events)
        {
            // The grid starts on the Monday on or before the 1st and spans 42 days, so it can
            // reach into the months on both sides.
            var start = CalendarDay.Monday(new DateTime(date.Year, date.Month, 1));
            var weeks = new List<MonthWeek>();
            for (int w = 0; w < 6; w++)
            {
                var week = new MonthWeek();
                var weekStart = start.AddDays(7 * w);
                for (int d = 0; d < 7; d++)
                    week.Days.Add(new CalendarDay(weekStart.AddDays(d), weekStart.AddDays(d).Month == date.Month));
                // Events are placed in start order, and a null list is treated as empty.
                foreach (var item in (events ?? new List<MonthEvent>()).OrderBy(x => x.StartDate))
                {
                    // The event is clipped to this week; an event that ends before the week or
                    // starts after it gives from > to and is skipped.
                    var from = item.StartDate.Date < weekStart ? weekStart : item.StartDate.Date;
                    var to = item.EndDate.Date > weekStart.AddDays(6) ? weekStart.AddDays(6) : item.EndDate.Date;
                    if (from > to)
                        continue;
                    // An event from Wednesday to the next Tuesday gives column 2 and span 5 in its
                    // first week, then column 0 and span 2 in the next.
                    int column = (from - weekStart).Days, span = (to - from).Days + 1;
                    // This picks the lowest lane with no overlapping band; there are only Count
                    // bands, so one of the Count+1 lanes is always free. For example, Mon–Wed
                    // takes lane 0, Tue–Thu takes lane 1, and Fri takes lane 0.
                    int lane = Enumerable.Range(0, week.Bands.Count + 1).First(l => !week.Bands.Any(b => b.Lane == l && b.Column < column + span && column < b.Column + b.ColumnSpan));
                    week.Bands.Add(new MonthBand { Event = item, Column = column, ColumnSpan = span, Lane = lane });
                }
                weeks.Add(week);
            }
            Title = date.ToString("MMMM yyyy");
            Weeks = new ObservableCollection<MonthWeek>(weeks);
        }

        public string Title { get => Getstring(); set => SetValue(value); }

        public ObservableCollection<MonthWeek> Weeks
        {
            get => GetValue<ObservableCollection<MonthWeek>>();
            set => SetValue(value);
        }
    }

    /// <summary>The seven days, from Monday, of the week of a date.</summary>
    public class WeekCtrlModel : ViewModel
    {
        public void UpdateView(DateTime date)
        {
            var start = CalendarDay.Monday(date);
            Days = new ObservableCollection<CalendarDay>(Enumerable.Range(0, 7).Select(d => new CalendarDay(start.AddDays(d), true)));
        }

        public ObservableCollection<CalendarDay> Days
        {
            get => GetValue<ObservableCollection<CalendarDay>>();
            set => SetValue(value);
        }
    }

    /// <summary>A month tab and a week tab for the selected date.</summary>
    public class CalendarTabCtrlModel : ViewModel
    {
        public CalendarTabCtrlModel()
        {
            MonthContext = new MonthCtrlModel();
            WeekContext = new WeekCtrlModel();
            // The first date is stored without the setter, so nothing is laid out until UpdateView
            // or a date change.
            SetValue(DateTime.Today, nameof(SelectedDate), false);
            // AddMonths keeps the day where it can; 31 January goes to the last day of February.
            NextCommand = new Command(x => SelectedDate = SelectedDate.AddMonths(1));
            PreviousCommand = new Command(x => SelectedDate = SelectedDate.AddMonths(-1));
        }

        public MonthCtrlModel MonthContext { get; }

        public WeekCtrlModel WeekContext { get; }

        public Command NextCommand { get; }

        public Command PreviousCommand { get; }

        public DateTime SelectedDate
        {
            get => GetValue<DateTime>();
            set { SetValue(value); UpdateSelectedDate(value); }
        }

        public override void UpdateView()
        {
            UpdateSelectedDate(SelectedDate);
        }

        protected virtual void UpdateSelectedDate(DateTime date)
        {
            // An empty event list is passed, so this class draws no events itself.
            MonthContext.UpdateView(date, new List<MonthEvent>());
            WeekContext.UpdateView(date);
        }
    }
}
