/*
 * Shows documents as zoomable pages and prints them. The constructor passes the documents, layout
 * and zoom to a PrintPreViewModel, which is also the DataContext, and lists that model's Pages in
 * a gray, scrollable list. The list is scaled by the model's Scale property through bindings.
 * Print sends each page to the printer the user picks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using NNViewModel;

namespace NNPrinter
{
    /// <summary>The print preview window: the pages at the zoom, and a Print button.</summary>
    public class PrintPreview : Window
    {
        /// <summary>
        /// Wraps the one document in an array, so both constructors share one setup.
        /// </summary>
        public PrintPreview(DocumentElement doc, PageLayout layout, double zoom) : this(new[] { doc }, layout, zoom) { }

        public PrintPreview(DocumentElement[] docs, PageLayout layout, double zoom)
        {
            Title = "Print preview";
            Width = 900;
            Height = 700;
            ViewModel = new PrintPreViewModel();
            ViewModel.UpdateView(layout, zoom, docs);
            DataContext = ViewModel;

            var print = new Button { Content = "Print", Command = new Command(x => Print()), Margin = new Thickness(4) };
            var pages = new ItemsControl { ItemsSource = ViewModel.Pages, Background = Brushes.Gray };
            var scale = new ScaleTransform();
            // Both axes bind to the same Scale, so pages zoom without distortion. The bindings
            // find the model through the DataContext set above.
            BindingOperations.SetBinding(scale, ScaleTransform.ScaleXProperty, new Binding(nameof(PrintPreViewModel.Scale)));
            BindingOperations.SetBinding(scale, ScaleTransform.ScaleYProperty, new Binding(nameof(PrintPreViewModel.Scale)));
            // A LayoutTransform scales before layout, unlike a RenderTransform, so the scroll
            // viewer sees the zoomed size and scrolls over all of it.
            pages.LayoutTransform = scale;

            var panel = new DockPanel();
            DockPanel.SetDock(print, Dock.Top);
            print.HorizontalAlignment = HorizontalAlignment.Left;
            panel.Children.Add(print);
            panel.Children.Add(new ScrollViewer { Content = pages, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;
        }

        public PrintPreViewModel ViewModel { get; }

        /// <summary>Prints every page through WPF's print dialog.</summary>
        public void Print()
        {
            var dialog = new PrintDialog();
            // ShowDialog returns a nullable bool, and only true goes on, so cancelling or closing
            // the dialog prints nothing.
            if (dialog.ShowDialog() != true)
                return;
            // Each page is sent by its own PrintVisual call, titled with the window title.
            foreach (var page in ViewModel.Pages)
                dialog.PrintVisual(page, Title);
        }
    }
}
