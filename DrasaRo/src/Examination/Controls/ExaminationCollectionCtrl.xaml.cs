/*
 * Wraps a tree of exam collections with a bindable SelectedItem. Choosing a node in the tree
 * writes SelectedItem. Setting SelectedItem from outside goes through the property's change
 * callback, which selects the matching top-level item and scrolls it into view.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Examination.Controls
{
    /// <summary>
    /// Interaction logic for ExaminationCollectionCtrl.xaml
    /// </summary>
    public partial class ExaminationCollectionCtrl : UserControl
    {
        #region DependencyProperty

        public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register("SelectedItem", typeof(object), typeof(ExaminationCollectionCtrl), new PropertyMetadata(null,
            (sender, e) => (sender as ExaminationCollectionCtrl)?.SelectItem(e.NewValue)));


        #endregion
        public ExaminationCollectionCtrl()
        {
            InitializeComponent();
        }

        void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var treeView = sender as TreeView;
            // A cleared tree selection leaves SelectedItem as it was instead of setting it to
            // null.
            if (treeView.SelectedItem == null) return;
            SelectedItem = treeView.SelectedItem;
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public void SelectItem(object value)
        {
            // IndexOf returns -1 for a value that is not among the top-level items, including
            // null, and the index overload ignores -1.
            SelectItem(_tv.Items.IndexOf(value));
        }

        public void SelectItem(int index)
        {
            if (index < 0) return;
            if (_tv.Items.Count > index)
            {
                // ContainerFromIndex returns null while the item's container has not been
                // generated yet, and in that case the selection is skipped.
                TreeViewItem item = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
                if (item == null) return;
                item.BringIntoView();
                item.IsSelected = true;
            }
        }
    }
}
