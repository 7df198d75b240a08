/*
 * One row of the month grid, with a day cell object per weekday column, filled Sunday to Saturday
 * by MonthCtrlViewModel.
 */
namespace DrasaRo.Calendar.Days
{
    public class MonthWeeks
    {
        public object Monday { get; set; }
        public object Tuesday { get; set; }
        public object Wednesday { get; set; }
        public object Thursday { get; set; }
        public object Friday { get; set; }
        public object Saturday { get; set; }
        public object Sunday { get; set; }
    }
}
