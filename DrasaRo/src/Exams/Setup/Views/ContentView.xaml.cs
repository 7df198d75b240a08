/*
 * Lays out a page-sized view that keeps _gradingDataGrid's columns at equal widths and shrinks to
 * fit its page's minimum size when resized. Only the PageLayout constructor sets a page size.
 * Views built by the other constructors leave PageSize null, so each resize only queues
 * UpdateViewGrid through the dispatcher, and that call returns without changing anything.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using NNPrinter;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;

namespace DrasaRo.Exams.Setup.Views
{
    /// <summary>
    /// Interaction logic for ContentView.xaml
    /// </summary>
    public partial class ContentView : UserControl
    {
        public ContentView()
        {
            InitializeComponent();
        }

        public ContentView(PageLayout pageSize)
            : this()
        {
            PageSize = pageSize;
            Width = PageSize.Size.Width;
            Height = PageSize.Size.Height;
        }

        public ContentView(AllocatedClass allocatedClass, AcademicDates examDate)
            : this()
        {
        }

        protected override async void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Width and Height here are the explicitly set sizes, such as those from the page
            // size, not the rendered size; they are NaN until set.
            if (PageSize == null || double.IsNaN(Width) || double.IsNaN(Height))
            {
                await UpdateViewAsync();
                return;
            }

            UpdateViewGrid();
            double scaleX = 1;
            double scaleY = 1;
            // Each axis only shrinks, to MinSize divided by the rendered size; for example, a
            // MinSize height of 500 over an ActualHeight of 1000 gives scaleY 0.5.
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
            await Task.Factory.StartNew(() => 
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                     new Action(() => { UpdateViewGrid(); }));
            });

        }

        public void UpdateViewGrid()
        {
            if (PageSize == null || double.IsNaN(this._gradingDataGrid.ActualWidth))
            {
                return;
            }

            // Columns get equal shares; for example, 600 wide over 3 columns gives 200 each.
            double width = this._gradingDataGrid.ActualWidth / this._gradingDataGrid.Columns.Count;
            foreach (var col in this._gradingDataGrid.Columns)
            {
                col.Width = width;
            }
        }

        public PageLayout PageSize { get; private set; }
    }

}
