using System.Windows.Controls;


namespace DatabaseInterface.UIControls
{
    /// <summary>
    /// Interaction logic for SQLCompactLoginCtrl.xaml
    /// </summary>
    public partial class SQLCompactLoginCtrl : UserControl
    {
        /// <summary>
        /// Control whose view has no code-behind logic of its own.
        /// </summary>
        public SQLCompactLoginCtrl()
        {
            InitializeComponent();
        }
    }
}
