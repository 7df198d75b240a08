/*
 * Window code-behind whose one behaviour is on load: it selects the first entry of the tree view
 * _tv and scrolls it into view through SelectItem, which other code can call with any index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrasaRo.Exams
{
	/// <summary>
	/// Interaction logic for ExamPlannerDlg.xaml
	/// </summary>
	public partial class ExamPlannerDlg : Window
	{
		public ExamPlannerDlg()
		{
			this.InitializeComponent();
		}

		private void OnClassListSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
		{

		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			SelectItem(0);
		}

		private void OnExamPlannerTreeNodeMouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void OnExamPlannerTreeRootNodeMouseDown(object sender, MouseButtonEventArgs e)
		{
		}
		
		private void OnPrintBtnClick(object sender, RoutedEventArgs e)
		{
		}

		public void SelectItem(int index)
		{
			// An index at or past the item count is ignored, so an empty tree selects nothing.
			if (_tv.Items.Count > index)
			{
				var item = (TreeViewItem)_tv.ItemContainerGenerator.ContainerFromIndex(index);
				item.BringIntoView();
				item.IsSelected = true;
			}
		}

	}
}
