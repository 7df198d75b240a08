/*
 * Backs a search dialog that lists student, teacher or examiner profiles in a combo box and shows
 * the chosen person's details. Setting IsSearchStudent, IsSearchTeacher or IsExaminerEnabled to
 * true loads that kind's profiles from its DatabaseFactory model, sorts them into ComboProfileList
 * and picks a ProfileName. Setting ProfileName copies the person's fields into the view model's
 * own properties and has SearchList rebuild the tree of detail nodes that ProfileList exposes;
 * UpdateView then puts a chosen node's control into Controls. SearchList also remembers the kind
 * and person it last showed, which the edit command reads to open the matching editor and reselect
 * the person once it closes.
 */
using DatabaseInterface;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using DrasaRo.Profile;
using DrasaRo.Profile.Common;
using NNServerClientViews.Profiles.Control;
using NNViewModel;
using DrasaRo.Profile.Students;
using DrasaRo.Profile.Teachers;
using DrasaRo.Profile.Examiners;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrasaRo.Search
{
    /// <summary>
    /// Most state is kept through the base class's GetValue and SetValue, and several setters
    /// trigger loading, so the order in which properties are assigned decides what gets reloaded.
    /// </summary>
    public class SearchDlgViewModel : WindowViewModel
    {
        /// <summary>
        /// Invoked with index 0 when a reload finds no match for the previously chosen person and
        /// falls back to the first entry.
        /// </summary>
        public Action<int> SelectItem;

        /// <summary>
        /// Profile models fetched once in the constructor; every reload calls GetItems on them
        /// again rather than caching the results here.
        /// </summary>
        private TeacherProfiles _teacherProfiles;
        private StudentProfiles _studentProfiles;
        private ExaminerProfiles _examinerProfiles;
        /// <summary>
        /// Built for each student shown and read only by SubjectList; it stays null until a student
        /// has been displayed.
        /// </summary>
        private StudentSubjectListCtrl _studentSubject;
        /// <summary>
        /// Holds the detail nodes for the shown person and remembers its kind and instance for
        /// EditProfileExecute.
        /// </summary>
        private SearchList _searchList;

        public SearchDlgViewModel() : base()
        {
            EditProfileCommand = new Command(EditProfileExecute);
            ComboProfileList = new ObservableCollection<IPersonName>();
            // ComboProfileList has to exist before this line, because the setter runs
            // SelectProfile(SearchType.None), which reads its Count; on the empty list that call
            // returns at once and loads nothing.
            IsSearchSurname = true;
            Controls = new ObservableCollection<object>();
            ExaminerVisibility = Visibility.Visible;
            StudentVisibility = Visibility.Visible;
            TeacherVisibility = Visibility.Visible;
            _studentProfiles = DatabaseFactory.Model<StudentProfiles>();
            _teacherProfiles = DatabaseFactory.Model<TeacherProfiles>();
            _examinerProfiles = DatabaseFactory.Model<ExaminerProfiles>();
            // The label is the initial content until UpdateView replaces Controls or a load of a
            // specific kind clears it.
            Controls.Add(new Label() { Content = "Search" });
            // Created last; the earlier IsSearchSurname call returns before reaching any code that
            // uses it.
            _searchList = new SearchList();
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
        }

        #region EditProfile
        public ICommand EditProfileCommand { get; set; }
        protected virtual bool EditProfileCanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// ClearProfile runs first and empties ComboProfileList, so Apply and Close are disabled
        /// while the modal editor is open. After it closes the list for the same kind is reloaded,
        /// and the person is reselected by first name, surname and ID, falling back to the first
        /// entry. A SelectedSearch outside the three kinds opens nothing and leaves the list empty.
        /// </summary>
        protected virtual void EditProfileExecute(object parameter)
        {
            ClearProfile();
            switch (_searchList.SelectedSearch)
            {
                case SearchType.Examiner:
                    {
                        var dlg = new ExaminersProfilesDlg(_searchList.Person) { Owner = Application.Current.MainWindow };
                        dlg.ShowDialog();
                        SelectProfile(_searchList.SelectedSearch, dlg.Person);
                        break;
                    }
                case SearchType.Student:
                    {
                        var dlg = new StudentProfilesView(_searchList.Person) { Owner = Application.Current.MainWindow };
                        dlg.ShowDialog();
                        SelectProfile(_searchList.SelectedSearch, _searchList.Person);
                        break;
                    }
                case SearchType.Teacher:
                    {
                        var dlg = new TeacherProfilesView(_searchList.Person) { Owner = Application.Current.MainWindow };
                        dlg.ShowDialog();
                        SelectProfile(_searchList.SelectedSearch, dlg.Person);
                        break;
                    }
            }
        }
        #endregion

        #region OkCommand
        /// <summary>
        /// Apply is gated exactly like Close: a kind must be loaded and at least one profile
        /// listed.
        /// </summary>
        protected override bool ApplyCanExecute(object parameter)
        {
            return CloseCanExecute(parameter);
        }
        /// <summary>OK: the chosen person is what the caller reads.</summary>
        protected override void ApplyExecute(object parameter)
        {
            DialogResult = true;
        }
        /// <summary>
        /// IsSearchEnabled becomes true only at the end of a load with one kind's flag set;
        /// ClearProfile resets it to false.
        /// </summary>
        protected override bool CloseCanExecute(object parameter)
        {
            return IsSearchEnabled && ComboProfileList.Count > 0;
        }
        #endregion

        /// <summary>
        /// Looks the reference up in the list as it stands, without loading. The list must already
        /// hold profiles of the named kind, since Cast throws on any element of another type. No
        /// match assigns null, which updates no fields.
        /// </summary>
        public void SelectProfile(SearchType search, string profileRef)
        {
            if (string.IsNullOrEmpty(profileRef)) return;
            switch (search)
            {
                case SearchType.Examiner:
                    ProfileName = ComboProfileList.Cast<ExaminerProfile>().FirstOrDefault(x => x.ExaminerRef == profileRef);
                    break;
                case SearchType.Student:
                    ProfileName = ComboProfileList.Cast<StudentProfile>().FirstOrDefault(x => x.StudentRef == profileRef);
                    break;
                case SearchType.Teacher:
                    ProfileName = ComboProfileList.Cast<TeacherProfile>().FirstOrDefault(x => x.TeacherRef == profileRef);
                    break;
            }
        }
        /// <summary>
        /// Picks the kind from the reference text: one containing SREF is treated as a student, any
        /// other as a teacher, so examiner references always go to the teacher branch.
        /// </summary>
        public void SelectProfile(string profileRef)
        {
            if (string.IsNullOrEmpty(profileRef)) return;
            if(profileRef.Contains("SREF") == true)
            {
                _studentProfiles.GetItems();
                // Setting IsSearchStudent to true is what loads the students into
                // ComboProfileList, so it must come before the lookup. A reference not in the list
                // selects nobody.
                IsSearchStudent = true;
                ProfileName = ComboProfileList.Cast<StudentProfile>().FirstOrDefault(x => x.StudentRef == profileRef);
            }
            else
            {
                _teacherProfiles.GetItems();
                // As in the student branch, the flag's setter performs the load before the lookup;
                // if the flag is already true the setter returns early and the current list is
                // searched.
                IsSearchTeacher = true;
                ProfileName = ComboProfileList.Cast<TeacherProfile>().FirstOrDefault(x => x.TeacherRef == profileRef);
            }
        }
        /// <summary>
        /// A specific kind clears the detail controls before loading. SearchType.None only re-sorts
        /// what is listed, so with an empty list there is nothing to do and it returns.
        /// </summary>
        private void SelectProfile(SearchType search)
        {
            if (search != SearchType.None)
            {
                Controls?.Clear();
            }
            else if (ComboProfileList.Count == 0) return;
            SelectProfile(search, ProfileName);
        }
        /// <summary>
        /// Reloads the list for a kind, or re-sorts the current one for None, then tries to keep
        /// profileName selected and finally sets IsSearchEnabled.
        /// </summary>
        private void SelectProfile(SearchType search, IPersonName profileName)
        {
            IPersonName[] profiles = new IPersonName[1];
            switch (search)
            {
                case SearchType.Examiner:
                        profiles = _examinerProfiles.GetItems().ToArray();
                    // Turning the other flags off only stores false, because their setters load
                    // only on true. Setting this kind's flag to true does nothing when this call
                    // came from that flag's own setter, which stops the recursion.
                    IsSearchStudent = IsSearchTeacher = false;
                    IsExaminerEnabled = true;
                    break;
                case SearchType.Student:
                    profiles = _studentProfiles.GetItems().ToArray();
                    IsSearchTeacher = IsExaminerEnabled = false;
                    IsSearchStudent = true;
                    break;
                case SearchType.Teacher:
                    profiles = _teacherProfiles.GetItems().ToArray();
                    IsSearchStudent = IsExaminerEnabled = false;
                    IsSearchTeacher = true;
                    break;
                default:
                    // For None the current entries are copied into the array before ClearProfile
                    // empties the list, so they survive the clear.
                    profiles = ComboProfileList.ToArray<IPersonName>();
                    break;
            }
            ClearProfile();
            bool selectProfile = false;
            // With IsSearchFirstname true, Ann Zed sorts before Bob Abe; with it false Bob Abe
            // comes first. ShowSurnameFirst follows IsSearchSurname on its own, so both flags can
            // be false: surname order with ShowSurnameFirst false.
            foreach (var item in profiles.OrderBy(x => IsSearchFirstname ? x.Firstname : x.Surname))
            {
                item.ShowSurnameFirst = IsSearchSurname;
                ComboProfileList.Add(item);
                // A match needs equal first name, surname and ID. The matched item replaces
                // profileName, so the selection is the instance now in the list rather than the
                // caller's copy.
                if (item?.Firstname?.ToString() == profileName?.Firstname?.ToString())
                    if (item?.Surname?.ToString() == profileName?.Surname?.ToString() && item.ID == profileName.ID)
                    {
                        profileName = item;
                        selectProfile = true;
                    }
            }
            if (selectProfile==true)
                ProfileName = profileName;
            else
            {
                // With no match the first entry is chosen, or null on an empty list, and a null
                // leaves the fields as ClearProfile set them.
                ProfileName = ComboProfileList.FirstOrDefault();
                SelectItem?.Invoke(0);
            }
            Thread.Sleep(500);
            // Any one flag still set after the load enables search; all three false keeps it
            // disabled.
            IsSearchEnabled = (IsSearchStudent || IsSearchTeacher || IsExaminerEnabled);
        }

        /// <summary>
        /// Resets the shared and student fields and empties the list. Teacher-only fields such as
        /// DBSReferance, the employment dates, HasLeft and Education are not touched. DateOfBirth
        /// set to now makes Age read 0.
        /// </summary>
        private void ClearProfile()
        {
            ComboProfileList.Clear();
            NotifyPropertyChanged("ComboProfileList");
            IsSearchEnabled = false;
            ID = -1;
            ProfileRef = string.Empty;
            Firstname = string.Empty;
            Surname = string.Empty;
            DateOfBirth = DateTime.Now;
            Address = string.Empty;
            PostCode = string.Empty;
            Telephone = string.Empty;
            Mobile = string.Empty;
            E_Mail = string.Empty;
            NextOfKin = string.Empty;
            NextOfKinTelephone = string.Empty;
            Relationship = string.Empty;
            ParentFirstname = string.Empty;
            ParentSurname = string.Empty;
            ParentAddress = string.Empty;
            ParentPostCode = string.Empty;
            ParentTelephone = string.Empty;
            ParentMobile = string.Empty;
            ParentE_Mail = string.Empty;
            ParentRelationship = string.Empty;
            MedicalNotes = string.Empty;
            AdmittanceDate = DateTime.Now;
            BirthCertificate = new byte[0];
            ValidBirthCertificate = false;
            AuthorizedBy = string.Empty;
            StudentComments = string.Empty;
        }
        /// <summary>
        /// Copies only the contact fields that all kinds share; student and teacher fields keep
        /// their values. ProfileList receives a new collection copied from _searchList, so a later
        /// Show does not alter the collection already handed out.
        /// </summary>
        private void UpdateProfile(ExaminerProfile examiner)
        {
            ID = examiner.ID;
            ProfileRef = examiner.ExaminerRef;
            Firstname = examiner.Firstname;
            Surname = examiner.Surname;
            DateOfBirth = examiner.DateOfBirth;
            Address = examiner.Address;
            PostCode = examiner.PostCode;
            Telephone = examiner.Telephone;
            Mobile = examiner.Mobile;
            E_Mail = examiner.E_Mail;
            NextOfKin = examiner.NextOfKin;
            NextOfKinTelephone = examiner.NextOfKinTelephone;
            Relationship = examiner.Relationship;
            _searchList.Show(SearchType.Examiner, examiner);
            ProfileList = new ObservableCollection<SearchTreeRootNode>(_searchList);
        }

        /// <summary>
        /// Adds the DBS, employment and education fields to the shared ones; setting HasLeft also
        /// updates DateHasLeft.
        /// </summary>
        private void UpdateProfile(TeacherProfile teacher)
        {
            ID = teacher.ID;
            ProfileRef = teacher.TeacherRef;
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
            _searchList.Show(SearchType.Teacher, teacher);
            ProfileList = new ObservableCollection<SearchTreeRootNode>(_searchList);
        }

        /// <summary>
        /// _studentSubject feeds SubjectList and is separate from the class-details control that
        /// Show adds to the tree for the same student.
        /// </summary>
        private void UpdateProfile(StudentProfile student)
        {
            ID = student.ID;
            ProfileRef = student.StudentRef;
            Firstname = student.Firstname;
            Surname = student.Surname;
            DateOfBirth = student.DateOfBirth;
            Address = student.Address;
            PostCode = student.PostCode;
            Telephone = student.Telephone;
            Mobile = student.Mobile;
            E_Mail = student.E_Mail;
            NextOfKin = student.NextOfKin;
            NextOfKinTelephone = student.NextOfKinTelephone;
            Relationship = student.Relationship;
            ParentFirstname = student.ParentFirstname;
            ParentSurname = student.ParentSurname;
            ParentAddress = student.ParentAddress;
            ParentPostCode = student.ParentPostCode;
            ParentTelephone = student.ParentTelephone;
            ParentMobile = student.ParentMobile;
            ParentE_Mail = student.ParentE_Mail;
            ParentRelationship = student.ParentRelationship;
            MedicalNotes = student.MedicalNotes;
            AdmittanceDate = student.AdmittanceDate;
            BirthCertificate = student.BirthCertificate;
            ValidBirthCertificate = student.ValidBirthCertificate;
            AuthorizedBy = student.AuthorizedBy;
            StudentComments = student.StudentComments;
            _studentSubject = new StudentSubjectListCtrl(student);
            _searchList.Show(SearchType.Student, student);
            ProfileList = new ObservableCollection<SearchTreeRootNode>(_searchList);
        }
        /// <summary>
        /// Empties the old collection before replacing it; a null node yields a collection holding
        /// a single null element.
        /// </summary>
        public void UpdateView(ISearchTreeNode node)
        {
            Controls?.Clear();
            Controls = new ObservableCollection<object>(new object[] { node?.View });
        }

        /// <summary>
        /// Unchanged values return early, so only a change to true loads examiners; this guard is
        /// also what ends the nested call from SelectProfile.
        /// </summary>
        public bool IsExaminerEnabled
        {
            get { return GetValue<bool>(); }
            set
            {
                if (value == IsExaminerEnabled) return;
                SetValue(value);
                if (value == true) SelectProfile(SearchType.Examiner);
            }
        }
        public bool IsSearchEnabled
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Same pattern as IsExaminerEnabled: only a change to true loads students.
        /// </summary>
        public bool IsSearchStudent
        {
            get { return GetValue<bool>(); }
            set
            {
                if (value == IsSearchStudent) return;
                SetValue(value);
                if (value == true) SelectProfile(SearchType.Student);
            }
        }
        public bool IsSearchTeacher
        {
            get { return GetValue<bool>(); }
            set
            {
                if (value == IsSearchTeacher) return;
                SetValue(value);
                if (value == true) SelectProfile(SearchType.Teacher);
            }
        }
        /// <summary>
        /// No unchanged-value guard, so every assignment re-sorts the current list through
        /// SelectProfile(SearchType.None).
        /// </summary>
        public bool IsSearchFirstname
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); SelectProfile(SearchType.None); }
        }
        /// <summary>
        /// Also decides ShowSurnameFirst for every listed item on the next re-sort, as well as
        /// triggering that re-sort.
        /// </summary>
        public bool IsSearchSurname
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); SelectProfile(SearchType.None); }
        }
        /// <summary>
        /// Null until a student has been shown, because _studentSubject is only created in the
        /// student UpdateProfile.
        /// </summary>
        public AllocatedStudent[] SubjectList
        {
            get { return _studentSubject?.SubjectList; }
        }
        public ObservableCollection<object> Controls
        {
            get { return GetValue<ObservableCollection<object>>(); }
            set { SetValue(value); }
        }
        public ObservableCollection<IPersonName> ComboProfileList
        {
            get { return GetValue<ObservableCollection<IPersonName>>(); }
            set { SetValue(value); }
        }
        public ObservableCollection<SearchTreeRootNode> ProfileList
        {
            get { return GetValue<ObservableCollection<SearchTreeRootNode>>(); }
            set { SetValue(value); }
        }
        public object ProfileDataContext
        {
            get { return GetValue<object>(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// A plain auto-property, not stored through GetValue and SetValue like its neighbours.
        /// </summary>
        public string ProfileRef { get; set; }
        /// <summary>
        /// Stores the value first, then fills the fields from its runtime type; null or any other
        /// IPersonName is stored but updates no fields.
        /// </summary>
        public IPersonName ProfileName
        {
            get { return GetValue<IPersonName>(); }
            set
            {
                SetValue(value);
                if (value is TeacherProfile)
                    UpdateProfile(value as TeacherProfile);
                else if (value is StudentProfile)
                    UpdateProfile(value as StudentProfile);
                else if (value is ExaminerProfile)
                    UpdateProfile(value as ExaminerProfile);
            }
        }
        public Visibility ExaminerVisibility
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }
        public Visibility StudentVisibility
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }
        public Visibility TeacherVisibility
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }
        public int ID
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }
        public string Firstname
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string Surname
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public DateTime DateOfBirth
        {
            get { return GetValue<DateTime>(); }
            // Age in whole years, one less while this year's birthday has not come yet.
            set { SetValue(value); Age = PersonName.Age(value); }
        }
        /// <summary>
        /// Normally set only by the DateOfBirth setter; for example, a birth date of 10 years and
        /// one day ago gives 10, and one of 10 years less one day gives 9.
        /// </summary>
        public int Age
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }
        public string Address
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string PostCode
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string Telephone
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string Mobile
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string E_Mail
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string NextOfKin
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string NextOfKinTelephone
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string Relationship
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentFirstname
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentSurname
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentAddress
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentPostCode
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentTelephone
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentMobile
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentE_Mail
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ParentRelationship
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string MedicalNotes
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public DateTime AdmittanceDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }
        public byte[] BirthCertificate
        {
            get { return GetValue<byte[]>(); }
            set { SetValue(value); }
        }
        public bool ValidBirthCertificate
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        public string AuthorizedBy
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string StudentComments
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public DateTime EmploymentStartDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }
        public DateTime EmploymentEndDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Hidden, unlike Collapsed, keeps the element's layout space when the person has not left.
        /// </summary>
        public bool HasLeft
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); DateHasLeft = value ? Visibility.Visible : Visibility.Hidden; }
        }
        public Visibility DateHasLeft
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }
        public string DBSReferance
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public DateTime DBSStartDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }
        public DateTime DBSEndDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }
        public string PreviousEmployment
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string Education
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
    }
    /// <summary>
    /// Tree nodes for one displayed person; each Show replaces its contents and records the kind
    /// and person it was given.
    /// </summary>
    public class SearchList : List<SearchTreeRootNode>
    {
        public SearchType SelectedSearch { get; private set; }
        public IPersonName Person { get; private set; }
        public SearchList()
        {
        }

        /// <summary>
        /// Clears the list before rebuilding, so a kind outside the three leaves it empty while
        /// still recording the type and person.
        /// </summary>
        public void Show(SearchType type, IPersonName person)
        {
            Clear();
            SelectedSearch = type;
            Person = person;
            switch (SelectedSearch)
            {
                case SearchType.Examiner:
                    ShowExaminer(person);
                    break;
                case SearchType.Student:
                    ShowStudent(person);
                    break;
                case SearchType.Teacher:
                    ShowTeacher(person);
                    break;
            }
        }
        /// <summary>
        /// Five nodes; only Fee Payments and Class details receive the person, the other controls
        /// are created without it.
        /// </summary>
        private void ShowStudent(IPersonName person)
        {
          Add(new SearchTreeRootNode("Contact", new StudentContactDetailsCtrl()));
            Add(new SearchTreeRootNode("Medical History", new MedicalHistoryCtrl()));
            Add(new SearchTreeRootNode("Admittance details", new AdmittanceDetailsCtrl()));
            Add(new SearchTreeRootNode("Fee Payments", new SubjectFeePaymentsCtrl(person)));
            Add(new SearchTreeRootNode("Class details", new StudentSubjectListCtrl(person)));
        }

        /// <summary>
        /// Five nodes; only Class details receives the person.
        /// </summary>
        private void ShowTeacher(IPersonName person)
        {
            Add(new SearchTreeRootNode("Contact", new TeacherContactDetailsCtrl()));
            Add(new SearchTreeRootNode("DBS Details", new DBSDetailsCtrl()));
            Add(new SearchTreeRootNode("Employment Status", new TeacherEmploymentCtrl()));
            Add(new SearchTreeRootNode("Education", new TeacherEducationCtrl()));
            Add(new SearchTreeRootNode("Class details", new TeacherSubjectListCtrl(person)));
        }
        /// <summary>
        /// Two nodes, neither of which receives the person.
        /// </summary>
        private void ShowExaminer(IPersonName person)
        {
            Add(new SearchTreeRootNode("Contact", new ExaminerContactDetailsCtrl()));
            Add(new SearchTreeRootNode("DBS Details", new DBSDetailsCtrl()));
        }
    }
    /// <summary>
    /// A top-level tree entry pairing a display name with the control that UpdateView shows when it
    /// is chosen.
    /// </summary>
    public class SearchTreeRootNode : ViewModel, ISearchTreeNode
    {
        public SearchTreeRootNode(string name, ContentControl view)
        {
            Name = name;
            View = view;
        }
        /// <summary>
        /// Names the node after the kind and picks a contact control; any other SearchType leaves
        /// Name and View null.
        /// </summary>
        public SearchTreeRootNode(SearchType type)
        {
            switch (type)
            {
                case SearchType.Examiner:
                    Name = "Examiner";
                    View = new TeacherContactDetailsCtrl();
                    break;
                case SearchType.Student:
                    Name = "Student";
                    View = new StudentContactDetailsCtrl();
                    break;
                case SearchType.Teacher:
                    Name = "Teacher";
                    View = new TeacherContactDetailsCtrl();
                    break;
            }
        }
        #region ISearchTreeNode
        public bool IsChanged { get; set; }
        public string Name { get; set; }
        public IPersonName Person { get; }
        public ContentControl View { get; }
        public ObservableCollection<SearchTreeNode> Rows { get; set; }
        #endregion
    }
    /// <summary>
    /// Element type of SearchTreeRootNode.Rows; it implements the same interface members but is not
    /// a ViewModel and declares no constructor.
    /// </summary>
    public class SearchTreeNode : ISearchTreeNode
    {
        #region ISearchTreeNode
        public bool IsChanged { get; set; }
        public string Name { get; set; }
        public IPersonName Person { get; }
        public ContentControl View { get; }
        #endregion
    }
}
