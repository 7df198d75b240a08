/*
 * A WPF window whose DataModel property returns its DataContext as an AddClassViewModel, or null
 * for any other context.
 */
using System.Windows;

namespace DrasaRo.AllocateClass
{
    /// <summary>
    /// Interaction logic for AddClassView.xaml
    /// </summary>
    public partial class AddClassView : Window
    {
        public AddClassView()
        {
            InitializeComponent();
        }

        public AddClassViewModel DataModel => DataContext as AddClassViewModel;
    }
}
