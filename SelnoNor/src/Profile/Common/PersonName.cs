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
        /// Age in whole years today, one less while this year's birthday has not come yet.
        /// </summary>
        public static int Age(DateTime dateOfBirth) =>
            DateTime.Now.Year - dateOfBirth.Year - (dateOfBirth.Date.AddYears(DateTime.Now.Year - dateOfBirth.Year) > DateTime.Today ? 1 : 0);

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
