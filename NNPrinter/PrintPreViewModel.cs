using System.Collections.ObjectModel;
using System.Windows;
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
                Pages.Add(doc.OnSheet(layout.Size, (layout.Size.Width - layout.MinSize.Width) / 2, (layout.Size.Height - layout.MinSize.Height) / 2));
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
