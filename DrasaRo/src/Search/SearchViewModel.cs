namespace DrasaRo.Search
{
    using DatabaseInterface;
    using SelnoNor.Calendar;
    using SelnoNor.ClassAllocation;
    using SelnoNor.Profile;
    using NNViewModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>Search DataModel</summary>
    public class SearchViewModel : WindowViewModel
    {
        // Collection of profiles
        protected static IEnumerable<ProfileItem> _profileDetails = null;

        #region Constructors

        /// <summary>Constructor</summary>
        public SearchViewModel()
        {
        }

        /// <summary>Window loaded event</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        protected override void OnWindowLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);

            // The year list is built from the current calendar year each time the window loads.
            AcademicYearList = new ObservableCollection<string>(AcademicYears.AcademicYearList(DateTime.Now.Year));
            // Only default the year when none was supplied, so a caller-set year survives loading;
            // setting it triggers the profile reload in NotifyPropertyChanged.
            if (string.IsNullOrEmpty(AcademicYearRef))
            {
                AcademicYearRef = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
            }
        }

        /// <summary>Called when application is idle</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);

            // The dialog result tracks whether the current filter yields any profile, re-evaluated
            // on every idle pass.
            DialogResult = (ProfileList?.Count > 0) ? true : false;
        }

        /// <summary>Call from NotifyPropertyChanged() on property changed</summary>
        /// <param name="info">Name of the changed property</param>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

            switch (info)
            {
                // With no profile type chosen, _profileDetails is left as it was and only the
                // selection is refreshed, so Update is skipped to avoid filtering a null
                // collection.
                case "AcademicYearRef": // Reload the profiles of the selected type
                    if (IsSearchStudent)
                    {
                        // _profileDetails is static, so the loaded profiles are shared by every
                        // SearchViewModel instance.
                        _profileDetails = GetProfiles(new StudentProfile());
                    }
                    else if (IsSearchTeacher)
                    {
                        _profileDetails = GetProfiles(new TeacherProfile());
                    }
                    else if (IsSearchExaminer)
                    {
                        _profileDetails = GetProfiles(new ExaminerProfile());
                    }
                    else
                    {
                        SelectFirstProfile();
                        break;
                    }
                    Update();
                    break;
                case "IsSearchStudent": // Search student member
                    // Clearing a type flag keeps the previous profiles and only refilters them;
                    // the flag that is set reloads its own type.
                    if (IsSearchStudent)
                    {
                        _profileDetails = GetProfiles(new StudentProfile());
                    }
                    Update();
                    break;
                case "IsSearchTeacher": // Search teacher member
                    if (IsSearchTeacher)
                    {
                        _profileDetails = GetProfiles(new TeacherProfile());
                    }
                    Update();
                    break;
                case "IsSearchExaminer": // Search examiner member
                    if (IsSearchExaminer)
                    {
                        _profileDetails = GetProfiles(new ExaminerProfile());
                    }
                    Update();
                    break;
                case "SearchClass": // Search class
                case "SearchFirstname": // Search firstname
                case "SearchSurname": // Search surname
                case "SetList":
                    // Before any profile type is loaded, Update filters an empty list.
                    Update();
                    break;
                case "SelectedProfileItem": // Update profile details
                    // A null selection clears the detail fields, with ID set to 0.
                    Update(SelectedProfileItem);
                    break;
            }
        }

        #endregion //Constructors

        #region Methods

        /// <summary>Get the profiles of a type, ordered by class</summary>
        /// <typeparam name="T">Profile type</typeparam>
        /// <param name="profile">Profile of the type to load</param>
        private IEnumerable<ProfileItem> GetProfiles<T>(T profile)
        {
            // The result is a deferred query over a list built now, so the database is read once
            // here and the ordering is reapplied on each enumeration.
            return new ProfileItems<T>(profile, AcademicYearRef).OrderBy(x => x.Class);
        }

        /// <summary>Filter the profiles with the search values</summary>
        private void Update()
        {
            // Every filter change builds a new collection rather than editing the bound one, so
            // the grid rebinds as a whole.
            ProfileList = new ObservableCollection<ProfileItem>((_profileDetails ?? Enumerable.Empty<ProfileItem>()).Where(x =>
                IsMatch(x.Class, SearchClass) &&
                IsMatch(x.Firstname, SearchFirstname) &&
                IsMatch(x.Surname, SearchSurname)).OrderBy(x => x.Class));

            // Selecting the first match refreshes the detail fields; an empty result leaves the
            // previous selection and details unchanged.
            SelectFirstProfile();
        }

        /// <summary>Select the first profile of the list</summary>
        private void SelectFirstProfile()
        {
            if (ProfileList?.Count > 0)
            {
                // Assigning the selection raises SelectedProfileItem, which copies the item into
                // the detail properties.
                SelectedProfileItem = ProfileList.First();
            }
        }

        /// <summary>Update the profile details</summary>
        /// <param name="item">Selected profile</param>
        private void Update(ProfileItem item)
        {
            ID = item?.ID ?? 0;
            Class = item?.Class;
            ProfileRef = item?.ProfileRef;
            Firstname = item?.Firstname;
            Surname = item?.Surname;
            PostCode = item?.PostCode;
            Telephone = item?.Telephone;
            Mobile = item?.Mobile;
        }

        /// <summary>Check if the value starts with the search text, ignoring case</summary>
        /// <param name="value">Value to check</param>
        /// <param name="search">Search text</param>
        /// <returns>True if the search text is empty or the value starts with it</returns>
        private static bool IsMatch(string value, string search)
        {
            // An empty or null search matches everything, including profiles with a null value.
            if (string.IsNullOrEmpty(search))
            {
                return true;
            }

            // A null value or one shorter than the search text never matches; for example "Ab"
            // matches "abdul" but not "A".
            if (value?.Length >= search.Length)
            {
                // Comparison is a case-insensitive prefix match using the current culture's
                // upper-casing.
                return value.Substring(0, search.Length).ToUpper() == search.ToUpper();
            }

            return false;
        }

        #endregion //Methods

        #region Properties

        /// <summary>Is search enabled On/Off</summary>
        public bool IsSearchEnabled
        {
            get { return GetValue<bool>("IsSearchEnabled"); }
            set { SetValue("IsSearchEnabled", value); }
        }

        /// <summary>Is search Examiner profile</summary>
        public bool IsSearchExaminer
        {
            get { return GetValue<bool>("IsSearchExaminer"); }
            set { SetValue("IsSearchExaminer", value); }
        }

        /// <summary>Is search Student profile</summary>
        public bool IsSearchStudent
        {
            get { return GetValue<bool>("IsSearchStudent"); }
            set { SetValue("IsSearchStudent", value); }
        }

        /// <summary>Is search Teacher profile</summary>
        public bool IsSearchTeacher
        {
            get { return GetValue<bool>("IsSearchTeacher"); }
            set { SetValue("IsSearchTeacher", value); }
        }

        /// <summary>Profile List</summary>
        public ObservableCollection<ProfileItem> ProfileList
        {
            get { return GetValue<ObservableCollection<ProfileItem>>("ProfileList"); }
            set { SetValue("ProfileList", value); }
        }

        /// <summary>Selected Profile Item</summary>
        public ProfileItem SelectedProfileItem
        {
            get { return GetValue<ProfileItem>("SelectedProfileItem"); }
            set { SetValue("SelectedProfileItem", value); }
        }

        /// <summary>Search class</summary>
        public string SearchClass
        {
            get { return Getstring("SearchClass"); }
            set { SetValue("SearchClass", value); }
        }

        /// <summary>Search firstname</summary>
        public string SearchFirstname
        {
            get { return Getstring("SearchFirstname"); }
            set { SetValue("SearchFirstname", value); }
        }

        /// <summary>Search surname</summary>
        public string SearchSurname
        {
            get { return Getstring("SearchSurname"); }
            set { SetValue("SearchSurname", value); }
        }

        /// <summary>Academic year collection</summary>
        public ObservableCollection<string> AcademicYearList
        {
            get { return GetValue<ObservableCollection<string>>("AcademicYearList"); }
            set { SetValue("AcademicYearList", value); }
        }

        /// <summary>Reference to the student academic year.</summary>
        public string AcademicYearRef
        {
            get { return Getstring("AcademicYearRef"); }
            set { SetValue("AcademicYearRef", value); }
        }

        /// <summary>Get the profile name</summary>
        public string Name
        {
            // A missing first name or surname leaves a leading or trailing space.
            get { return Firstname + " " + Surname; }
        }

        /// <summary>ID of the item if the student</summary>
        public int ID
        {
            get { return GetValue<int>("ID"); }
            set { SetValue("ID", value); }
        }

        /// <summary>Reference to the student class</summary>
        public string Class
        {
            get { return Getstring("Class"); }
            set { SetValue("Class", value); }
        }

        /// <summary>Reference to the profile</summary>
        public string ProfileRef
        {
            get { return Getstring("ProfileRef"); }
            set { SetValue("ProfileRef", value); }
        }

        /// <summary>Firstname of the profile</summary>
        public string Firstname
        {
            get { return GetValue<string>("Firstname"); }
            set { SetValue("Firstname", value); }
        }

        /// <summary>Surname of the profile</summary>
        public string Surname
        {
            get { return GetValue<string>("Surname"); }
            set { SetValue("Surname", value); }
        }

        /// <summary>Postcode of the profile</summary>
        public string PostCode
        {
            get { return GetValue<string>("PostCode"); }
            set { SetValue("PostCode", value); }
        }

        /// <summary>Telephone of the profile</summary>
        public string Telephone
        {
            get { return GetValue<string>("Telephone"); }
            set { SetValue("Telephone", value); }
        }

        /// <summary>Mobile of the profile</summary>
        public string Mobile
        {
            get { return GetValue<string>("Mobile"); }
            set { SetValue("Mobile", value); }
        }

        #endregion //Properties

        #region Command Methods

        /// <summary>CloseCommand CanExecute</summary>
        /// <param name="parameter">Method parameter</param>
        protected override bool CloseCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>CancelExecute Command Method</summary>
        /// <param name="parameter">Method parameter</param>
        protected override void CancelExecute(object parameter)
        {
            DialogResult = false;
            base.CancelExecute(parameter);
        }

        #endregion //CommandMethods

        #region Object Overrides

        /// <summary>Get the display name</summary>
        /// <returns>Name of the profile</returns>
        public override string ToString()
        {
            return Firstname + " " + Surname;
        }

        #endregion Object Overrides
    }

    /// <summary>Profile Items Collection</summary>
    /// <typeparam name="T">Profile details type</typeparam>
    public class ProfileItems<T> : List<ProfileItem>
    {
        // Current Academic Year reference
        private string _academicYearRef = string.Empty;

        #region Constructors

        /// <summary>Constructor</summary>
        /// <param name="profile">Profile of the type to load</param>
        /// <param name="academicYearRef">Academic year reference</param>
        public ProfileItems(T profile, string academicYearRef)
        {
            _academicYearRef = academicYearRef;

            // Only the three profile types are loaded; any other type gives an empty list.
            if (profile is StudentProfile)
            {
                Update(DatabaseFactory.Model<StudentProfiles>().Data);
            }
            else if (profile is TeacherProfile)
            {
                Update(DatabaseFactory.Model<TeacherProfiles>().Data);
            }
            else if (profile is ExaminerProfile)
            {
                Update(DatabaseFactory.Model<ExaminerProfiles>().Data);
            }
        }

        #endregion //Constructors

        /// <summary>Get the current allocated class of the profle</summary>
        /// <param name="profileRef">Reference to the profile</param>
        private AllocatePerson AllocatedClass(string profileRef)
        {
            // A person matches on either the student or teacher reference, restricted to the
            // selected academic year; the first match wins if several exist.
            return DatabaseFactory.Model<AllocatePersonClasses>().Data.FirstOrDefault(x =>
                ((x.StudentRef == profileRef) || (x.TeacherRef == profileRef)) && (x.AcademicYear == _academicYearRef));
        }

        /// <summary>Add the student profiles</summary>
        /// <param name="profiles">Student profiles</param>
        private void Update(IEnumerable<StudentProfile> profiles)
        {
            foreach (var profile in profiles)
            {
                Add(AllocatedClass(profile.StudentRef), new ProfileItem()
                {
                    ID = profile.ID,
                    ProfileRef = profile.StudentRef,
                    Firstname = profile.Firstname,
                    Surname = profile.Surname,
                    PostCode = profile.PostCode,
                    Telephone = profile.Telephone,
                    Mobile = profile.Mobile,
                });
            }
        }

        /// <summary>Add the teacher profiles</summary>
        /// <param name="profiles">Teacher profiles</param>
        private void Update(IEnumerable<TeacherProfile> profiles)
        {
            foreach (var profile in profiles)
            {
                Add(AllocatedClass(profile.TeacherRef), new ProfileItem()
                {
                    ID = profile.ID,
                    ProfileRef = profile.TeacherRef,
                    Firstname = profile.Firstname,
                    Surname = profile.Surname,
                    PostCode = profile.PostCode,
                    Telephone = profile.Telephone,
                    Mobile = profile.Mobile,
                 });
            }
        }

        /// <summary>Add the examiner profiles</summary>
        /// <param name="profiles">Examiner profiles</param>
        private void Update(IEnumerable<ExaminerProfile> profiles)
        {
            foreach (var profile in profiles)
            {
                // Examiners are looked up by their TeacherRef for the class allocation; the
                // profile reference is the examiner's own.
                Add(AllocatedClass(profile.TeacherRef), new ProfileItem()
                {
                    ID = profile.ID,
                    ProfileRef = profile.ExaminerRef,
                    Firstname = profile.Firstname,
                    Surname = profile.Surname,
                    PostCode = profile.PostCode,
                    Telephone = profile.Telephone,
                    Mobile = profile.Mobile,
                });
            }
        }

        /// <summary>Add the profile item with the name of its allocated class</summary>
        /// <param name="allocatedClass">Allocated class of the profile</param>
        /// <param name="item">Profile item</param>
        private void Add(AllocatePerson allocatedClass, ProfileItem item)
        {
            // Profiles with no allocation in the year are still added, with Class left unset; an
            // allocation whose class is missing gives an empty class name.
            if (allocatedClass != null)
            {
                var cls = DatabaseFactory.Model<AllocateClasses>().Data.FirstOrDefault(x => x.ClassRef == allocatedClass.ClassRef);
                item.Class = cls?.Name ?? string.Empty;
            }

            Add(item);
        }
    }

    /// <summary>Profile selection item</summary>
    public class ProfileItem : ViewModel
    {
        #region Constructors

        /// <summary>Constructor</summary>
        public ProfileItem()
        {
        }

        #endregion //Constructors

        #region Properties

        /// <summary>ID of the item if the student</summary>
        public int ID
        {
            get { return GetValue<int>("ID"); }
            set { SetValue("ID", value); }
        }

        /// <summary>Reference to the student profile</summary>
        public string ProfileRef
        {
            get { return Getstring("ProfileRef"); }
            set { SetValue("ProfileRef", value); }
        }

        /// <summary>Reference to the student class</summary>
        public string Class
        {
            get { return Getstring("Class"); }
            set { SetValue("Class", value); }
        }

        /// <summary>Firstname</summary>
        public string Firstname
        {
            get { return Getstring("Firstname"); }
            set { SetValue("Firstname", value); }
        }

        /// <summary>Surname</summary>
        public string Surname
        {
            get { return Getstring("Surname"); }
            set { SetValue("Surname", value); }
        }

        /// <summary>Post Code</summary>
        public string PostCode
        {
            get { return Getstring("PostCode"); }
            set { SetValue("PostCode", value); }
        }

        /// <summary>Telephone</summary>
        public string Telephone
        {
            get { return Getstring("Telephone"); }
            set { SetValue("Telephone", value); }
        }

        /// <summary>Mobile</summary>
        public string Mobile
        {
            get { return Getstring("Mobile"); }
            set { SetValue("Mobile", value); }
        }

        #endregion //Properties
    }
}
