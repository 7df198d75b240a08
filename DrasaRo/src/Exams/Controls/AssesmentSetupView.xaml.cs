/*
 * Hosts the assessment setup layout for an allocated class and exam date; the two-argument
 * constructor chains to the parameterless one, which loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;

namespace DrasaRo.Exams.Controls
{
    public partial class AssesmentSetupView : UserControl
    {
        public AssesmentSetupView()
        {
            InitializeComponent();
        }

        public AssesmentSetupView(AllocatedClass allocatedClass, AcademicDates examDate) : this()
        {

        }

        private void OnDataGridSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
        }
    }
}
