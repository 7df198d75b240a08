/*
 * A preview window and its model. ShowView wraps a control in a white border as wide as the page
 * layout. The window shows the model's Page through a binding, inside a gray scroll viewer. The
 * window sets no DataContext itself, so whoever opens it must set a ShowSkinViewModel for the
 * binding to resolve.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NNPrinter;
using NNViewModel;

namespace NNSkinEditor
{
    /// <summary>Preview of a control on a page.</summary>
    public class ShowSkinView : Window
    {
        public ShowSkinView()
        {
            Title = "Preview";
            Width = 1000;
            Height = 750;
            var host = new ContentControl();
            host.SetBinding(ContentProperty, nameof(ShowSkinViewModel.Page));
            Content = new ScrollViewer { Content = host, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, Background = Brushes.Gray };
        }
    }

    public class ShowSkinViewModel : ViewModel
    {
        public void ShowView(PageLayout layout, FrameworkElement ctrl)
        {
            // Only the width follows the layout; the height grows with the control.
            Page = new Border { Width = layout.Size.Width, Background = Brushes.White, Child = ctrl, Margin = new Thickness(10) };
        }

        public FrameworkElement Page { get => GetValue<FrameworkElement>(); set => SetValue(value); }
    }
}
