/*
 * Builds a tree of syllabus courses: a list with one root node per stored CourseSyllabus, each
 * root holding two child nodes, one for the course description page and one for the course
 * objective page. Root and child nodes share the ICourseSyllabusNode interface, and children
 * forward their data, change flag and views to their root. A root creates its
 * CourseSyllabusViewModel on the first GetView call and keeps it, so edits live there until
 * SubjectList.Apply saves the changed roots. OnIdle polls that view model to refresh IsChanged,
 * which in turn sets the highlight color.
 */
using DatabaseInterface;
using SelnoNor.Syllabus;
using DrasaRo.Syllabus.Controls;
using NNViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace DrasaRo.Syllabus
{
    public class SubjectList : List<CourseSyllabusTreeRootNode>
    {
        /// <summary>
        /// These strings serve both as child node names and as the keys GetView uses to choose a
        /// page.
        /// </summary>
        public static string CourseDescription = "Course Description";
        public static string CourseObjective = "Course Objective";

        private CourseSyllabuses _courseSyllabuses;

        public SubjectList()
        {
            // The data is read once, in the constructor; later database changes are not seen, so
            // callers build a new list to refresh.
            _courseSyllabuses = DatabaseFactory.Model<CourseSyllabuses>();
            UpdateList();
        }

        private void UpdateList()
        {
            foreach (var item in _courseSyllabuses.Data)
            {
                Add(new CourseSyllabusTreeRootNode(item));
            }
        }

        /// <summary>
        /// Only roots flagged as changed are saved; a root that was never opened has no view model,
        /// so OnIdle keeps its flag false.
        /// </summary>
        public void Apply()
        {
            foreach (var item in this.Where(x => x.IsChanged))
            {
                item.DataContext.Apply();
            }
        }

        /// <summary>
        /// True when any root is flagged as changed.
        /// </summary>
        public bool HasChanged { get { return this.FirstOrDefault(x => x.IsChanged) != null; } }

        /// <summary>
        /// Each read builds a new CourseSyllabus with ID -1, a placeholder title and empty text
        /// fields; it is not added to this list.
        /// </summary>
        public CourseSyllabus NewSubject
        {
            get
            {
                return new CourseSyllabus
                {
                    ID = -1,
                    SyllabusRef = string.Empty,
                    Title = "New Subject Added",
                    CourseDescription = string.Empty,
                    CourseInstruction = string.Empty,
                    CourseObjectives = string.Empty,
                    CourseTopics = string.Empty,
                    CourseTextBooks = string.Empty,
                    CourseGrading = string.Empty,
                    CourseComponent = string.Empty
                };
            }
        }
    }

    public class CourseSyllabusTreeRootNode : ViewModel, ICourseSyllabusNode
    {
        private CourseSyllabusViewModel _dataContext;

        /// <summary>
        /// Leaves Course and Rows unset; Name, Title and SyllabusRef read Course, so they need the
        /// other constructor.
        /// </summary>
        public CourseSyllabusTreeRootNode()
        {
        }
        public CourseSyllabusTreeRootNode(CourseSyllabus course)
        {
            Course = course;
            Rows = new ObservableCollection<CourseSyllabusTreeNode>
            {
                new CourseSyllabusTreeNode(this, SubjectList.CourseDescription),
                new CourseSyllabusTreeNode(this, SubjectList.CourseObjective)
            };
        }
        /// <summary>
        /// On each idle pass it recomputes IsChanged from the view model and raises Title, so an
        /// edited title shows in the tree before it is saved.
        /// </summary>
        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);

            IsChanged = _dataContext?.HasChanged ?? false;
            NotifyPropertyChanged("Title");
        }

        /// <summary>
        /// Whenever IsChanged is raised, BackgroundColor follows: the given hex color for unsaved
        /// changes, Transparent otherwise.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

            if (info == "IsChanged")
            {
                BackgroundColor = IsChanged ? "#e9d4c3" : "Transparent";
            }
        }

        /// <summary>
        /// The view model is created on first use and reused by later calls, from either child or
        /// from View, so both pages edit the same data. Any view string other than CourseObjective
        /// yields the description page; both pages are sized to A4.
        /// </summary>
        public ContentControl GetView(string view)
        {
            if (_dataContext == null)
            {
                _dataContext = new CourseSyllabusViewModel(Course);
            }
            // Overwritten on every call, so HeaderName reflects the most recently requested page.
            _dataContext.HeaderName = view;

            if (view == SubjectList.CourseObjective)
            {
                return new CourseObjectiveDetailCtrl
                {
                    Width = NNPrinter.PageLayout.A4.Size.Width,
                    Height = NNPrinter.PageLayout.A4.Size.Height,
                    DataContext = _dataContext
                };
            }

            return new CourseDescriptionCtrl
            {
                Width = NNPrinter.PageLayout.A4.Size.Width,
                Height = NNPrinter.PageLayout.A4.Size.Height,
                DataContext = _dataContext
            };
        }
        public string BackgroundColor
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public CourseSyllabusViewModel DataContext
        {
            get { return _dataContext; }
        }
        public bool IsChanged
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        public string Name
        {
            get { return Course.Title; }
        }
        public string Title
        {
            // Prefers the edited title once a view model exists, else the stored one; Name always
            // stays on the stored title.
            get { return _dataContext?.Title ?? Course.Title; }
        }
        public string SyllabusRef
        {
            get { return Course.SyllabusRef; }
        }
        public CourseSyllabus Course { get; }
        public ContentControl View
        {
            get { return GetView(SubjectList.CourseDescription); }
        }
        public ObservableCollection<CourseSyllabusTreeNode> Rows { get; set; }
    }

    /// <summary>
    /// Child node for one page of a course. It holds no data of its own and reads everything
    /// through its root, so without a parent GetView returns null and the other members throw.
    /// </summary>
    public class CourseSyllabusTreeNode : ICourseSyllabusNode
    {
        private CourseSyllabusTreeRootNode _parent;

        public CourseSyllabusTreeNode()
        {
        }
        public CourseSyllabusTreeNode(CourseSyllabusTreeRootNode parent, string name)
        {
            _parent = parent;
            SubName = name;
        }

        public ContentControl GetView(string view)
        {
            return _parent?.GetView(view);
        }
        public CourseSyllabusViewModel DataContext
        {
            get { return _parent.DataContext; }
        }
        public bool IsChanged
        {
            get { return _parent.IsChanged; }
            // Setting the flag on a child sets it on the root, which both children share.
            set { _parent.IsChanged = value; }
        }
        public string Name
        {
            get { return _parent.Name; }
        }
        public string SubName { get; }
        public string Title
        {
            get { return Course.Title; }
        }
        public string SyllabusRef
        {
            get { return Course?.SyllabusRef; }
        }
        public CourseSyllabus Course
        {
            get { return _parent.Course; }
        }
        public ContentControl View
        {
            // Shows the page named by this child, while the root's View always shows the
            // description page.
            get { return GetView(SubName); }
        }
    }
}
