/*
 * Hosts the SetupView markup; the constructor taking a class and exam date and the selected-cells
 * handler add nothing beyond InitializeComponent.
 */
using System.Windows.Controls;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;

namespace DrasaRo.Exams.Setup.Views
{
    /// <summary>
    /// Interaction logic for SetupView.xaml
    /// </summary>
    public partial class SetupView : UserControl
    {
        public SetupView()
        {
            InitializeComponent();
        }

        public SetupView(AllocatedClass allocatedClass, AcademicDates examDate)
            :this()
        {
        }

        private void OnDataGridSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
        }
    }
}
