using System.Windows.Controls;

namespace DatabaseInterface.UIControls
{
    /// <summary>
    /// Interaction logic for MySqlLoginCtrl.xaml
    /// </summary>
    public partial class MySqlLoginCtrl : UserControl
    {
        /// <summary>
        /// Control whose view has no code-behind logic of its own.
        /// </summary>
        public MySqlLoginCtrl()
        {
            InitializeComponent();
        }
    }
}
