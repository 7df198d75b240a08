/*
 * Lets the user pick a database file from a folder tree and shows that file's logins, with the
 * first one chosen. Loading the window fills FolderList. A selection in PropertyCollection then
 * runs OnSelectionChanged, which sets Filename, DefaultModel, LoginList and LoginItem in that
 * order. Setting LoginItem passes through NotifyPropertyChanged, which calls UpdateView with the
 * new login. Closing needs the retyped password to match Password, and the selection handler is
 * detached when CloseExecute runs.
 */
using DatabaseInterface.SQLDatabase;
using NNViewModel;
using System.Linq;
using DatabaseInterface.Views;
using System.Windows;

namespace DatabaseInterface.Default.UI
{
    public class SelectDatabaseEditViewModel : LoginEditViewModel
    {

        /// <summary>
        /// Subscribed in the constructor, so it is released only when CloseExecute runs.
        /// </summary>
        public SelectDatabaseEditViewModel()
        {
            PropertyCollection.SelectionChanged += OnSelectionChanged;

        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            // The folder tree is built after the base load handler has run, each time the window
            // loads.
            FolderList = new System.Collections.ObjectModel.ObservableCollection<FolderRootNode>(new NNSystemFolderCollection());
        }

        /// <summary>
        /// Any change of LoginItem, including the first entry picked on selection, refreshes the
        /// view.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (info == nameof(LoginItem))
                UpdateView(LoginItem);
        }

        private void OnSelectionChanged(object sender, PropertyEventArgs e)
        {
            // The handler expects the selection to carry a FileRootNode; it reads args.Item
            // without checking args.
            SelectedEventArg<FileRootNode> args = e as SelectedEventArg<FileRootNode>;
            // A node named "Main" with File "data.sdf" gives "Main-data.sdf".
            Filename = args.Item.Name + "-" + args.Item.File;
            var login = args.Item.GetDefaultDB();
            // DefaultModel is set even when null, so a node without a default database clears the
            // previous one.
            DefaultModel = login;
            if (login != null)
                LoginList = new System.Collections.ObjectModel.ObservableCollection<DefaultLogin>(login.GetItems());
            else LoginList = new System.Collections.ObjectModel.ObservableCollection<DefaultLogin>();
            // Picks the first entry, or null when the list is empty.
            LoginItem = LoginList.FirstOrDefault();
        }

        public override void CloseExecute(object parameter)
        {
            base.CloseExecute(parameter);
            // The handler is detached after the base close has run.
            PropertyCollection.SelectionChanged -= OnSelectionChanged;
        }

        protected override bool CloseCanExecute(object parameter)
        {
            // Closing needs a non-empty retyped password that matches Password.
            return !string.IsNullOrEmpty(RetypePassword) && RetypePassword == Password;
        }

        public System.Collections.ObjectModel.ObservableCollection<FolderRootNode> FolderList { get => GetValue<System.Collections.ObjectModel.ObservableCollection<FolderRootNode>>(); set => SetValue(value); }
        public System.Collections.ObjectModel.ObservableCollection<DefaultLogin> LoginList { get => GetValue<System.Collections.ObjectModel.ObservableCollection<DefaultLogin>>(); set => SetValue(value); }

        public DefaultLogin LoginItem { get => GetValue<DefaultLogin>(); set => SetValue(value); }

        public string Filename { get => GetValue<string>(); set => SetValue(value); }
    }
}
