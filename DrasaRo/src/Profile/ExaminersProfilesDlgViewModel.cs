/*
 * View model for the examiner profiles dialog. It holds a list of tree root nodes, each wrapping
 * one examiner, and copies the selected examiner's fields into its own bindable properties. Edits
 * to those properties are written back to the examiner by reflection and mark the node as changed.
 * Apply saves the changed nodes through ExaminerList. ExaminerList is given UpdateList as a
 * callback, so the data source refills ProfileList whenever it supplies a new set of nodes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using NNViewModel;
using DrasaRo.Search;

namespace DrasaRo.Profile
{
    public class ExaminersProfilesDlgViewModel : WindowViewModel
    {
        /// <summary>
        /// Callback that receives the index the view should select after an add or remove; it is
        /// skipped when no handler is set.
        /// </summary>
        public Action<int> SelectItem;
        private ExaminerList _examinerList;


        public ExaminersProfilesDlgViewModel()
        {
            AddExternalCommand = new Command(AddExternalExecute, AddExternalCanExecute);
            AddInternalCommand = new Command(AddInternalExecute, AddInternalCanExecute);
            RemoveCommand = new Command(RemoveExecute, RemoveCanExecute);
            // UpdateList is passed as the refill callback, so ExaminerList can replace
            // ProfileList, which resets SelectedIndex to 0.
            _examinerList = new ExaminerList(UpdateList);
        }
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            // This clears the flag after the base idle handling, so HasPropertyChanged only
            // reports edits made since the last idle pass.
            HasPropertyChanged = false;
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            // Returning here while _selectedNode is null is what lets UpdateView load an
            // examiner's fields without marking the node as changed.
            if (_selectedNode == null) return;
            // Each edited field is pushed to the node's examiner, which Apply saves.
            var field = typeof(ExaminerProfile).GetProperty(info);
            // A change is copied only when ExaminerProfile has a writable property with the same
            // name and this class has one of exactly the same type. Any other notification just
            // sets HasPropertyChanged.
            if (field != null && field.CanWrite && GetType().GetProperty(info) is System.Reflection.PropertyInfo own && own.PropertyType == field.PropertyType)
            {
                field.SetValue(_selectedNode.Person, own.GetValue(this));
                _selectedNode.IsChanged = true;
            }
            if (info == "Firstname" || info == "Surname")
            {
                // The tree label keeps up with typing.
                _selectedNode.Name = _selectedNode.Person.ToString();
            }
            HasPropertyChanged = true;
        }

        public System.Windows.Input.ICommand AddExternalCommand { get; set; }
        private bool AddExternalCanExecute(object parameter) { return true; }
        private void AddExternalExecute(object parameter)
        {
            var examiner = _examinerList.GetNewExaminer();
            ProfileList.Insert(0, new ExaminerTreeRootNode(examiner));
            // The assignment sets SelectedIndex to 0 and passes 0 on, because the new node was
            // inserted at the top.
            SelectItem?.Invoke(SelectedIndex = 0);
        }

        public System.Windows.Input.ICommand AddInternalCommand { get; set; }
        private bool AddInternalCanExecute(object parameter) { return true; }
        private void AddInternalExecute(object parameter)
        {
            var dlg = new SearchDlg(SearchType.Teacher) { Owner = Application.Current.MainWindow };
            // A null result from ShowDialog is not equal to false, so only an explicit false
            // cancels.
            if (dlg.ShowDialog() == false) return;
            // If no node has this teacher reference, FirstOrDefault yields null and IndexOf
            // returns -1. That leads to a new examiner being created for the teacher. Otherwise
            // the existing node is reselected and nothing is duplicated.
            int sel = ProfileList.IndexOf(ProfileList.FirstOrDefault(x => x.Person.TeacherRef == dlg.ProfileRef));
            if (sel < 0)
            {
                sel = 0;
                var examiner = _examinerList.GetNewExaminer(dlg.ProfileRef);
                ProfileList.Insert(0, new ExaminerTreeRootNode(examiner));
            }
            SelectItem?.Invoke(SelectedIndex = sel);
        }

        public System.Windows.Input.ICommand RemoveCommand { get; set; }
        private bool RemoveCanExecute(object parameter) { return _selectedNode != null; }
        private void RemoveExecute(object parameter)
        {
            // An examiner who is already assigned is never removed; only a message is shown.
            if (SelnoNor.MadresahDatabaseFactory.ExaminerAssigned(_selectedNode.Person))
            {
                MessageBox.Show(" Unable to remove '" + _selectedNode.Name + @"'.
 Already assigned as examiner", "Examiners Details", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return;
            }
            MessageBoxResult msg = MessageBox.Show(" Are you sure you want to remove " + _selectedNode.Name + " ?",
                "Examiners Details", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (msg != MessageBoxResult.Yes) return;

            // The index is taken before removal so the neighbouring item can be selected
            // afterwards.
            int sel = ProfileList.IndexOf(ProfileList.FirstOrDefault(x => x.Person == _selectedNode.Person));
            _examinerList.RemoveItem(_selectedNode.Person);
            ProfileList.RemoveAt(sel);
            // Worked case: with three nodes, removing index 2 leaves a count of 2, so sel is
            // clamped to 1. Emptying the list gives 0.
            if (ProfileList.Count < 1) sel = 0;
            else if (sel >= ProfileList.Count) sel = ProfileList.Count - 1;
            SelectItem?.Invoke(sel);
        }

        /// <summary>
        /// Apply stays disabled until some changed node has a non-blank name.
        /// </summary>
        protected override bool ApplyCanExecute(object parameter) { return IsChanged; }
        protected override void ApplyExecute(object parameter)
        {
            // Every changed node is saved, and SetItem's return value becomes the examiner's ID.
            // For a new examiner, this replaces the ID it had before saving.
            foreach (var node in ProfileList.Where(n => n.IsChanged))
            {
                node.Person.ID = _examinerList.SetItem(node.Person);
                node.IsChanged = false;
            }
        }

        protected override bool CloseCanExecute(object parameter) { return true; }

        /// <summary>
        /// True only when at least one node is changed and its trimmed name is not empty. It is
        /// false while ProfileList is null.
        /// </summary>
        public bool IsChanged => ProfileList?.FirstOrDefault(x => x.IsChanged && !string.IsNullOrEmpty(x.Name.Trim())) != null;
        public bool IsExternalExaminer
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The old collection is cleared before a new one is built from the items, and the
        /// selection returns to the first entry.
        /// </summary>
        public void UpdateList(ExaminerTreeRootNode[] items)
        {
            ProfileList?.Clear();
            ProfileList = new ObservableCollection<ExaminerTreeRootNode>(items);
            SelectedIndex = 0;
        }

        public ObservableCollection<ExaminerTreeRootNode> ProfileList
        {
            get { return GetValue<ObservableCollection<ExaminerTreeRootNode>>(); }
            set { SetValue(value); }
        }

        public string TeacherPerson
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This is null while no node is selected.
        /// </summary>
        public IPersonName Person => _selectedNode?.Person;

        /// <summary>
        /// Commands update this index, and SelectItem passes it on; it is not a bindable property.
        /// </summary>
        public int SelectedIndex { get; private set; } = 0;

        public void SelectProfile(IPersonName profile)
        {
            // Matching is by ID. A profile not in the list gives a null item, so SelectedIndex
            // becomes -1.
            var selItem = ProfileList.FirstOrDefault(x => x.Person.ID == profile.ID);
            SelectedIndex = ProfileList.IndexOf(selItem);
        }
        public int Age
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }
        public int ID
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }
        public string ExaminerRef
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string TeacherRef
        {
            get { return GetValue<string>(); }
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
        public bool HasLeft
        {
            get { return GetValue<bool>(); }
            // Hidden, unlike Collapsed, keeps the leaving-date field's space in the layout when
            // the examiner has not left.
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

        private IExaminerTreeNode _selectedNode;

        public ObservableCollection<ContentControl> ItemView 
        {
            get { return GetValue<ObservableCollection<ContentControl>>();}
            set { SetValue(value); }
        }

        /// <summary>
        /// This is the DataContext of the single view shown in ItemView, or null if that view or
        /// its context is missing.
        /// </summary>
        public ViewModel ItemViewModel => ItemView?.FirstOrDefault()?.DataContext as ViewModel;

        public void UpdateView(IExaminerTreeNode node)
        {
            // Clearing the node first stops the field copy below from flowing back into the
            // examiner through NotifyPropertyChanged.
            _selectedNode = null;
            // ItemView always holds exactly one entry, which is null when node or its View is
            // null.
            ItemView = new ObservableCollection<ContentControl>(new[] { node?.View });
            if (node?.Person != null)
            {
                UpdateView(node.Person);
                // An examiner with no teacher reference counts as external, which is how examiners
                // added with AddExternal start out.
                IsExternalExaminer = string.IsNullOrEmpty(TeacherRef);
            }
            // The node is set only now, so edits made from this point on are written to its
            // examiner.
            _selectedNode = node;
        }

        /// <summary>
        /// Copies each examiner field into the bound properties. Setting DateOfBirth also sets Age,
        /// and setting HasLeft also sets DateHasLeft.
        /// </summary>
        private void UpdateView(ExaminerProfile examiner)
        {
            ID = examiner.ID;
            ExaminerRef = examiner.ExaminerRef;
            TeacherRef = examiner.TeacherRef;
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
            DBSReferance = examiner.DBSReferance;
            DBSStartDate = examiner.DBSStartDate;
            DBSEndDate = examiner.DBSEndDate;
            EmploymentStartDate = examiner.EmploymentStartDate;
            EmploymentEndDate = examiner.EmploymentEndDate;
            HasLeft = examiner.HasLeft;
            PreviousEmployment = examiner.PreviousEmployment;
            Education = examiner.Education;
        }

        private void UpdateTeacher(bool hasPropertyChanged)
        {
        }
    }
}
