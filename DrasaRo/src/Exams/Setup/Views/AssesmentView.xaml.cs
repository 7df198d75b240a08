/*
 * Shows one assessment as a page-sized grid of student scores. Its columns are rebuilt from
 * AssesmentViewModel each time the view is resized. With a page layout, a resize rebuilds the
 * score grid, spreads _gradingDataGrid's width evenly over its columns and shrinks the whole view
 * to fit the page's minimum size. Without a page layout, the same grid update is queued through
 * the dispatcher instead. Selecting cells passes the chosen row to the view model as
 * AssesmentItem.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using NNPrinter;
using SelnoNor.Calendar;
using SelnoNor.Exams;

namespace DrasaRo.Exams.Setup.Views
{
    /// <summary>
    /// Interaction logic for AssesmentView.xaml
    /// </summary>
    public partial class AssesmentView : UserControl
    {
        public AssesmentView()
        {
            InitializeComponent();
        }

        public AssesmentView(PageLayout pageSize)
            : this()
        {
            PageSize = pageSize;
            Width = PageSize.Size.Width;
            Height = PageSize.Size.Height;
        }

        public AssesmentView(AssesmentContent assesmentContent)
            : this()
        {
            DataContext = new AssesmentViewModel(assesmentContent);
        }

        protected override async void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Without a page layout no scale is applied, and the grid update goes through
            // UpdateViewAsync instead of running inline.
            if (PageSize == null || double.IsNaN(ActualWidth) || double.IsNaN(ActualHeight))
            {
                await UpdateViewAsync();
                return;
            }

            UpdateViewGrid();
            double scaleX = 1;
            double scaleY = 1;
            // Scaling only shrinks the view. For example, ActualWidth 1000 against a MinSize width
            // of 500 gives scaleX 0.5, while a narrower view keeps 1. The two axes scale
            // independently, so the aspect ratio can change.
            if (PageSize.MinSize.Width < ActualWidth)
            {
                scaleX = PageSize.MinSize.Width / ActualWidth;
            }
            if (PageSize.MinSize.Height < ActualHeight)
            {
                scaleY = PageSize.MinSize.Height / ActualHeight;
            }
            ScaleTransform scale = new ScaleTransform(scaleX, scaleY);
            RenderTransform = scale;
        }

        public async Task UpdateViewAsync()
        {
            // A pool task posts UpdateViewGrid back to the UI thread at Normal priority, so the
            // grids are touched only on the UI thread. Awaiting the task returns once the update
            // has run.
            await Task.Factory.StartNew(() => 
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                     new Action(() => { UpdateViewGrid(); }));
            });

        }

        public void UpdateViewGrid()
        {
            // The score grid is rebuilt before the early return, so it refreshes even without a
            // page layout; only the equal-width step needs PageSize.
            RedrawDataGrid();

            if (PageSize == null || double.IsNaN(this._gradingDataGrid.ActualWidth))
            {
                return;
            }

            // Every column gets the same share; for example, 600 wide over 4 columns gives 150
            // each.
            double width = this._gradingDataGrid.ActualWidth / this._gradingDataGrid.Columns.Count;
            foreach (var col in this._gradingDataGrid.Columns)
            {
                col.Width = width;
            }
        }

        public PageLayout PageSize { get; private set; }

        private void RedrawDataGrid()
        {
            // The count starts at 1 for the Total column and adds one for each named score column.
            // Names and Comments are left out because they have fixed widths.
            double columncount = 1;
            if (!string.IsNullOrEmpty(ViewModel.Column1Name))
            {
                columncount += 1;
            }
            if (!string.IsNullOrEmpty(ViewModel.Column2Name))
            {
                columncount += 1;
            }
            if (!string.IsNullOrEmpty(ViewModel.Column3Name))
            {
                columncount += 1;
            }
            if (!string.IsNullOrEmpty(ViewModel.Column4Name))
            {
                columncount += 1;
            }
            // The grid is 20 narrower than this view, so redrawing again keeps its width.
            _dataGrid.Width = ActualWidth - 20;
            // The 350 subtracted matches the fixed 200 for Names plus 150 for Comments. For
            // example, ActualWidth 820 gives a grid of 800, and two named score columns give
            // columncount 3, so each numeric column is (800 - 350) / 3 = 150 wide.
            double width = (_dataGrid.Width - 350 )/ columncount;

            this._dataGrid.Columns.Clear();
            AddDataGridColumn("Names", "Name", 200, true);
            AddNumericDataGridColumn(ViewModel.Column1Name, "Column1Name", width, false);
            AddNumericDataGridColumn(ViewModel.Column2Name, "Column2Name", width, false);
            AddNumericDataGridColumn(ViewModel.Column3Name, "Column3Name", width, false);
            AddNumericDataGridColumn(ViewModel.Column4Name, "Column4Name", width, false);
            AddNumericDataGridColumn("Total", "Total", width, true);
            AddDataGridColumn("Comments", "Comment", 150, false);
        }

        private void AddDataGridColumn(string header, string binding, double width, bool readOnly)
        {
            if (string.IsNullOrEmpty(header))
            {
                return;
            }
            DataGridTextColumn column = new DataGridTextColumn();
            var columnBinding = new System.Windows.Data.Binding(binding);
            // Writing back on every keystroke lets the row recompute its Total while the user
            // types, not only when the cell is left.
            columnBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            column.Binding = columnBinding;
            column.Header = header;
            if (width > 0)
            {
                column.Width = width;
            }
            column.IsReadOnly = readOnly;
            this._dataGrid.Columns.Add(column);
        }

        private void AddNumericDataGridColumn(string header, string binding, double width, bool readOnly)
        {
            // Unnamed score columns are skipped, so Column1Name to Column4Name decide how many
            // score columns appear.
            if (string.IsNullOrEmpty(header))
            {
                return;
            }
            // Score cells are centre-aligned, and while editing they drop typed text that does not
            // parse as an integer.
            var column = new DataGridNumericColumn(TextAlignment.Center);
            var columnBinding = new System.Windows.Data.Binding(binding);
            columnBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            column.Binding = columnBinding;
            column.Header = header;
            if (width > 0)
            {
                column.Width = width;
            }
            column.IsReadOnly = readOnly;
            this._dataGrid.Columns.Add(column);
        }

        private void OnDataGridSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // If there is nothing in the AddedCells then there is nothing more to do...
            if (e.AddedCells.Count == 0)
            {
                return;
            }
            // Only the first newly selected cell counts. Its row becomes AssesmentItem, or null
            // when the row is not a StudentAssesment.
            ViewModel.AssesmentItem = e.AddedCells[0].Item as StudentAssesment;
        }

        public AssesmentViewModel ViewModel {
            get
            {
                return DataContext as AssesmentViewModel;
            }
        }
    }
}
