/*
 * Code-behind for the database control: whenever the selection of its list view or data grid
 * changes, the newly selected item is scrolled into view.
 */
using System.Windows.Controls;

namespace DatabaseInterface.UIControls
{
    /// <summary>
    /// Interaction logic for DatabaseCtrl.xaml
    /// </summary>
    public partial class DatabaseCtrl : UserControl
    {
        public DatabaseCtrl()
        {
            InitializeComponent();
        }

        private void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = sender as ListView;
            // A cleared selection leaves SelectedItem null, and then nothing is scrolled.
            if (list.SelectedItem != null)
                list.ScrollIntoView(list.SelectedItem);
        }

        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = sender as DataGrid;
            if (list.SelectedItem != null)
                list.ScrollIntoView(list.SelectedItem);
        }
    }
}
