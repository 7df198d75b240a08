using DatabaseInterface;
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.Exams;
using SelnoNor.Profile;
using SelnoNor.Syllabus;
using NNSkinEditor;
using NNSkinEditor.Script;
using NNViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DrasaRo.Examination
{
    /// <summary>
    /// Holds the class root nodes for one academic year. The static cache keeps one instance per
    /// year for the life of a results window, so a year's tree is built once and keeps its unsaved
    /// edits when the user switches years.
    /// </summary>
    public class ClassExaminations : List<AllocatedClassTreeRootNode>
    {
        /// <summary>
        /// Keyed by academic year. Entries are added, and all removed when a results window opens.
        /// </summary>
        static Dictionary<string, ClassExaminations> _dic = new Dictionary<string, ClassExaminations>();

        /// <summary>A results window opens on what is stored now, with layouts of its own.</summary>
        public static void Reset()
        {
            _dic.Clear();
            AssesmentSheetTreeNode.Model = AllocatedClassTreeRootNode.Model = null;
        }

        void Create(string year)
        {
            // Both layouts are looked up by name and stored in statics that every node of that
            // type shares. They are built once per results window, so another year's nodes use
            // the same layouts and the edits they hold.
            if (AssesmentSheetTreeNode.Model == null)
            {
                AssesmentSheetTreeNode.Model = new MVVMControl(DatabaseFactory.Model<SkinLayouts>().Data.FirstOrDefault(x => x.Name == "AssesmentView"));
                AssesmentSheetTreeNode.Model.Model.GetControl(null);
                AllocatedClassTreeRootNode.Model = new MVVMControl(DatabaseFactory.Model<SkinLayouts>().Data.FirstOrDefault(x => x.Name == "ClassDescription"));
                AllocatedClassTreeRootNode.Model.Model.GetControl(null);
            }
            var examTimes = MadresahDatabaseFactory.ExamTimes(year);
            Clear();
            // Root nodes are added in class-name order. Each class gets a child for every exam
            // time of the year.
            foreach(var allocatedClass in GetData(year)?.OrderBy(x => x.Name))
                Add(new AllocatedClassTreeRootNode(allocatedClass, examTimes));
        }

        /// <summary>
        /// A Teacher gets one entry per allocation row naming their profile for that year, so two
        /// such rows for a class list that class twice. Any other user gets every class allocated
        /// in the year.
        /// </summary>
        IEnumerable<AllocatedClass> GetData(string year) 
        {
            var allocatedClasses = DatabaseFactory.Model<AllocateClasses>();
            var data = new List<AllocatedClass>();

            if (DatabaseFactory.SelectedUser.AppCode == "Teacher")
            {
                var all = DatabaseFactory.Model<AllocatePersonClasses>();
                foreach(var item in all.Data.Where(x => x.AcademicYear == year && x.TeacherRef == DatabaseFactory.SelectedUser.ProfileRef))
                    data.Add(allocatedClasses.GetItem(year, item.ClassRef));
            }
            else
                data.AddRange(allocatedClasses.Data.Where(x => x.AcademicYear == year));
            return data;
        }

        /// <summary>
        /// Reads the static cache, not this instance. A year that has not gone through Initialize
        /// throws KeyNotFoundException.
        /// </summary>
        public ClassExaminations this[string year] { get { return _dic[year]; } }

        public static bool HasChanged
        {
            // True when any sheet in any cached year reports a change. False when nothing is
            // cached.
            get { return _dic?.Values?.Any(x => x.Any(y => y.HasChanged)) ?? false; }
        }

        /// <summary>
        /// Saves changed classes across every cached year, not only the year on screen.
        /// </summary>
        public static void Apply()
        {
            if (!HasChanged) return;
            foreach (var academicYear in _dic.Keys)
                foreach (var item in _dic[academicYear].Where(x => x.HasChanged))
                    item.Apply();
        }

        /// <summary>
        /// Create runs only on the first call for a year. Later calls return the same nodes.
        /// </summary>
        public static ClassExaminations Initialize(string year)
        {
            ClassExaminations examinations;
            if (_dic.TryGetValue(year, out examinations)) return examinations;
            examinations = new ClassExaminations();
            examinations.Create(year);
            return _dic[year] = examinations;
        }
    }

    /// <summary>
    /// Tree root for one class. Its View renders the shared class-description layout.
    /// </summary>
    public class AllocatedClassTreeRootNode : ViewModel, IExamTreeNode
    {
        AllocatedClass _allocatedClass;

        public AllocatedClassTreeRootNode(AllocatedClass allocatedClass, IEnumerable<AcademicDates> examTimes)
        {
            _allocatedClass = allocatedClass;
            Name = allocatedClass.Name;
            Rows = new ObservableCollection<IExamTreeNode>();
            foreach (var examDate in examTimes)
                Rows.Add(new ExamDateTreeNode(this, examDate, allocatedClass));
        }

        public void Apply()
        {
            foreach (var item in Rows.Where(x => x.HasChanged))
                item.Apply();
        }

        /// <summary>
        /// An item that is not an AllocatedClass is passed on as null.
        /// </summary>
        public override void UpdateView<T>(T item)
        {
            var allocatedClass = item as AllocatedClass;
            Model.ViewModel.UpdateView(allocatedClass);
            NotifyPropertyChanged("View");
        }

        /// <summary>
        /// Every read of View re-renders the single shared control with this class, so all root
        /// nodes return the same View object.
        /// </summary>
        public object CreateView(AllocatedClass allocatedClass)
        {
            UpdateView(allocatedClass);
            return Model.View;
        }

        public bool HasChanged
        {
            get { return Rows.Any(x => x.HasChanged); }
        }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public object View { get => CreateView(_allocatedClass); }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public ObservableCollection<IExamTreeNode> Rows { get; set; }

        public static MVVMControl Model { get; set; }
    }

    /// <summary>
    /// One exam time under a class. It has no layout of its own; its View is the parent class's
    /// description.
    /// </summary>
    public class ExamDateTreeNode : ViewModel, IExamTreeNode
    {
        AllocatedClassTreeRootNode _parent;
        AcademicDates _examDate;
        AllocatedClass _allocatedClass;
        CourseSyllabuses _courseSyllabuses;
        CourseObjectiveDetails _courseObjectiveDetails;

        public ExamDateTreeNode(AllocatedClassTreeRootNode parent, AcademicDates examDate, AllocatedClass allocatedClass)
        {
            _courseSyllabuses = DatabaseFactory.Model<CourseSyllabuses>();
            _courseObjectiveDetails = DatabaseFactory.Model<CourseObjectiveDetails>();

            _parent = parent;
            _examDate = examDate;
            _allocatedClass = allocatedClass;
            Name = _examDate.ToString();
            UpdateView();
        }

        public void Apply()
        {
            foreach (var item in Rows.Where(x => x.HasChanged))
                item.Apply();
        }

        public override void UpdateView()
        {
            Rows = new ObservableCollection<IExamTreeNode>();

            // When the class has no SyllabusRef, the syllabus is derived from its syllabus ID.
            var syllabusRef = string.IsNullOrEmpty(_allocatedClass.SyllabusRef) ? CourseSyllabuses.SyllabusRef(_allocatedClass.SyllabusId) : _allocatedClass.SyllabusRef;
            // An unknown syllabus leaves Rows empty, so the date shows no subjects.
            if (_courseSyllabuses.GetSyllabusRef(syllabusRef) == null) return;
            // Subject rows with an empty Subject are skipped.
            foreach (var item in _courseObjectiveDetails.GetSubjectRefItems(syllabusRef).Where(x => !string.IsNullOrEmpty(x.Subject)))
                Rows.Add(new AssesmentSheetTreeNode(_examDate, _allocatedClass, item));          
        }

        public bool HasChanged
        {
            get { return Rows.Any(x => x.HasChanged); }
        }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public object View { get => _parent.View; }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public ObservableCollection<IExamTreeNode> Rows { get; set; }
    }

    /// <summary>
    /// One subject under an exam time, holding a sheet for each student. The layout Model is static
    /// and shared by every sheet node.
    /// </summary>
    public class AssesmentSheetTreeNode : ViewModel, IExamTreeNode
    {
        AssesmentSheet[] _assesmentSheets;

        /// <summary>
        /// Placeholder node that carries only a name.
        /// </summary>
        public AssesmentSheetTreeNode() : this("Examination not defined")
        { }

        public AssesmentSheetTreeNode(string name)
        {
            Name = name;
        }

        public AssesmentSheetTreeNode(AcademicDates examDate, AllocatedClass allocatedClass, CourseObjectiveDetail course): this(course.Subject)
        {
            var allocatedStudents = DatabaseFactory.Model<AllocatePersonClasses>();
            var assesmentSheets = DatabaseFactory.Model<AssesmentSheets>();
            var list = new List<AssesmentSheet>();
            // Students are the allocation rows of this class and year that have no TeacherRef, in
            // name order.
            foreach (var item in allocatedStudents.Data.Where(x => x.ClassRef == allocatedClass.ClassRef && x.AcademicYear == allocatedClass.AcademicYear && string.IsNullOrEmpty(x.TeacherRef)).OrderBy(x => x.Name))
            {
                // The student's sheet of this period for this class and subject.
                var tmp = assesmentSheets.GetItem(examDate, item.StudentRef).FirstOrDefault(x => x.ClassRef == allocatedClass.ClassRef && (x.Subject == course.Subject || x.Topics == course.Subject));
                // A stored sheet is reused only when its Subject or Topics matches the course
                // subject. A null sheet falls through to a new one.
                if (tmp?.Subject == course.Subject || tmp?.Topics == course.Subject)
                {
                    // Rewrites the loaded sheet in place so that Subject holds the class name and
                    // Topics holds the subject.
                    tmp.Subject = allocatedClass.Name;
                    tmp.Topics = course.Subject;
                }
                else tmp = null;
                // A new sheet is dated at the start of the exam time.
                list.Add(tmp ?? new AssesmentSheet()
                {
                    AcademicYear = allocatedClass.AcademicYear,
                    AssesmentDate = examDate.StartDate,
                    ClassRef = allocatedClass.ClassRef,
                    Subject = allocatedClass.Name,
                    Name = item.Name,
                    NameRef = item.StudentRef,
                    Topics = course.Subject
                });
            }
            _assesmentSheets = list.ToArray();
        }

        /// <summary>
        /// HasChanged goes through the shared layout model, so every sheet node reports the same
        /// change state; each node saves its own sheets through it, and the sheets on screen are
        /// shown again afterwards.
        /// </summary>
        public void Apply()
        {
            if (!HasChanged) return;
            Model.ViewModel.UpdateView(_assesmentSheets);
            (Model.ViewModel as SkinViewModel)?.Save();
            Model.ViewModel.UpdateView(_shown);
        }

        /// <summary>The sheets the shared layout shows.</summary>
        static AssesmentSheet[] _shown;

        public override void UpdateView<T>(T item)
        {
            // An item that is not an AssesmentSheet[] clears the field and leaves the view as it
            // was.
            _assesmentSheets = item as AssesmentSheet[];
            if (_assesmentSheets == null) return;
            Model.ViewModel.UpdateView(_shown = _assesmentSheets);
            NotifyPropertyChanged("View");
        }

        private object CreateView()
        {
            UpdateView(_assesmentSheets);
            return Model.View;
        }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// IExamTreeNode
        /// </summary>
        public object View { get => CreateView(); }

        public bool HasChanged
        {
            get { return (Model.ViewModel as SkinViewModel)?.HasChanged ?? false; }
        }

        public static MVVMControl Model { get; set; }
    }
}
