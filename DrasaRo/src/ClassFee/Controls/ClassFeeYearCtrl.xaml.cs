using System.Windows.Controls;

namespace DrasaRo.ClassFee.Controls
{
    /// <summary>
    /// Interaction logic for ClassFeeYearCtrl.xaml
    /// </summary>
    public partial class ClassFeeYearCtrl : UserControl
    {
        public ClassFeeYearCtrl()
        {
            // InitializeComponent builds the control from its XAML markup.
            InitializeComponent();
        }
    }
}
