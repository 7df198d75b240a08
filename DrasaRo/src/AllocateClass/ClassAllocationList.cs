/*
 * Builds the class tree for one academic year: one root node per stored class, each with three
 * fixed child rows for description, teachers and students. A root and its children share one
 * AllocateClassViewModel, which the root creates on its first GetView call; children forward their
 * view requests, name and selected class to the root. On idle each node reads the shared model's
 * teacher and student change flags and recolors itself, and the list reports and applies only the
 * nodes marked changed.
 */
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.Rooms;
using System;
using System.Collections.Generic;
using System.Linq;


using DatabaseInterface;
using SelnoNor.Syllabus;
using NNViewModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using DrasaRo.AllocateClass.Controls;




namespace DrasaRo.AllocateClass
{
    /// <summary>
    /// Holds the root nodes of the year last loaded by GetItems, and exposes the room and syllabus
    /// lists, sorted by name and title.
    /// </summary>
    public class ClassAllocationList : List<ClassAllocationTreeRootNode>
    {
        #region ctor
        /// <summary>
        /// The three data models are fetched once and reused by GetItems and the list properties.
        /// </summary>
        public ClassAllocationList()
        {
            _allocateClasses = DatabaseFactory.Model<AllocateClasses>();
            _roomLocations = DatabaseFactory.Model<RoomLocations>();
            _courseSyllabuses = DatabaseFactory.Model<CourseSyllabuses>();
        }
        /// <summary>
        /// Empties the list before reloading, so nodes of an earlier year are dropped, not merged.
        /// The list keeps the model's order; only the returned sequence is sorted by Name, so
        /// callers index that sorted order.
        /// </summary>
        public IEnumerable<ClassAllocationTreeRootNode> GetItems(string year)
        {
            this.Clear();
            foreach (AllocatedClass item in _allocateClasses.GetItems(year))
                this.Add(new ClassAllocationTreeRootNode(year, item));
            return this.OrderBy(x => x.Name);
        }

        /// <summary>
        /// Only nodes with IsChanged set are applied; each one forwards to its shared view model.
        /// </summary>
        public void Apply()
        {
            foreach (var item in this.Where(x => x.IsChanged))
                item.Apply();
        }
        #endregion ctor

        #region properties
        public AllocateClasses DB => _allocateClasses;
        /// <summary>
        /// False for an empty list.
        /// </summary>
        public bool IsChanged => this.FirstOrDefault(x => x.IsChanged) != null;
        public IEnumerable<RoomLocation> RoomLocationList => _roomLocations.Data.OrderBy(x => x.RoomName);
        public IEnumerable<CourseSyllabus> CourseSyllabusList => _courseSyllabuses.Data.OrderBy(x => x.Title);

        #endregion properties

        #region Variables
        AllocateClasses _allocateClasses;
        RoomLocations _roomLocations;
        CourseSyllabuses _courseSyllabuses;
        /// <summary>
        /// These labels are both the child row names and the keys GetView matches to pick a
        /// control, so a row and its view stay paired through the same string.
        /// </summary>
        public static string ClassDescription = "Class Description";
        public static string Teachers = "Teachers";
        public static string Students = "Students";
        #endregion Variables

    }
    public class ClassAllocationTreeRootNode : ViewModel, IClassAllocationNode
    {
        private string _academicYear;
        private AllocatedClass _course;

        #region ctor
        public ClassAllocationTreeRootNode()
        {
        }
        /// <summary>
        /// The stored class is kept both as _course, used to build the view model, and as
        /// SelectedItem, which callers read for its ID.
        /// </summary>
        public ClassAllocationTreeRootNode(string academicYear, AllocatedClass item)
        {
            _academicYear = academicYear;
            _course = item;
            SelectedItem = item;
            Name = item.Name;
            Rows = new ObservableCollection<ClassAllocationTreeNode>(new ClassAllocationTreeNode[]
            {
                new ClassAllocationTreeNode(this,ClassAllocationList.ClassDescription,"AllocateClass.png"),
                new ClassAllocationTreeNode(this,ClassAllocationList.Teachers,"Teacher.png"),
                new ClassAllocationTreeNode(this,ClassAllocationList.Students,"Student.png"),
            });
        }

        /// <summary>
        /// Until GetView has created DataContext, the flag is left as it is. After that, every idle
        /// pass sets IsChanged from the teacher and student flags, replacing any value set from
        /// outside.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            if (DataContext == null)
                return;
            IsChanged = DataContext.HasStudentsChanged || DataContext.HasTeachersChanged;
        }
        /// <summary>
        /// Highlights the node while it is changed and makes it transparent otherwise.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch(info)
            {
                case "IsChanged":
                    BackgroundColor = IsChanged ? "#e9d4c3" : "Transparent";
                    break;
                case "Name": break;
            }
        }
        #endregion ctor

        #region Commands
        /// <summary>
        /// Needs DataContext, which exists only after GetView has run for this node.
        /// </summary>
        public void Apply()
        {
            DataContext.Apply();
        }

        #endregion Commands

        #region methods
        /// <summary>
        /// The view model is created on the first call and the same instance goes to every control,
        /// so edits in the teachers, students and description views land in one model. Any key
        /// other than Teachers or Students, including the empty string used by View, gives the
        /// description control.
        /// </summary>
        public ContentControl GetView(string view)
        {
            if (DataContext == null)
                DataContext = new Controls.AllocateClassViewModel(_course);
            if (view == ClassAllocationList.Teachers)
                return new AllocateTeachers() { DataContext = DataContext };
            if (view == ClassAllocationList.Students)
                return new AllocateStudents() { DataContext = DataContext };
            return new ShowClassDescriptionCtrl() { DataContext= DataContext };
        }
        #endregion methods

        #region properties
        public string BackgroundColor
        {
            get { return GetValue<string>("BackgroundColor"); }
            set { SetValue<string>("BackgroundColor", value); }
        }
        public CourseSyllabus Course => null;
        public Controls.AllocateClassViewModel DataContext { get; private set; }
        public bool IsChanged
        {
            get { return GetValue<bool>("IsChanged"); }
            set { SetValue<bool>("IsChanged", value); }
        }

        public string Name
        {
            get { return Getstring("Name"); }
            set { SetValue<string>("Name", value); }
        }
        public AllocatedClass SelectedItem { get; set; }

        public ObservableCollection<ClassAllocationTreeNode> Rows { get; set; }

        /// <summary>
        /// Builds a new control on each read.
        /// </summary>
        public ContentControl View => GetView("");
        #endregion properties
    }
    public class ClassAllocationTreeNode : ViewModel, IClassAllocationNode
    {
        public ClassAllocationTreeNode()
        {
        }
        public ClassAllocationTreeNode(ClassAllocationTreeRootNode parent, string name, string nodeImage)
        {
            _parent = parent;
            SubName = name;
            // Prefixes the image file name with the pack URI of the application's Resources
            // folder.
            NodeImage = "pack://application:,,,/DrasaRo;component/Resources/"+ nodeImage;
        }
        ClassAllocationTreeRootNode _parent;

        /// <summary>
        /// The Teachers row follows HasTeachersChanged and the Students row HasStudentsChanged,
        /// writing only when the value differs; the description row is never flagged here.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            if (DataContext == null)
                return;
            if (SubName == ClassAllocationList.Teachers && IsChanged != DataContext.HasTeachersChanged)
                IsChanged = DataContext.HasTeachersChanged;
            else if (SubName == ClassAllocationList.Students && IsChanged != DataContext.HasStudentsChanged)
                IsChanged = DataContext.HasStudentsChanged;
        }
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch (info)
            {
                case "IsChanged":
                    BackgroundColor = IsChanged ? "#e9d4c3" : "Transparent";
                    break;
                case "Name": break;
            }
        }
        #region methods
        public ContentControl GetView(string view)
        {
            // Returns null when there is no parent, as after the parameterless constructor.
            return _parent?.GetView(view);
        }
        #endregion methods


        #region properties
        public string BackgroundColor
        {
            get { return GetValue<string>("BackgroundColor"); }
            set { SetValue<string>("BackgroundColor", value); }
        }
        public Controls.AllocateClassViewModel DataContext => _parent.DataContext;
        public bool IsChanged
        {
            get { return GetValue<bool>("IsChanged"); }
            set { SetValue<bool>("IsChanged", value); }
        }
        public string SubName { get; }
        /// <summary>
        /// Name and SelectedItem read and write the parent's values, so renaming any row renames
        /// the root.
        /// </summary>
        public string Name
        {
            get { return _parent.Name; }
            set { _parent.Name =value ; }
        }
        public string NodeImage { get; }
        public AllocatedClass SelectedItem
        {
            get { return _parent.SelectedItem; }
            set { _parent.SelectedItem=value ; }
        }
        /// <summary>
        /// Passes the row's label, so the parent returns the matching control.
        /// </summary>
        public ContentControl View => GetView(SubName);

        #endregion properties
    }
}
