/*
 * Shows documents stacked in a gray scroll viewer, each placed by the document itself on an A4
 * sheet canvas; the model holds the A4 printable size. Documents are added one sheet at a time.
 * Clear empties each sheet before dropping the sheets, and First searches through the sheets for
 * the first element placed on any of them.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NNViewModel;

namespace NNPrinter
{
    /// <summary>The size of the documents a PrinterCtrl hosts: the A4 printable area.</summary>
    public class PrinterCtrlModel : ViewModel
    {
        public double DocumentHeight { get; set; } = PageLayout.A4.MinSize.Height;
        public double DocumentWidth { get; set; } = PageLayout.A4.MinSize.Width;
    }

    /// <summary>Shows documents on the screen, each on its own sheet.</summary>
    public class PrinterCtrl : UserControl
    {
        readonly StackPanel _pages = new StackPanel();

        public PrinterCtrl()
        {
            ViewModel = new PrinterCtrlModel();
            Content = new ScrollViewer { Content = _pages, Background = Brushes.Gray, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        public PrinterCtrlModel ViewModel { get; }

        public void Clear()
        {
            // The cast in this loop throws if a child is not a Canvas. Clearing each sheet's
            // children detaches the hosted documents from their parent, so they can be placed
            // again elsewhere.
            foreach (Canvas sheet in _pages.Children)
                sheet.Children.Clear();
            _pages.Children.Clear();
        }

        public void AddControl(DocumentElement doc)
        {
            // Each call adds one sheet of the full A4 size, with both offsets zero.
            _pages.Children.Add(doc.OnSheet(PageLayout.A4.Size, 0, 0));
        }

        /// <summary>The first hosted control.</summary>
        public FrameworkElement First => _pages.Children.OfType<Canvas>().SelectMany(x => x.Children.OfType<FrameworkElement>()).FirstOrDefault();

        public void Refresh()
        {
            // UpdateLayout runs measure and arrange at once, so sizes are current before anything
            // reads them.
            _pages.UpdateLayout();
        }
    }
}
