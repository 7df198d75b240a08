/*
 * Code-behind for the syllabus header control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DrasaRo.Syllabus.Controls
{
    public partial class SyllabusHeader : UserControl
    {
        public SyllabusHeader()
        {
            InitializeComponent();
        }
    }
}
