/*
 * Code-behind for the class tree: on load it selects the first item, and choosing an
 * IClassTreeNode passes that node to the DataContext view model's generic UpdateView. SelectItem
 * can be called from the view model and runs its work through the dispatcher.
 */
using System.Windows.Controls;

namespace NNServerClientViews.ClassList.Control
{
    /// <summary>
    /// Interaction logic for ClassListTreeView.xaml
    /// </summary>
    public partial class ClassListTreeView : UserControl
    {
        public ClassListTreeView()
        {
            InitializeComponent();
        }

        void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectItem(0);
        }

        void OnTvSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {            
            // Selections that are not IClassTreeNode nodes are ignored.
            if (e.NewValue is IClassTreeNode node)
                ViewModel.UpdateView(node);
        }

        void OnTvExpanded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        public void SelectItem(int index)
        {
            NNViewModel.DispatchService.Invoke(() => 
            { 
                // An index at or past the item count does nothing.
                if (_tv.Items.Count > index)
                {
                    // The container is null until the tree has generated it; in that case nothing
                    // is selected.
                    var tvi = _tv.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                    if (tvi == null)
                        return;

                    tvi.BringIntoView();
                    tvi.IsSelected = true;
                }
            });
        }

        NNViewModel.ViewModel ViewModel => DataContext as NNViewModel.ViewModel;
    }
}
