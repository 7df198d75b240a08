using System.Windows.Controls;

namespace DrasaRo.NNRibbon
{
    /// <summary>
    /// Interaction logic for RibbonCtrl.xaml
    /// </summary>
    public partial class RibbonCtrl : UserControl
    {
        /// <summary>
        /// Holds no logic of its own; InitializeComponent loads the XAML markup.
        /// </summary>
        public RibbonCtrl()
        {
            InitializeComponent();
        }
    }
}
