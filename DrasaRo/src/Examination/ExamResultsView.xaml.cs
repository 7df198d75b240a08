/*
 * Window for exam results; its code-behind only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Examination
{
    public partial class ExamResultsView : Window
    {
        public ExamResultsView()
        {
            InitializeComponent();
        }
    }
}
