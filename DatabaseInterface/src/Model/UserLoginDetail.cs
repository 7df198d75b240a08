/*
 * A single row of the login table. Its attributes supply the column display names and mark ID as
 * the primary key, and each field has a non-null default.
 */
using DatabaseInterface.SQLDatabase;
using System.ComponentModel;

namespace DatabaseInterface.Model
{
    public class UserLoginDetail : IDataRow
    {
        public UserLoginDetail() { }

        /// <summary>
        /// New rows carry -1 here until SetItem returns the ID they were stored under.
        /// </summary>
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Email")]
        public string Email { get; set; } = string.Empty;

        [DisplayName("Username")]
        public string Username { get; set; } = string.Empty;

        [DisplayName("Password")]
        public string Password { get; set; } = string.Empty;

        [DisplayName("Profile Ref")]
        public string ProfileRef { get; set; } = string.Empty;

        [DisplayName("App Code")]
        public string AppCode { get; set; } = string.Empty;

        [DisplayName("Access Level")]
        public AccessLevelEnum AccessLevel { get; set; } = AccessLevelEnum.User;
        /// <summary>
        /// Has no attributes. It reads and writes AccessLevel through AccessLevelEnumList's
        /// conversions.
        /// </summary>
        public string AccessLevelString { get => AccessLevelEnumList.Value(AccessLevel); set => AccessLevel = AccessLevelEnumList.Value(value); }
    }
}
