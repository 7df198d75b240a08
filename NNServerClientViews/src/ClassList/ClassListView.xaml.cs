/*
 * Code-behind for the class-list screen: after its XAML is built, it hands the tree control's
 * SelectItem method to the view model, so the view model can select a class by index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NNServerClientViews.ClassList
{
    /// <summary>
    /// Interaction logic for ClassListView.xaml
    /// </summary>
    public partial class ClassListView : UserControl
    {
        public ClassListView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because _tv only exists once the XAML has been
            // built.
            ViewModel.SelectItem = _tv.SelectItem;
        }

        void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }

        void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount < 1 || sender == null) return;
        }

        /// <summary>
        /// Gives null when DataContext is not a ClassListViewModel.
        /// </summary>
        public ClassListViewModel ViewModel => DataContext as ClassListViewModel;
    }
}
