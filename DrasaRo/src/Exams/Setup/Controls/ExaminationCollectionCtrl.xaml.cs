/*
 * Wraps a tree view (_tv) and keeps its selection and the SelectedItem dependency property in step
 * in both directions. Picking a node in the tree writes SelectedItem. Setting SelectedItem, for
 * example from a binding, runs the property callback, which finds the item's index among the
 * top-level items and then selects and scrolls to its container. An item that is not top-level, or
 * that has no container yet, leaves the tree as it is.
 */
using System.Windows.Controls;
using System.Windows;
using SelnoNor.Exams;

namespace DrasaRo.Exams.Setup.Controls
{
    /// <summary>
    /// Interaction logic for ExaminationCollectionCtrl.xaml
    /// </summary>
    public partial class ExaminationCollectionCtrl : UserControl
    {
        public ExaminationCollectionCtrl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
                     "SelectedItem",
                     typeof(object),
                     typeof(ExaminationCollectionCtrl),
                     new PropertyMetadata(null, (sender, e) =>
                     {
                         // The callback runs for every change, including changes raised by
                         // OnClassListSelectedItemChanged, which then re-select the node that is
                         // already selected.
                         var s = sender as ExaminationCollectionCtrl;
                         if (s != null)
                         {
                             s.SelectItem(e.NewValue);
                         }
                     }));


        private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
             TreeView tv = sender as TreeView;
             // A cleared tree selection is not passed on, so SelectedItem keeps its last value.
             if (tv.SelectedItem == null)
             {
                 return;
             }
             this.SelectedItem = tv.SelectedItem;

        }

        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }

        public void SelectItem(object value)
        {
            // IndexOf gives -1 for an item that is not a top-level item, and the index overload
            // ignores that value.
            SelectItem(_tv.Items.IndexOf(value));
        }

        public void SelectItem(int index)
        {
            if (index < 0)
            {
                return;
            }
            if (_tv.Items.Count > index)
            {
                // Containers are looked up by position among the top-level items only, once the
                // tree is laid out; one still not generated leaves the selection alone.
                _tv.UpdateLayout();
                var containerItem = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
                if (containerItem == null) return;
                containerItem.BringIntoView();
                containerItem.IsSelected = true;
            }
        }
    }       
}
