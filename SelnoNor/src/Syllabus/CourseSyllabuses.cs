/*
 * Keeps course syllabuses in the CourseSyllabuses table and syllabus subjects in the
 * CourseSyllabusesSubjects table. CourseSyllabuses reads from its cache. On save it gives a
 * syllabus a SyREF ref when the syllabus is new or has none, then lets the base insert or update
 * it. CourseSyllabusesSubjects instead queries its table on every lookup, by subject ref or
 * syllabus ref, so its results do not depend on the cache. The two row types carry the same course
 * fields; only the subject row adds a SubjectRef, and its fields start null rather than empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DatabaseInterface;
using NNViewModel;

namespace SelnoNor.Syllabus
{
    public class CourseSyllabuses : DatabaseModel<CourseSyllabus>
    {
        public CourseSyllabuses(IDatabaseContext db) : base("CourseSyllabuses", db) { }

        public string NewSyllabusRef()
        {
            // Uses the same scheme as the other ref generators: the highest cached SyREF number
            // plus one, else the table's MAX(ID) plus one, else 1.
            int index = MaxSyllabusRefID();
            if (index < 1)
                using (var entries = DB.ExecuteSQL($"SELECT MAX(ID) as ID FROM {TableName}"))
                {
                    if (!int.TryParse(entries.Rows[0]["ID"].ToString(), out index))
                        index = 1;
                    else index++;
                }

            return SyllabusRef(index);
        }

        /// <summary>
        /// Example: cached refs SyREF00002 and SyREF00010 sort as text with SyREF00010 last, giving
        /// 11. A ref without digits fails TryParse, which leaves 0.
        /// </summary>
        public int MaxSyllabusRefID()
        {
            var val = _data.OrderBy(x => x.SyllabusRef).LastOrDefault();
            int index = -1;
            if (int.TryParse((val?.SyllabusRef ?? "SyREF00000").Replace("SyREF", ""), out index)) index++;

            return index;
        }

        public static string SyllabusRef(int id) => $"SyREF{id:00000}";

        /// <summary>
        /// Returns null, not an empty syllabus, when no cached row has this ref.
        /// </summary>
        public CourseSyllabus GetSyllabusRef(string syllabusRef) => Data.FirstOrDefault(x => x.SyllabusRef == syllabusRef);

        public override int SetItem(CourseSyllabus value)
        {
            // A new syllabus (ID -1) or one with an empty ref gets its ref before the base chooses
            // between insert and update, so the ref is stored with the row. Example: saving a new
            // syllabus when SyREF00004 is the highest cached ref stores it as SyREF00005 and
            // returns its new ID.
            if (value.ID < 1 || string.IsNullOrEmpty(value.SyllabusRef))
            {
                value.SyllabusRef = NewSyllabusRef();
            }
            return base.SetItem(value);
        }

        protected override bool CreateTable() => base.CreateTable();
    }

    /// <summary>
    /// ToString shows the Title. An ID of -1 marks a syllabus not yet stored, and the text fields
    /// start as empty strings.
    /// </summary>
    public class CourseSyllabus : IDataRow
    {
        public override string ToString() => Title;

        /// <summary> Primary key </summary>
        [Description("PRIMARY KEY")]
        [DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Syllabus Ref")]
        public string SyllabusRef { get; set; } = string.Empty;


        [DisplayName("Title")]
        public string Title { get; set; } = string.Empty;

        [DisplayName("Course description")]
        public string CourseDescription { get; set; } = string.Empty;

        [DisplayName("Course Instruction")]
        public string CourseInstruction { get; set; } = string.Empty;

        [DisplayName("Course Objectives")]
        public string CourseObjectives { get; set; } = string.Empty;

        [DisplayName("Course Topics")]
        public string CourseTopics { get; set; } = string.Empty;

        [DisplayName("Course text books")]
        public string CourseTextBooks { get; set; } = string.Empty;

        [DisplayName("Course grading")]
        public string CourseGrading { get; set; } = string.Empty;

        [DisplayName("Course component")]
        public string CourseComponent { get; set; } = string.Empty;

        public CourseSyllabus() { }
    }

    /// <summary>
    /// Each lookup here queries the table, with the ref quoted as an SQL string literal and any
    /// single quote doubled.
    /// </summary>
    public class CourseSyllabusesSubjects : DatabaseModel<CourseSyllabusesSubject>
    {
        public CourseSyllabusesSubjects(IDatabaseContext db) : base("CourseSyllabusesSubjects", db) { }

        /// <summary>
        /// With no match this returns a new subject with ID -1 and null fields, whereas
        /// GetSyllabusRef returns null.
        /// </summary>
        public CourseSyllabusesSubject GetItem(string subjectRef) => DB.ExecuteSQL<CourseSyllabusesSubject>($"SELECT * FROM {TableName} WHERE SubjectRef = \'{subjectRef?.Replace("'", "''")}\'").FirstOrDefault() ?? new CourseSyllabusesSubject() ;

        public CourseSyllabusesSubject GetSyllabusRef(string syllabusRef) => DB.ExecuteSQL<CourseSyllabusesSubject>($"SELECT * FROM {TableName} WHERE SyllabusRef = \'{syllabusRef?.Replace("'", "''")}\'").FirstOrDefault();

        /// <summary>
        /// Returns every subject row for the syllabus, as read by this query rather than from the
        /// cache.
        /// </summary>
        public IEnumerable<CourseSyllabusesSubject> GetSyllabusRefItems(string syllabusRef) => DB.ExecuteSQL<CourseSyllabusesSubject>($"SELECT * FROM {TableName} WHERE SyllabusRef = \'{syllabusRef?.Replace("'", "''")}\'");

        public override int SetItem(CourseSyllabusesSubject value) => base.SetItem(value);

        protected override bool CreateTable() => base.CreateTable();
    }

    /// <summary>
    /// Unlike CourseSyllabus, the text fields have no initial value, so a new subject's fields, and
    /// its ToString, start as null.
    /// </summary>
    public class CourseSyllabusesSubject : IDataRow
    {
        /// <summary> Primary key </summary>
        [Description("PRIMARY KEY")]
        [DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Subject Ref")]
        public string SubjectRef { get; set; }

        [DisplayName("Syllabus Ref")]
        public string SyllabusRef { get; set; }

        [DisplayName("Title")]
        public string Title { get; set; }

        [DisplayName("Course description")]
        public string CourseDescription { get; set; }

        [DisplayName("Course Instruction")]
        public string CourseInstruction { get; set; }

        [DisplayName("Course Objectives")]
        public string CourseObjectives { get; set; }

        [DisplayName("Course Topics")]
        public string CourseTopics { get; set; }

        [DisplayName("Course text books")]
        public string CourseTextBooks { get; set; }

        [DisplayName("Course grading")]
        public string CourseGrading { get; set; }

        [DisplayName("Course component")]
        public string CourseComponent { get; set; }

        public override string ToString() => Title;
    }
}
