using System;
using System.Security.Policy;

namespace NNServerClientViews.ClassList.Control
{
    /// <summary>
    /// Adds nothing to AttendanceItem; only the type separates student rows from teacher rows.
    /// </summary>
    public class StudentAttendanceItem : AttendanceItem
    {
        public StudentAttendanceItem(DateTime selectedDate, string name, string classRef, string personRef)
            : base(selectedDate, name, classRef, personRef)
        {

        }
    }

    public class TeacherAttendanceItem : AttendanceItem
    {
        public TeacherAttendanceItem(DateTime selectedDate, string name, string classRef, string personRef)
            : base(selectedDate, name, classRef, personRef)
        {

        }
    }
}
