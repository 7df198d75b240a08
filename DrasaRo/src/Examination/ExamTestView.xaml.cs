using System.Windows;

namespace DrasaRo.Examination
{
    /// <summary>
    /// Interaction logic for ExamTestView.xaml
    /// </summary>
    public partial class ExamTestView : Window
    {
        /// <summary>
        /// Window whose XAML declares only an empty grid.
        /// </summary>
        public ExamTestView()
        {
            InitializeComponent();
        }
    }
}
