/*
 * Builds the exam-list tree for one class: a root node per class holds one sheet node per
 * assessment, and each node turns itself into printable page elements. The root's pages show the
 * course description and objectives, and each child's page shows its assessment sheet. Edits are
 * tracked per sheet. Apply on the root saves only the sheets whose view models report changes, and
 * those view models exist only after GetElement has built them.
 */
using DatabaseInterface;
using SelnoNor.Exams;
using SelnoNor.Syllabus;
using DrasaRo.Syllabus.Controls;
using NNPrinter;
using NNViewModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace DrasaRo.Examination.Controls
{
    public class AllocatedClassTreeRootNode : ViewModel, IExamListTreeNode
    {
        private CourseSyllabus _course;

        public string Name { get; } = "??";

        private CourseObjectiveModel CourseObjective { get; } = new CourseObjectiveModel();

        /// <summary>
        /// Rows must exist before Add, which appends to it; the first assessment also supplies the
        /// class name.
        /// </summary>
        public AllocatedClassTreeRootNode(AssesmentContent assesment)
        {
            this.Name = assesment.ClassName;
            this.Rows = new ObservableCollection<IExamListTreeNode>();
            this.Add(assesment);
        }

        /// <summary>
        /// Each call looks up the syllabus for this assessment's subject and overwrites _course, so
        /// the course pages follow the most recently added assessment.
        /// </summary>
        public void Add(AssesmentContent assesment)
        {
            var syllabus = DatabaseFactory.Model<CourseSyllabuses>();
            this._course = syllabus.GetSyllabusRef(assesment.SubjectRef);
            this.Rows.Add(new AssesmentSheetTreeNode(assesment));
        }

        public void Apply()
        {
            foreach (IExamListTreeNode obj in Rows.Where(x => x.HasChanged))
            {
                obj.Apply();
            }
        }

        public DocumentElement[] GetElement()
        {
            // Refreshes the shared CourseObjective from _course on each call, so both controls
            // below bind to current data; the first page is 200 units shorter than the A4 height.
            CourseObjective.UpdateView(_course);

            return new DocumentElement[]
            {
                new DocumentElement(new CourseDescriptionCtrl { DataContext = CourseObjective, Height = PageLayout.A4s.Size.Height - 200, Width = PageLayout.A4s.Size.Width, IsEnabled = false }),
                new DocumentElement(new CourseObjectiveDetailCtrl { DataContext = CourseObjective, Height = PageLayout.A4s.Size.Height, Width = PageLayout.A4s.Size.Width, IsEnabled = false })
            };
        }

        public bool HasChanged => this.Rows?.Any(x => x.HasChanged) ?? false;

        public ObservableCollection<IExamListTreeNode> Rows { get; set; }
    }

    public class AssesmentSheetTreeNode : ViewModel, IExamListTreeNode
    {
        private readonly AssesmentContent _assesmentContent;
        private AssesmentDefaultCtrlModel _skinViewModel;

        //--------------------------------------
        public AssesmentSheetTreeNode(AssesmentContent assesment) { this._assesmentContent = assesment; }

        //--------------------------------------
        public void Apply()
        {
            // Does nothing until GetElement has created the view model, so a sheet that was never
            // shown is never saved.
            _skinViewModel?.SaveAssesmentSheets(this._assesmentContent);
        }

        //--------------------------------------
        #region IExamListTreeNode Members
        public DocumentElement[] GetElement()
        {
            // Each call replaces the view model, so HasChanged and Apply afterwards refer to the
            // newest one.
            this._skinViewModel = new AssesmentDefaultCtrlModel
            {
                Column1Name = _assesmentContent.Column1Name,
                Column2Name = _assesmentContent.Column2Name,
                Column3Name = _assesmentContent.Column3Name,
                Column4Name = _assesmentContent.Column4Name
            };
            _skinViewModel.UpdateView(this._assesmentContent);

            return new DocumentElement[]
            {
                new DocumentElement(new AssesmentDefaultCtrl(_skinViewModel) { Height = PageLayout.A4s.Size.Height, Width = PageLayout.A4s.Size.Width })
            };
        }

        //--------------------------------------
        public bool HasChanged => _skinViewModel?.HasChanged ?? false;

        //--------------------------------------
        public string Name => this._assesmentContent.Subject;
        #endregion
    }
}
