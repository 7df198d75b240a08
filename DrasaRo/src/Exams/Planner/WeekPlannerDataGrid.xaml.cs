/*
 * Shows a run of weeks as a planner grid whose day columns each hold a PlannerColumnCtrl, and
 * shrinks itself to fit a printed page when one is set. StartDate, ShowNoOfWeeks and PageSize are
 * plain properties for callers to set before layout. On each render size change the grid is
 * refreshed, either through the dispatcher or directly; in print mode a label is also shown, the
 * grid is padded and a scale transform is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NNPrinter;


namespace DrasaRo.Exams.Planner
{
    public partial class WeekPlannerDataGrid : UserControl
    {
        public DateTime StartDate { set; get; }
        public int ShowNoOfWeeks { set; get; }
        public PageLayout PageSize {set; get; }

        public WeekPlannerDataGrid()
        {
            this.InitializeComponent();
        }

        protected override async void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // With no page layout, or with Width or Height not set explicitly (NaN), the control
            // is treated as on screen and is refreshed through the queued path with no scaling.
            if (this.PageSize == null || double.IsNaN(this.Width) || double.IsNaN(this.Height))
            {
                await this.UpdateDataGridAsync();
            }
            else
            {
                this.UpdateDataGrid();
                _label.Visibility = System.Windows.Visibility.Visible;
                _dataGrid.Padding = new Thickness(60, 0, 0, 0);
                double scaleX = 1;
                double scaleY = 1;
                // Each axis shrinks on its own, and only when the page's minimum size is smaller,
                // so the control is never enlarged and its aspect ratio can change: a 700-wide
                // page and a 1000-wide control give scaleX 0.7.
                if (this.PageSize.MinSize.Width < this.ActualWidth)
                {
                    scaleX = this.PageSize.MinSize.Width / this.ActualWidth;
                }

                if (this.PageSize.MinSize.Height < this.ActualHeight)
                {
                    scaleY = this.PageSize.MinSize.Height / this.ActualHeight;
                }
                var scaleFactor = new System.Windows.Media.ScaleTransform(scaleX, scaleY);
                this.RenderTransform = scaleFactor;
            }
        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnDataGridSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
        }

        public async System.Threading.Tasks.Task UpdateDataGridAsync()
        {
            // The background task only hands UpdateDataGrid back to the UI thread through
            // Dispatcher.Invoke, so the grid is always touched on the dispatcher and the await
            // finishes after the update.
            await System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    this.UpdateDataGrid();
                }));
            });
        }
        
        public void UpdateDataGrid()
        {
        }

        private void AddDataGridColumn(string header, double width, DateTime date, string binding)
        {
            // The binding path is the lower-cased name followed by day, month and year with no
            // separators, so name "Mon" with day 5 and month 3 gives "mon53" followed by the year;
            // row objects must expose properties with exactly these names.
            var columnBinding = string.Format("{0}{1}{2}{3}", binding.ToLower(), date.Day, date.Month, date.Year);
            var dataTemplate = new DataTemplate();
            var factory = new FrameworkElementFactory(typeof(PlannerColumnCtrl));
            factory.SetBinding(PlannerColumnCtrl.DataContextProperty, new Binding(columnBinding));
            dataTemplate.VisualTree = factory;

            // The header keeps its date in Tag, with the name label above the long-date label,
            // both 10 narrower than the given width.
            var stackPanel = new StackPanel() { Tag = date };
            var label = new Label()
            {
                Content = header,
                FontSize = 18,
                FontWeight = FontWeights.Regular,
                Padding = new Thickness(3),
                Margin = new Thickness(0),
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                Width = width - 10,
            };

            stackPanel.Children.Add(label);
            stackPanel.Children.Add(new Label()
            {
                Content = date.ToLongDateString(),
                FontSize = 12,
                FontWeight = FontWeights.Regular,
                Padding = new Thickness(3),
                Margin = new Thickness(0),
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                Width = width - 10,
            });
            _dataGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Header = stackPanel,
                CellTemplate = dataTemplate
            });
        }

        private void AddTextColumn(string header, string binding, int width, bool readOnly)
        {
            var dataGridTextColumn = new DataGridTextColumn();
            // Paths are lower-cased here as well, so row properties need lower-case names.
            var textBinding = new Binding(binding.ToLower());
            dataGridTextColumn.Binding = textBinding;
            dataGridTextColumn.Header = header;
            if (width > 0)
            {
                dataGridTextColumn.Width = width;
            }
            dataGridTextColumn.IsReadOnly = readOnly;
            _dataGrid.Columns.Add(dataGridTextColumn);
        }

        
    }
}
