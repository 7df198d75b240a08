using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using DatabaseInterface;

namespace SelnoNor.Profile.Common
{
    /// <summary>
    /// database of AttendedDetails for profiles
    /// </summary>
    /// <remarks>the type of profile may be StudentProfile or TeachersProfile</remarks>
    public class AttendedDetails : DatabaseModel<AttendedItem>
    {
        /// <summary>
        /// constructor for AttendedDetails
        /// </summary>
        /// <param name="db">the databse object which the attended details will be added into</param>
        public AttendedDetails(IDatabaseContext db)
            : base("AttendedDetails", db)
        {

        }
        
        /// <summary>
        /// Find a new unique reference for the Attendance Item in the database
        /// </summary>
        public string NewAttendanceRef()
        {
            /// return the last record ID
            int id = MaxAttendanceRefID();
            // A result below 1 means the in-memory list was empty or its last reference did not
            // parse, so the numbering falls back to the table's highest ID plus one.
            if (id < 1)
            {
                using (DataTable dataTable = DB.ExecuteSQL("SELECT MAX(ID) as ID FROM " + this.TableName))
                {
                    // An empty table gives DBNull, which does not parse, so the first reference is
                    // number 1.
                    if (int.TryParse(dataTable.Rows[0]["ID"].ToString(), out id))
                    { id++; }
                    else { id = 1; }
                }
            }

            // AttendanceRef pads the number to five digits, so 7 gives "AttendREF00007".
            return AttendanceRef(id);
        }

        /// <summary>
        /// Gets the Maximum Attendance Ref ID
        /// </summary>
        public int MaxAttendanceRefID()
        {
            // With no loaded rows, 0 is returned so that NewAttendanceRef falls back to the
            // database.
            if (_data.Count < 1)
            {
                return 0;
            }

            // References are sorted as strings, which matches numeric order only while every
            // number has the same five-digit padding.
            string str = _data.OrderBy(x => x.AttendanceRef).LastOrDefault().AttendanceRef ?? string.Empty;

            int iResult = -1;
            // The number after the prefix is incremented, so "AttendREF00012" gives 13; a
            // reference that does not parse gives -1.
            if (Int32.TryParse(str.Replace("AttendREF", ""), out iResult))
            { iResult++; }
            return iResult;

        }

        /// <summary>
        /// returns a unique id to be used for the Attendance Reference
        /// </summary>
        /// <param name="id">the id to be used</param>
        public static string AttendanceRef(int id)
        {
            return String.Format("AttendREF{0:00000}", id);
        }


        /// <summary>
        /// This returns a collection of attendance items based on the profile
        /// </summary>
        /// <param name="year">the academic year</param>
        /// <param name="studentRef">the student profile to use</param>
        public IEnumerable<AttendedItem> GetItems(string year, string studentRef)
        {
            // Both the year and the person reference must match exactly; the comparison is
            // case-sensitive.
            return Data.Where(x => x.AcademicYear == year && x.PersonRef == studentRef);
        }
    }

    /// <summary>
    /// Class to hold the data for each attendance item
    /// </summary>
    public class AttendedItem : IDataRow
    {
        /// <summary>
        /// Gets the formatted AbsentDate as a string
        /// </summary>
        public string AbsentDateString { get { return AbsentDate.ToLongDateString(); } }

        /// <summary>
        /// Gets or Sets type of Absent in AttendedType
        /// </summary>
        [DisplayName("Type of Absent")]
        public AttendedType TypeOfAbsent { get; set; }

        /// <summary>
        /// Gets or sets an authorization if a message was sent regarding absence
        /// </summary>
        [DisplayName("Message Sent")]
        public bool MessageSent { get; set; }

        /// <summary>
        /// Gets or sets the authorization if the message was delivered
        /// </summary>
        [DisplayName("Message Delivered")]
        public bool MessageDelivered { get; set; }

        /// <summary>
        /// Gets or sets the authorization if the reply was received
        /// </summary>
        [DisplayName("Reply Received")]
        public bool ReplyReceived { get; set; }


        /// <summary>
        /// ID starts at -1 until the row is stored.
        /// </summary>
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get; set; } = -1;

        [DisplayName("Academic Year")]
        public string AcademicYear { get; set; } = string.Empty;

        [DisplayName("Attendance Ref")]
        public string AttendanceRef { get; set; } = string.Empty;

        [DisplayName("Person Ref")]
        public string PersonRef { get; set; } = string.Empty;

        [DisplayName("Class Ref")]
        public string ClassRef { get; set; } = string.Empty;

        [DisplayName("Name")]
        public string Name { get; set; } = string.Empty;


        [DisplayName("Absent Date")]
        public DateTime AbsentDate { get; set; } = DateTime.Now;

        [DisplayName("Reason For Absent")]
        public string ReasonForAbsent { get; set; } = string.Empty;

    }

}
