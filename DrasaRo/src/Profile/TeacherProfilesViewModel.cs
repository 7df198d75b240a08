/*
 * Drives the teacher profile window. Refresh reloads the tree as root nodes sorted by name, and
 * selecting a node copies its profile and login into the editor properties, preferring any unsaved
 * copy. On each idle tick the editor values are compared with the selected profile and login, and
 * differences are queued in two dictionaries keyed by TeacherRef or ProfileRef, which sets
 * ApplyData. Apply writes every queued profile and login through their models, clears the queues
 * and reloads at the same position. Adding and removing need a selected user whose AppCode is
 * "Administrator", and so does search.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DatabaseInterface;
using DatabaseInterface.Model;
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using DrasaRo.Search;
using NNServerClientViews.Profiles.Control;
using NNViewModel;

namespace DrasaRo.Profile
{
    public class TeacherProfilesViewModel : WindowViewModel
    {
        public TeacherProfilesViewModel()
        {
            AddTeacherCommand = new Command(AddTeacherExecute, AddTeacherCanExecute);
            RemoveCommand = new Command(RemoveExecute, RemoveCanExecute);
            // Search shares the administrator check, and OnIdle raises its CanExecute again on
            // every idle tick once a profile is selected.
            SearchCommand = new Command(SearchCommandExecute, DisableCanExecute);
        }


        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            // Index 0 selects the first teacher by name once the window has loaded, which in turn
            // fills the editor through NotifyPropertyChanged.
            Refresh(0);
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            // Nothing is compared until UpdateView has loaded a node that holds a TeacherProfile
            // and set _selectedProfile.
            if (_selectedProfile == null) return;
            // The non-short-circuit | makes both checks run every tick, so the login queue is
            // updated even when the profile already differs. ApplyData is true when either check
            // finds a difference, or when its queue still holds another teacher's edits.
            ApplyData = HasProfileChanged(_selectedProfile) | HasLoginChanged(_login);

            // Raising CanExecute after each comparison lets bound commands follow ApplyData and
            // the current user's AppCode.
            ApplyCommand.RaiseCanExecute();
            SearchCommand.RaiseCanExecute();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch (info)
            {
                case "SelectedProfile":
                    // Selecting a tree node, whether by the tree or by code, loads that node into
                    // the editor.
                    UpdateView(SelectedProfile);
                    break;

                case "Username":
                    break;

                case "Password":
                case "RetypePassword":
                    // Recomputes PasswordStatus whenever either password box changes.
                    IsPasswordValid();
                    break;

                case "PasswordStatus":
                    break;
            }


        }

        #region SearchCommand - ICommand

        private bool DisableCanExecute(object parameter)
        {
            return DatabaseFactory.SelectedUser?.AppCode == "Administrator";
        }

        public Command SearchCommand { get; set; }

        private void SearchCommandExecute(object parameter)
        {
            var dlg = new SearchView();
            dlg.DataModel.IsSearchTeacher = true;
            // The search dialog is limited to teachers and to the current academic year.
            dlg.DataModel.AcademicYearRef = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
            dlg.Owner = Win;
            if (dlg.ShowDialog() == true)
            {
                // The match is by TeacherRef over the root nodes. If none matches, SelectedProfile
                // becomes null and UpdateView leaves the editor fields as they were, with nothing
                // selected.
                SelectedProfile = ProfileList.FirstOrDefault(x => x.TeacherRef == dlg.DataModel.ProfileRef);
            }
        }

        #endregion


        #region AddTeacherCommand - ICommand

        private bool AddTeacherCanExecute(object parameter)
        {
            return DatabaseFactory.SelectedUser?.AppCode == "Administrator";
        }

        public Command AddTeacherCommand { get; set; }


        private void AddTeacherExecute(object parameter)
        {
            var dlg = new AddProfileView { Owner = Win };
            if (dlg.ShowDialog() == true)
            {
                var model = DatabaseFactory.Model<TeacherProfiles>();
                // The add dialog collects only contact fields; the other fields stay as a new
                // TeacherProfile sets them. A new TeacherRef comes from the model, and SetItem
                // returns the stored ID, which is used after the reload to find the new node.
                var teacher = new TeacherProfile
                {
                    TeacherRef = model.NewTeacherRef(),
                    Firstname = dlg.DataModel.Firstname,
                    Surname = dlg.DataModel.Surname,
                    DateOfBirth = dlg.DataModel.DateOfBirth,
                    Address = dlg.DataModel.Address,
                    PostCode = dlg.DataModel.PostCode,
                    Telephone = dlg.DataModel.Telephone,
                    Mobile = dlg.DataModel.Mobile,
                    E_Mail = dlg.DataModel.E_Mail
                };

                var id = model.SetItem(teacher);
                // -1 reloads without selecting anything, because the new teacher's sorted position
                // is not known yet; the next line selects the new node by ID.
                Refresh(-1);
                SelectedProfile = ProfileList.FirstOrDefault(x => x.Person.ID == id);
            }
        }

        #endregion

        #region ApplyCommandCommand - IRelayCommand

        protected override bool ApplyCanExecute(object parameter)
        {
            return ApplyData;
        }

        /// <summary>
        /// Writes every queued profile, then every queued login. It reselects by position rather
        /// than by teacher, so if a renamed teacher now sorts elsewhere, the same index picks
        /// whichever node sits there after the reload.
        /// </summary>
        protected override void ApplyExecute(object parameter)
        {
            //  save the selected index
            var index = ProfileList.IndexOf(SelectedProfile);
            if (_changedDic.Count > 0)
            {
                var model = DatabaseFactory.Model<TeacherProfiles>();
                foreach (var current in _changedDic.Values) model.SetItem(current);

                // The queue is cleared only after all its entries are written, so the next idle
                // check starts from the reloaded values.
                _changedDic.Clear();
            }

            if (_changedLoginDic.Count > 0)
            {
                var model = DatabaseFactory.Model<UserLoginModel>();
                foreach (var current in _changedLoginDic.Values) model.SetItem(current);

                _changedLoginDic.Clear();
            }


            // Refresh builds new nodes from the database, so the selection and the editor are
            // reloaded from the saved values.
            Refresh(index);
            base.ApplyExecute(parameter);
        }

        #endregion


        #region RemoveCommand - ICommand

        public Command RemoveCommand { get; set; }

        private bool RemoveCanExecute(object parameter)
        {
            return DatabaseFactory.SelectedUser?.AppCode == "Administrator" && _selectedProfile != null;
        }

        private void RemoveExecute(object parameter)
        {
            // A teacher still assigned to a class is refused before the confirmation prompt is
            // shown.
            if (MadresahDatabaseFactory.ClassAssigned(_selectedProfile.TeacherRef))
            {
                MessageBox.Show(
                    $" Unable to remove '{_selectedProfile}'.\r\n Already assigned too Class",
                    "Examiners Details", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                return;
            }

            if (MessageBox.Show($" Are you sure you want to remove {_selectedProfile} ?", "Examiners Details",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

            // Any unsaved edits for this teacher are dropped, so that a later Apply cannot write
            // them back after the delete.
            if (_changedDic.ContainsKey(SelectedProfile.TeacherRef)) _changedDic.Remove(SelectedProfile.TeacherRef);
            // A selected section row counts by its teacher's position.
            var index = ProfileList.IndexOf(ProfileList.FirstOrDefault(x => x.TeacherRef == SelectedProfile.TeacherRef));
            // Deletion is by the person's database ID. Refresh(index) then selects the node that
            // moves into the removed position, or the last node when the removed teacher was last:
            // with three teachers and the third removed, index 2 falls back to index 1.
            DatabaseFactory.Model<TeacherProfiles>().DeleteItem(SelectedProfile.Person.ID);
            Refresh(index);
        }

        #endregion
        #region IView

        /// <summary>
        /// Loads a tree node into the editor. _selectedProfile is cleared first and set last, so an
        /// early return for a node without a TeacherProfile leaves nothing for OnIdle to compare. A
        /// pending copy from either queue is shown in place of the stored values, so unsaved edits
        /// survive moving to another teacher and back. _login keeps the node's own login, not the
        /// pending copy, as the baseline OnIdle compares against.
        /// </summary>
        public void UpdateView(ITeacherTreeNode node)
        {
            _selectedProfile = null;
            var teacher = node?.Person as TeacherProfile;
            if (teacher == null) return;

            // A section row returns its cached control, while a root node builds a new contact
            // control on each read.
            ItemView = new ObservableCollection<ContentControl> { node.View };

            // A root node is titled as the contact section; a section row is titled by its own
            // name.
            SelectedPerson = node is TeacherTreeRootNode ? $"Contact: {teacher}" : $"{node.Name}: {teacher}";

            UpdateView(_changedDic.ContainsKey(teacher.TeacherRef) ? _changedDic[teacher.TeacherRef] : teacher);

            UpdateView(_changedLoginDic.ContainsKey(node.Login.ProfileRef)
                ? _changedLoginDic[node.Login.ProfileRef]
                : node.Login);

            _login = node.Login;
            _selectedProfile = teacher;
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Compares every editor field with the stored teacher. When all fields match, any queued
        /// copy for this teacher is removed, and the result only reports whether other teachers
        /// still have queued edits. When any field differs, a fresh NewProfile snapshot replaces
        /// the queued entry, so the queue holds the latest editor state.
        /// </summary>
        private bool HasProfileChanged(TeacherProfile teacher)
        {
            if (ID == teacher.ID &&
                TeacherRef == teacher.TeacherRef &&
                Firstname == teacher.Firstname &&
                Surname == teacher.Surname &&
                DateOfBirth == teacher.DateOfBirth &&
                Address == teacher.Address &&
                PostCode == teacher.PostCode &&
                Telephone == teacher.Telephone &&
                Mobile == teacher.Mobile &&
                E_Mail == teacher.E_Mail &&
                NextOfKin == teacher.NextOfKin &&
                NextOfKinTelephone == teacher.NextOfKinTelephone &&
                Relationship == teacher.Relationship &&
                DBSReferance == teacher.DBSReferance &&
                DBSStartDate == teacher.DBSStartDate &&
                DBSEndDate == teacher.DBSEndDate &&
                EmploymentStartDate == teacher.EmploymentStartDate &&
                EmploymentEndDate == teacher.EmploymentEndDate &&
                HasLeft == teacher.HasLeft &&
                PreviousEmployment == teacher.PreviousEmployment &&
                Education == teacher.Education)
            {
                if (_changedDic.ContainsKey(teacher.TeacherRef))
                    _changedDic.Remove(teacher.TeacherRef);
                // Setting IsChanged on a section row passes it to its root node, whose background
                // follows it.
                SelectedProfile.IsChanged = false;
                return _changedDic.Count > 0;
            }

            // Attempt to add to the changed dictionary
            if (!_changedDic.ContainsKey(teacher.TeacherRef)) _changedDic.Add(teacher.TeacherRef, teacher);
            // update the change - last in wins
            _changedDic[teacher.TeacherRef] = NewProfile;
            SelectedProfile.IsChanged = true;
            return true;
        }

        /// <summary>
        /// The field comparison is made for a login with a stored ID of 1 or more, or while the
        /// password pair is not valid. A login with a lower ID and matching passwords skips the
        /// comparison and is queued. IsPasswordValid also refreshes PasswordStatus on every check.
        /// </summary>
        private bool HasLoginChanged(UserLoginDetail login)
        {
            if (login.ID >= 1 || !IsPasswordValid())
            {
                if (login.ID == LoginID &&
                    login.Email == Email &&
                    login.Username == Username &&
                    login.Password == Password &&
                    login.ProfileRef == ProfileRef &&
                    login.AppCode == TeacherAppCode &&
                    login.AccessLevel == AccessLevel)
                {
                    if (_changedLoginDic.ContainsKey(login.ProfileRef)) _changedLoginDic.Remove(login.ProfileRef);
                    SelectedProfile.IsChanged = false;
                    return _changedLoginDic.Count > 0;
                }
            }


            // As with profiles, the entry is keyed by ProfileRef and replaced by a fresh NewLogin
            // snapshot on every idle tick while it differs.
            if (!_changedLoginDic.ContainsKey(login.ProfileRef)) _changedLoginDic.Add(login.ProfileRef, login);
            _changedLoginDic[login.ProfileRef] = NewLogin;
            SelectedProfile.IsChanged = true;
            return true;
        }

        /// <summary>
        /// Copies every stored field into the editor. Each setter raises its change notification,
        /// DateOfBirth also recomputes Age, and HasLeft also sets DateHasLeft.
        /// </summary>
        private void UpdateView(TeacherProfile teacher)
        {
            ID = teacher.ID;
            TeacherRef = teacher.TeacherRef;
            Firstname = teacher.Firstname;
            Surname = teacher.Surname;
            DateOfBirth = teacher.DateOfBirth;
            Address = teacher.Address;
            PostCode = teacher.PostCode;
            Telephone = teacher.Telephone;
            Mobile = teacher.Mobile;
            E_Mail = teacher.E_Mail;
            NextOfKin = teacher.NextOfKin;
            NextOfKinTelephone = teacher.NextOfKinTelephone;
            Relationship = teacher.Relationship;
            DBSReferance = teacher.DBSReferance;
            DBSStartDate = teacher.DBSStartDate;
            DBSEndDate = teacher.DBSEndDate;
            EmploymentStartDate = teacher.EmploymentStartDate;
            EmploymentEndDate = teacher.EmploymentEndDate;
            HasLeft = teacher.HasLeft;
            PreviousEmployment = teacher.PreviousEmployment;
            Education = teacher.Education;
        }

        private void UpdateView(UserLoginDetail login)
        {
            LoginID = login.ID;
            Email = login.Email;
            Username = login.Username;
            Password = login.Password;
            ProfileRef = login.ProfileRef;
            // The app code is fixed to "Teacher" whatever the stored login holds, and NewLogin
            // writes the same value.
            TeacherAppCode = "Teacher";
            AccessLevel = login.AccessLevel;
        }

        #endregion

        #region IEditor
        /// <summary>
        /// A snapshot of the editor fields, built fresh on each read, so a queued copy does not
        /// change when the editor is edited further.
        /// </summary>
        private TeacherProfile NewProfile => new TeacherProfile
        {
            ID = ID,
            TeacherRef = TeacherRef,
            Firstname = Firstname,
            Surname = Surname,
            DateOfBirth = DateOfBirth,
            Address = Address,
            PostCode = PostCode,
            Telephone = Telephone,
            Mobile = Mobile,
            E_Mail = E_Mail,
            NextOfKin = NextOfKin,
            NextOfKinTelephone = NextOfKinTelephone,
            Relationship = Relationship,
            DBSReferance = DBSReferance,
            DBSStartDate = DBSStartDate,
            DBSEndDate = DBSEndDate,
            EmploymentStartDate = EmploymentStartDate,
            EmploymentEndDate = EmploymentEndDate,
            HasLeft = HasLeft,
            PreviousEmployment = PreviousEmployment,
            Education = Education
        };

        /// <summary>
        /// Builds a login from the editor fields, with LoginID carrying the stored ID and the app
        /// code fixed to "Teacher".
        /// </summary>
        private UserLoginDetail NewLogin => new UserLoginDetail
        {
            ID = LoginID,
            Email = Email,
            Username = Username,
            Password = Password,
            ProfileRef = ProfileRef,
            AppCode = "Teacher",
            AccessLevel = AccessLevel
        };

        #endregion

        #region Private Methods


        /// <summary>
        /// Rebuilds the whole list from the database through a new TeacherList, sorted by node
        /// name, then selects by position. A negative index or an empty list selects nothing, an
        /// index in range selects that node, and an index past the end selects the last node; for
        /// example, index 5 with three teachers selects index 2.
        /// </summary>
        private void Refresh(int index)
        {
            ProfileList = new ObservableCollection<ITeacherTreeNode>(new TeacherList().OrderBy(x => x.Name));

            if (index < 0 || ProfileList.Count < 1) return;
            if (ProfileList.Count > index)
            {
                SelectedProfile = ProfileList[index];
                return;
            }

            SelectedProfile = ProfileList[ProfileList.Count - 1];
        }

        /// <summary>
        /// PasswordStatus is empty while either box is empty, "Ok" when both match and "Err"
        /// otherwise. Only "Ok" counts as valid, so two empty boxes are not valid.
        /// </summary>
        private bool IsPasswordValid()
        {
            if (string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(RetypePassword))
                PasswordStatus = "";
            else
                PasswordStatus = Password == RetypePassword ? "Ok" : "Err";

            return PasswordStatus == "Ok";
        }
        #endregion
        /// <summary>
        /// _selectedProfile and _login are the stored values of the selected node, against which
        /// OnIdle compares the editor; _selectedProfile is null while no teacher is loaded.
        /// </summary>
        private TeacherProfile _selectedProfile;
        private UserLoginDetail _login;

        // Changed detected dictionaries
        private readonly Dictionary<string, TeacherProfile> _changedDic = new Dictionary<string, TeacherProfile>();
        /// <summary>
        /// An entry leaves its queue when the editor again matches the stored values, or when Apply
        /// runs; removing a teacher also drops that teacher's profile entry.
        /// </summary>
        private readonly Dictionary<string, UserLoginDetail> _changedLoginDic = new Dictionary<string, UserLoginDetail>();
        #region ViewModel

        //  Collection
        public ObservableCollection<ITeacherTreeNode> ProfileList
        {
            get => GetValue<ObservableCollection<ITeacherTreeNode>>();
            set => SetValue(value);
        }

        /// <summary>
        /// Setting it runs UpdateView through NotifyPropertyChanged; it may hold a root node or one
        /// of its section rows.
        /// </summary>
        public ITeacherTreeNode SelectedProfile
        {
            get => GetValue<ITeacherTreeNode>();
            set => SetValue(value);
        }

        public ObservableCollection<ContentControl> ItemView
        {
            get => GetValue<ObservableCollection<ContentControl>>();
            set => SetValue(value);
        }

        public string SelectedPerson
        {
            get => Getstring();
            set => SetValue(value);
        }

        /// <summary>
        /// Derived from DateOfBirth in that property's setter, not read from the profile.
        /// </summary>
        public int Age
        {
            get => GetValue<int>();
            set => SetValue(value);
        }


        public int ID
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public string TeacherRef
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Firstname
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Surname
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public DateTime DateOfBirth
        {
            get => GetValue<DateTime>();
            set
            {
                SetValue(value);
                // Whole years come from the year difference, minus one if this year's birthday is
                // still ahead. For example, born in month 6 on day 15 and checked in month 6 on
                // day 10 twenty-four years later gives 24, then 23 because 10 is before 15.
                Age = DateTime.Now.Year - value.Year;
                //  Since you won't have been that age yet this year
                if (DateTime.Now.Month < value.Month)
                {
                    Age--;
                    return;
                }

                //  if it's the same month, check the day
                if (DateTime.Now.Month == value.Month)
                    //  And since you won't have been that age yet this month
                    if (DateTime.Now.Day < value.Day)
                        Age--;
            }
        }

        public string Address
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string PostCode
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Telephone
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Mobile
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string E_Mail
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string NextOfKin
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string NextOfKinTelephone
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Relationship
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public DateTime EmploymentStartDate
        {
            get => GetValue<DateTime>();
            set => SetValue(value);
        }

        public DateTime EmploymentEndDate
        {
            get => GetValue<DateTime>();
            set => SetValue(value);
        }

        public bool HasLeft
        {
            get => GetValue<bool>();
            set
            {
                SetValue(value);
                // Hidden rather than Collapsed keeps the layout space of whatever is bound to
                // DateHasLeft.
                DateHasLeft = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public Visibility DateHasLeft
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }

        public string DBSReferance
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public DateTime DBSStartDate
        {
            get => GetValue<DateTime>();
            set => SetValue(value);
        }

        public DateTime DBSEndDate
        {
            get => GetValue<DateTime>();
            set => SetValue(value);
        }

        public string PreviousEmployment
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Education
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// A plain property, so unlike the other editor fields it raises no change notification
        /// when set.
        /// </summary>
        public int LoginID
        {
            get;
            set;
        }

        public string Email
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string Username
        {
            get => Getstring();
            set => SetValue(value);
        }
        public string Password
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string RetypePassword
        {
            get => Getstring();
            set => SetValue(value);
        }
        public string PasswordStatus
        {
            get => Getstring();
            set => SetValue(value);
        }


        public string ProfileRef
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string TeacherAppCode
        {
            get => Getstring();
            set => SetValue(value);
        }

        public AccessLevelEnum AccessLevel
        {
            get => GetValue<AccessLevelEnum>();
            set => SetValue(value);
        }

        /// <summary>
        /// Converts through AccessLevelEnumList in both directions; the setter stores the converted
        /// enum in AccessLevel and passes the same value to SetValue.
        /// </summary>
        public string AccessLevelString
        {
            get => AccessLevelEnumList.Value(AccessLevel);
            set => SetValue(AccessLevel = AccessLevelEnumList.Value(value));
        }


        #endregion
    }
}
