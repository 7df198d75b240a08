/*
 * Links the control's TreeView to a bindable SelectedItem. A selection made in the tree sets
 * SelectedItem, and a new SelectedItem value, through the property's change callback, selects the
 * matching item among the tree's top-level items.
 */
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Profile;

namespace DrasaRo.Profile.Teachers
{
    public partial class ProfileCollectionCtrl : UserControl
    {

        /// <summary>
        /// WPF calls this only when the effective value changes, including when the tree's own
        /// handler set it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem",
                typeof(object), typeof(ProfileCollectionCtrl), new PropertyMetadata(null, (sender, e) =>
                {
                    (sender as ProfileCollectionCtrl)?.SelectItem(e.NewValue);
                }));

        #region Constructor

        public ProfileCollectionCtrl()
        {
            InitializeComponent();
        }

        #endregion
        #region Events
        private void OnProfileSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var control = sender as TreeView;
            // A null selection is ignored, so SelectedItem keeps its last value.
            if(control.SelectedItem == null) return;
            SelectedItem = control.SelectedItem;
        }
        #endregion
        #region Dependency Methods - an alternative to Mediator


        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public void SelectItem(object value)
        {
            // Only top-level items are searched, so a section row or an unknown value gives -1 and
            // changes nothing.
            SelectItem(_tv.Items.IndexOf(value));
        }

        public void SelectItem(int index)
        {
            if (index < 0) return;
            if (_tv.Items.Count > index)
            {
                // The tree is laid out first, so that the container of a new list exists; one
                // still not generated, for example scrolled out of a virtualized panel, leaves the
                // selection alone.
                _tv.UpdateLayout();
                var item = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
                if (item == null) return;
                item.BringIntoView();
                item.IsSelected = true;
            }
        }

        #endregion

        private TeacherProfilesViewModel ViewModel => DataContext as TeacherProfilesViewModel;
    }
}
