/*
 * Backs the login users dialog. It loads every user row from the NNLogin model into UserList. The
 * selected row's values are copied into editable fields, and each field edit is written back onto
 * that row. Apply and Close save through the model's SetItem, and Close saves before it closes.
 * Delete removes the row from the database and the list, then picks a neighbouring row. The same
 * fields hold a new user's details while no row is selected.
 */
using DatabaseInterface.Default;
using DatabaseInterface.Dialog.Controls;
using DatabaseInterface.Model;
using NNViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DatabaseInterface.Dialog
{
    public class AddLoginUsersDlgViewModel : LoginCheckCtrlViewModel
    {
        /// <summary>
        /// Stays null when the constructor gets no database, and CloseCanExecute then stays false.
        /// </summary>
        UserLoginModel _userLoginModel;

        public AddLoginUsersDlgViewModel() : base()
        {
            IsTestLoginVisible = Visibility.Hidden;
            DeleteCommand = new Command(DeleteExecute, DeleteCanExecute);
        }
        /// <summary>
        /// A null db returns early, leaving AppCodes, the model and UserList unset.
        /// </summary>
        public AddLoginUsersDlgViewModel(IDatabaseContext db, string[] userTypes) : this()
        {
            if (db == null)
                return;

            AppCodes = new ObservableCollection<string>(userTypes);
            _userLoginModel = new UserLoginModel(db);
            UserList = new ObservableCollection<UserLoginDetail>(_userLoginModel.GetItems());
        }

        ///////////////////////////////////////////////////////////////////////////
        protected override void OnIdle(object sender, EventArgs e)
        {
            // Does not call the base handler. It clears the flag on every idle pass, so
            // HasPropertyChanged is true only between a field edit and the next idle.
            HasPropertyChanged = false;
        }
        /// <summary>
        /// The base notification runs first. While a row is selected, an edit to one of these five
        /// fields is written onto that row so the grid shows it at once. Other property names
        /// return before HasPropertyChanged is set.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

            if (SelectedUser == null)
                return;

            switch (info)
            {
                case "AppCode":
                    SelectedUser.AppCode = AppCode;
                    break;

                case "Email":
                    SelectedUser.Email = Email;
                    break;

                case "UserName":
                    SelectedUser.Username = UserName;
                    break;

                case "AccessLevel":
                    SelectedUser.AccessLevel = AccessLevel;
                    break;

                case "Password":
                    SelectedUser.Password = Password;
                    break;

                default:
                    return;
            }

            HasPropertyChanged = true;
        }

        /// <summary>
        /// Copying Password into RetypePassword makes the Password == RetypePassword test in
        /// UserDetailsValid pass without retyping.
        /// </summary>
        protected override void TestLoginExecute(object parameter)
        {
            RetypePassword = Password;
        }

        protected override bool ApplyCanExecute(object parameter)
        {
            return CloseCanExecute(parameter);
        }
        /// <summary>
        /// Apply runs only under the same test as Close, so the details are valid here. SetItem's
        /// returned ID is stored on both the row and the ID field. Clearing RetypePassword
        /// afterwards disables Apply and Close until the password is confirmed again.
        /// </summary>
        protected override void ApplyExecute(object parameter)
        {
            // With no user selected, the typed details are a new user, added to the list.
            if (SelectedUser == null)
            {
                // UserDetail builds a new object, so the added row does not share state with the
                // fields.
                var user = UserDetail;
                user.ID = -1;
                UserList.Add(user);
                // Selecting the new row reloads the fields from it. The values do not change.
                SelectedUser = user;
            }
            SelectedUser.ID = ID = _userLoginModel.SetItem(SelectedUser);
            RetypePassword = string.Empty;
        }

        protected override bool CloseCanExecute(object parameter)
        {
            return _userLoginModel != null && UserDetailsValid;
        }
        public override void CloseExecute(object parameter)
        {
            ApplyExecute(parameter);
            base.CloseExecute(parameter);
        }

        ///////////////////////////////////////////////////////////////////////////
        public ICommand DeleteCommand { get; set; }
        protected bool DeleteCanExecute(object parameter)
        {
            return SelectedUser != null;
        }
        /// <summary>
        /// Answering No leaves everything as it was. Only a row whose ID is above 1 is deleted from
        /// the database and removed from the list. The selection then stays at the same index if
        /// that index still exists, otherwise it moves to the last row, or to null when the list is
        /// empty. For example, deleting index 2 of 3 rows leaves 2 rows, and index 1 is selected.
        /// </summary>
        protected void DeleteExecute(object parameter)
        {
            var result = MessageBox.Show("Are you sure you want to delete item", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
                return;

            int index = UserIndex;

            if (ID > 1)
            {
                _userLoginModel.DeleteItem(ID);
                UserList.RemoveAt(index);
            }

            if (index < UserList.Count)
            {
                SelectedUser = UserList[index];
            }
            else
            {
                if (UserList.Count > 0)
                {
                    SelectedUser = UserList.Last();
                }
                else
                {
                    SelectedUser = null;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        public override void UpdateView<T>(T value)
        {
            var user = value as UserLoginDetail;
            RetypePassword = string.Empty;

            if (user == null)
            {
                ID = -1;
                Email = string.Empty;
                UserName = string.Empty;
                Password = string.Empty;
                AccessLevel = AccessLevelEnum.User;
                AppCode = AppCodes?.FirstOrDefault();
            }
            else
            {
                ID = user.ID;
                Email = user.Email;
                UserName = user.Username;
                Password = user.Password;
                AppCode = user.AppCode;
                AccessLevel = user.AccessLevel;
            }
        }

        /// <summary>
        /// Each read builds a new detail from the current fields. Edits to the returned object do
        /// not reach the fields.
        /// </summary>
        private UserLoginDetail UserDetail
        {
            get => new UserLoginDetail()
            {
                ID = ID,
                AppCode = AppCode,
                Email = Email,
                Username = UserName,
                Password = Password,
                AccessLevel = AccessLevel
            };
        }
        public bool IsNewUser
        {
            get => string.IsNullOrEmpty(UserName);
        }
        /// <summary>
        /// Requires a non-empty username, a non-empty password, and a password that matches the
        /// retyped one exactly.
        /// </summary>
        public bool UserDetailsValid
        {
            get => (!string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(UserName) && Password == RetypePassword);
        }

        ///////////////////////////////////////////////////////////////////////////
        public ObservableCollection<UserLoginDetail> UserList
        {
            get => GetValue<ObservableCollection<UserLoginDetail>>();
            set => SetValue(value);
        }
        public int UserIndex
        {
            get => GetValue<int>();
            set
            {
                if (UserIndex == value)
                    return;

                SetValue(value);
            }
        }
        /// <summary>
        /// The stored value changes before UpdateView reloads the fields. Any field write mirrored
        /// by NotifyPropertyChanged during the reload therefore lands on the new row, not the old
        /// one. Setting the same row again does nothing, so the fields are not reloaded.
        /// </summary>
        public UserLoginDetail SelectedUser
        {
            get => GetValue<UserLoginDetail>();
            set
            {
                if (SelectedUser == value)
                    return;

                SetValue(value);
                UpdateView(value);
            }
        }
        /// <summary>
        /// Each read builds a new collection holding every AccessLevelEnum value.
        /// </summary>
        public ObservableCollection<object> AccessLevelList
        {
            get => new ObservableCollection<object>(Enum.GetValues(typeof(AccessLevelEnum)).Cast<object>().ToList());
        }

        ///////////////////////////////////////////////////////////////////////////
        public int ID
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public string Email
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public AccessLevelEnum AccessLevel
        {
            get => GetValue<AccessLevelEnum>();
            set => SetValue(value);
        }
        /// <summary>
        /// Converts through AccessLevelEnumList in both directions, so text committed from the grid
        /// ends up in AccessLevel.
        /// </summary>
        public string AccessLevelString
        {
            get => AccessLevelEnumList.Value(AccessLevel);
            set => AccessLevel = AccessLevelEnumList.Value(value);
        }

        public override string AppCode
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public override string Password
        {
            get => base.Password;
            set => base.Password = value;
        }
        public override string UserName
        {
            get => base.UserName;
            set => base.UserName = value;
        }
    }
}
