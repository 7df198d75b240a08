/*
 * Window that hosts the database selection view model; DataModel is null unless the DataContext is
 * a SelectDatabaseViewModel.
 */
using DatabaseInterface.Default;
using DatabaseInterface.Default.UI;
using DatabaseInterface.SQLDatabase;
using System.Windows;

namespace DatabaseInterface.Views
{
    /// <summary>
    /// Interaction logic for SelectDatabase.xaml
    /// </summary>
    public partial class SelectDatabaseView : Window
    {
        public SelectDatabaseView()
        {
            InitializeComponent();
        }

        public SelectDatabaseViewModel DataModel
        {
            get { return this.DataContext as SelectDatabaseViewModel; }
        }
    }
}
