using System.Windows.Controls;

namespace DatabaseInterface.UIControls
{
    /// <summary>
    /// Interaction logic for LoginCtrl.xaml
    /// </summary>
    public partial class LoginCtrl : UserControl
    {
        /// <summary>
        /// Control whose view has no code-behind logic of its own.
        /// </summary>
        public LoginCtrl()
        {
            InitializeComponent();
        }
    }
}
