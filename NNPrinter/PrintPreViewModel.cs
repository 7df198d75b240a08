using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NNViewModel;

namespace NNPrinter
{
    /// <summary>
    /// The pages of a preview: each document on a white sheet of the layout's size, shown at the
    /// zoom (in percent).
    /// </summary>
    public class PrintPreViewModel : ViewModel
    {
        public PrintPreViewModel()
        {
            Pages = new ObservableCollection<FrameworkElement>();
            Scale = 1;
        }

        public void UpdateView(PageLayout layout, double zoom, DocumentElement[] docs)
        {
            Layout = layout;
            Scale = zoom / 100;
            Pages.Clear();
            foreach (var doc in docs ?? new DocumentElement[0])
            {
                var sheet = new Canvas { Width = layout.Size.Width, Height = layout.Size.Height, Background = Brushes.White, Margin = new Thickness(10) };
                var element = doc.Detach();
                if (element != null)
                {
                    Canvas.SetLeft(element, doc.Left + (layout.Size.Width - layout.MinSize.Width) / 2);
                    Canvas.SetTop(element, doc.Top + (layout.Size.Height - layout.MinSize.Height) / 2);
                    sheet.Children.Add(element);
                }
                Pages.Add(sheet);
            }
        }

        public PageLayout Layout { get; private set; }

        public ObservableCollection<FrameworkElement> Pages { get; }

        public double Scale
        {
            get => GetValue<double>();
            set => SetValue(value);
        }
    }
}
