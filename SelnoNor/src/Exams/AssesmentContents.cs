/*
 * Stores assessment setups in the AssesmentContents table: class, subject, course objective,
 * assessor, date, colour and up to four column names. New references follow the pattern ARef plus
 * five digits, taken from the highest existing reference and falling back to the highest row ID.
 * The lookups filter the base model's Data by academic year, then by one of three date rules: an
 * exam period's dates, a single calendar day, or the exam period that holds a given date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using DatabaseInterface;

using SelnoNor.Profile;
using SelnoNor.Calendar;

namespace SelnoNor.Exams
{
    /// <summary>
    /// Database of Assesment Contents
    /// </summary>
    public class AssesmentContents : DatabaseModel<AssesmentContent>
    {
        public AssesmentContents(IDatabaseContext db)
            : base("AssesmentContents", db)
        {
        }

        public string NewAssesmentRef()
        {
            // MaxAssesmentRefID gives 0 for an empty collection and -1 for an unparsable last ref,
            // and both fall through to the ID query. On an empty table MAX(ID) comes back as
            // DBNull, whose text fails to parse, so numbering starts at 1.
            int id = MaxAssesmentRefID();
            if (id < 1)
            {
                using (DataTable dataTable = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + this.TableName))
                {
                    if (int.TryParse(dataTable.Rows[0]["ID"].ToString(), out id))
                    { id++; }
                    else { id = 1; }
                }
            }

            // The number is zero-padded to five digits, so 7 becomes ARef00007. Past 99999 the
            // digits simply grow.
            return String.Format("ARef{0:00000}", id);
        }

        public int MaxAssesmentRefID()
        {
            if (_data.Count < 1)
            {
                return 0;
            }

            // Picks the highest ref by string order, which matches numeric order while every ref
            // has the same padding. For example, ARef00041 yields 41, and 42 is returned.
            string str = _data.OrderBy(x => x.AssesmentRef).LastOrDefault().AssesmentRef ?? string.Empty;

            int iResult = -1;
            if (Int32.TryParse(str.Replace("ARef", ""), out iResult))
            { iResult++; }
            return iResult;

        }

        public IEnumerable<AssesmentContent>  GetItems(AcademicDates examDate)
        {
            // Both ends are inclusive and whole timestamps are compared, so an assessment later in
            // the day than EndDate's time is left out.
            return  Data.Where(x => x.AcademicYear == examDate.AcademicYearRef &&
                              DateTime.Compare(x.AssesmentDate,examDate.StartDate)>= 0 &&
                              DateTime.Compare(x.AssesmentDate, examDate.EndDate) <= 0 );
        }

        public AssesmentContent[] GetItems(string academicYearRef, DateTime dateTime)
        {
            // Compares calendar days only, so any time on the given day matches.
            return Data.Where(x => (x.AcademicYear == academicYearRef)
            && (dateTime.Date.CompareTo(x.AssesmentDate.Date) == 0)).ToArray();
        }

        public AssesmentContent GetItem(string subjectRef,  string classRef, string courseObjectiveRef, string academicYear, DateTime date)
        {
            // A placement belongs to its exam period: the one of its year that holds the date, or
            // that day alone outside every period.
            var period = MadresahDatabaseFactory.ExamTimes(academicYear).FirstOrDefault(x => x.StartDate.Date <= date.Date && date.Date <= x.EndDate.Date);
            // With no period found, both bounds become the given date. With a period, any date
            // inside it matches, and the first such row in Data is returned, or null if none.
            return Data.FirstOrDefault(x => x.ClassRef == classRef &&
            x.SubjectRef == subjectRef &&
            x.CourseObjectiveRef == courseObjectiveRef && x.AcademicYear == academicYear &&
            (period?.StartDate.Date ?? date.Date) <= x.AssesmentDate.Date && x.AssesmentDate.Date <= (period?.EndDate.Date ?? date.Date));
        }

        public override int SetItem(AssesmentContent value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    


    /// <summary>
    /// Data only - AssesmentContent
    /// </summary>
    public class AssesmentContent : IDataRow
    {
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get; set; } = -1;

        [DisplayName("Assesment Ref")]
        public string AssesmentRef { get; set; } = string.Empty;

        [DisplayName("Class Name")]
        public string ClassName { get; set; } = string.Empty;

        [DisplayName("Class Ref")]
        public string ClassRef { get; set; } = string.Empty;

        [DisplayName("Academic Year")]
        public string AcademicYear { get; set; } = string.Empty;

        [DisplayName("Assesment date")]
        public DateTime AssesmentDate { get; set; } = DateTime.Now;

        [DisplayName("Assessor Name")]
        public string AssessorName { get; set; } = string.Empty;

        [DisplayName("Assessor Ref")]
        public string AssessorRef { get; set; } = string.Empty;
       
        [DisplayName("Colour")]
        public string Colour { get; set; } = string.Empty;

        public ColourTextBlock ColourText
        {
            // Colour holds the text. Reading converts it through ColorTextList, and writing keeps
            // only the block's Text, so assigning null throws NullReferenceException.
            get { return ColorTextList.Value(Colour); }
            set {   Colour = value.Text; }
        }

        [DisplayName("Course Objective Ref")]
        public string CourseObjectiveRef { get; set; } = string.Empty;

        [DisplayName("Subject Ref")]
        public string SubjectRef { get; set; } = string.Empty;

        [DisplayName("Subject")]
        public string Subject { get; set; } = string.Empty;

        [DisplayName("Column 1 Name")]
        public string Column1Name { get; set; } = string.Empty;

        [DisplayName("Column 2 Name")]
        public string Column2Name { get; set; } = string.Empty;

        [DisplayName("Column 3 Name")]
        public string Column3Name { get; set; } = string.Empty;

        [DisplayName("Column 4 Name")]
        public string Column4Name { get; set; } = string.Empty;

        [DisplayName("Comment")]
        public string Comment { get; set; } = string.Empty;


    }

}
