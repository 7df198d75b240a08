/*
 * One row of the weekly attendance grid: a named person in a class, with seven AttendanceTextBlock
 * cells for Monday through Sunday of the week containing the given date. Each cell looks up its
 * own attendance record as it is built.
 */
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using NNServerClientViews.Profiles;

namespace NNServerClientViews.ClassList.Control
{
    public class AttendanceItem
    {
        /// <summary>
        /// AttendanceList sets this to the item's 1-based position in the list.
        /// </summary>
        public int Index { get; set; }
        public string ClassRef { get; }
        public string PersonRef { get; }
        /// <summary>
        /// These initial cells are replaced in the constructor by cells tied to this row and to
        /// dated days.
        /// </summary>
        public AttendanceTextBlock Monday { get; set; } = new AttendanceTextBlock();
        public AttendanceTextBlock Tuesday { get; set; } = new AttendanceTextBlock();
        public AttendanceTextBlock Wednesday { get; set; } = new AttendanceTextBlock();
        public AttendanceTextBlock Thursday { get; set; } = new AttendanceTextBlock();
        public AttendanceTextBlock Friday { get; set; } = new AttendanceTextBlock();
        public AttendanceTextBlock Saturday { get; set; } = new AttendanceTextBlock();
        public AttendanceTextBlock Sunday { get; set; } = new AttendanceTextBlock();
        public string Name { get; }

        public AttendanceItem(DateTime selectedDate, string name, string classRef, string personRef)
        {
            // ClassRef and PersonRef must be set before the cells below are created, because each
            // cell reads them to find its record.
            ClassRef = classRef;
            PersonRef = personRef;
            Name = name;

            DateTime date = selectedDate;
            // This is the offset back to Monday; a Wednesday gives -2, so Monday is the date minus
            // 2 and Sunday the date plus 4. The time of day is kept.
            int dayOfWeek = AttendanceTextBlock.GetStartOfWeek(selectedDate);

            // The postfix ++ uses the current offset and then advances it by one day for the next
            // cell.
            Monday = new AttendanceTextBlock(this, date.AddDays(dayOfWeek++));
            Tuesday = new AttendanceTextBlock(this, date.AddDays(dayOfWeek++));
            Wednesday = new AttendanceTextBlock(this, date.AddDays(dayOfWeek++));
            Thursday = new AttendanceTextBlock(this, date.AddDays(dayOfWeek++));
            Friday = new AttendanceTextBlock(this, date.AddDays(dayOfWeek++));
            Saturday = new AttendanceTextBlock(this, date.AddDays(dayOfWeek++));
            Sunday = new AttendanceTextBlock(this, date.AddDays(dayOfWeek++));
        }
    }
}
