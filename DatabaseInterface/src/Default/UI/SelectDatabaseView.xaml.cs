/*
 * Lets the user browse folders and pick a local database file, then lists the logins stored in
 * that file. Picking a file item raises PropertyCollection's selection event; the view model
 * handles it while the window is open and fills Filename and LoginList. The handler is attached
 * when the window loads and detached when it closes. Setting LoginItem passes the chosen login to
 * UpdateView.
 */
using NNViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DatabaseInterface.Default.UI
{
    public partial class SelectDatabaseView : Window
    {
        public SelectDatabaseView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is told to close after the window has closed, including when the user
        /// closes it directly.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            DataModel.CloseExecute(e);
        }

        public SelectDatabaseViewModel DataModel => DataContext as SelectDatabaseViewModel;

    }


    public class SelectDatabaseViewModel : WindowViewModel
    {

        public SelectDatabaseViewModel() 
        {
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            // The folder tree is rebuilt each time the window loads.
            FolderList = new System.Collections.ObjectModel.ObservableCollection<FolderRootNode>(new NNSystemFolderCollection());
            // SelectionChanged is reached through PropertyCollection rather than this instance, so
            // the handler must be removed on close.
            PropertyCollection.SelectionChanged += OnSelectionChanged;


        }

        protected override void OnWindowClosed(object sender, EventArgs e)
        {
            base.OnWindowClosed(sender, e);

            PropertyCollection.SelectionChanged -= OnSelectionChanged;

        }

        private void OnSelectionChanged(object sender, PropertyEventArgs e)
        {
            // The handler reads args.Item without a check, so it expects a file item in every
            // selection event.
            SelectedEventArg<FileRootNode> args = e as SelectedEventArg<FileRootNode>;
            // The file name is shown even when the file cannot be opened.
            Filename = args.Item.Name + "-" + args.Item.File;
            // Null here means the file could not be read as a login database. A model that was
            // built is kept on the node for later selections.
            var login = args.Item.GetDefaultDB();
            try
            {
                // An unreadable file gives an empty list rather than keeping the previous one.
                if (login != null)
                {
                    // GetItems can still throw, for example when the file is not a valid SQL
                    // Server Compact database.
                    var items = login.GetItems();
                    LoginList = new System.Collections.ObjectModel.ObservableCollection<DefaultLogin>(items);
                }
                else LoginList = new System.Collections.ObjectModel.ObservableCollection<DefaultLogin>();
            }
            catch(System.Data.SqlServerCe.SqlCeInvalidDatabaseFormatException)
            {
                // Both catch branches give the same empty list, so any read failure clears the
                // logins shown.
                LoginList = new System.Collections.ObjectModel.ObservableCollection<DefaultLogin>();
            }
            catch (Exception)
            {
                LoginList = new System.Collections.ObjectModel.ObservableCollection<DefaultLogin>();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<FolderRootNode> FolderList { get => GetValue<System.Collections.ObjectModel.ObservableCollection<FolderRootNode>>(); set => SetValue(value); }
        public string Filename { get => GetValue<string>(); set => SetValue(value); }
        public System.Collections.ObjectModel.ObservableCollection<DefaultLogin> LoginList { get => GetValue<System.Collections.ObjectModel.ObservableCollection<DefaultLogin>>(); set => SetValue(value); }

        /// <summary>
        /// Setting the item also refreshes the view for it.
        /// </summary>
        public DefaultLogin LoginItem { get => GetValue<DefaultLogin>(); set { SetValue(value); UpdateView(value); } }

        public DataTableModel TableModel { get;set; }


    }
}
