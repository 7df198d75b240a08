namespace DrasaRo.Search.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>Search tree view control</summary>
    public partial class SearchTreeViewCtrl : UserControl
    {
        #region Constructors

        /// <summary>Constructor</summary>
        public SearchTreeViewCtrl()
        {
            InitializeComponent();
        }

        #endregion //Constructors

        /// <summary>User control load event.</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event Arguments</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Hands the view model a delegate so it can drive tree selection, then selects the
            // first node once loaded.
            ViewModel.SelectItem = SelectItem;
            SelectItem(0);
        }

        /// <summary>Treeview selection changed</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event Arguments</param>
        private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Nodes that are not ISearchTreeNode reach the view model as null.
            ViewModel.UpdateView(e.NewValue as ISearchTreeNode);
        }

        #region Methods

        /// <summary>Select the tree node at index</summary>
        /// <param name="index">Index of the tree node</param>
        public void SelectItem(int index)
        {
            // Indexes past the end are ignored; the tree is laid out first, and a container still
            // not generated leaves the selection alone.
            if (_tv.Items.Count > index)
            {
                _tv.UpdateLayout();
                var item = ((TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index));
                if (item == null) return;
                item.BringIntoView();
                item.IsSelected = true;
            }
        }

        #endregion //Methods

        #region Properties

        /// <summary>Get the Data Model</summary>
        private SearchDlgViewModel ViewModel
        {
            get { return (DataContext as SearchDlgViewModel); }
        }

        #endregion //Properties
    }
}
