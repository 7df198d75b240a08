/*
 * Edits one course syllabus and its objective rows. UpdateView copies the syllabus into notifying
 * properties and reloads the rows from the database. The record passed to the constructor stays as
 * the baseline that SyllabusChanged compares against. Row edits are tracked by the
 * CourseObjectiveList held alongside the bound row collection. Apply, adding and deleting all
 * write to the database first, then rebuild the rows and keep the selection near its old position.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SelnoNor.Syllabus;
using NNPrinter;
using NNViewModel;
using DatabaseInterface;

namespace DrasaRo.Syllabus.Controls
{
    public class CourseSyllabusViewModel : NNViewModel.ViewModel
    {
        /// <summary>
        /// Baseline for change detection; Apply replaces it with the saved record.
        /// </summary>
        private CourseSyllabus _course;
        /// <summary>
        /// Source list for CourseObjectiveRows. Its items are the same objects as the bound rows,
        /// so edits made in the grid are seen by its Apply and HasChanged.
        /// </summary>
        private CourseObjectiveList _courseObjectives;

        public CourseSyllabusViewModel() : base()
        {
            DeleteRowCommand = new Command(DeleteRowExecute, DeleteRowCanExecute);
        }

        public CourseSyllabusViewModel(CourseSyllabus course) : this()
        {
            _course = course;
            UpdateView(_course);
        }

        public ICommand DeleteRowCommand { get; set; }

        /// <summary>
        /// Deleting is allowed only when a row is selected, and DeleteSelectedSubject relies on
        /// that.
        /// </summary>
        private bool DeleteRowCanExecute(object parameter)
        {
            return CourseObjectiveRow != null;
        }

        private void DeleteRowExecute(object parameter)
        {
            DeleteSelectedSubject();
        }

        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

        }

        public void Apply()
        {
            // The syllabus record is written only when one of its own fields changed, and then is
            // the new baseline; objective rows are saved separately below.
            if (SyllabusChanged) DatabaseFactory.Model<CourseSyllabuses>().SetItem(_course = NewSyllabus);
            // The position is taken before saving because the reload builds new row objects, so
            // the old selected item would no longer be found.
            var sel = CourseObjectiveRows.IndexOf(CourseObjectiveRow);
            _courseObjectives.Apply();
            UpdateSubjects(sel);
        }

        public void AddNewSubject()
        {
            CourseObjectiveDetails courseObjectiveDetails = DatabaseFactory.Model<CourseObjectiveDetails>();
            // SetItem's result is treated as the new record's ID, so the new row can be selected
            // after the rows are reloaded.
            int id = courseObjectiveDetails.SetItem(new CourseObjectiveDetail { SubjectRef = SyllabusRef, Subject = "New subject" });
            // Reloading rebuilds all rows from the database, so row edits not yet applied are not
            // kept.
            UpdateSubjects();
            CourseObjectiveRow = CourseObjectiveRows.FirstOrDefault(x => x.ID == id);
        }

        public void DeleteAllSubject()
        {
            CourseObjectiveDetails courseObjectiveDetails = DatabaseFactory.Model<CourseObjectiveDetails>();
            // Each listed row is deleted by its ID, then the rows are reloaded once.
            foreach (CourseObjectiveItem courseObjective in CourseObjectiveRows)
            {
                courseObjectiveDetails.DeleteItem(courseObjective.ID);
            }

            UpdateSubjects();
        }

        public void DeleteSelectedSubject()
        {
            // Example: with three rows, deleting the last one (index 2) leaves two rows, and
            // UpdateSubjects(2) selects the last of them. Deleting index 0 selects the row now at
            // index 0.
            int sel = CourseObjectiveRows.IndexOf(CourseObjectiveRow);
            DatabaseFactory.Model<CourseObjectiveDetails>().DeleteItem(CourseObjectiveRow.ID);
            UpdateSubjects(sel);
        }

        public void DeleteCourseObjective()
        {
        }

        public void SaveCourseObjective()
        {
        }

        #region Implementation
        /// <summary>
        /// Can also show another syllabus, but it does not move the _course baseline; only the
        /// constructor and Apply set that.
        /// </summary>
        public void UpdateView(CourseSyllabus value)
        {
            ID = value.ID;
            SyllabusRef = value.SyllabusRef;
            Title = value.Title;
            CourseDescription = value.CourseDescription;
            CourseInstruction = value.CourseInstruction;
            CourseObjectives = value.CourseObjectives;
            CourseTopics = value.CourseTopics;
            CourseTextBooks = value.CourseTextBooks;
            CourseGrading = value.CourseGrading;
            CourseComponent = value.CourseComponent;
            UpdateSubjects();
            HasPropertyChanged = false;
        }

        private void UpdateSubjects()
        {
            // The rows are looked up by SyllabusRef, so it must be set before this runs.
            _courseObjectives = new CourseObjectiveList(SyllabusRef);
            CourseObjectiveRows = new ObservableCollection<CourseObjectiveItem>(_courseObjectives);
        }
        #endregion

        private void UpdateSubjects(int index)
        {
            UpdateSubjects();
            // A negative index, which IndexOf gives when nothing was selected, returns without
            // choosing a row.
            if (index < 0) return;
            // The same position is kept when it still exists; otherwise the last row is chosen.
            // With no rows, nothing is chosen.
            if (CourseObjectiveRows.Count > index) CourseObjectiveRow = CourseObjectiveRows[index];
            else if (CourseObjectiveRows.Count > 0) CourseObjectiveRow = CourseObjectiveRows.LastOrDefault();
        }


        public bool HasChanged => _courseObjectives.HasChanged || SyllabusChanged;

        /// <summary>
        /// Compares every syllabus field with the baseline record by value.
        /// </summary>
        private bool SyllabusChanged => ID != _course.ID || SyllabusRef != _course.SyllabusRef ||
                                        Title != _course.Title || CourseDescription != _course.CourseDescription ||
                                        CourseInstruction != _course.CourseInstruction ||
                                        CourseObjectives != _course.CourseObjectives ||
                                        CourseTopics != _course.CourseTopics ||
                                        CourseTextBooks != _course.CourseTextBooks ||
                                        CourseGrading != _course.CourseGrading ||
                                        CourseComponent != _course.CourseComponent;

        public double PageWidth => PageLayout.A4.Size.Width - 60;

        public double PageHeight => PageLayout.A4.Size.Height - 30;

        private CourseSyllabus NewSyllabus =>
            new CourseSyllabus
            {
                ID = ID, SyllabusRef = SyllabusRef, Title = Title, CourseDescription = CourseDescription,
                CourseInstruction = CourseInstruction, CourseObjectives = CourseObjectives, CourseTopics = CourseTopics,
                CourseTextBooks = CourseTextBooks, CourseGrading = CourseGrading, CourseComponent = CourseComponent
            };

        /// <summary>
        /// A new collection is built on every read.
        /// </summary>
        public ObservableCollection<object> CourseGradingRows =>
            new ObservableCollection<object>(CourseGradings.Values);

        #region Properties

        public CourseObjectiveItem CourseObjectiveRow
        {
            get => GetValue<CourseObjectiveItem>();
            set => SetValue(value);
        }

        public ObservableCollection<CourseObjectiveItem> CourseObjectiveRows
        {
            get => GetValue<ObservableCollection<CourseObjectiveItem>>();
            set => SetValue(value);
        }

        public string HeaderName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public int ID
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public string SyllabusRef
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Title
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CourseDescription
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CourseInstruction
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CourseObjectives
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CourseTopics
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CourseTextBooks
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CourseGrading
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CourseComponent
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        #endregion
    }
}
