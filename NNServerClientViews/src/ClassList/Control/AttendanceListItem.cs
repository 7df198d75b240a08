using System;
using System.Security.Policy;

namespace NNServerClientViews.ClassList.Control
{
    /// <summary>
    /// Adds nothing to AtendanceItem; only the type separates student rows from teacher rows.
    /// </summary>
    public class StudentAtendanceItem : AtendanceItem
    {
        public StudentAtendanceItem(DateTime selectedDate, string name, string classRef, string personRef)
            : base(selectedDate, name, classRef, personRef)
        {

        }
    }

    public class TeacherAtendanceItem : AtendanceItem
    {
        public TeacherAtendanceItem(DateTime selectedDate, string name, string classRef, string personRef)
            : base(selectedDate, name, classRef, personRef)
        {

        }
    }
}
