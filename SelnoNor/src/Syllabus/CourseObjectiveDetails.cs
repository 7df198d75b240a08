/*
 * Stores each subject's course objectives, with emerging, expected and exceeding levels, in the
 * CourseObjectiveDetails table. Rows are grouped by SubjectRef. GetSubjectRefItems reads a
 * subject's objectives from the cache, and Delete removes them from both the table and the cache.
 * New objective refs are CObjREF plus five digits, numbered from the highest ref in the cache or,
 * failing that, from the table's highest ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DatabaseInterface;

namespace SelnoNor.Syllabus
{
    public class CourseObjectiveDetails : DatabaseModel<CourseObjectiveDetail>
    {
        public CourseObjectiveDetails(IDatabaseContext db) : base("CourseObjectiveDetails", db) { }

        public string NewCourseObjectiveRef()
        {
            // Example: with CObjREF00007 as the highest cached ref, the new ref is CObjREF00008.
            // With no usable number it uses MAX(ID) plus one, or 1 on an empty table.
            int index = MaxCourseObjectiveRefID();
            if (index < 1)
                using (var entries = DB.ExecuteSQL($"SELECT MAX(ID) as ID FROM {TableName}"))
                {
                    if (!int.TryParse(entries.Rows[0]["ID"].ToString(), out index))
                        index = 1;
                    else index++;
                }

            return CourseObjectiveRef(index);
        }

        public int MaxCourseObjectiveRefID()
        {
            // Refs sort as text. TryParse overwrites the -1 start with 0 when a ref does not
            // parse, which sends NewCourseObjectiveRef to the table's IDs.
            var val = _data.OrderBy(x => x.CourseObjectiveRef).LastOrDefault();
            int index = -1;
            if (int.TryParse((val?.CourseObjectiveRef ?? "CObjREF00000").Replace("CObjREF", ""), out index)) index++;

            return index;
        }

        public static string CourseObjectiveRef(int id) => $"CObjREF{id:00000}";

        public void Delete(string subjectRef)
        {
            // Doubling quotes keeps the ref inside a single SQL string literal. The database
            // deletes every row with this SubjectRef, and so does the cache.
            DB.ExecuteSQL($"DELETE FROM {TableName} WHERE SubjectRef = \'{subjectRef?.Replace("'", "''")}\'");
            lock (this) _data.RemoveAll(x => x.SubjectRef == subjectRef);
        }

        /// <summary>
        /// Data is read at call time as a copy of the cache, so later cache changes do not show in
        /// the result; the filter itself runs lazily when enumerated.
        /// </summary>
        public IEnumerable<CourseObjectiveDetail> GetSubjectRefItems(string subjectRef) => Data.Where(x => x.SubjectRef == subjectRef);

        public override int SetItem(CourseObjectiveDetail value) => base.SetItem(value);

        protected override bool CreateTable() => base.CreateTable();
    }

    /// <summary>
    /// ID starts at -1 so SetItem inserts a new row. The subject and level fields start with
    /// placeholder text rather than empty strings.
    /// </summary>
    public class CourseObjectiveDetail : IDataRow
    {
        /// <summary> Primary key </summary>
        [Description("PRIMARY KEY")]
        [DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Course Objective Ref")]
        public string CourseObjectiveRef { get; set; } = string.Empty;

        [DisplayName("Subject Ref")]
        public string SubjectRef { get; set; } = string.Empty;

        [DisplayName("Subject")]
        public string Subject { get; set; } = "Subject 1";

        [DisplayName("Emerging Level")]
        public string EmergingLevel { get; set; } = "Level 1";

        [DisplayName("Expected Level")]
        public string ExpectedLevel { get; set; } = "Level 2";

        [DisplayName("Exceeding Level")]
        public string ExceedingLevel { get; set; } = "Level 3";

        public CourseObjectiveDetail() { }

        public CourseObjectiveDetail(string subjectRef) => SubjectRef = subjectRef;

        /// <summary>
        /// Falls back to the type name when Subject is null.
        /// </summary>
        public override string ToString() => Subject ?? base.ToString();
    }
}
