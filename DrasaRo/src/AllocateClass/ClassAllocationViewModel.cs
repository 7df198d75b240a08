/*
 * Drives the class allocation window. It loads years, rooms and syllabuses when the window loads,
 * rebuilds the class tree whenever the academic year changes, and copies the selected class's
 * profile into bindable fields. Each idle pass compares those fields with the stored class through
 * HasProfileChanged, which records edit snapshots in _changedDic and, together with the tree's own
 * change flags, sets ApplyData. Apply writes tree changes first, then the recorded profiles, and
 * reloads the tree at the same position. Add and Remove write to the database directly and reload
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DatabaseInterface;
using NNViewModel;
using SelnoNor.Rooms;
using SelnoNor.Syllabus;
using SelnoNor.Calendar;
using Microsoft.Win32;
using SelnoNor.ClassAllocation;



namespace DrasaRo.AllocateClass
{
    public class ClassAllocationViewModel : NNViewModel.WindowViewModel
    {
        #region ctor
        /// <summary>
        /// Remove can run only while a class is loaded into the profile fields, that is, while
        /// _allocatedClass is set.
        /// </summary>
        public ClassAllocationViewModel()
        {
            RemoveCommand = new Command(RemoveCommandExecute, RemoveCommandCanExecute);
            AddCommand = new Command(AddCommandExecute);
        }

        /// <summary>
        /// The order matters: _classAllocationList must exist before AcademicYearRef is set. That
        /// assignment goes through NotifyPropertyChanged to Refresh, which loads the year's classes
        /// from the list and selects the first.
        /// </summary>
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            _classAllocationList = new ClassAllocationList();
            RoomLocationList = new ObservableCollection<RoomLocation>(_classAllocationList.RoomLocationList);
            CourseSyllabusList = new ObservableCollection<CourseSyllabus>(_classAllocationList.CourseSyllabusList);
            AcademicYearList = new ObservableCollection<string>(AcademicYears.AcademicYearList(DateTime.Now.Year));
            AcademicYearRef = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
        }
        /// <summary>
        /// HasProfileChanged runs on every idle pass while a class is loaded, so _changedDic and
        /// the node highlight follow edits as they are typed, not only on Apply. The two
        /// RaiseCanExecute calls then let bound buttons re-read ApplyData and _allocatedClass.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            if (_allocatedClass != null)
                ApplyData = HasProfileChanged(_allocatedClass) || _classAllocationList.IsChanged;
            ApplyCommand.RaiseCanExecute();
            RemoveCommand.RaiseCanExecute();
        }
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch (info)
            {
                case "AcademicYearRef":
                    // A new year discards the loaded class and reloads the tree, selecting index
                    // 0.
                    _allocatedClass = null;
                    Refresh(AcademicYearRef, 0);
                    break;
                case "Name":
                    // Copies the edited name onto the tree node; for a child row this renames its
                    // root.
                    if (SelectedClass != null)
                        SelectedClass.Name = Name;
                    break;
                case "RoomLocationItem":
                    // Picking a room or syllabus copies its reference and ID into the fields
                    // HasProfileChanged compares. A null selection leaves the old values in place.
                    if (RoomLocationItem != null)
                    {
                        RoomRef = RoomLocationItem.RoomRef;
                        RoomId = RoomLocationItem.ID;
                    }
                    break;
                case "CourseSyllabusItem":
                    if (CourseSyllabusItem != null)
                    {
                        SyllabusRef = CourseSyllabusItem.SyllabusRef;
                        SyllabusId = CourseSyllabusItem.ID;
                    }
                    break;
                case "SelectedClass":
                    UpdateView(SelectedClass);
                    break;
            }
        }
        #endregion ctor

        #region Commands
        public Command AddCommand { get; set; }
        public bool AddCommandCanExecute(object parameter)
        {
            return false;
        }
        /// <summary>
        /// A plain add saves the new class and keeps the ID that SetItem returns. A transfer passes
        /// the year, source and target from the first dialog to ClassTransferView and keeps the ID
        /// of the row saved there. id stays -1 when the transfer dialog is cancelled or its save
        /// returns null; the lookup at the end then matches no node unless one has ID -1, and
        /// SelectedClass becomes null.
        /// </summary>
        public void AddCommandExecute(object parameter)
        {
            AddClassView win = new AddClassView();
            win.DataModel.AcademicYearRef = AcademicYearRef;
            win.Owner = Win;
            bool? result = win.ShowDialog();
            if (result == true)
            {
                int id = -1;
                if(win.DataModel.IsTransfer==false)
                { 
                    var allocatedClass = win.DataModel.NewAllocatedClass;
                    id = DatabaseFactory.Model<AllocateClasses>().SetItem(allocatedClass);
                }
                else
                {
                    ClassTransferView twin = new ClassTransferView() { Owner = Win };
                    twin.DataModel.AcademicYearRef = win.DataModel.AcademicYearRef;
                    twin.DataModel.TransferYearRef = win.DataModel.TransferYearRef;
                    twin.DataModel.TransferFromItem = win.DataModel.TransferFromItem;
                    // The class is made under the name, course, room and syllabus the user gave;
                    // its teachers come from the chosen template class.
                    var named = win.DataModel.NewAllocatedClass;
                    // With no template chosen, ClassRef is null.
                    named.ClassRef = win.DataModel.TransferToItem?.ClassRef;
                    twin.DataModel.TransferToItem = named;
                    result = twin.ShowDialog();
                    if (result == true)
                    {
                        // CloseMessage at the end of the method closes this message, and it runs
                        // on every path, including a cancel.
                        MessageBoxView.ShowMessage("Wait transfering");
                        var newclass=twin.DataModel.TransferListRow?.Save();
                        id = newclass?.ID ?? -1;
                    }

                }
                // Index -1 skips Refresh's positional selection, because the new class is found by
                // ID on the next line.
                Refresh(AcademicYearRef, -1);
                SelectedClass = ClassAllocationNodes.FirstOrDefault(x => x.SelectedItem.ID == id);
            }
            MessageBoxView.CloseMessage();
        }
        protected override bool ApplyCanExecute(object parameter)
        {
            return ApplyData;
        }
        protected override void ApplyExecute(object parameter)
        {
            if(_classAllocationList.IsChanged==true)
            {
                _classAllocationList.Apply();
            }
            // With no class selected, for example in a year without classes, the edits already
            // pending are still saved.
            if (_allocatedClass == null ? _changedDic.Count > 0 : HasProfileChanged(_allocatedClass))
            {
                // Calling HasProfileChanged in the condition above also stores the latest field
                // values in _changedDic before they are written. The position is taken before the
                // reload, so Refresh selects the same row again, or the last row if the list got
                // shorter.
                int index = ClassAllocationNodes.IndexOf(SelectedClass);
                var db = DatabaseFactory.Model<AllocateClasses>();
                foreach(var item in _changedDic.Values)
                {
                    db.SetItem(item);
                }
                // Cleared only after every pending class was written; the reload then reads them
                // back from the database.
                _changedDic.Clear();
                Refresh(AcademicYearRef, index);
            }
            base.ApplyExecute(parameter);
        }
        public Command RemoveCommand { get; set; }
        public bool RemoveCommandCanExecute(object parameter)
        {
            return _allocatedClass != null;
        }
        /// <summary>
        /// Answering No changes nothing. Otherwise the class's pending edits are dropped so a later
        /// Apply cannot write the deleted class back. The row is then deleted, the view model's
        /// RemoveAll runs, and the tree reloads at the same index, which Refresh clamps to the new
        /// last row.
        /// </summary>
        public void RemoveCommandExecute(object parameter)
        {
            if (MessageBox.Show(string.Format(" Are you sure you want to remove {0} ?", _allocatedClass), "Class Allocation", MessageBoxButton.YesNo, MessageBoxImage.Question)== MessageBoxResult.No)
                return;
            if(_changedDic.ContainsKey(_allocatedClass.ID))
                _changedDic.Remove(_allocatedClass.ID);
            var index = ClassAllocationNodes.IndexOf(SelectedClass);
            DatabaseFactory.Model<AllocateClasses>().DeleteItem(_allocatedClass.ID);
            SelectedClass.DataContext.RemoveAll();
            Refresh(AcademicYearRef, index);
        }
        #endregion Commands

        /// <summary>
        /// Compares the nine profile fields with the stored class and, as a side effect, updates
        /// _changedDic and the node highlight; SelectedClass must be set. If all fields match, any
        /// pending entry for this ID is dropped and the result says whether other classes still
        /// have edits. Any difference stores a fresh snapshot under the ID and returns true.
        /// Example: renaming class 7 from A to B stores a snapshot named B under 7; typing A again
        /// removes that entry, and the result is false if nothing else is pending.
        /// </summary>
        private bool HasProfileChanged(AllocatedClass allocatedClass)
        {
            if(allocatedClass.ID== this.ID
                && allocatedClass.ClassRef== this.ClassRef
                && allocatedClass.AcademicYear== this.AcademicYear
                && allocatedClass.Name== this.Name
                && allocatedClass.SyllabusRef== this.SyllabusRef
                && allocatedClass.SyllabusId== this.SyllabusId
                && allocatedClass.RoomRef== this.RoomRef
                && allocatedClass.RoomId== this.RoomId
                && allocatedClass.CourseTitle== this.CourseTitle
                )
            {
                if (_changedDic.ContainsKey(allocatedClass.ID))
                    _changedDic.Remove(allocatedClass.ID);
                SelectedClass.IsChanged = false;
                return _changedDic.Count > 0;
            }
            // The add followed by the overwrite leaves the entry holding the current snapshot,
            // whether or not the ID was already present.
            if (_changedDic.ContainsKey(allocatedClass.ID) == false)
                _changedDic.Add(allocatedClass.ID, allocatedClass);
            _changedDic[allocatedClass.ID]= NewAllocatedClass;
            SelectedClass.IsChanged = true;
            return true;
        }

        /// <summary>
        /// _allocatedClass is cleared while the fields load and set only afterwards, so the idle
        /// check compares against the newly selected class. Reading item.View builds the control
        /// and, on first use, the class's shared view model. Fields come from the pending snapshot
        /// when there is one, yet _allocatedClass stays the stored class, so a class reopened with
        /// pending edits still shows as changed.
        /// </summary>
        public void UpdateView(IClassAllocationNode item)
        {
            _allocatedClass = null;
            if (item == null)
                return;
            SelectedView = new ObservableCollection<object>(new object[] {  item.View });
            UpdateView(_changedDic.ContainsKey(item.SelectedItem.ID)? _changedDic[item.SelectedItem.ID]: item.SelectedItem);
            _allocatedClass = item.SelectedItem;
        }
        /// <summary>
        /// An empty ClassRef gets a new one from the database model and an empty AcademicYear takes
        /// the selected year; missing room and syllabus refs are derived from their IDs. A stored
        /// class with any of these empty therefore compares as changed until it is saved. The list
        /// items are then looked up by ref and are null when nothing matches.
        /// </summary>
        private void UpdateView(AllocatedClass item)
        {
            ID= item.ID;
            if(string.IsNullOrEmpty(item.ClassRef))
                ClassRef = _classAllocationList.DB.NewClassRef();
            else
                ClassRef = item.ClassRef;
            if(string.IsNullOrEmpty(item.AcademicYear))
                AcademicYear = AcademicYearRef;
            else
                AcademicYear = item.AcademicYear;
            Name = item.Name;
            CourseTitle = item.CourseTitle;
            RoomId = item.RoomId;
            RoomRef = string.IsNullOrEmpty(item.RoomRef) ? RoomLocations.RoomRef(item.RoomId) : item.RoomRef;
            RoomLocationItem = RoomLocationList.FirstOrDefault(x => x.RoomRef == RoomRef);
            SyllabusId = item.SyllabusId;
            SyllabusRef = string.IsNullOrEmpty(item.SyllabusRef) ? CourseSyllabuses.SyllabusRef(item.SyllabusId) : item.SyllabusRef;
            CourseSyllabusItem = CourseSyllabusList.FirstOrDefault(x => x.SyllabusRef == SyllabusRef);
        }

        /// <summary>
        /// Replaces SelectedView and the node collection with fresh objects from GetItems, so
        /// earlier node references no longer belong to the tree. A negative index leaves
        /// SelectedClass as it was; an index past the end picks the last row, e.g. index 4 with
        /// four classes selects index 3.
        /// </summary>
        private void Refresh(string year, int index)
        {
            SelectedView = new ObservableCollection<object>();
            ClassAllocationNodes = new ObservableCollection<IClassAllocationNode>(_classAllocationList.GetItems(year));
            // An empty year leaves no class selected, not the one shown before.
            if (ClassAllocationNodes.Count < 1) SelectedClass = null;
            if (index < 0 || ClassAllocationNodes.Count < 1) return;
            if (ClassAllocationNodes.Count > index)
                SelectedClass = ClassAllocationNodes[index];
            else
                SelectedClass = ClassAllocationNodes[ClassAllocationNodes.Count - 1];

        }

        #region properties
        public ObservableCollection<string> AcademicYearList
        {
            get { return GetValue<ObservableCollection<string>>("AcademicYearList"); }
            set { SetValue<ObservableCollection<string>>("AcademicYearList", value); }
        }
        public string AcademicYearRef
        {
            get { return Getstring("AcademicYearRef"); }
            set { SetValue<string>("AcademicYearRef", value); }
        }

        public ObservableCollection<IClassAllocationNode> ClassAllocationNodes
        {
            get { return GetValue<ObservableCollection<IClassAllocationNode>>("ClassAllocationNodes"); }
            set { SetValue<ObservableCollection<IClassAllocationNode>>("ClassAllocationNodes", value); }
        }
        public IClassAllocationNode SelectedClass
        {
            get { return GetValue<IClassAllocationNode>("SelectedClass"); }
            set { SetValue<IClassAllocationNode>("SelectedClass", value); }
        }
        private ClassAllocationList _classAllocationList;
        private AllocatedClass _allocatedClass;
        /// <summary>
        /// Pending profile edits keyed by the class's ID (a stored class may have no ClassRef),
        /// each holding the edited values of that class until Apply.
        /// </summary>
        private Dictionary<int, AllocatedClass> _changedDic= new Dictionary<int, AllocatedClass>();




        public ObservableCollection<RoomLocation> RoomLocationList
        {
            get { return GetValue<ObservableCollection<RoomLocation>>("RoomLocationList"); }
            set { SetValue<ObservableCollection<RoomLocation>>("RoomLocationList", value); }
        }
        public RoomLocation RoomLocationItem
        {
            get { return GetValue<RoomLocation>("RoomLocationItem"); }
            set { SetValue<RoomLocation>("RoomLocationItem", value); }
        }
        public int RoomLocationIndex
        {
            get { return GetValue<int>("RoomLocationIndex"); }
            set { SetValue<int>("RoomLocationIndex", value); }
        }

        public ObservableCollection<CourseSyllabus> CourseSyllabusList
        {
            get { return GetValue<ObservableCollection<CourseSyllabus>>("CourseSyllabusList"); }
            set { SetValue<ObservableCollection<CourseSyllabus>>("CourseSyllabusList", value); }
        }
        public int CourseSyllabusIndex
        {
            get { return GetValue<int>("CourseSyllabusIndex"); }
            set { SetValue<int>("CourseSyllabusIndex", value); }
        }
        public CourseSyllabus CourseSyllabusItem
        {
            get { return GetValue<CourseSyllabus>("CourseSyllabusItem"); }
            set { SetValue<CourseSyllabus>("CourseSyllabusItem", value); }
        }

        public ObservableCollection<object> SelectedView
        {
            get { return GetValue<ObservableCollection<object>>("SelectedView"); }
            set { SetValue<ObservableCollection<object>>("SelectedView", value); }
        }

        /// <summary>
        /// Builds a new object on every read, so each snapshot stored in _changedDic is unaffected
        /// by later edits in the fields.
        /// </summary>
        private AllocatedClass NewAllocatedClass => new AllocatedClass()
        {
            ID = ID,
            ClassRef = ClassRef,
            AcademicYear = AcademicYear,
            Name = Name,
            CourseTitle = CourseTitle,
            SyllabusRef = SyllabusRef,
            SyllabusId = SyllabusId,
            RoomRef = RoomRef,
            RoomId = RoomId,
        };
        #region Properties
        public int ID
        {
            get { return GetValue<int>("ID"); }
            set { SetValue<int>("ID", value); }
        }
        public string ClassRef
        {
            get { return Getstring("ClassRef"); }
            set { SetValue<string>("ClassRef", value); }
        }
        public string AcademicYear
        {
            get { return Getstring("AcademicYear"); }
            set { SetValue<string>("AcademicYear", value); }
        }
        public string CourseTitle
        {
            get { return Getstring("CourseTitle"); }
            set { SetValue<string>("CourseTitle", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue<string>("Name", value); }
        }
        public string SyllabusRef
        {
            get { return Getstring("SyllabusRef"); }
            set { SetValue<string>("SyllabusRef", value); }
        }
        public int SyllabusId
        {
            get { return GetValue<int>("SyllabusId"); }
            set { SetValue<int>("SyllabusId", value); }
        }
        public string RoomRef
        {
            get { return Getstring("RoomRef"); }
            set { SetValue<string>("RoomRef", value); }
        }
        public int RoomId
        {
            get { return GetValue<int>("RoomId"); }
            set { SetValue<int>("RoomId", value); }
        }
        #endregion Properties
        #endregion properties
    }
}
