/*
 * Builds the front cover for a set of exam papers: the parameterless constructor loads the XAML
 * and gives the control a fresh view model, and the other overloads then write the cover title and
 * class line into that view model.
 */
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Calendar;


namespace DrasaRo.Exams.Controls
{
    public partial class AssesmentFrontCoverView : UserControl
    {
        public AssesmentFrontCoverView()
        {
            InitializeComponent();
            this.DataContext = new AssesmentFrontCoverViewModel();
        }

        public AssesmentFrontCoverView(AcademicDates examDate) : this()
        {
            // Runs after this(), so ViewModel is already set; a description "Term 1" becomes "Term
            // 1 Papers".
            this.ViewModel.Description = examDate.Description + " Papers";
        }
        public AssesmentFrontCoverView(AcademicDates examDate, string className) : this(examDate)
        {
            // The class line is built on top of the title, since this overload chains through the
            // one-argument constructor.
            this.ViewModel.ClassName = "   Class: " + className;
        }

        private AssesmentFrontCoverViewModel ViewModel
        {
            // Returns null if DataContext has been replaced by something other than this view
            // model.
            get { return this.DataContext as AssesmentFrontCoverViewModel; }
        }
    }

    public class AssesmentFrontCoverViewModel 
    {
        public AssesmentFrontCoverViewModel()
        {
        }

        public string Description { get; set; }

        public string ClassName { get; set; }

        public double PageWidth
        {
            // A4 width less 60, leaving a margin inside the printed page.
            get { return NNPrinter.PageLayout.A4.Size.Width - 60; }
        }

        public double PageHeight
        {
            get { return NNPrinter.PageLayout.A4.Size.Height; }
        }
    }
}
