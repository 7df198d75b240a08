/*
 * Code-behind for the weekly attendance grid. On load it removes every column except Name and adds
 * seven template columns for Monday through Sunday of the current week. Each day column shows an
 * AttendanceTextBlock bound to the day property of the same name on the row's AttendanceItem, and
 * the cell for today is highlighted. Double-clicking a row opens that person's profile.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NNServerClientViews.Profiles;

namespace NNServerClientViews.ClassList.Control
{
    /// <summary>
    /// Interaction logic for ClassAttendanceDataGrid.xaml
    /// </summary>
    public partial class ClassAttendanceDataGrid : UserControl
    {
        public ClassAttendanceDataGrid()
        {
            InitializeComponent();
        }

        void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the profile of the first selected cell's row as a modal dialog owned by the
            // main window; a click on no row (a header, empty space, the new-row line) opens none.
            var item = (sender as DataGrid).SelectedCells.FirstOrDefault().Item as AttendanceItem;
            if (item == null) return;
            new ProfileView(item) { Owner = Application.Current.MainWindow }.ShowDialog();
        }

        void OnDataGridSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // DateTime.Now gives the current week, which matches the week that ProfileTreeRootNode
            // builds its rows for.
            DateTime date = DateTime.Now;
            int dayOfWeek = AttendanceTextBlock.GetStartOfWeek(date);

            // Each pass removes the column at index 1, so this depends on Name being first. For
            // example, Name plus seven day columns takes seven passes. Because Loaded can fire
            // again, this clearing keeps day columns from being added twice.
            while (_dataGrid.Columns.Count(x => x.SortMemberPath != "Name") > 0)
                _dataGrid.Columns.Remove(_dataGrid.Columns[1]);

            // As in AttendanceItem, the postfix ++ steps the offset from Monday through Sunday.
            AddDataGridColumn(_dataGrid, "Mon", nameof(AttendanceItem.Monday), date.AddDays(dayOfWeek++));
            AddDataGridColumn(_dataGrid, "Tue", nameof(AttendanceItem.Tuesday), date.AddDays(dayOfWeek++));
            AddDataGridColumn(_dataGrid, "Wed", nameof(AttendanceItem.Wednesday), date.AddDays(dayOfWeek++));
            AddDataGridColumn(_dataGrid, "Thu", nameof(AttendanceItem.Thursday), date.AddDays(dayOfWeek++));
            AddDataGridColumn(_dataGrid, "Fri", nameof(AttendanceItem.Friday), date.AddDays(dayOfWeek++));
            AddDataGridColumn(_dataGrid, "Sat", nameof(AttendanceItem.Saturday), date.AddDays(dayOfWeek++));
            AddDataGridColumn(_dataGrid, "Sun", nameof(AttendanceItem.Sunday), date.AddDays(dayOfWeek++));
        }

        /// <summary>
        /// Builds one day column. The template creates an AttendanceTextBlock per cell, binds its
        /// Text to the row's property named by binding, and stores the column's date in Tag.
        /// </summary>
        void AddDataGridColumn(DataGrid grid, string header, string binding, DateTime date)
        {
            var cellTemplate = new DataTemplate();
            var tb = new FrameworkElementFactory(typeof(AttendanceTextBlock));
            tb.SetBinding(TextBlock.TextProperty, new Binding(binding));
            tb.SetValue(TextBlock.TagProperty, date);
            // Together these three checks pass only when the date is today's calendar date, so
            // only today's column gets the light grey background and dark blue text.
            if (date.Day == DateTime.Now.Day)
                if (date.Month == DateTime.Now.Month)
                    if (date.Year == DateTime.Now.Year)
                    {
                        tb.SetValue(TextBlock.BackgroundProperty, Brushes.LightGray);
                        tb.SetValue(TextBlock.ForegroundProperty, Brushes.DarkBlue);
                    }
            cellTemplate.VisualTree = tb;

            // The header shows the short day name in bold above the long date.
            var headerPanel = new StackPanel() { HorizontalAlignment = HorizontalAlignment.Center };
            headerPanel.Children.Add(new TextBlock() { Text = header, FontSize = 14, FontWeight = FontWeights.SemiBold, HorizontalAlignment = HorizontalAlignment.Center });
            headerPanel.Children.Add(new TextBlock() { Text = date.ToLongDateString() });

            // SortMemberPath holds the day property's name, which sorting uses and which
            // GetAttendanceItem reads back to find the property.
            var column = new DataGridTemplateColumn()
            {
                Header = headerPanel,
                CellTemplate = cellTemplate,
                SortMemberPath = binding,
            };

            grid.Columns.Add(column);
        }

        /// <summary>
        /// Uses reflection to look up the row item's property named by the column's SortMemberPath,
        /// for example Monday on an AttendanceItem, and returns that day's cell. A column whose
        /// header is not an AttendanceTextBlock gives null.
        /// </summary>
        AttendanceTextBlock GetAttendanceItem(DataGridCellInfo cellInfo)
        {
            string binding = cellInfo.Column.SortMemberPath;
            bool isAttendanceColumn = cellInfo.Column.Header is AttendanceTextBlock;

            if (!isAttendanceColumn)
                return null;

            Type type = cellInfo.Item.GetType();
            PropertyInfo pi = type.GetProperty(binding);
            return pi.GetValue(cellInfo.Item) as AttendanceTextBlock;
        }
    }
}
