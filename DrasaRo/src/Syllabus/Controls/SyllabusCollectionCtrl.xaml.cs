/*
 * Keeps the SelectedItem dependency property and the selection of the inner tree in step, in both
 * directions. Picking a node in the tree writes it to SelectedItem. Setting SelectedItem from
 * outside looks for the value among the tree's top-level items, then selects its container and
 * scrolls it into view.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Syllabus.Controls
{
    public partial class SyllabusCollectionCtrl : UserControl
    {
        /// <summary>
        /// The callback runs for every new value, including values the tree itself wrote.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(SyllabusCollectionCtrl),
                new PropertyMetadata(null, (sender, e) =>
                {
                    (sender as SyllabusCollectionCtrl)?.SelectItem(e.NewValue);
                }));

        public SyllabusCollectionCtrl()
        {
            InitializeComponent();
        }

        private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tv = sender as TreeView;
            // A cleared tree selection is not passed on, so SelectedItem keeps its last value.
            if (tv.SelectedItem == null) return;
            SelectedItem = tv.SelectedItem;
        }

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public void SelectItem(object value) { SelectItem(_tv.Items.IndexOf(value)); }

        public void SelectItem(int index)
        {
            // A value that is not among the top-level items gives index -1 and is ignored.
            if (index < 0) return;
            if (_tv.Items.Count > index)
            {
                // The tree is laid out first, so that the container of a new list exists.
                _tv.UpdateLayout();
                var treeViewItem =
                    (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
                // The container can still be missing, for example when it has not been generated;
                // in that case the call does nothing.
                if (treeViewItem == null) return;
                treeViewItem.BringIntoView();
                treeViewItem.IsSelected = true;
            }
        }
    }
}
