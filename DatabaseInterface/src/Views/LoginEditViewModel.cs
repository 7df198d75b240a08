/*
 * Edits one login record at a time. UpdateView copies a DefaultLogin into bindable properties, and
 * each later property change rebuilds a fresh login from those properties and compares it with the
 * loaded one. Logins that differ are kept in a dictionary keyed by ID, and a login edited back to
 * its loaded values is dropped from it. Apply writes the kept logins to DefaultModel and empties
 * the dictionary. PropertyCollection.PreventPropertyChange must stay true while UpdateView fills
 * the properties, so that loading is not recorded as an edit. The database type string decides
 * whether file fields or remote server fields are shown and how DataSource is built.
 */
using DatabaseInterface.Default;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using PropertyCollection = NNViewModel.PropertyCollection;

namespace DatabaseInterface.Views
{
    public class LoginEditViewModel : WindowViewModel
    {
        /// <summary>
        /// The login as UpdateView loaded it, used as the baseline for change detection; while it
        /// is null no edits are tracked. ID and IsSelected read straight from it.
        /// </summary>
        protected DefaultLogin _selectedLogin;
        /// <summary>
        /// Pending edits keyed by login ID, each holding the latest snapshot built by
        /// GetSelectedValue; emptied once Apply has written them.
        /// </summary>
        protected Dictionary<int, DefaultLogin> _changedDic = new Dictionary<int, DefaultLogin>();

        public LoginEditViewModel()
        {
            CreateDatabaseCommand = new Command(CreateDatabaseCommandExecute, CreateDatabaseCommandCanExecute);
            SelectDatabaseCommand = new Command(SelectDatabaseCommandExecute);
            TestLoginCommand = new Command(TestLoginCommandExecute, TestLoginCommandCanExecute);

            IsRetypePasswordVisible = Visibility.Visible;
            IsTestLoginVisible = Visibility.Hidden;
            IsHasFileLocation = Visibility.Hidden;

            // The list holds the enum member names, so any entry chosen from it can be turned back
            // into the enum by Enum.Parse in GetSelectedValue.
            DatabaseTypeList = new ObservableCollection<string>(Enum.GetNames(typeof(DatabaseTypeEnum)));
        }
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            // UpdateView sets this flag while it loads a login, so the loaded values are not
            // treated as edits.
            if (PropertyCollection.PreventPropertyChange)
                return;

            // Builds the current snapshot and records or clears it in the change dictionary; null
            // means no login is loaded yet.
            var item = GetSelectedValue();
            if (item == null)
                return;

            // Copies the one changed property onto the snapshot. RetypePassword is not part of the
            // login and only refreshes the password status. DatabasePath and DatabaseName have no
            // field of their own; they reach the login through DataSource, which the snapshot
            // already holds.
            switch (info)
            {
                case "AppCode":
                    item.AppCode = ((ApplicationKey)this).AppCode;
                    break;
                case "AppKey":
                    item.AppKey = ((ApplicationKey)this).AppKey;
                    break;
                case "Password":
                    item.Password = Password;
                    break;
                case "RetypePassword":
                    TestPassword();
                    break;
                case "UserName":
                    item.UserName = UserName;
                    break;
                case "DatabaseType":
                    item.DatabaseType = base.ParseEnum<DatabaseTypeEnum>(DatabaseType);
                    break;
                case "Location":
                    item.Location = Location;
                    break;
                case "IP":
                    item.IP = IP;
                    break;
                case "Port":
                    item.Port = Port;
                    break;
                case "DatabasePath":
                case "DatabaseName":
                    break;
            }
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            // The create command's can-execute check also sets IsHasFileLocation, so this call
            // keeps that visibility current on every idle pass.
            CreateDatabaseCommand.RaiseCanExecute();

            // The visibility is set before TestLoginCommand's can-execute is raised, because that
            // check reads IsTestLoginVisible.
            IsTestLoginVisible = string.IsNullOrEmpty(Password) ? Visibility.Hidden : Visibility.Visible;
            TestLoginCommand.RaiseCanExecute();
        }

        protected override bool ApplyCanExecute(object parameter)
        {
            return base.ApplyCanExecute(parameter);
        }

        /// <summary>
        /// Every changed login is written to the settings table it was loaded from.
        /// </summary>
        protected override void ApplyExecute(object parameter)
        {
            // When DefaultModel is null nothing is written, yet the dictionary is still cleared
            // below, so those edits are dropped.
            foreach (var login in _changedDic.Values)
                DefaultModel?.SetItem(login);
            _changedDic.Clear();
            base.ApplyExecute(parameter);
        }

        /// <summary>The settings table the logins come from.</summary>
        protected DefaultLoginModel DefaultModel { get; set; }

        protected override bool CloseCanExecute(object parameter)
        {
            return base.CloseCanExecute(parameter);
        }

        public override void CloseExecute(object parameter)
        {
            base.CloseExecute(parameter);
        }

        public Command TestLoginCommand { get; set; }
        /// <summary>
        /// Enabled exactly when the test-login button is visible, which OnIdle ties to a non-empty
        /// password.
        /// </summary>
        private bool TestLoginCommandCanExecute(object parameter)
        {
            return IsTestLoginVisible == Visibility.Visible;
        }

        protected virtual void TestLoginCommandExecute(object parameter)
        {
        }

        public Command SelectDatabaseCommand { get; set; }
        private void SelectDatabaseCommandExecute(object parameter)
        {
        }

        public Command CreateDatabaseCommand { get; set; }
        private void CreateDatabaseCommandExecute(object parameter)
        {
        }

        private bool CreateDatabaseCommandCanExecute(object parameter)
        {
            // Reset first so the file-location controls are hidden whenever the checks below fail.
            IsHasFileLocation = Visibility.Hidden;
            if (string.IsNullOrEmpty(DatabaseName) || string.IsNullOrEmpty(Password))
                return false;

            // Example: type SQLCompact, DatabasePath "data" and DatabaseName "app" give DataSource
            // "data\app.sdf". If no such file exists, the location is shown and the command is
            // enabled. An existing file, or any other type, disables it.
            if (DatabaseType == "SQLCompact" && !File.Exists(DataSource))
                IsHasFileLocation = Visibility.Visible;

            return IsHasFileLocation == Visibility.Visible;
        }

        public override void UpdateView<T>(T item)
        {
            // Cleared first, so a call with an item that is not a login leaves nothing selected
            // and stops change tracking.
            _selectedLogin = null;
            var login = item as DefaultLogin;
            if (login == null)
                return;

            // Every property set between here and the reset below fires NotifyPropertyChanged,
            // which returns early while this flag is true.
            PropertyCollection.PreventPropertyChange = true;
            DatabaseType = login.DatabaseType.ToString();
            Location = login.Location;
            // IsSelected's setter discards the value, and its getter reads the selected login,
            // which is only assigned at the end of this method.
            IsSelected = login.IsSelected;
            IP = login.IP;
            Port = login.Port;

            UserName = login.UserName;
            Password = login.Password;
            ((ApplicationKey)this).AppCode = login.AppCode;
            ((ApplicationKey)this).AppKey = login.AppKey;

            // DataSource is split into the folder and file name that the DataSource property later
            // recombines; an empty DataSource leaves both empty.
            if(string.IsNullOrEmpty(login.DataSource))
            {
                DatabasePath = DatabaseName = string.Empty;
            }
            else
            {
                DatabasePath = Path.GetDirectoryName(login.DataSource);
                DatabaseName = Path.GetFileName(login.DataSource);
            }
            PropertyCollection.PreventPropertyChange = false;

            // Assigned only after loading, so the comparison baseline is the untouched login.
            _selectedLogin = login;
        }

        private void TestPassword()
        {
            // Status rules: an empty password gives an empty status, a password with no retype
            // gives " ?", differing entries give "Error" and equal ones give "OK". Example:
            // Password "abc" with RetypePassword "abd" gives "Error" and ApplyData false.
            if (string.IsNullOrEmpty(Password))
                PasswordStatus = string.Empty;
            else
                if (string.IsNullOrEmpty(RetypePassword))
                PasswordStatus = " ?";
            else
                if (Password != RetypePassword)
                PasswordStatus = "Error";
            else
                PasswordStatus = "OK";

            // ApplyData is true only when both fields are equal, which includes both being empty
            // or both being null.
            ApplyData = RetypePassword == Password;
        }

        protected DefaultLogin GetSelectedValue()
        {
            if (_selectedLogin == null)
                return null;

            // The snapshot takes its ID from the loaded login and every other field from the
            // current properties. Enum.Parse ignores case but throws if DatabaseType names no enum
            // member.
            var login = new DefaultLogin
            {
                ID = ID,
                DatabaseType = (DatabaseTypeEnum)Enum.Parse(typeof(DatabaseTypeEnum), DatabaseType, true),
                Location = Location,
                IsSelected = IsSelected,
                IP = IP,
                Port = Port,
                DataSource = DataSource,

                UserName = UserName,
                Password = Password,
                AppCode = ((ApplicationKey)this).AppCode,
                AppKey = ((ApplicationKey)this).AppKey
            };

            // ID is not compared because it always comes from the loaded login. When every field
            // matches, the edits have been undone, so any pending entry is removed and the
            // unchanged snapshot is returned.
            if (_selectedLogin.DatabaseType == login.DatabaseType
                && _selectedLogin.Location == login.Location
                && _selectedLogin.IsSelected == login.IsSelected
                && _selectedLogin.IP == login.IP
                && _selectedLogin.Port == login.Port
                && _selectedLogin.DataSource == login.DataSource
                && _selectedLogin.UserName == login.UserName
                && _selectedLogin.Password == login.Password
                && _selectedLogin.AppCode == login.AppCode
                && _selectedLogin.AppKey == login.AppKey)
            {
                if (_changedDic.ContainsKey(login.ID))
                    _changedDic.Remove(login.ID);

                return login;
            }

            // A differing snapshot replaces any earlier one for the same ID, so the dictionary
            // holds only the latest state of each login.
            if (!_changedDic.ContainsKey(login.ID))
                _changedDic.Add(login.ID, login);

            _changedDic[login.ID] = login;
            return _changedDic[login.ID];
        }

        public override Visibility IsApplyVisible
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        public Visibility IsRetypePasswordVisible
        {
            get { return GetValue<Visibility>("IsRetypePasswordVisible"); }
            set { SetValue<Visibility>("IsRetypePasswordVisible", value); }
        }

        public Visibility IsTestLoginVisible
        {
            get { return GetValue<Visibility>("IsTestLoginVisible"); }
            set { SetValue<Visibility>("IsTestLoginVisible", value); }
        }

        public Visibility IsHasFileLocation
        {
            get { return GetValue<Visibility>("IsHasFileLocation"); }
            set { SetValue<Visibility>("IsHasFileLocation", value); }
        }
        public Visibility IsSQLCompactVisibility
        {
            get { return GetValue<Visibility>("IsSQLCompactVisibility"); }
            set { SetValue<Visibility>("IsSQLCompactVisibility", value); }
        }

        public int ID
        {
            // Needs a loaded login, since it reads _selectedLogin directly.
            get { return _selectedLogin.ID; }
        }

        public virtual bool IsSelected
        {
            get { return _selectedLogin.IsSelected; }
            set { }
        }

        #region Supposed to be in the model

        public virtual string Password
        {
            get { return GetValue<string>("Password"); }
            set { SetValue<string>("Password", value); }
        }

        public virtual string PasswordStatus
        {
            get { return GetValue<string>("PasswordStatus"); }
            set { SetValue<string>("PasswordStatus", value); }
        }

        public string RetypePassword
        {
            get { return GetValue<string>("RetypePassword"); }
            set
            {
                SetValue<string>("RetypePassword", value);
            }
        }

        public virtual string UserName
        {
            get { return GetValue<string>("UserName"); }
            set { SetValue<string>("UserName", value); }
        }

        public string DatabasePath
        {
            get { return GetValue<string>("DatabasePath"); }
            set { SetValue<string>("DatabasePath", value); }
        }

        public string DatabaseName
        {
            get { return GetValue<string>("DatabaseName"); }
            set
            {
                SetValue<string>("DatabaseName", value);
            }
        }

        public ObservableCollection<string> DatabaseTypeList
        {
            get { return GetValue<ObservableCollection<string>>("DatabaseTypeList"); }
            set { SetValue<ObservableCollection<string>>("DatabaseTypeList", value); }
        }

        public string DatabaseType
        {
            get { return GetValue<string>("DatabaseType"); }
            set
            {
                SetValue<string>("DatabaseType", value); 

                // "None" and "SQLCompact" are file databases, so they show the file fields and
                // hide the remote server fields; every other type does the reverse.
                switch (value)
                {
                    case "None":
                    case "SQLCompact":
                        IsSQLCompactVisibility = Visibility.Visible;
                        RemoteServerVisibility = Visibility.Collapsed;
                        break;
                    default:
                        IsSQLCompactVisibility = Visibility.Collapsed;
                        RemoteServerVisibility = Visibility.Visible;
                        break;
                }
            }
        }

        public string DataSource
        {
            get
            {
                string dataSource;
                // For file types the folder and name are joined, and ".sdf" is appended when the
                // name has no extension: "data" and "app" give "data\app.sdf", while "app.mdf" is
                // kept as it is. Other types use DatabaseName alone.
                switch (DatabaseType)
                {
                    case "None":
                    case "SQLCompact":
                        // Null parts become empty strings before Path.Combine; when both are empty
                        // the result is ".sdf".
                        dataSource = Path.Combine(string.IsNullOrEmpty(DatabasePath) ? "" : DatabasePath,
                              string.IsNullOrEmpty(DatabaseName) ? "" : DatabaseName);

                        if (string.IsNullOrEmpty(Path.GetExtension(dataSource)))
                            dataSource += ".sdf"; // if no extension, assume sql compact
                        break;
                    default:
                        dataSource = DatabaseName;
                        break;
                }
                return dataSource;
            }
        }

        public string Location
        {
            get { return GetValue<string>("Location"); }
            set { SetValue<string>("Location", value); }
        }
        #region Remote Server

        public Visibility RemoteServerVisibility
        {
            get { return GetValue<Visibility>("RemoteServerVisibility"); }
            set
            {
                SetValue<Visibility>("RemoteServerVisibility", value);
            }
        }
        public string IP
        {
            get { return GetValue<string>("IP"); }
            set
            {
                SetValue<string>("IP", value);
            }
        }
        public string Port
        {
            get { return GetValue<string>("Port"); }
            set
            {
                SetValue<string>("Port", value);
            }
        }
        #endregion
        #endregion

        public DataTableModel TableModel { get; set; }
    }
}
