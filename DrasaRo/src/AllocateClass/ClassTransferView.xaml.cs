/*
 * Code-behind for the class transfer window: it loads its XAML and exposes DataContext as the view
 * model the caller fills before ShowDialog. The grid's cell-edit and double-click handlers do
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DrasaRo;
using SelnoNor.Syllabus;
using SelnoNor.Calendar;
using SelnoNor.Rooms;


namespace DrasaRo.AllocateClass
{
    /// <summary>
    /// Interaction logic for ClassTransferView.xaml
    /// </summary>
    public partial class ClassTransferView : Window
    {
        public ClassTransferView()
        {
            InitializeComponent();
        }

        private void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {

        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Null when DataContext is not a ClassTransferViewModel.
        /// </summary>
        public ClassTransferViewModel DataModel => this.DataContext as ClassTransferViewModel;
    }
}
