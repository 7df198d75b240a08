using System;
using System.Globalization;

namespace SyreRex.IslamicCalender
{
    /// <summary>
    /// Hijri dates of the Gregorian calendar (Umm al-Qura), and the default dates of the academic
    /// year that runs now.
    /// </summary>
    public static class Calender
    {
        static readonly UmAlQuraCalendar _hijri = new UmAlQuraCalendar();

        /// <summary>The Hijri day of the month.</summary>
        public static int Day(DateTime date) => _hijri.GetDayOfMonth(date);

        public static string MonthName(DateTime date) => ((IslamicMonths)_hijri.GetMonth(date)).ToString().Replace('_', ' ');

        /// <summary>The Gregorian date of a Hijri day and month in the Hijri year of reference.</summary>
        public static DateTime GetDate(DateTime reference, IslamicMonths month, int day) =>
            _hijri.ToDateTime(_hijri.GetYear(reference), (int)month, day, 0, 0, 0, 0);

        /// <summary>1 Ramadan of this Hijri year.</summary>
        public static DateTime RamadanDate => GetDate(DateTime.Now, IslamicMonths.Ramadan, 1);

        /// <summary>The academic year starts on 1 September of the year it is named after.</summary>
        public static DateTime AcademicYearStartDate => new DateTime(DateTime.Now.Year, 9, 1);

        /// <summary>It ends on 31 July of the next year.</summary>
        public static DateTime AcademicYearEndDate => new DateTime(DateTime.Now.Year + 1, 7, 31);
    }
}
