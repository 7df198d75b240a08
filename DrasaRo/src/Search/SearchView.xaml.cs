/*
 * Window code-behind for the search view: it builds the XAML, keeps the data grid's selected row
 * scrolled into view and exposes its data context as a SearchViewModel.
 */
namespace DrasaRo.Search
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>Interaction logic for SearchView.xaml</summary>
    public partial class SearchView : Window
    {
        /// <summary>Constructor</summary>
        public SearchView()
        {
            InitializeComponent();
        }

        /// <summary>Scroll the selected item into view</summary>
        /// <param name="sender">Data grid</param>
        /// <param name="e">Event arguments</param>
        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            // One check covers both a sender that is not a DataGrid and a cleared selection.
            if (dataGrid?.SelectedItem == null)
            {
                return;
            }
            dataGrid.ScrollIntoView(dataGrid.SelectedItem);
        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        #region Property

        /// <summary>Get the Data Model</summary>
        public SearchViewModel DataModel
        {
            // Returns null when the DataContext is unset or is another type, since "as" does not
            // throw.
            get { return (DataContext as SearchViewModel); }
        }

        #endregion //Property
    }
}
