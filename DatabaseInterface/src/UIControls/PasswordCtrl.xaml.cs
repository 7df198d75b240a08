using System.Windows.Controls;

namespace DatabaseInterface.UIControls
{
    /// <summary>
    /// Interaction logic for PasswordCtrl.xaml
    /// </summary>
    public partial class PasswordCtrl : UserControl
    {
        /// <summary>
        /// Control whose view has no code-behind logic of its own.
        /// </summary>
        public PasswordCtrl()
        {
            InitializeComponent();
        }
    }
}
