using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.AllocateClass.Controls
{
	/// <summary>
	/// Interaction logic for AllocateClassCollectionCtrl.xaml
	/// </summary>
	public partial class AllocateClassCollectionCtrl : UserControl
	{
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(AllocateClassCollectionCtrl), new PropertyMetadata(null, (sender, e) =>
		{
			(sender as AllocateClassCollectionCtrl)?.SelectItem(e.NewValue);
		}));

		public AllocateClassCollectionCtrl()
		{
			InitializeComponent();
		}

		void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// The handler is attached only to _tv, so sender is always the TreeView.
			var item = sender as TreeView;
			// A null selection is ignored, so clearing the tree never pushes null back to the
			// bound SelectedItem.
			if (item.SelectedItem == null)
				return;

			SelectedItem = item.SelectedItem;
		}

		public object SelectedItem
		{
			get => GetValue(SelectedItemProperty);
			set => SetValue(SelectedItemProperty, value);
		}

		public void SelectItem(object value)
		{
			// IndexOf gives -1 for a value not in the tree, which the overload below ignores.
			SelectItem(_tv.Items.IndexOf(value));
		}

		public void SelectItem(int index)
		{
			if (index < 0)
				return;

			if (_tv.Items.Count > index)
			{
				// The tree is laid out first, so that the container of a new list exists; one
				// still not generated, such as with virtualisation, leaves the selection alone.
				_tv.UpdateLayout();
				var lbi = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
				if (lbi == null)
					return;
				lbi.BringIntoView();
				lbi.IsSelected = true;
			}
		}
	}
}
