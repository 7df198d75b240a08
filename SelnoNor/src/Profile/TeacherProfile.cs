using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using DatabaseInterface;
using SelnoNor.Profile.Common;

namespace SelnoNor.Profile
{
    /// <summary>
    /// TeacherProfiles is the database model for teachers profile
    /// it has an additional function for returning a new Teacher Ref
    /// </summary>
    public class TeacherProfiles : DatabaseModel<TeacherProfile>
    {

        /// <summary>
        /// Constructor for the Teacher Profiles database model which links to the database context (db)
        /// </summary>
        /// <param name="db">this is the database context to which the profiles will be contained within</param>
        public TeacherProfiles(IDatabaseContext db)
            : base("TeacherProfiles", db)
        {

        }

        /// <summary>
        /// Finds a unique string within the database Teacher Profiles
        /// </summary>
        /// <returns>A unique Teacher Ref to the profile</returns>
        public string NewTeacherRef()
        {
            /// return the last record ID
            using (DataTable dataTable = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + this.TableName))
            {
                // MAX(ID) returns DBNull on an empty table, which ToString turns into an empty
                // string that fails to parse, so the numbering starts at 1.
                int id = 0;
                if (int.TryParse(dataTable.Rows[0]["ID"].ToString(), out id))
                { id++; }
                else { id = 1; }

                // The reference is based on the highest ID plus one and padded to four digits, so
                // ID 41 gives "TREF0042"; IDs above 9999 give more digits.
                return String.Format("TREF{0:0000}", id);
            }
        }

        /// <summary>
        /// Gets a TeacherProfile that matches the Teacher Ref
        /// </summary>
        /// <param name="teacherRef">the Teacher Ref of the profile to get</param>
        /// <returns>the TeacherProfile if it is present, otherwise it returns a new TeacherProfile</returns>
        public TeacherProfile GetItem(string teacherRef)
        {
            // Single quotes are doubled so the reference can sit inside a SQL string literal, and
            // a null reference is searched as an empty string.
            List<TeacherProfile> value = DB.ExecuteSQL<TeacherProfile>("SELECT * FROM " + this.TableName + " WHERE TeacherRef = '" + (teacherRef ?? string.Empty).Replace("'", "''") + "'").ToList();
            // When nothing matches, a new TeacherProfile with ID -1 is returned instead of null,
            // so callers must check the ID to know whether it was found.
            return (value.Count > 0) ? value.FirstOrDefault() : new TeacherProfile();
        }

        /// <summary>
        /// Sets the TeacherProfile item in the database
        /// </summary>
        /// <param name="value">the value used to create this item to the databse</param>
        /// <returns>the number of rows created </returns>
        public override int SetItem(TeacherProfile value)
        {
            // This override only passes through to the base model.
            return base.SetItem(value);
        }

        /// <summary>
        /// Creates the Table in the database for Teacher Profiles
        /// </summary>
        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }

    /// <summary>
    /// A TeacherProfile which holds all the data for the contact details and profile
    /// </summary>
    public class TeacherProfile : IProfile
    {
        /// <summary>
        /// ID starts at -1 so a teacher that has not yet been stored can be told apart from a
        /// stored row.
        /// </summary>
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get; set; } = -1;

        [DisplayName("Teacher Ref")]
        public string TeacherRef { get; set; } = string.Empty;

        /// <summary>
        /// First Name 
        /// </summary>
        [DisplayName("First Name")]
        public string Firstname { get; set; }  = string.Empty;

        /// <summary>
        /// Surname
        /// </summary>
        [DisplayName("Surname")]
        public string Surname { get; set; } = string.Empty;

        /// <summary>
        /// Gets or Sets the Date of Birth for this TeacherProfile
        /// </summary>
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

        /// <summary>
        /// EmploymentEndDate defaults to the moment of creation, like the other dates, so only
        /// HasLeft marks a teacher who has left.
        /// </summary>
        [DisplayName("Employment end date")]
        public DateTime EmploymentEndDate { get; set; } = DateTime.Now;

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


        [DisplayName("Has left Employment")]
        public bool HasLeft { get; set; }

        public bool ShowSurnameFirst { get; set; }

        /// <summary>
        /// Output the string to represent this TeacherProfile
        /// </summary>
        /// <returns>the string that represents this TeacherProfile</returns>
        public override string ToString()
        {
            return (this.ShowSurnameFirst) ? this.Surname + " " + this.Firstname : this.Firstname + " " + this.Surname;
        }

    }
}
