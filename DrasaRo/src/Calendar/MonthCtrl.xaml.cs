/*
 * Shows a month as a grid of seven weekday columns, Sunday first, where each cell is a MonthDay
 * whose data context is the row item's property named after that day. On load, the view model's
 * row height is set from the control's height.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DrasaRo.Calendar
{
	/// <summary>
	/// Interaction logic for MonthCtrl.xaml
	/// </summary>
	public partial class MonthCtrl : UserControl
	{
		public MonthCtrl()
		{
			InitializeComponent();
			// Columns declared in XAML are removed so only these seven remain, in this order.
			_dataGrid.Columns.Clear();
			AddDataGridColumn("Sunday", "Sunday");
			AddDataGridColumn("Monday", "Monday");
			AddDataGridColumn("Tuesday", "Tuesday");
			AddDataGridColumn("Wednesday", "Wednesday");
			AddDataGridColumn("Thursday", "Thursday");
			AddDataGridColumn("Friday", "Friday");
			AddDataGridColumn("Saturday", "Saturday");
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// A 660-pixel-high control gives 100-pixel rows.
			ViewModel.DataRowHeight = this.ActualHeight / 6.6;
		}

		private void AddDataGridColumn(string header, string binding)
		{
			var cellTemplate = new DataTemplate();
			var factory = new FrameworkElementFactory(typeof(Days.MonthDay));
			// Each cell's data context is the row item's property of that name, such as Monday.
			factory.SetBinding(FrameworkElement.DataContextProperty, new Binding(binding));
			cellTemplate.VisualTree = factory;
			_dataGrid.Columns.Add(new DataGridTemplateColumn()
			{
				Header = header,
				CellTemplate = cellTemplate,
			});
		}

		public MonthCtrlViewModel ViewModel => this.DataContext as MonthCtrlViewModel;
	}
}
