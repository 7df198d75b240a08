/*
 * Provides the view models behind a planner cell: PlannerColumnCtrlViewModel holds the ExamTakenBy
 * entries stacked in one cell together with a maximum width, and each ExamTakenBy copies an
 * assessment's subject, assessor and colours into bindable properties.
 */
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using NNViewModel;
using SelnoNor.Exams;


namespace DrasaRo.Exams.Planner
{
    public partial class PlannerColumnCtrl : UserControl
    {
        public PlannerColumnCtrl()
        {
            this.InitializeComponent();
        }
    }

    public class PlannerColumnCtrlViewModel : ViewModel
    {
        #region Public Properties

        public PlannerColumnCtrlViewModel()
        {
            // Default maximum width of 150 when no width is given; the two-argument constructor
            // overwrites it.
            this.MaxWidth = 150;
        }
        public PlannerColumnCtrlViewModel(AssesmentContent content, double width)
            :this()
        {
            this.MaxWidth = width;
            // Starts the cell with the one assessment it was created for.
            this.Nodes = new ObservableCollection<ExamTakenBy>() { new ExamTakenBy(content) };
        }

        /// <summary>
        /// Needs Nodes to exist, which the (content, width) constructor provides; the property
        /// notification comes on top of the collection's own change event.
        /// </summary>
        public void Add(AssesmentContent content)
        {
            this.Nodes.Add(new ExamTakenBy(content));
            this.NotifyPropertyChanged(nameof(this.Nodes));
        }

        public ObservableCollection<ExamTakenBy> Nodes {get; set;}

        public double MaxWidth
        {
            get { return GetValue<double>(); }
            set { SetValue<double>(value); }
        }

        #endregion
    }

    public class ExamTakenBy : ViewModel
    {
        public ExamTakenBy(AssesmentContent content)
        {
            this.Item = content;
            this.AssessorName = content.AssessorName;
            this.Subject = content.Subject;
            // Without ColourText, neither colour property is set.
            if (content.ColourText != null)
            {
                // The brushes are stored as strings such as "#FFFF0000".
                this.BackgroundColor = content.ColourText.Background.ToString();
                this.ForegroundColor = content.ColourText.Foreground.ToString();
            }
        }

        public string BackgroundColor
        {
            get { return GetValue<string>(); }
            set { SetValue<string>(value); }
        }
        
        public string ForegroundColor
        {
            get { return GetValue<string>(); }
            set { SetValue<string>(value); }
        }

        public string Subject
        {
            get { return GetValue<string>(); }
            set { SetValue<string>(value); }
        }

        public string AssessorName
        {
            get { return GetValue<string>(); }
            set { SetValue<string>(value); }
        }

        /// <summary>
        /// Holds the source assessment; it has no setter, so it stays fixed from construction.
        /// </summary>
        public AssesmentContent Item
        {
            get;
        }
    }
}
