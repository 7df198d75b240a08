/*
 * User control that keeps its tree view selection and a bindable SelectedItem in step both ways: a
 * tree selection sets SelectedItem, and a new SelectedItem value, from a binding or code, is
 * looked up in the tree, selected and scrolled into view.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Profile.Students
{
	/// <summary>
	/// Interaction logic for ProfileCollectionCtrl.xaml
	/// </summary>
	public partial class ProfileCollectionCtrl : UserControl
	{
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
			nameof(SelectedItem), typeof(object), typeof(ProfileCollectionCtrl), new PropertyMetadata(null, (sender, e) => {
				(sender as ProfileCollectionCtrl)?.SelectItem(e.NewValue);
			}));

		public ProfileCollectionCtrl()
		{
			this.InitializeComponent();
		}
		


		private void OnClassListSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
		{
			var tv = sender as TreeView;
			// A cleared tree selection is not passed on, so SelectedItem keeps its last value.
			if (tv.SelectedItem == null)
			{
				return;
			}
			SelectedItem = tv.SelectedItem;
		}

		public object SelectedItem
		{
			get => GetValue(SelectedItemProperty);
			set => SetValue(SelectedItemProperty, value);
		}

		public void SelectItem(object value)
		{
			// IndexOf gives -1 when the value is not among the items, which SelectItem(int) then
			// ignores.
			var index = _tv.Items.IndexOf(value);
			SelectItem(index);
		}

		public void SelectItem(int index)
		{
			if (index < 0)
			{
				return;
			}
			if (_tv.Items.Count > index)
			{
				// The tree is laid out first, so that the container of a new list exists.
				_tv.UpdateLayout();
				var item = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
				if (item == null)
				{
					return;
				}
				item.BringIntoView();
				item.IsSelected = true;
			}
		}
	}
}
