/*
 * Window code-behind exposing SelectItem, which selects and scrolls to the tree view entry at an
 * index; nothing in this class calls it on load, so selection is left to callers.
 */
using SelnoNor.Exams;
using SelnoNor.Syllabus;
using NNViewModel;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Exams.Setup
{
	/// <summary>
	/// Interaction logic for AddAssesmentView.xaml
	/// </summary>
	public partial class AddAssesmentView : Window
	{
		public AddAssesmentView()
		{
			InitializeComponent();
		}


		private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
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
