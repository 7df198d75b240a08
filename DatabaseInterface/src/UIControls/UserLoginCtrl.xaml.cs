/*
 * Hosts a login view whose DataContext is expected to be a UserLoginCtrlModel, and refreshes that
 * model when loaded.
 */
using System.Windows;
using System.Windows.Controls;
using DatabaseInterface.Model;
namespace DatabaseInterface.UIControls
{

    /// <summary>
    /// Interaction logic for UserLoginCtrl.xaml
    /// </summary>
    public partial class UserLoginCtrl : UserControl
    {
        public UserLoginCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes go straight to the model's UserLoginList; with another DataContext both
        /// throw.
        /// </summary>
        public UserLoginModel LoginModel
        {
            get { return this.DataModel.UserLoginList; }
            set {  DataModel.UserLoginList = value; }
        }
        
        /// <summary>
        /// Null when DataContext is not a UserLoginCtrlModel.
        /// </summary>
        public UserLoginCtrlModel DataModel { get { return this.DataContext as UserLoginCtrlModel; } }


        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Skipped when no suitable model is attached.
            DataModel?.UpdateView();
        }
    }
}
