/*
 * Stores examiner profiles in the ExaminerProfiles table and gives each one a reference of the
 * form EREF plus a zero-padded number. SetItem assigns that reference through NewExaminerRef,
 * which reads MAX(ID) from the table, before it hands the profile to the base save. GetItem looks
 * a profile up by teacher ref. When nothing matches it returns a fresh ExaminerProfile rather than
 * null. ExaminerProfile also carries contact, next-of-kin, employment and DBS fields, and formats
 * its name in either order.
 */
using DatabaseInterface;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using SelnoNor.Profile.Common;

namespace SelnoNor.Profile
{
    public class ExaminerProfiles : DatabaseModel<ExaminerProfile>
    {
        public ExaminerProfiles(IDatabaseContext db): base("ExaminerProfiles", db)
        {

        }

        /// <summary>
        /// Takes the highest stored ID plus one, padded to at least four digits: MAX(ID) = 12 gives
        /// "EREF0013". On an empty table MAX returns NULL, whose text is empty, so TryParse fails
        /// and the result is "EREF0001". Past 9999 the number just grows wider, for example
        /// "EREF10000".
        /// </summary>
        public string NewExaminerRef()
        {
            using (DataTable dt = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + TableName))
            {
                int id = 0;
                if (int.TryParse(dt.Rows[0]["ID"].ToString(), out id))
                {
                    id++;
                }
                else
                {
                    id = 1;
                }
                return string.Format("EREF{0:0000}", id);
            }
        }

        /// <summary>
        /// A miss yields a new ExaminerProfile with ID -1 and empty fields, never null, so callers
        /// must check ID to detect it. Quotes in the ref are doubled as in the other lookups.
        /// </summary>
        public ExaminerProfile GetItem(string teacherRef)
        {
            return DB.ExecuteSQL<ExaminerProfile>("SELECT * FROM " + TableName + " WHERE TeacherRef = '" + teacherRef?.Replace("'", "''") + "'").FirstOrDefault() ?? new ExaminerProfile();
        }

        public override int SetItem(ExaminerProfile value)
        {
            // A negative ID (the property defaults to -1) or an empty ExaminerRef gets a fresh
            // reference. A profile with ID 0 or more and a non-empty ref keeps its ref unchanged.
            if (value.ID < 0 || string.IsNullOrEmpty(value.ExaminerRef))
            {
                value.ExaminerRef = NewExaminerRef();
            }
            return base.SetItem(value);
        }

        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    public class ExaminerProfile : IPersonName, IDataRow, IContactDetail
    {
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Examiner Ref")]
        public string ExaminerRef { get; set; } = string.Empty;

        [DisplayName("Teacher Ref")]
        public string TeacherRef { get; set; } = string.Empty;

        [DisplayName("First Name")]
        public string Firstname { get; set; } = string.Empty;

        [DisplayName("Surname")]
        public string Surname { get; set; } = string.Empty;

        [DisplayName("Date of birth")]
        public DateTime DateOfBirth { get; set; } = DateTime.Now;

        [DisplayName("Address")]
        public string Address { get; set; } = string.Empty;

        [DisplayName("Postcode")]
        public string PostCode { get; set; } = string.Empty;

        [DisplayName("Telephone")]
        public string Telephone { get; set; } = string.Empty;

        [DisplayName("Mobile")]
        public string Mobile { get; set; } = string.Empty;

        [DisplayName("E Mail")]
        public string E_Mail { get; set; } = string.Empty;

        [DisplayName("Next of kin")]
        public string NextOfKin { get; set; } = string.Empty;

        [DisplayName("Next of kin telephone")]
        public string NextOfKinTelephone { get; set; } = string.Empty;

        [DisplayName("Relationship")]
        public string Relationship { get; set; } = string.Empty;

        [DisplayName("Employment start date")]
        public DateTime EmploymentStartDate { get; set; } = DateTime.Now;

        [DisplayName("Employment end date")]
        public DateTime EmploymentEndDate { get; set; } = DateTime.Now;

        [DisplayName("Has left Employment")]
        public bool HasLeft { get; set; } = false;

        [DisplayName("DBS reference number")]
        public string DBSReferance { get; set; } = string.Empty;

        [DisplayName("DBS start date")]
        public DateTime DBSStartDate { get; set; } = DateTime.Now;

        [DisplayName("DBS end date")]
        public DateTime DBSEndDate { get; set; } = DateTime.Now;

        [DisplayName("Previous Employment")]
        public string PreviousEmployment { get; set; } = string.Empty;

        [DisplayName("Education")]
        public string Education { get; set; } = string.Empty;

        /// <summary>
        /// Unlike the fields above it has no DisplayName attribute, and it only chooses the order
        /// ToString uses.
        /// </summary>
        public bool ShowSurnameFirst { get; set; }

        #region Object override

        /// <summary>
        /// Joins the two name parts with one space: Firstname then Surname by default, Surname then
        /// Firstname when ShowSurnameFirst is true. The space is added even when a part is empty,
        /// so an empty Surname leaves a trailing space.
        /// </summary>
        public override string ToString()
        {
            if (ShowSurnameFirst == false)
            {
                return Firstname + " " + Surname;
            }
            else
            {
                return Surname + " " + Firstname;
            }

        }
        #endregion
    }
}
