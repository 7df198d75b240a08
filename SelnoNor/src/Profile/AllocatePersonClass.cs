/*
 * Reads and builds rows of the AllocatePersonClasses table, where each row links a class to a
 * teacher or a student for an academic year. AllocatePersonClasses runs SQL through the DB context
 * and maps each result into a type chosen by the method called: the student lookup yields
 * AllocatedStudent, the teacher lookup AllocatedTeacher, the class lookup plain AllocatePerson.
 * The two subclasses add no columns. Their constructors only fill ClassRef, AcademicYear and one
 * person ref, and stamp Comment with the role.
 */
using DatabaseInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SelnoNor.Profile
{
    public class AllocatePersonClasses : DatabaseModel<AllocatePerson>
    {
        public AllocatePersonClasses(IDatabaseContext db): base("AllocatePersonClasses", db)
        {

        }

        /// <summary>
        /// Matches on the StudentRef column alone, and every row is typed as AllocatedStudent
        /// whatever its Comment holds. Single quotes in the ref are doubled so they stay inside the
        /// string literal. A null ref concatenates as nothing, so the query matches rows whose
        /// StudentRef is empty.
        /// </summary>
        public IEnumerable<AllocatedStudent> GetstudentRefItems(string studentRef)
        {
            return DB.ExecuteSQL<AllocatedStudent>("SELECT * FROM " + TableName + " WHERE StudentRef = '" + studentRef?.Replace("'", "''") + "'");
        }

        /// <summary>
        /// Same pattern as the student lookup, filtered on TeacherRef and typed as
        /// AllocatedTeacher.
        /// </summary>
        public IEnumerable<AllocatedTeacher> GetTeacherRefItems(string teacherRef)
        {
            return DB.ExecuteSQL<AllocatedTeacher>("SELECT * FROM " + TableName + " WHERE TeacherRef = '" + teacherRef?.Replace("'", "''") + "'");
        }

        public IEnumerable<AllocatePerson> GetClassRefItems(string classRef)
        {
            return DB.ExecuteSQL<AllocatePerson>("SELECT * FROM " + TableName + " WHERE ClassRef = '" + classRef?.Replace("'", "''") + "'");
        }
        public override int SetItem(AllocatePerson value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    public class AllocatedTeacher : AllocatePerson
    {
        public AllocatedTeacher()
        {

        }

        public AllocatedTeacher(string classRef,  string teacherRef, string academicYear)
            :this()
        {
            ClassRef = classRef;
            AcademicYear = academicYear;
            TeacherRef = teacherRef;
            // Comment records the role, but none of the lookups above filter on it.
            Comment = "Teacher";
        }
   }

    public class AllocatedStudent : AllocatePerson
    {
        public AllocatedStudent()
        {

        }

        public AllocatedStudent(string classRef, string studentRef, string academicYear)
            : this()
        {
            ClassRef = classRef;
            AcademicYear = academicYear;
            StudentRef = studentRef;
            Comment = "Student";
        }

    }

    public class AllocatePerson : IDataRow
    {
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Class ref")]
        public string ClassRef { get; set; } = string.Empty;

        [DisplayName("Teacher ref")]
        public string TeacherRef { get; set; } = string.Empty;

        [DisplayName("Student ref")]
        public string StudentRef { get; set; } = string.Empty;

        [DisplayName("Academic year")]
        public string AcademicYear { get; set; } = string.Empty;

        [DisplayName("Name")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("Comment")]
        public string Comment { get; set; } = string.Empty;

        /// <summary>
        /// StartDate and EndDate both default to the moment the object is built, so a new
        /// allocation spans no time until they are set.
        /// </summary>
        [DisplayName("StartDate")]
        public DateTime StartDate { get; set; } = DateTime.Now;

        [DisplayName("End date")]
        public DateTime EndDate { get; set; } = DateTime.Now;

        [DisplayName("Course Title")]
        public string CourseTitle { get; set; } = string.Empty;

        public AllocatePerson()
        {

        }

        [DisplayName("Has Left Course")]
        public bool HasLeftCourse { get; set; }

        /// <summary>
        /// Name is not filled by any constructor shown here, so a freshly built allocation prints
        /// as an empty string until Name is assigned.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
