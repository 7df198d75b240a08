/*
 * Window code-behind that, once loaded, selects the first entry of the tree view _tv through
 * SelectItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Exams
{
	/// <summary>
	/// Interaction logic for ExamResultsDlg.xaml
	/// </summary>
	public partial class ExamResultsDlg : Window
	{
		public ExamResultsDlg()
		{
			this.InitializeComponent();
		}

		private void OnButtonClick(object sender, RoutedEventArgs e)
		{
		}

		private void OnClassListSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
		{

		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			SelectItem(0);
		}

		void SelectItem(int index)
		{
			if (_tv.Items.Count > index)
			{
				// Only the selection is set; the item is not scrolled into view, and an index at
				// or past the item count does nothing.
				var item = _tv.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
				item.IsSelected = true;
			}
		}
	}
}
