/*
 * Code-behind for the student allocation view; the constructor only loads the XAML markup.
 */
using DrasaRo.SMSText.Controls;
using System.Windows.Controls;

namespace DrasaRo.AllocateClass.Controls
{
    public partial class AllocateStudents : UserControl
    {
        public AllocateStudents()
        {
            InitializeComponent();
        }
    }
}
