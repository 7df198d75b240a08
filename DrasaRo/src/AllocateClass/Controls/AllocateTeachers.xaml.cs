/*
 * Code-behind for the teacher allocation view: it loads its XAML, and its cell edit-ending handler
 * takes no action.
 */
using System.Windows.Controls;

namespace DrasaRo.AllocateClass.Controls
{
    public partial class AllocateTeachers : UserControl
    {
        public AllocateTeachers()
        {
            InitializeComponent();            
        }

        void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }
    }
}
