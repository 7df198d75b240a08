/*
 * Window code-behind that, once loaded, selects the first entry of the tree view _tv and scrolls
 * it into view; SelectItem ignores any index at or past the item count.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Exams
{
	/// <summary>
	/// Interaction logic for SetupExamsDlg.xaml
	/// </summary>
	public partial class SetupExamsDlg : Window
	{
		public SetupExamsDlg()
		{
			this.InitializeComponent();
		}

		private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{

		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			SelectItem(0);
		}

		public void SelectItem(int index)
		{
			if (_tv.Items.Count > index)
			{
				var item = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
				item.BringIntoView();
				item.IsSelected = true;
			}
		}
	}
}
