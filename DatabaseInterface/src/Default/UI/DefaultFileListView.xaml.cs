/*
 * Lets the user pick a database file from a folder tree and returns its login. Loading the window
 * fills FolderList and subscribes to the shared PropertyCollection.SelectionChanged event, and
 * closing the window unsubscribes so the handler stops receiving node selections. A FileRootNode
 * selection clears the previous result, then accepts the file only if GetDefaultDB succeeds,
 * setting LoginDetails, the display names and DialogResult.
 */
using NNViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DatabaseInterface.Default.UI
{
    public partial class DefaultFileListView : Window
    {
        public DefaultFileListView()
        {
            InitializeComponent();
        }

        public DefaultFileListViewModel DataModel => DataContext as DefaultFileListViewModel;
 
    }


    public class DefaultFileListViewModel : WindowViewModel
    {

        public DefaultFileListViewModel() 
        {
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            FolderList = new System.Collections.ObjectModel.ObservableCollection<FolderRootNode>(new NNSystemFolderCollection());
            PropertyCollection.SelectionChanged += OnSelectionChanged;


        }

        protected override void OnWindowClosed(object sender, EventArgs e)
        {
            base.OnWindowClosed(sender, e);

            PropertyCollection.SelectionChanged -= OnSelectionChanged;

        }

        /// <summary>
        /// The previous result is cleared first, so a file whose table cannot be opened leaves
        /// nothing selected. FileName joins the node name and file name, e.g. "App" and data\x.sdf
        /// give "App-x.sdf".
        /// </summary>
        private void OnSelectionChanged(object sender, PropertyEventArgs e)
        {
            SelectedEventArg<FileRootNode> args = e as SelectedEventArg<FileRootNode>;
            FileName = string.Empty;
            FullName = string.Empty;
            LoginDetails = null;
            ApplyData = false;
            if (args.Item.GetDefaultDB() == null)
                return;

            LoginDetails = args.Item.LoginDetails;
            FileName = args.Item.Name + "-" + args.Item.File;
            FullName = args.Item.FullPath;
            ApplyData = true;
            DialogResult = true;
        }

        public override Visibility IsApplyVisible => Visibility.Collapsed;

        public SQLDatabase.ILoginDetail LoginDetails { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<FolderRootNode> FolderList { get => GetValue<System.Collections.ObjectModel.ObservableCollection<FolderRootNode>>();
            set => SetValue(value); }

        public string FileName { get => Getstring(); set => SetValue(value); }
        public string FullName { get => Getstring(); set => SetValue(value); }
    }
}
