/*
 * Turns person-class rows into attendance items. A row whose StudentRef text is empty becomes a
 * teacher item keyed by TeacherRef; any other row becomes a student item keyed by StudentRef.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NNServerClientViews.ClassList.Control
{
    public class AttendanceList : List<AttendanceItem>
    {
        public AttendanceList(DataRow[] rows, System.DateTime selectedDate)
        {
            foreach (DataRow item in rows)
                Add(item, selectedDate);
        }

        public void Add(DataRow row, System.DateTime selectedDate)
        {
            // A DBNull StudentRef also converts to an empty string, so it counts as a teacher row.
            if (string.IsNullOrEmpty(row["StudentRef"].ToString()))
                base.Add(new TeacherAttendanceItem(selectedDate, row["Name"].ToString(), row["ClassRef"].ToString(), row["TeacherRef"].ToString()));
            else
                base.Add(new StudentAttendanceItem(selectedDate, row["Name"].ToString(), row["ClassRef"].ToString(), row["StudentRef"].ToString()));

            // Count is read after the add, so the first item gets 1 and the third gets 3.
            this.Last().Index = this.Count;
        }
    }
}
