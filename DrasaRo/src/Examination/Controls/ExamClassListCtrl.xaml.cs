using System;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Examination.Controls
{
    /// <summary>
    /// Interaction logic for ExamClassListCtrl.xaml
    /// </summary>
    public partial class ExamClassListCtrl : UserControl
    {
        /// <summary>
        /// Setting SelectedItem from a binding selects the matching tree entry, so selection works
        /// in both directions.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ExamClassListCtrl),
                new PropertyMetadata(null, (sender, e) => (sender as ExamClassListCtrl)?.SelectItem(e.NewValue)));

        public ExamClassListCtrl()
        {
            InitializeComponent();
        }

        private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var treeView = sender as TreeView;
            // A cleared tree selection is not passed on, so SelectedItem keeps its last value.
            if (treeView.SelectedItem == null) return;

            SelectedItem = treeView.SelectedItem;
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public void SelectItem(object value)
        {
            SelectItem(_tv.Items.IndexOf(value));
        }

        /// <summary>
        /// Indexes that are negative or past the end are ignored. The tree is laid out first, and a
        /// container still not generated leaves the selection alone.
        /// </summary>
        public void SelectItem(int index)
        {
            if (index < 0) return;
            if (_tv.Items.Count > index)
            {
                _tv.UpdateLayout();
                var treeViewItem = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
                if (treeViewItem == null) return;
                treeViewItem.BringIntoView();
                treeViewItem.IsSelected = true;
            }
        }
    }
}
