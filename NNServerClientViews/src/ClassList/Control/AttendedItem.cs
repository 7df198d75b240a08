/*
 * One attendance record read from an AttendedDetails row: the person, the class, the day, the kind
 * of absence and three message flags. Of searches the loaded NNDatabase table for a matching
 * person, class and calendar day and wraps the first match.
 */
using System;
using System.Data;
using System.Linq;

namespace NNServerClientViews.ClassList.Control
{
    public class AttendedItem
    {
        /// <summary>
        /// -1 marks an item that was not filled from a row.
        /// </summary>
        public int ID { get; set; } = -1;

        public AttendedItem() { }

        public AttendedItem(DataRow row) : this()
        {
            // A null row leaves every field at its default, with ID -1.
            if (row == null)
                return;

            // These direct casts need exact column types; for example, a DBNull in ID, AbsentDate,
            // TypeOfAbsent or a flag column throws InvalidCastException.
            ID = (int)row["ID"];
            AcademicYear = row["AcademicYear"].ToString();
            PersonRef = row["PersonRef"].ToString();
            ClassRef = row["ClassRef"].ToString();
            AttendanceRef = row["AttendanceRef"].ToString();
            Name = row["Name"].ToString();
            AbsentDate = (DateTime)row["AbsentDate"];
            TypeOfAbsent = (AttendedType)row["TypeOfAbsent"];
            ReasonForAbsent = row["ReasonForAbsent"].ToString();
            MessageSent = (bool)row["MessageSent"];
            MessageDelivered = (bool)row["MessageDelivered"];
            ReplyReceived = (bool)row["ReplyReceived"];
        }

        /// <summary>
        /// The record of a person in a class on a day, from the AttendedDetails rows NNDatabase
        /// brings; null when there is none.
        /// </summary>
        public static AttendedItem Of(string personRef, string classRef, DateTime date)
        {
            // The search compares calendar days only, so a record at 09:30 matches any time on
            // that day. When the table is missing, ?. gives null and no record is returned. Only
            // the first match is used.
            var row = NNDatabase.DB["AttendedDetails"]?.Select().FirstOrDefault(x => x["PersonRef"].ToString() == personRef &&
                x["ClassRef"].ToString() == classRef && ((DateTime)x["AbsentDate"]).Date == date.Date);
            return row == null ? null : new AttendedItem(row);
        }

        public string AcademicYear { get; set; }
        public string PersonRef { get; set; }
        public string ClassRef { get; set; }
        public string AttendanceRef { get; set; }
        public string Name { get; set; }
        public DateTime AbsentDate { get; set; }
        public AttendedType TypeOfAbsent { get; set; }
        public string ReasonForAbsent { get; set; }
        public bool MessageSent { get; set; }
        public bool MessageDelivered { get; set; }
        public bool ReplyReceived { get; set; }
    }
}
