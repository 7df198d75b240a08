/*
 * Defines the database kinds and the login record kept per row of the login table. DefaultLogin
 * serves both as connection details and as a data row keyed by ID, with display names and a
 * PRIMARY KEY description labelling its columns. Its string fields start empty rather than null,
 * and ID starts at -1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DatabaseInterface
{
    public enum DatabaseTypeEnum
    {
        None = 0,
        SQLCompact = 1,
        MySQL = 2,
    }
}

namespace DatabaseInterface.Default
{
    public class  DefaultLogin:SQLDatabase.ILoginDetail, IDataRow
    {
        private int id = -1;
        private string location = "None";
        private string ipstr = String.Empty;
        private string port = String.Empty;
        private string datasource = String.Empty;
        private string username = String.Empty;
        private string password = String.Empty;
        private string appcode = String.Empty;
        private string appkey = String.Empty;

        [DisplayName("DatabaseType")]
        public DatabaseTypeEnum DatabaseType { get; set; }

        [Description("PRIMARY KEY")]
        [DisplayName("ID")]
        public int ID { get => id; set => id = value; }

        [DisplayName("Location")]
        public string Location { get => location; set => location = value; }

        [DisplayName("Selected")]
        public bool IsSelected { get; set; }

        [DisplayName("IP")]
        public string IP { get => ipstr; set => ipstr = value; }

        [DisplayName("Port")]
        public string Port { get => port; set => port = value; }

        [DisplayName("Data Source")]
        public string DataSource { get => datasource; set => datasource = value; }

        [DisplayName("Username")]
        public string UserName { get => username; set => username = value; }

        [DisplayName("{Password")]
        public string Password { get => password; set => password = value; }

        [DisplayName("App Code")]
        public string AppCode { get => appcode; set => appcode = value; }

        [DisplayName("App Key")]
        public string AppKey { get => appkey; set => appkey = value; }

        public DefaultLogin()
        {
            
        }


        /// <summary>
        /// Maps location labels to database kinds, e.g. "Local" to SQLCompact, the pairing
        /// AddCommandExecute also uses for new rows.
        /// </summary>
        public static Dictionary<string, DatabaseTypeEnum> DBType = new Dictionary<string, DatabaseTypeEnum>
        {
            {"None", DatabaseTypeEnum.None },
            {"Local", DatabaseTypeEnum.SQLCompact },
            {"Server", DatabaseTypeEnum.MySQL }
        };
        /// <summary>
        /// Shows the ID and file name, e.g. ID 3 with data source db\a.sdf gives "3 a.sdf"; with no
        /// source it gives "3 not set".
        /// </summary>
        public override string ToString()
        {
            if(!string.IsNullOrEmpty(DataSource))
            return string.Format("{0} {1}", ID, System.IO.Path.GetFileName(DataSource));
            return string.Format("{0} not set", ID);
        }
    }
}
