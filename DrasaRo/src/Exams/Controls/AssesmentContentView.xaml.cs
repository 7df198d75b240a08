/*
 * Hosts the assessment content layout defined in XAML; each overload chains to the parameterless
 * constructor, so InitializeComponent runs once whichever constructor a caller uses.
 */
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;


namespace DrasaRo.Exams.Controls
{
    public partial class AssesmentContentView : UserControl
    {
        public AssesmentContentView()
        {
            InitializeComponent();
        }

        public AssesmentContentView(AcademicDates examDate) : this()
        {
        }

        public AssesmentContentView(AcademicDates examDate, AllocatedClass course) : this()
        {
        }
    }
}
