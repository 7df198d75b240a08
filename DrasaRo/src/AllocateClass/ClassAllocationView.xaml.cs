/*
 * Window whose code-behind only loads its XAML-defined components on construction.
 */
using System.Windows;
using SelnoNor.ClassAllocation;

namespace DrasaRo.AllocateClass
{
    public partial class ClassAllocationView : Window
    {
        public ClassAllocationView()
        {
            InitializeComponent();
        }
    }
}
