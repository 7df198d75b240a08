/*
 * Holds the editable fields of one database login and keeps them consistent while the user edits.
 * DataSource, DatabasePath and DatabaseName feed each other through NotifyPropertyChanged. For
 * MySQL the name alone is the source, otherwise source is folder plus file. Choosing a type in
 * DatabaseListItem switches which input panels are visible, and password edits drive
 * PasswordStatus and the test-login button. OnIdle compares the fields with the last applied
 * DefaultLogin to set IsChanged and asks all three commands to re-evaluate. Apply and
 * NewDefaultLogin turn the fields back into a DefaultLogin.
 */
using DatabaseInterface.Default;
using DatabaseInterface.SQLDatabase;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using NNViewModel;
namespace DatabaseInterface.UIControls
{
    public class LoginCtrlModel : ViewModel
    {
        public LoginCtrlModel()
            : base()
        {
            CreateDatabaseCommand = new Command(CreateDatabaseCommandExecute, CreateDatabaseCommandCanExecute);
            SelectDatabaseCommand = new Command(SelectDatabaseCommandExecute);
            TestLoginCommand = new Command(TestLoginCommandExecute, TestLoginCommandCanExecute);

            IsRetypePasswordVisible = Visibility.Visible;
            IsTestLoginVisible = Visibility.Hidden ;
            IsHasFileLocation = Visibility.Hidden;
            IsSQLCompactVisibility  = Visibility.Hidden ;
            RemoteServerVisibility  = Visibility.Hidden ;
        }

        /// <summary>
        /// Needs login to be a DefaultLogin: otherwise _selectedLogin is null and UpdateView fails
        /// on its first read. DatabaseTypeList is filled only here, from the enum names.
        /// </summary>
        public LoginCtrlModel(DatabaseInterface.SQLDatabase.ILoginDetail login)
            : this()
        {
            DatabaseTypeList = new  ObservableCollection<string>(Enum.GetNames(typeof(DatabaseTypeEnum)));
            
            _selectedLogin  = login as DefaultLogin;
           
            UpdateView(_selectedLogin );

        }

        /// <summary>
        /// Baseline for HasValuesChanged; replaced by Apply.
        /// </summary>
        DefaultLogin  _selectedLogin;


        public bool IsChanged { get; set; }

        public Visibility IsRetypePasswordVisible { get { return GetValue<Visibility>("IsRetypePasswordVisible"); } set { SetValue("IsRetypePasswordVisible", value); } }
        public Visibility IsTestLoginVisible { get { return GetValue<Visibility>("IsTestLoginVisible"); } set { SetValue("IsTestLoginVisible", value); } }
        public Visibility IsHasFileLocation { get { return GetValue<Visibility>("IsHasFileLocation"); } set { SetValue("IsHasFileLocation", value); } }

        public Visibility IsSQLCompactVisibility { get { return GetValue<Visibility>("IsSQLCompactVisibility"); } set { SetValue("IsSQLCompactVisibility", value); } }
        public Visibility RemoteServerVisibility { get { return GetValue<Visibility>("RemoteServerVisibility"); } set { SetValue("RemoteServerVisibility", value); } }

        public ObservableCollection<string> DatabaseTypeList { get { return GetValue<ObservableCollection<string>>("DatabaseTypeList"); } set { SetValue("DatabaseTypeList", value); } }

        public string DatabaseListItem { get { return GetValue<string>("DatabaseListItem"); } set { SetValue("DatabaseListItem", value); } }

        public int ID { get { return GetValue<int>("ID"); } set { SetValue<int >("ID", value); } }
        public DatabaseTypeEnum DatabaseType { get { return GetValue<DatabaseTypeEnum>("DatabaseType"); } set { SetValue<DatabaseTypeEnum>("DatabaseType", value); } }
        public bool IsSelected { get { return GetValue<bool>("IsSelected"); } set { SetValue<bool>("IsSelected", value); } }

        public string Password { get { return GetValue<string>("Password"); } set { SetValue<string>("Password", value); } }
        public string PasswordStatus { get { return GetValue<string>("PasswordStatus"); } set { SetValue<string>("PasswordStatus", value); } }
     
        public string RetypePassword { get { return GetValue<string>("RetypePassword"); } set { SetValue<string>("RetypePassword", value); } }

        public string UserName { get { return GetValue<string>("UserName"); } set { SetValue<string>("UserName", value); } }

        public string DatabasePath { get { return GetValue<string>("DatabasePath"); } set { SetValue<string>("DatabasePath", value); } }
        public string DatabaseName { get { return GetValue<string>("DatabaseName"); } set { SetValue<string>("DatabaseName", value); } }
        public string DataSource { get { return GetValue<string>("DataSource"); } set { SetValue<string>("DataSource", value); } }
        public string Location { get { return GetValue<string>("Location"); } set { SetValue<string>("Location", value); } }

        public string IP { get { return GetValue<string>("IP"); } set { SetValue<string>("IP", value); } }
        public string Port { get { return GetValue<string>("Port"); } set { SetValue<string>("Port", value); } }

        /// <summary>
        /// MySQL counts as present without a check; any other type needs a file at DataSource, so a
        /// null or empty source gives false.
        /// </summary>
        public Boolean IsExist { get { return (DatabaseType == DatabaseTypeEnum.MySQL) ||  File.Exists (DataSource); } }

        public string TableName
        {
            get
            {
                // Example: ID 3 with source "data\app.sdf" gives "3 app.sdf"; with no source, "3
                // not set".
                if (!string.IsNullOrEmpty(this.DataSource))
                    return string.Format("{0} {1}", this.ID, Path.GetFileName(this.DataSource));
                return string.Format("{0} not set", this.ID);
            }
        }
        

        public DataTableModel TableModel { get; set; }


        #region command

        //
        //Test login information
        //
        public Command TestLoginCommand { get; set; }

        private bool TestLoginCommandCanExecute(object parameter)
        {
            return IsTestLoginVisible == Visibility.Visible;
        }
        /// <summary>
        /// Only a non-null TableModel counts as success, and then the password is copied into
        /// RetypePassword, which sets PasswordStatus to "OK".
        /// </summary>
        protected virtual void TestLoginCommandExecute(object parameter)
        {
            SetTableModel();
            if (TableModel != null )
            {
                this.RetypePassword= this.Password;
               
            }
        }


        public Command SelectDatabaseCommand { get; set; }

        private void SelectDatabaseCommandExecute(object parameter)
        { 
            // The current folder and file are offered as the dialog's starting point, and its
            // result is split back; each assignment rebuilds DataSource.
            string fileName = Path.Combine(DatabasePath, DatabaseName);
            fileName = NNDialog.SQLCompactFile(fileName);

            DatabasePath = Path.GetDirectoryName(fileName);
            DatabaseName = Path.GetFileName(fileName);
        }

        public Command CreateDatabaseCommand { get; set; }

        private void CreateDatabaseCommandExecute(object parameter)
        {
            // Builds the context from a fresh snapshot of the fields, not from _selectedLogin.
            SQLContext context = new SQLContext(NewDefaultLogin);
            context.CreateDatabase();
        }
        /// <summary>
        /// Also sets IsHasFileLocation as a side effect, which re-evaluates test-login visibility.
        /// True only when name and both passwords are filled and equal, the type is SQLCompact and
        /// no file exists yet at DataSource.
        /// </summary>
        private bool CreateDatabaseCommandCanExecute(object parameter)
        {
            // Reset first so that any failed check leaves the location row hidden.
            IsHasFileLocation = Visibility.Hidden;
            if (string.IsNullOrEmpty(DatabaseName) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(RetypePassword))
                return false;
            if (Password != RetypePassword)
                return false;

            if (DatabaseType == DatabaseTypeEnum.SQLCompact && !File.Exists(DataSource))
            {
                IsHasFileLocation = Visibility.Visible;
            }

            return IsHasFileLocation == Visibility.Visible;
        }

        #endregion

        /// <summary>
        /// Runs on idle, so IsChanged and the commands' enabled state follow the latest field
        /// values without explicit calls from the setters.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            
            base.OnIdle(sender, e);
            this.IsChanged = HasValuesChanged(_selectedLogin);
            CreateDatabaseCommand.RaiseCanExecute();
            SelectDatabaseCommand.RaiseCanExecute();
            TestLoginCommand.RaiseCanExecute();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch (info)
            {
                case "DatabaseListItem":
                    // Parsing ignores case and the list holds enum names, so any listed item
                    // parses; the panel switch below compares exact text.
                    this.DatabaseType = (DatabaseTypeEnum)Enum.Parse(typeof(DatabaseTypeEnum), this.DatabaseListItem, true);
                    switch (this.DatabaseListItem)
                    {
                        case "None":
                            IsSQLCompactVisibility = Visibility.Collapsed;
                            RemoteServerVisibility = Visibility.Collapsed;
                            break;
                        case "SQLCompact":
                            IsSQLCompactVisibility = Visibility.Visible;
                            RemoteServerVisibility = Visibility.Collapsed;
                            break;
                        // Every type other than None and SQLCompact is treated as a remote server
                        // needing IP and port.
                        default:
                            IsSQLCompactVisibility = Visibility.Collapsed;
                            RemoteServerVisibility = Visibility.Visible ;
                            break;
                    }

                    break;

                case "DataSource":

                    if (string.IsNullOrEmpty(DataSource)) 
                    {
                        // Both parts are cleared together so the DatabasePath branch below stops
                        // at its empty check and does not rebuild a source.
                        this.DatabasePath = DatabaseName = string.Empty;
                        break;
                    }
                    // Both parts come from the source as given: setting the folder first rebuilds
                    // the source from the old file name.
                    var source = DataSource;
                    this.DatabasePath = Path.GetDirectoryName(source);
                    this.DatabaseName = Path.GetFileName(source);
                    
                    break;
                case "DatabasePath":
                case "DatabaseName":


                    // A MySQL source is the bare database name, so the folder is ignored and an
                    // empty name leaves the source unchanged.
                    if (this.DatabaseType == DatabaseTypeEnum.MySQL)
                    {
                        if (!string.IsNullOrEmpty(this.DatabaseName) && this.DataSource != this.DatabaseName)
                        {
                            this.DataSource = this.DatabaseName;
                        }
                        break;
                    }

                    if (string.IsNullOrEmpty(DatabasePath) || string.IsNullOrEmpty(DatabaseName))
                        break;
                    var t = Path.Combine(this.DatabasePath, this.DatabaseName);
                    // Compared trimmed and case-insensitively, and only assigned when different,
                    // so the DataSource branch splitting the value back does not set off another
                    // round of updates. Example: folder "data", file "app.sdf" gives
                    // "data\app.sdf"; an existing "DATA\APP.SDF" is left as is.
                    if (this.DataSource?.Trim().ToUpper() != t.Trim().ToUpper())
                    {
                        this.DataSource = t.Trim() ;
                    }
                    break;
                case "IsHasFileLocation":
                case "Password":
                    // The test button shows only when the database exists, a password is entered
                    // and the create-database location row is hidden.
                    this.IsTestLoginVisible = (this.IsExist && !string.IsNullOrEmpty(this.Password) && (IsHasFileLocation != Visibility.Visible)) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                    this.TestPassword();
                    break;
                case "RetypePassword":
                    this.TestPassword();
                    break  ;


            }
        }

        /// <summary>
        /// Requires a non-null login. DataSource is set after DatabaseType so its split into folder
        /// and file uses the new type. DatabaseListItem is set last so the panel visibility matches
        /// the loaded type.
        /// </summary>
        public void UpdateView(DefaultLogin login)
        {
            this.ID = login.ID;
            this.DatabaseType = login.DatabaseType;
            this.Location = login.Location;
            this.IsSelected = login.IsSelected;
            this.IP = login.IP;
            this.Port = login.Port;
            this.DataSource = login.DataSource;
            this.UserName = login.UserName;
            this.Password = login.Password;
            ((ApplicationKey)this).AppCode = login.AppCode;
            ((ApplicationKey)this).AppKey = login.AppKey;

            this.DatabaseListItem = this.DatabaseType.ToString();
            
        }
        
        
        /// <summary>
        /// The snapshot becomes the new baseline, so IsChanged stays false until a field differs
        /// from it.
        /// </summary>
        public DefaultLogin Apply()
        {
            IsChanged = false;
             _selectedLogin = this.NewDefaultLogin;

              return _selectedLogin;
        }

        /// <summary>
        /// Builds a new object on every read from the current field values.
        /// </summary>
        public DefaultLogin NewDefaultLogin
        {
            get
            {
                return new DefaultLogin()
                {
                    ID = this.ID,
                    DatabaseType = this.DatabaseType,
                    Location = this.Location,
                    IsSelected = this.IsSelected,
                    IP = this.IP,
                    Port = this.Port,
                    DataSource = this.DataSource,
                    UserName = this.UserName,
                    Password = this.Password,
                    AppCode = ((ApplicationKey)this).AppCode,
                    AppKey = ((ApplicationKey)this).AppKey
                };
            }
        }


        public void SetTableModel()
        {
                TableModel = SqlCompactDatabase.GetDataTable(NewDefaultLogin);
        }



        /// <summary>
        /// Example: Password "a" with an empty retype gives " ?" and false; "a" and "b" give
        /// "Error". The return compares the values directly, so two empty values also give true.
        /// </summary>
        public bool TestPassword()
        {
            if (string.IsNullOrEmpty(Password))
            {
                this.PasswordStatus = string.Empty;
            }
            else if (string.IsNullOrEmpty(RetypePassword))
            {
                this.PasswordStatus = " ?";
            }
            else if (this.Password != this.RetypePassword)
            {
                this.PasswordStatus = "Error";
            }
            else
            {
                this.PasswordStatus = "OK";
            }
            return this.RetypePassword == this.Password;

        }

        private bool HasValuesChanged(DefaultLogin value)
        {
            // With no baseline nothing counts as changed.
            if (value == null)
                return false;
            return (     this.ID != value.ID

                       || DatabaseType != value.DatabaseType
                       || this.Location != value.Location
                       || this.IsSelected != value.IsSelected
                       || this.IP != value.IP
                       || this.Port != value.Port
                       || this.DataSource != value.DataSource
                       || this.UserName != value.UserName
                       || this.Password != value.Password
                       || ((ApplicationKey)this).AppCode != value.AppCode 
                       || ((ApplicationKey)this).AppKey  != value.AppKey 

                    );
        }
    }
}
