using System;
using System.Globalization;

namespace SyreRex.IslamicCalender
{
    /// <summary>
    /// Hijri dates of the Gregorian calendar (Umm al-Qura), and the default dates of an academic
    /// year.
    /// </summary>
    public static class Calender
    {
        static readonly UmAlQuraCalendar _hijri = new UmAlQuraCalendar();

        /// <summary>The Hijri day of the month.</summary>
        public static int Day(DateTime date) => _hijri.GetDayOfMonth(date);

        public static string MonthName(DateTime date) => ((IslamicMonths)_hijri.GetMonth(date)).ToString().Replace('_', ' ');

        /// <summary>The first Gregorian date, on or after the day of reference, of a Hijri day and month.</summary>
        public static DateTime GetDate(DateTime reference, IslamicMonths month, int day)
        {
            var date = _hijri.ToDateTime(_hijri.GetYear(reference), (int)month, day, 0, 0, 0, 0);
            return date < reference.Date ? _hijri.AddYears(date, 1) : date;
        }

        /// <summary>The first 1 Ramadan on or after a date.</summary>
        public static DateTime RamadanDate(DateTime from) => GetDate(from, IslamicMonths.Ramadan, 1);

        /// <summary>An academic year, such as "2024 - 2025", starts on 1 September of its first year.</summary>
        public static DateTime AcademicYearStartDate(string academicYear) => new DateTime(int.Parse(academicYear.Split('-')[0]), 9, 1);

        /// <summary>It ends on 31 July of the next year.</summary>
        public static DateTime AcademicYearEndDate(string academicYear) => AcademicYearStartDate(academicYear).AddMonths(11).AddDays(-1);
    }
}
