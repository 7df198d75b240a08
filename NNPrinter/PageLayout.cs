using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NNPrinter
{
    /// <summary>
    /// A page size in WPF units (1/96 inch): Size is the sheet, MinSize the printable area inside
    /// its margins. "L" is landscape; "s" has narrow margins.
    /// </summary>
    public class PageLayout
    {
        const double A4Width = 793.7, A4Height = 1122.5, A3Width = 1587.4;

        public PageLayout(double width, double height, double margin)
        {
            Size = new Size(width, height);
            MinSize = new Size(width - 2 * margin, height - 2 * margin);
        }

        public Size Size { get; }

        public Size MinSize { get; }

        public static PageLayout A4 { get; } = new PageLayout(A4Width, A4Height, 48);
        public static PageLayout A4s { get; } = new PageLayout(A4Width, A4Height, 24);
        public static PageLayout A4sL { get; } = new PageLayout(A4Height, A4Width, 24);
        public static PageLayout A3L { get; } = new PageLayout(A3Width, A4Height, 48);
    }

    /// <summary>One page, or one element placed on a page at Left, Top.</summary>
    public class DocumentElement
    {
        public DocumentElement() : this(null) { }

        public DocumentElement(UIElement element)
        {
            Element = element;
        }

        public UIElement Element { get; }

        public object DataContext => (Element as FrameworkElement)?.DataContext;

        public double Top { get; set; }

        public double Left { get; set; }

        /// <summary>
        /// A white sheet of the given size holding the element at Left, Top plus the margins. The
        /// element is first taken from the page it was on, as an element has one parent.
        /// </summary>
        internal Canvas OnSheet(Size page, double marginLeft, double marginTop)
        {
            var sheet = new Canvas { Width = page.Width, Height = page.Height, Background = Brushes.White, Margin = new Thickness(10) };
            if (Element == null)
                return sheet;
            var parent = (Element as FrameworkElement)?.Parent;
            if (parent is Panel panel) panel.Children.Remove(Element);
            else if (parent is ContentControl content) content.Content = null;
            else if (parent is Decorator decorator) decorator.Child = null;
            Canvas.SetLeft(Element, Left + marginLeft);
            Canvas.SetTop(Element, Top + marginTop);
            sheet.Children.Add(Element);
            return sheet;
        }
    }
}
