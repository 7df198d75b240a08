/*
 * Code-behind for the syllabus window: it loads its XAML, keeps an empty tree selection handler,
 * and exposes its DataContext as a SyllabusViewModel, or null for any other type.
 */
using DatabaseInterface;
using System.Windows;

namespace DrasaRo.Syllabus
{
    /// <summary>
    /// Interaction logic for SyllabusView.xaml
    /// </summary>
    public partial class SyllabusView : Window
    {
        public SyllabusView()
        {
            InitializeComponent();
        }

        private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        private SyllabusViewModel ViewModel
        {
            get { return this.DataContext as SyllabusViewModel; }
        }
    }
}
