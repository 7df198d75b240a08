using System.Windows.Controls;

namespace DatabaseInterface.UIControls
{
    /// <summary>
    /// Interaction logic for ApplicationKeyCtrl.xaml
    /// </summary>
    public partial class ApplicationKeyCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML.
        /// </summary>
        public ApplicationKeyCtrl()
        {
            InitializeComponent();
        }
    }
}
