/*
 * Represents one local database file as a selectable node whose login points at that file as an
 * SQL Compact data source. A click marks the node selected and broadcasts it through
 * PropertyCollection.FireSelectionChanged. Listeners then call GetDefaultDB, which opens the
 * file's login table once and caches the model for later calls.
 */
using System;
using NNViewModel;

namespace DatabaseInterface.Default
{
    public class FileRootNode : ViewModel
    {
        public FileRootNode(string appName, string fullPath)
        {
            Name = appName;
            FullPath = fullPath;
            ClickCommand = new Command(ClickCommandExecute);
            DoubleClickCommand = new Command(DoubleClickCommandExecute);
            LoginDetails = new DefaultLogin()
            {
                DatabaseType = DatabaseTypeEnum.SQLCompact,
                DataSource = FullPath,
                UserName = "Local",
                Password = "<local-database-password>",
            };
        }
        public Command ClickCommand { get; set; }

        public void ClickCommandExecute(object parameter)
        {
            IsSelected = true;
            PropertyCollection.FireSelectionChanged(this);
        }

        public Command DoubleClickCommand { get; set; }
        public void DoubleClickCommandExecute(object parameter)
        {

        }

        private DefaultLoginModel DB;

        /// <summary>
        /// Returns the cached model when there is one. Otherwise it reads the table first; any
        /// exception from that read or from building the model yields null and leaves the cache
        /// empty, so the next call tries again.
        /// </summary>
        public DefaultLoginModel GetDefaultDB()
        {
            if (DB != null) return DB;
            try
            {
                new DataTableModel(LoginDetails).GetTable();
                DB = new DefaultLoginModel(LoginDetails);
                return DB;
            }
            catch (Exception)
            {
            }
            return null;
        }


        public string Name { get; }
        public string File { get { return System.IO.Path.GetFileName(FullPath); } }
        public string FullPath{ get; }

        public bool IsSelected { get { return GetValue<bool>(); } set { SetValue(value); } }

        public SQLDatabase.ILoginDetail LoginDetails { get;  }
    }
}
