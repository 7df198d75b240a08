using System;
using System.ComponentModel;
using DatabaseInterface;

namespace SelnoNor.Profile.Common
{
    /// <summary>
    /// Holds the names for Profiles
    /// </summary>
    public class PersonName : IPersonName, IDataRow
    {
        /// <summary>
        /// ID has no initial value here, so a new PersonName starts at 0 rather than -1 like the
        /// other records.
        /// </summary>
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get; set; }

        [DisplayName("Profile Ref")]
        public string ProfileRef { get; set; }

        [DisplayName("Date of birth")]
        public DateTime DateOfBirth { get; set; }

        /// <summary>
        ///  gets or sets the Firstname of parent or student profile 
        /// </summary>
        [DisplayName("Firstname")]
        public string Firstname { get; set; }

        /// <summary>
        /// gets or sets the Surname of parent or student profile 
        /// </summary>
        [DisplayName("Surname")]
        public string Surname { get; set; }

        /// <summary>
        /// ShowSurnameFirst has no DisplayName attribute.
        /// </summary>
        public bool ShowSurnameFirst { get; set; }

    }
}
