/*
 * Holds each student's assessment marks in the AssesmentSheets table: four column values, a
 * computed Total, a completed flag and a comment, keyed by assessment ref and name ref. References
 * are made as ARef plus five digits, from the highest existing ref or else the highest row ID. The
 * GetItem overloads narrow step by step: first by exam period, then by class or name, then down to
 * one row by name.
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
    public class AssesmentSheets : DatabaseModel<AssesmentSheet>
    {
        public AssesmentSheets(IDatabaseContext db)
            : base("AssesmentSheets", db)
        {
        }

        public string NewAssesmentSheetRef()
        {
            // A 0 from an empty collection or a -1 from an unparsable last ref both fall back to
            // MAX(ID) + 1, or to 1 when the table is empty.
            int id = MaxAssesmentSheetRefID();
            if (id < 1)
            {
                using (DataTable dataTable = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + this.TableName))
                {
                    if (int.TryParse(dataTable.Rows[0]["ID"].ToString(), out id))
                    { id++; }
                    else { id = 1; }
                }
            }

            return String.Format("ARef{0:00000}", id);
        }

        public int MaxAssesmentSheetRefID()
        {
            if (_data.Count < 1)
            {
                return 0;
            }

            // String order picks the last ref, and with equal padding this is also the largest
            // number. For example, ARef00009 gives 10.
            string str = _data.OrderBy(x => x.AssesmentRef).LastOrDefault().AssesmentRef ?? string.Empty;

            int iResult = -1;
            if (Int32.TryParse(str.Replace("ARef", ""), out iResult))
            { iResult++; }
            return iResult;

        }

        public AssesmentSheet GetItem(string assesmentRef, string nameRef)
        {
            // Both refs must match exactly, and no match gives null.
            return Data.FirstOrDefault(x => x.NameRef == nameRef && x.AssesmentRef == assesmentRef);
   
        }

        public AssesmentSheet GetItem(string classRef, AcademicDates examDate, string nameRef)
        {
            // Takes the first sheet for the name among the class's sheets in the period, or null
            // if there is none.
            return GetItem(classRef, examDate).FirstOrDefault(x => x.NameRef == nameRef);
        }
     

        public IEnumerable<AssesmentSheet> GetItem(string classRef, AcademicDates examDate)
        {
            return GetItem(examDate).Where(x => x.ClassRef == classRef);
        }

        public IEnumerable<AssesmentSheet> GetItem(AcademicDates examDate, string nameRef)
        {
            return GetItem(examDate).Where(x => x.NameRef == nameRef);
        }

        public IEnumerable<AssesmentSheet> GetItem( AcademicDates examDate)
        {
            // Both ends are inclusive and full timestamps are compared. The Where is deferred and
            // reruns against Data each time the result is enumerated, which also holds for the two
            // overloads built on it.
            return Data.Where(x =>  x.AcademicYear == examDate.AcademicYearRef &&
                DateTime.Compare(x.AssesmentDate, examDate.StartDate) >= 0 &&
                DateTime.Compare(x.AssesmentDate, examDate.EndDate) <= 0);
        }

        public override int SetItem(AssesmentSheet value)
        {
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    /// <summary>
    /// Data for the Assesment Sheet
    /// </summary>
    public class AssesmentSheet : IDataRow
    {
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get; set; } = -1;

        [DisplayName("Assesment Ref")]
        public string AssesmentRef { get; set; } = string.Empty;

        [DisplayName("ClassRef")]
        public string ClassRef { get; set; } = string.Empty;

        [DisplayName("Academic Year")]
        public string AcademicYear { get; set; } = string.Empty;

        [DisplayName("Assesment date")]
        public DateTime AssesmentDate { get; set; } = DateTime.Now;

        [DisplayName("Assessor Name")]
        public string AssessorName { get; set; } = string.Empty;

        [DisplayName("Assessor Ref")]
        public string AssessorRef { get; set; } = string.Empty;

        [DisplayName("Subject")]
        public string Subject { get; set; } = string.Empty;

        [DisplayName("Topics")]
        public string Topics { get; set; } = string.Empty;

        [DisplayName("Column 1 Value")]
        public double Column1Value { get; set; } = 0;

        [DisplayName("Column 2 Value")]
        public double Column2Value { get; set; } = 0;


        [DisplayName("Column 3 Value")]
        public double Column3Value { get; set; } = 0;


        [DisplayName("Column 4 Value")]
        public double Column4Value { get; set; } = 0;

        /// <summary>
        /// Computed on every read and has no setter. With values 3, 4.5, 0 and 2 it gives 9.5.
        /// </summary>
        public double Total { get { return Column1Value + Column2Value + Column3Value + Column4Value; } }

        [DisplayName("Name")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("Name")]
        public string NameRef { get; set; } = string.Empty;


        /// <summary>
        /// Starts false, so a new sheet counts as not completed.
        /// </summary>
        [DisplayName("Completed")]
        public bool IsCompleted { get; set; } = false;

        [DisplayName("Comment")]
        public string Comment { get; set; } = string.Empty;


    }

}
