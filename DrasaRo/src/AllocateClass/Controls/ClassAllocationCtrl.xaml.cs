/*
 * Code-behind for the class allocation control; construction just loads its XAML.
 */
using System.Windows.Controls;

namespace DrasaRo.AllocateClass.Controls
{
    public partial class ClassAllocationCtrl : UserControl
    {
        public ClassAllocationCtrl()
        {
            InitializeComponent();
        }
    }
}
