/*
 * Code-behind for the course objective grid; it loads its XAML and holds the grid's
 * cell-edit-ending handler.
 */
using System.Windows.Controls;

namespace DrasaRo.Syllabus.Controls
{
    public partial class CourseObjectiveDetailCtrl : UserControl
    {
        public CourseObjectiveDetailCtrl()
        {
            InitializeComponent();
        }

        private void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }
    }
}
