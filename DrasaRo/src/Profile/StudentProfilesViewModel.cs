/*
 * Backs a window that shows students as a tree and edits one student's profile through a flat set
 * of bound properties. StudentList loads profiles from the database model and wraps each in a
 * StudentTreeRootNode. Each root owns five StudentTreeNode rows, and each row builds its section
 * control on first use through the root's GetView. Selecting a node copies either the stored
 * profile or a pending edited copy into the bound properties. On each idle tick the view model
 * compares those properties with the stored profile, keeps edited copies keyed by StudentRef, and
 * enables Apply; Apply, add and remove write to the database and then reload the list.
 */
namespace DrasaRo.Profile
{
  using SelnoNor.Profile;
  using SelnoNor.Profile.Common;
  using NNViewModel;
  using DrasaRo.Search;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Windows;
  using DatabaseInterface;
  using System.Linq;
  using DrasaRo.ClassFee.Controls;
  using System.Windows.Controls;
  using DrasaRo.Profile.Common;

  /// <summary>
  /// Window view model for the student list; the Apply command and its ApplyData flag come from the
  /// WindowViewModel base.
  /// </summary>
  public class StudentProfilesViewModel : WindowViewModel
  {
    #region fields
    /// <summary>
    /// Replaced on every Refresh; OnIdle does nothing until both this and _selectedProfile are set.
    /// </summary>
    private StudentList _studentList;
    /// <summary>
    /// Stored profile of the current node, used as the baseline that the bound properties are
    /// compared against; null whenever the selected node has no StudentProfile, which also disables
    /// Remove.
    /// </summary>
    private StudentProfile _selectedProfile;
    /// <summary>
    /// Edited snapshots keyed by StudentRef, so edits survive switching to another student and
    /// back; entries are written and cleared by Apply, and the entry for a removed student is
    /// dropped.
    /// </summary>
    private Dictionary<string, StudentProfile> _changedDic = new Dictionary<string, StudentProfile>();
    #endregion

    #region constructors
    public StudentProfilesViewModel()
    {
      // Add, Remove and Search are enabled only for a user whose AppCode is "Administrator";
      // Remove also needs a selected student.
      AddStudentCommand = new Command(AddStudentCommandExecute, AddStudentCommandCanExecute);
      RemoveCommand = new Command(RemoveExecute, RemoveCanExecute);
      SearchCommand = new Command(SearchCommandExecute, DisableCanExecute);
    }
    #endregion

    #region overrides
    protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
    {
      base.OnWindowLoaded(sender, e);
      // Index 0 selects the first node in name order once the window has loaded.
      Refresh(0);
    }

    /// <summary>
    /// Change tracking is done by polling here rather than in the property setters;
    /// HasProfileChanged also updates _changedDic as a side effect on every tick.
    /// </summary>
    protected override void OnIdle(object sender, EventArgs e)
    {
      base.OnIdle(sender, e);
      if (_selectedProfile == null || _studentList == null)
      {
        return;
      }
      // Apply stays enabled while any student has a pending edit: with the current student
      // unchanged but another student in _changedDic, HasProfileChanged still returns true.
      ApplyData = HasProfileChanged(_selectedProfile) || _studentList.IsChanged;

      ApplyCommand.RaiseCanExecute();
      SearchCommand.RaiseCanExecute();

    }

    /// <summary>
    /// Picking a node in the tree sets SelectedProfile, which lands here and loads that node into
    /// the editor.
    /// </summary>
    protected override void NotifyPropertyChanged(string info)
    {
      base.NotifyPropertyChanged(info);
      switch (info)
      {
        case "SelectedProfile":
          UpdateView(SelectedProfile);
          break;
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Works for both root and row nodes, since both expose Person and View; a node without a
    /// StudentProfile leaves the editor fields as they were.
    /// </summary>
    public void UpdateView(IStudentTreeNode node)
    {
      _selectedProfile = null;
      var student = node?.Person as StudentProfile;
      if (student == null)
      {
        return;
      }

      ItemView = new ObservableCollection<ContentControl>(new[] { node.View });
      // Header text: a root node gives "Contact: " plus the student's text, while the "Medical
      // History" row gives "Medical History: " plus the same text.
      SelectedPerson = node is StudentTreeRootNode ? string.Format("Contact: {0}", student) : string.Format("{0}: {1}", node.Name, student);
      // A pending edited copy takes priority over the stored profile, so unsaved edits reappear
      // when the student is selected again.
      UpdateView(_changedDic.ContainsKey(student.StudentRef) ? _changedDic[student.StudentRef] : student);
      // Set only after the copy, so the next idle comparison is against the stored profile and a
      // restored pending edit still counts as changed.
      _selectedProfile = student;
    }
    #endregion

    #region private Methods
    /// <summary>
    /// Returns true when any bound field differs from the given stored profile, or when another
    /// student's edit is still pending.
    /// </summary>
    private bool HasProfileChanged(StudentProfile student)
    {
      var result = !(ID == student.ID
                    && StudentRef == student.StudentRef
                    && Firstname == student.Firstname
                    && Surname == student.Surname
                    && DateOfBirth == student.DateOfBirth
                    && Address == student.Address
                    && PostCode == student.PostCode
                    && Telephone == student.Telephone
                    && Mobile == student.Mobile
                    && E_Mail == student.E_Mail
                    && NextOfKin == student.NextOfKin
                    && NextOfKinTelephone == student.NextOfKinTelephone
                    && Relationship == student.Relationship
                    && ParentFirstname == student.ParentFirstname
                    && ParentSurname == student.ParentSurname
                    && ParentAddress == student.ParentAddress
                    && ParentPostCode == student.ParentPostCode
                    && ParentTelephone == student.ParentTelephone
                    && ParentMobile == student.ParentMobile
                    && ParentE_Mail == student.ParentE_Mail
                    && ParentRelationship == student.ParentRelationship
                    && MedicalNotes == student.MedicalNotes
                    && AdmittanceDate == student.AdmittanceDate
                    && BirthCertificate == student.BirthCertificate
                    && ValidBirthCertificate == student.ValidBirthCertificate
                    && AuthorizedBy == student.AuthorizedBy
                    && StudentComments == student.StudentComments);

      // No differences: any stale snapshot for this student is dropped, and the result then
      // depends only on the other pending entries.
      if (!result)
      {
        if (_changedDic.ContainsKey(student.StudentRef))
        {
          _changedDic.Remove(student.StudentRef);
        }
        // On a root node this also switches the row's background colour; a row node takes its
        // IsChanged from its root.
        SelectedProfile.IsChanged = false;
        return _changedDic.Count > 0;
      }

      if (!_changedDic.ContainsKey(student.StudentRef))
      {
        _changedDic.Add(student.StudentRef, student);
      }

      // Whether or not the key was new, the entry ends up as a fresh snapshot of the current field
      // values.
      _changedDic[student.StudentRef] = NewProfile;
      SelectedProfile.IsChanged = true;
      return true;
    }

    /// <summary>
    /// Builds a new object on each read from the bound fields; Age is left out because DateOfBirth
    /// sets it.
    /// </summary>
    private StudentProfile NewProfile
    {
      get
      {
        return new StudentProfile
        {
          ID = ID,
          StudentRef = StudentRef,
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
          ParentFirstname = ParentFirstname,
          ParentSurname = ParentSurname,
          ParentAddress = ParentAddress,
          ParentPostCode = ParentPostCode,
          ParentTelephone = ParentTelephone,
          ParentMobile = ParentMobile,
          ParentE_Mail = ParentE_Mail,
          ParentRelationship = ParentRelationship,
          MedicalNotes = MedicalNotes,
          AdmittanceDate = AdmittanceDate,
          BirthCertificate = BirthCertificate,
          ValidBirthCertificate = ValidBirthCertificate,
          AuthorizedBy = AuthorizedBy,
          StudentComments = StudentComments
        };
      }
    }

    /// <summary>
    /// Setting DateOfBirth here also recalculates Age.
    /// </summary>
    private void UpdateView(StudentProfile student)
    {
      ID = student.ID;
      StudentRef = student.StudentRef;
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
    }

    /// <summary>
    /// A negative index reloads without selecting anything, so the caller can choose the node; an
    /// index past the end selects the last node. Example: with 5 nodes, index 5 selects
    /// ProfileList[4].
    /// </summary>
    private void Refresh(int index)
    {
      _studentList = new StudentList();

      // Sorted by Name, which each root node takes from its profile's ToString.
      ProfileList = new ObservableCollection<IStudentTreeNode>(_studentList.OrderBy(x => x.Name));

      if (index < 0 || ProfileList.Count < 1)
      {
        return;
      }
      if (ProfileList.Count > index)
      {
        SelectedProfile = ProfileList[index];
      }
      else
      {
        SelectedProfile = ProfileList[ProfileList.Count - 1];
      }
    }

    private bool DisableCanExecute(object parameter)
    {
      // A null SelectedUser makes the comparison false, so the command stays disabled.
      return DatabaseFactory.SelectedUser?.AppCode == "Administrator";
    }
    #endregion

    #region public properties
    /// <summary>
    /// Values are kept in the base class store by key; the key strings must match the property
    /// names because NotifyPropertyChanged switches on them.
    /// </summary>
    public ObservableCollection<IStudentTreeNode> ProfileList
    {
      get { return GetValue<ObservableCollection<IStudentTreeNode>>("ProfileList"); }
      set { SetValue("ProfileList", value); }
    }

    public IStudentTreeNode SelectedProfile
    {
      get { return GetValue<IStudentTreeNode>("SelectedProfile"); }
      // Setting this raises "SelectedProfile", which runs UpdateView for the new node.
      set { SetValue("SelectedProfile", value); }
    }
    public ObservableCollection<ContentControl> ItemView
    {
      get { return GetValue<ObservableCollection<ContentControl>>("ItemView"); }
      set { SetValue("ItemView", value); }
    }

    public string SelectedPerson
    {
      get { return Getstring("SelectedPerson"); }
      set { SetValue("SelectedPerson", value); }
    }

    #endregion

    #region Profile

    public int ID
    {
      get { return GetValue<int>("ID"); }
      set { SetValue("ID", value); }
    }

    public string StudentRef
    {
      get { return Getstring("StudentRef"); }
      set { SetValue("StudentRef", value); }
    }

    public string Firstname
    {
      get { return Getstring("Firstname"); }
      set { SetValue("Firstname", value); }
    }

    public string Surname
    {
      get { return Getstring("Surname"); }
      set { SetValue("Surname", value); }
    }

    /// <summary>
    /// Age counts full years: the year difference is lowered by one when this year's birthday has
    /// not yet come. Example: born 14 years ago in month 5 while the current month is 3 gives 14 -
    /// 1 = 13.
    /// </summary>
    public DateTime DateOfBirth
    {
      get { return GetValue<DateTime>("DateOfBirth"); }
      set
      {
        SetValue("DateOfBirth", value);
        Age = DateTime.Now.Year - value.Year;
        if ((DateTime.Now.Month) < (value.Month))
          Age--;
        else if ((DateTime.Now.Month) == (value.Month))
          if ((DateTime.Now.Day) < (value.Day))
            Age--;
      }
    }

    /// <summary>
    /// Set only by the DateOfBirth setter; it takes no part in the change comparison.
    /// </summary>
    public int Age
    {
      get { return GetValue<int>("Age"); }
      set { SetValue("Age", value); }
    }

    public string Address
    {
      get { return Getstring("Address"); }
      set { SetValue("Address", value); }
    }

    public string PostCode
    {
      get { return Getstring("PostCode"); }
      set { SetValue("PostCode", value); }
    }

    public string Telephone
    {
      get { return Getstring("Telephone"); }
      set { SetValue("Telephone", value); }
    }

    public string Mobile
    {
      get { return Getstring("Mobile"); }
      set { SetValue("Mobile", value); }
    }

    public string E_Mail
    {
      get { return Getstring("E_Mail"); }
      set { SetValue("E_Mail", value); }
    }

    public string NextOfKin
    {
      get { return Getstring("NextOfKin"); }
      set { SetValue("NextOfKin", value); }
    }

    public string NextOfKinTelephone
    {
      get { return Getstring("NextOfKinTelephone"); }
      set { SetValue("NextOfKinTelephone", value); }
    }

    public string Relationship
    {
      get { return Getstring("Relationship"); }
      set { SetValue("Relationship", value); }
    }

    public string ParentFirstname
    {
      get { return Getstring("ParentFirstname"); }
      set { SetValue("ParentFirstname", value); }
    }

    public string ParentSurname
    {
      get { return Getstring("ParentSurname"); }
      set { SetValue("ParentSurname", value); }
    }

    public string ParentAddress
    {
      get { return Getstring("ParentAddress"); }
      set { SetValue("ParentAddress", value); }
    }

    public string ParentPostCode
    {
      get { return Getstring("ParentPostCode"); }
      set { SetValue("ParentPostCode", value); }
    }

    public string ParentTelephone
    {
      get { return Getstring("ParentTelephone"); }
      set { SetValue("ParentTelephone", value); }
    }

    public string ParentMobile
    {
      get { return Getstring("ParentMobile"); }
      set { SetValue("ParentMobile", value); }
    }

    public string ParentE_Mail
    {
      get { return Getstring("ParentE_Mail"); }
      set { SetValue("ParentE_Mail", value); }
    }

    public string ParentRelationship
    {
      get { return Getstring("ParentRelationship"); }
      set { SetValue("ParentRelationship", value); }
    }

    public string MedicalNotes
    {
      get { return Getstring("MedicalNotes"); }
      set { SetValue("MedicalNotes", value); }
    }

    public DateTime AdmittanceDate
    {
      get { return GetValue<DateTime>("AdmittanceDate"); }
      set { SetValue("AdmittanceDate", value); }
    }

    public byte[] BirthCertificate
    {
      get { return GetValue<byte[]>("BirthCertificate"); }
      set { SetValue("BirthCertificate", value); }
    }

    public bool ValidBirthCertificate
    {
      get { return GetValue<bool>("ValidBirthCertificate"); }
      set { SetValue("ValidBirthCertificate", value); }
    }

    public string AuthorizedBy
    {
      get { return Getstring("AuthorizedBy"); }
      set { SetValue("AuthorizedBy", value); }
    }

    public string StudentComments
    {
      get { return Getstring("StudentComments"); }
      set { SetValue("StudentComments", value); }
    }

    #endregion

    #region Command functions
    #region AddStudentCommand

    public Command AddStudentCommand { get; set; }

    private bool AddStudentCommandCanExecute(object parameter)
    {
      return DatabaseFactory.SelectedUser?.AppCode == "Administrator";
    }

    /// <summary>
    /// The dialog supplies only name, birth date and contact fields; the new StudentRef comes from
    /// the profiles model and the returned id is used to find the new node.
    /// </summary>
    private void AddStudentCommandExecute(object parameter)
    {
      var dlg = new AddProfileView { Owner = Win };
      if (dlg.ShowDialog() == true)
      {
        var profiles = DatabaseFactory.Model<StudentProfiles>();
        var student = new StudentProfile
        {
          StudentRef = profiles.NewStudentRef(),
          Firstname = dlg.DataModel.Firstname,
          Surname = dlg.DataModel.Surname,
          DateOfBirth = dlg.DataModel.DateOfBirth,
          Address = dlg.DataModel.Address,
          PostCode = dlg.DataModel.PostCode,
          Telephone = dlg.DataModel.Telephone,
          Mobile = dlg.DataModel.Mobile,
          E_Mail = dlg.DataModel.E_Mail
        };
        var id = profiles.SetItem(student);
        // Refresh(-1) skips the default selection so the new student can be selected by id; if no
        // node has that id, SelectedProfile becomes null.
        Refresh(-1);
        SelectedProfile = ProfileList.FirstOrDefault(x => x.Person.ID == id);
      }
    }
    #endregion

    #region ApplyCommand
    /// <summary>
    /// Reads the flag that OnIdle recalculates, so the button follows the latest edits.
    /// </summary>
    protected override bool ApplyCanExecute(object parameter)
    {
      return ApplyData;
    }

    /// <summary>
    /// Fee edits on the root nodes are saved first, then pending profile edits; the second
    /// HasProfileChanged call records the current student's latest values in _changedDic before
    /// they are written.
    /// </summary>
    protected override void ApplyExecute(object parameter)
    {
      if (_studentList.IsChanged)
      {
        _studentList.Apply();
      }
      if (HasProfileChanged(_selectedProfile))
      {
        // Position is taken before the reload so the same position is selected again afterwards.
        var index = ProfileList.IndexOf(SelectedProfile);
        var profiles = DatabaseFactory.Model<StudentProfiles>();
        // Writes every pending snapshot, not only the selected student's.
        foreach (var profile in _changedDic.Values)
        {
          profiles.SetItem(profile);
        }

        _changedDic.Clear();
        Refresh(index);
      }
      // Runs after the saves whether or not any profile had changed.
      base.ApplyExecute(parameter);
    }
    #endregion

    #region RemoveCommand
    public Command RemoveCommand { get; set; }

    private bool RemoveCanExecute(object parameter)
    {
      return DatabaseFactory.SelectedUser?.AppCode == "Administrator" && _selectedProfile != null;
    }

    private void RemoveExecute(object parameter)
    {
      // A student already assigned to a class is not removed; the user is told and nothing
      // changes.
      if (SelnoNor.MadresahDatabaseFactory.ClassAssigned(_selectedProfile.StudentRef))
      {
        MessageBox.Show(string.Format(" Unable to remove '{0}'.\r\n Already assigned too Class", _selectedProfile),
                          "Examiners Details", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return;
      }
      if (MessageBox.Show(string.Format(" Are you sure you want to remove {0} ?", _selectedProfile.ToString()),
                          "Examiners Details", MessageBoxButton.YesNo,
                          MessageBoxImage.Question) == MessageBoxResult.No)
      {
        return;
      }
      // The pending snapshot is dropped so a later Apply does not write the deleted student back.
      if (_changedDic.ContainsKey(SelectedProfile.StudentRef))
      {
        _changedDic.Remove(SelectedProfile.StudentRef);
      }
      // Position is taken before deletion, of the student a selected section row belongs to.
      // Refresh then selects the next student, or the last one if the removed student was at the end.
      var index = ProfileList.IndexOf(ProfileList.FirstOrDefault(x => x.StudentRef == SelectedProfile.StudentRef));
      var profiles = DatabaseFactory.Model<StudentProfiles>();
      // Deletes by the profile's ID rather than its StudentRef.
      profiles.DeleteItem(SelectedProfile.Person.ID);

      Refresh(index);
    }

    #endregion

    #region SearchCommand
    public Command SearchCommand { get; set; }
    /// <summary>
    /// The dialog searches students in the current academic year; its ProfileRef result is matched
    /// against StudentRef, and no match clears the selection.
    /// </summary>
    private void SearchCommandExecute(object parameter)
    {
      var dlg = new SearchView();
      dlg.DataModel.IsSearchStudent = true;
      dlg.DataModel.AcademicYearRef = DatabaseFactory.Model<SelnoNor.Calendar.AcademicYears>().GetCurrentAcademicYear();
      dlg.Owner = Win;
      if (dlg.ShowDialog() == true)
        {
        SelectedProfile = ProfileList.FirstOrDefault(x => x.StudentRef == dlg.DataModel.ProfileRef);
      }
    }
    #endregion

    #endregion
  }

  #region StudentList
  /// <summary>
  /// Built from the database once per construction; Refresh replaces the whole list instead of
  /// reloading it.
  /// </summary>
  public class StudentList : List<StudentTreeRootNode>
  {
    public StudentList()
    {
      Profiles = DatabaseFactory.Model<StudentProfiles>();
      UpdateList();
    }

    private void UpdateList()
    {
      Clear();
      foreach (var student in GetProfileList())
      {
        Add(new StudentTreeRootNode(student));
      }
    }

    private IEnumerable<StudentProfile> GetProfileList()
    {
      var list = new List<StudentProfile>();
      // For a "Teacher" user, only students in classes the teacher is allocated to for the
      // selected academic year are listed; every other user sees all profiles.
      if(DatabaseFactory.SelectedUser.AppCode == "Teacher")
      {
        var allocPersonClasses = DatabaseFactory.Model<SelnoNor.Profile.AllocatePersonClasses>().Data;
        foreach (var teacher in allocPersonClasses.Where(x => x.AcademicYear == ClassStatus.ClassStatusCtrlViewModel.SelectedAcademicYearRef && x.TeacherRef == DatabaseFactory.SelectedUser.ProfileRef))
        {
          // Student rows are allocation rows in the same class and year with an empty TeacherRef;
          // a student in two of the teacher's classes is added once per class.
          foreach (var studentClass in allocPersonClasses.Where(x => x.AcademicYear == ClassStatus.ClassStatusCtrlViewModel.SelectedAcademicYearRef && x.ClassRef == teacher.ClassRef && string.IsNullOrEmpty(x.TeacherRef)))
          {
            if(!string.IsNullOrEmpty(studentClass.StudentRef))
            list.Add(Profiles.GetItem(studentClass.StudentRef));
          }
        }
      }
      else
      {
        list.AddRange(Profiles.Data);
      }
      return list;
    }

    #region Public Methods
    /// <summary>
    /// Passes through to the profiles model and returns the id it gives back.
    /// </summary>
    public int SetItem(StudentProfile profile)
    {
      return Profiles.SetItem(profile);
    }

    public void RemoveItem(IPersonName person)
    {
      Profiles.DeleteItem(person.ID);
    }

    #endregion
    #region IModelData Members
    /// <summary>
    /// Saves fee changes only for the root nodes flagged as changed.
    /// </summary>
    public void Apply()
    {
      foreach (var profile in this.Where(x => x.IsChanged))
      {
        profile.Apply();
      }
    }

    /// <summary>
    /// True when at least one root node is flagged; an empty list gives false.
    /// </summary>
    public bool IsChanged => this.FirstOrDefault(x => x.IsChanged) != null;

    #endregion

    #region Public properties
    public StudentProfiles Profiles { get; }

    #endregion
  }

  #endregion

  #region StudentTreeRootNode
  /// <summary>
  /// One tree root per student; it holds the fee model that backs its "Fee Payments" row and its
  /// changed flag.
  /// </summary>
  public class StudentTreeRootNode : ViewModel, IStudentTreeNode
  {

    public StudentTreeRootNode()
    {
    }

    public StudentTreeRootNode(StudentProfile person)
      : this()
    {
      Person = person;
      Name = person.ToString();
      StudentRef = person.StudentRef;
      // These row names must match the case labels in GetView, otherwise the row shows the contact
      // control.
      Rows = new ObservableCollection<StudentTreeNode>(new[] 
      { 
        new StudentTreeNode(this, "Contact"), 
        new StudentTreeNode(this, "Medical History"),
        new StudentTreeNode(this, "Admittance details"),
        new StudentTreeNode(this, "Fee Payments"),
        new StudentTreeNode(this, "Class details")
      });
      ClassFeeDetail = new ClassFeeDetailCtrlModel(person);
      // A profile with ID below 1 starts flagged as changed; the next idle tick replaces the flag
      // with the fee model's state.
      IsChanged = person.ID < 1;
    }

    protected override void OnIdle(object sender, EventArgs e)
    {
      base.OnIdle(sender, e);
      IsChanged = ClassFeeDetail.IsChanged;

    }

    protected override void NotifyPropertyChanged(string info)
    {
      base.NotifyPropertyChanged(info);
      switch (info)
      {
        case "IsChanged":
          // Any change to the flag restyles the tree row, whether it comes from the idle poll or
          // from HasProfileChanged.
          BackgroundColor = IsChanged ? "#e9d4c3" : "Transparent";
          break;
      }
    }

    public void Apply()
    {
      if (ClassFeeDetail.IsChanged)
      {
        ClassFeeDetail.Apply();
      }
    }

    /// <summary>
    /// Only "Fee Payments" is given a DataContext here and only "Class details" receives the
    /// person; other controls get theirs from where they are hosted.
    /// </summary>
    public ContentControl GetView(string view, IPersonName person)
    {
      switch (view)
      {
        case "Medical History":
          return new Common.MedicalHistoryCtrl();
        case "Admittance details":
          return new Students.AdmittanceDetailsCtrl();
        case "Fee Payments":
          return new ClassFee.Controls.ClassFeeYearCtrl { DataContext = ClassFeeDetail };
        case "Class details":
          return new Profile.Common.StudentSubjectListCtrl(person);
        case "Contact":
        default:
          return new Common.StudentContactDetailsCtrl();
      }
    }

    #region Public methods
    /// <summary>
    /// Reading View on each row until a match builds any row controls not yet created.
    /// </summary>
    public void SaveStudentPayment()
    {
      ((Rows.Cast<IStudentTreeNode>().FirstOrDefault(X => X.View is Common.SubjectFeePaymentsCtrl)
        .View as Common.SubjectFeePaymentsCtrl)).SavePayment();
    }
    #endregion
    #region Public properties

    public string BackgroundColor
    {
      get { return GetValue<string>("BackgroundColor"); }
      set
      {
        SetValue("BackgroundColor", value);
      }
    }

    public bool IsChanged
    {
      get { return GetValue<bool>("IsChanged"); }
      set
      {
        SetValue("IsChanged", value);
      }
    }

    public string Name
    {
      get { return GetValue<string>("Name"); }
      set
      {
        SetValue("Name", value);
      }
    }
    public IPersonName Person { get; }
    public string StudentRef { get; }
    /// <summary>
    /// A new contact control on every read, unlike the rows, which keep their first control.
    /// </summary>
    public ContentControl View
    {
      get
      {
        return GetView("Contact", Person);
      }
    }
    public ObservableCollection<StudentTreeNode> Rows { get; set; }

    public ClassFeeDetailCtrlModel ClassFeeDetail { get; set; }
    #endregion
  }
  #endregion
  #region StudentDetailRecord
  /// <summary>
  /// A section row under a root node; its person, reference and changed state all come from the
  /// parent.
  /// </summary>
  public class StudentTreeNode : IStudentTreeNode
  {

    private StudentTreeRootNode _parent;
    /// <summary>
    /// Filled on the first read of View and then reused, so edits held in the control last while
    /// the tree lives.
    /// </summary>
    private ContentControl _view = null;


    public StudentTreeNode()
    {
      Name = "Empty";
    }

    public StudentTreeNode(StudentTreeRootNode parent, string name)
    {
      _parent = parent;
      Name = name;
    }

    /// <summary>
    /// Mirrors the parent's flag; values assigned to it are ignored.
    /// </summary>
    public bool IsChanged {
      get
      {
        return _parent.IsChanged;
      }
      set
      {

      }
    }
    public string Name { get; set; }
    public IPersonName Person {
      get { return _parent.Person; }
    }
    public string StudentRef {
      get { return _parent.StudentRef; }
    }

    public ContentControl View
    {
      get
      {
        // The first read asks the parent for the control that matches this row's Name and keeps
        // it.
        return _view ?? (_view = _parent.GetView(Name, Person));
      }
    }

  }
  #endregion
}
