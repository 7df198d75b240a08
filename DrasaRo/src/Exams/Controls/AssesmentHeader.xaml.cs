/*
 * Loads the assessment header layout from its XAML and does nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Exams.Controls
{
    public partial class AssesmentHeader : UserControl
    {
        public AssesmentHeader()
        {
            InitializeComponent();
        }
    }
}
