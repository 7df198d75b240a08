using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Profile.Examiners
{
	/// <summary>
	/// Interaction logic for ProfileCollectionCtrl.xaml
	/// </summary>
	public partial class ProfileCollectionCtrl : UserControl
	{
		public ProfileCollectionCtrl()
		{
			this.InitializeComponent();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Without the examiners view model as data context, nothing is selected on load.
			if (ViewModel == null)
			{
				return;
			}
			SelectItem(ViewModel?.SelectedIndex ?? 0);
		}



		private void OnClassListSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
		{
			// Nodes that are not IExaminerTreeNode reach the view model as null.
			ViewModel.UpdateView(e.NewValue as IExaminerTreeNode);

		}

		public void SelectItem(int index)
		{
			// -1 (no examiner left) selects nothing.
			if (index >= 0 && _tv.Items.Count > index)
			{
				// The tree is laid out first, so that the container of a new list exists.
				_tv.UpdateLayout();
				var item = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
				if (item == null) return;
				item.BringIntoView();
				item.IsSelected = true;
			}
		}

		private ExaminersProfilesDlgViewModel ViewModel => DataContext as ExaminersProfilesDlgViewModel;
	}
}
