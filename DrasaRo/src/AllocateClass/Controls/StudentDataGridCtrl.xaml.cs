/*
 * Code-behind for the student data grid: it loads its XAML, has empty handlers for cell
 * edit-ending and double-click, and exposes its DataContext typed as an AllocateClassViewModel.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace DrasaRo.AllocateClass.Controls
{
    public partial class StudentDataGridCtrl : UserControl
    {
        public StudentDataGridCtrl()
        {
            InitializeComponent();
        }

        void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }

        void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Uses an as cast, so it is null when the DataContext is unset or of another type.
        /// </summary>
        AllocateClassViewModel ViewModel
        {
            get { return this.DataContext as AllocateClassViewModel; }
        }        
    }
}
