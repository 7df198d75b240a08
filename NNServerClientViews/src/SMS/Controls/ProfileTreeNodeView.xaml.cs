/*
 * Code-behind for a profile tree. When the tree's selection lands on an IProfileClassTreeNode,
 * that node is passed to the DataContext view model's UpdateView. SelectItem, called with index 0
 * on load, uses the dispatcher to scroll a top-level item into view and select it.
 */
using System.Windows.Controls;
using System.Windows;
using NNViewModel;

namespace NNServerClientViews.SMS.Controls
{
   public partial class ProfileTreeNodeView : UserControl
   {
      public ProfileTreeNodeView()
      {
         InitializeComponent();
      }

      private void OnLoaded(object sender, RoutedEventArgs e)
      {
	      // Selects the first class once the tree has its containers.
	      SelectItem(0);
      }

      #region << Events >>
      private void OnTvSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
      {
	      var item = e.NewValue as IProfileClassTreeNode;
	      // If the selection is cleared, or the new item is not an IProfileClassTreeNode, the view
	      // model is not updated.
	      if (item != null) ViewModel.UpdateView(item);
      }

      private void OnTvExpanded(object sender, RoutedEventArgs e)
      {
      }

      public void SelectItem(int index)
      {
	      DispatchService.Invoke(() =>
	      {
		      // A container exists only for generated items, so a null result is skipped.
		      if (_tv.Items.Count > index)
		      {
			      var item = (TreeViewItem) _tv.ItemContainerGenerator.ContainerFromIndex(index);
			      if (item == null) return;
			      item.BringIntoView();
			      item.IsSelected = true;
		      }
	      });
      }
      #endregion

      private ViewModel ViewModel => DataContext as ViewModel;
   }
}
