/*
 * View model for the login control. UpdateView loads the configured database logins.
 * Property-change handling then picks the selected login and opens that database's user table.
 * Each time the list is loaded or the typed credentials change, they are checked against the
 * users. Login is enabled only when the app key is valid and a user matched. The app key command
 * either opens the user editor or restarts the application.
 */
using DatabaseInterface.Default;
using DatabaseInterface.Model;
using DatabaseInterface.SQLDatabase;
using DatabaseInterface.Views;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DatabaseInterface.UIControls
{
    public class UserLoginCtrlModel : ViewModel
    {
        public UserLoginCtrlModel() : base()
        {
            LoginCommand = new Command(LoginCommandExecute, LoginCommandCanExecute);
            AppKeyCommand = new Command(AppKeyCommandExecute);

            IsRetypePasswordVisible = Visibility.Collapsed;
            IsTestLoginVisible = Visibility.Collapsed;

            ShowAppKeyInfo = Visibility.Collapsed;
        }


        public Command LoginCommand { get; set; }
        private void LoginCommandExecute(object parameter)
        {
            // Nothing happens when no Close callback has been assigned.
            Close?.Invoke(this);
        }
        private bool LoginCommandCanExecute(object parameter)
        {
            // _LoginValid is a plain field, so OnIdle re-raises this check on every idle pass.
            return AppKeyValid() && _LoginValid;
        }


        public Command AppKeyCommand { get; set; }
        /// <summary>
        /// With a valid key, opens the users dialog modally on a new context for the current login.
        /// A null AppCodes is passed as an empty array. The user list is reloaded after the dialog
        /// closes, so edits made there count for login. Without a valid key, the application
        /// restarts only when a default model exists.
        /// </summary>
        private void AppKeyCommandExecute(object param)
        {
            if (AppKeyValid())
            {
                var view = new Dialog.AddLoginUsersDlg(new SQLContext(DatabaseLogin), AppCodes?.ToArray() ?? new string[0])
                {
                    Owner = Application.Current.MainWindow,
                };

                view.ShowDialog();
                UserLogins = UserLoginList?.GetItems();
            }
            else
            {
                if (DatabaseLinks.Content.GetDefaultModel() != null)
                {
                    Process.Start(Environment.ProcessPath);
                    Application.Current.Shutdown();
                }
            }
        }


        public Action<object> Close { get; set; }

        /// <summary>The roles a new login can be given.</summary>
        public ObservableCollection<string> AppCodes { get; set; }

        /// <summary>
        /// Read-through to the selected database login. Assignments are ignored.
        /// </summary>
        public override string AppKey
        {
            get => DatabaseLogin?.AppKey;
            set { }
        }
        public override string AppCode
        {
            get => DatabaseLogin?.AppCode;
            set { }
        }
        public ObservableCollection<DefaultLogin> DatabaseLoginList
        {
            get => GetValue<ObservableCollection<DefaultLogin>>();
            set => SetValue(value);
        }
        public DefaultLogin DatabaseLogin
        {
            get => GetValue<DefaultLogin>();
            set => SetValue(value);
        }
        public UserLoginModel UserLoginList
        {
            get => GetValue<UserLoginModel>();
            set => SetValue(value);
        }
        private bool _LoginValid;
        public IEnumerable<UserLoginDetail> UserLogins
        {
            get => GetValue<IEnumerable<UserLoginDetail>>();
            set => SetValue(value);
        }
        /// <summary>
        /// An unnotified auto-property, set to the user matched by the last credential check, or
        /// null.
        /// </summary>
        public UserLoginDetail SelectedUser
        {
            get;
            set;
        }
        
        public Visibility IsRetypePasswordVisible
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }
        public Visibility IsTestLoginVisible
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }
        public virtual string UserName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public virtual string Password
        {
            get => Getstring();
            set => SetValue(value);
        }

        public virtual string PasswordStatus
        {
            get => Getstring();
            set => SetValue(value);
        }
        public Visibility ViewVisible
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }
        public Visibility ShowAppKeyInfo
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }

        public string AppKeyLabel
        {
            get => Getstring();
            set => SetValue(value);
        }


        /// <summary>
        /// Shows the app key info when the key is invalid or no users are loaded. Nothing here
        /// hides it again.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);

            if (!AppKeyValid() || UserLogins == null || UserLogins.Count() == 0)
            {
                ShowAppKeyInfo = Visibility.Visible;
            }

            LoginCommand.RaiseCanExecute();
        }
        /// <summary>
        /// Changes cascade in order. A new login list selects its first IsSelected entry, or null.
        /// A new login builds the user model, and a new model loads the users and rechecks the
        /// credentials.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

            switch (info)
            {
                case "DatabaseLoginList":
                    DatabaseLogin = DatabaseLoginList.FirstOrDefault(x => x.IsSelected);
                    break;

                case "DatabaseLogin":
                    // Null or any other database type matches no case, so UserLoginList keeps its
                    // previous value.
                    switch (DatabaseLogin?.DatabaseType)
                    {
                        case DatabaseTypeEnum.SQLCompact:
                            if (File.Exists(DatabaseLogin.DataSource) && !String.IsNullOrEmpty(DatabaseLogin.Password))
                            {
                                // Only the connection fields are copied into a new login, so
                                // AppKey and AppCode are not passed to the model.
                                UserLoginList = new UserLoginModel(new DefaultLogin()
                                {
                                    DatabaseType = DatabaseLogin.DatabaseType,
                                    DataSource = DatabaseLogin.DataSource,
                                    IP = DatabaseLogin.IP,
                                    Port = DatabaseLogin.Port,
                                    UserName = DatabaseLogin.UserName,
                                    Password = DatabaseLogin.Password
                                });
                            }
                            else
                                UserLoginList = null;
                            break;

                        case DatabaseTypeEnum.MySQL:
                            UserLoginList = new UserLoginModel(new DefaultLogin()
                            {
                                DatabaseType = DatabaseLogin.DatabaseType,
                                DataSource = DatabaseLogin.DataSource,
                                IP = DatabaseLogin.IP,
                                Port = DatabaseLogin.Port,
                                UserName = DatabaseLogin.UserName,
                                Password = DatabaseLogin.Password
                            });
                            break;
                    }
                    break;

                case "UserLoginList":
                    UserLogins = UserLoginList?.GetItems();
                    // An empty user table with a valid key changes the label to Login.
                    if (AppKeyValid() && UserLogins?.Count() == 0)
                    {
                        AppKeyLabel = "Login";
                    }
                    // The user and password typed are checked against this database's users.
                    goto case "Password";

                case "UserName":
                case "Password":
                    // The flag is cleared first so that every early exit leaves login disabled.
                    // Usernames are compared trimmed on both sides, while passwords must match
                    // exactly. For example, a stored " bob" matches a typed "bob ", but "Pw" does
                    // not match "pw".
                    _LoginValid = false;
                    if (!String.IsNullOrEmpty(UserName) && !String.IsNullOrEmpty(Password))
                    {
                        if (UserLogins == null)
                            return;

                        SelectedUser = UserLogins.FirstOrDefault(x => x.Username.Trim() == this.UserName.Trim() && x.Password == this.Password);
                        _LoginValid = SelectedUser != null;
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the label and reloads the logins. The reload starts the property-change cascade
        /// above.
        /// </summary>
        public override void UpdateView()
        {
            AppKeyLabel = "App Key";
            DatabaseLoginList = new ObservableCollection<DefaultLogin>(DatabaseLinks.Content.DefaultLoginList);
        }
    }
}
