/*
 * A text block for one day's attendance cell. It carries its date, its row and the attendance
 * record found for that person, class and day, and ToString turns that record into a short label.
 * It also supplies the Monday offset used to lay out a week.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NNServerClientViews.ClassList.Control
{
    public class AttendanceTextBlock : TextBlock
    {
        public AttendanceTextBlock() : base()
        {
            FontSize = 12;
            TextWrapping = TextWrapping.WrapWithOverflow;
        }

        public AttendanceTextBlock(string text, DateTime date) : this()
        {
            // The label and the long date are joined by a carriage return.
            Text = text + " \r " + date.ToLongDateString();
            Date = date;
        }

        public AttendanceTextBlock(AttendanceItem attendance, DateTime date) : this()
        {
            Attendance = attendance;
            Date = date;
            Attended = AttendedItem.Of(attendance.PersonRef, attendance.ClassRef, date);
        }

        /// <summary>
        /// Gives the days to add to reach the Monday of the date's week, with Sunday counted as day
        /// 7: Monday gives 0, Saturday -5, Sunday -6.
        /// </summary>
        public static int GetStartOfWeek(DateTime date)
        {
            int dayOfWeek = date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
            return 1 - dayOfWeek;
        }

        public AttendedItem Attended { get; set; }
        public AttendanceItem Attendance { get; }
        public DateTime Date { get; }

        public override string ToString()
        {
            // No record, or a type outside the four below (such as Punctual or Sick), gives
            // "None"; Holiday is shown as "Leave".
            switch (Attended?.TypeOfAbsent)
            {
                case (AttendedType.Absent): return "Absent";
                case (AttendedType.Late): return "Late";
                case (AttendedType.Holiday): return "Leave";
                case (AttendedType.EarlyPickUp): return "Pick up";
                default: return "None";
            }
        }
    }
}
