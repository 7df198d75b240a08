/*
 * Window that shows one login; its DataContext is expected to be a LoginViewModel, and the
 * constructor that takes a login passes it to that view model.
 */
using DatabaseInterface.Default;
using DatabaseInterface.SQLDatabase;
using System.Windows;

namespace DatabaseInterface.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView()
        {
            InitializeComponent();
        }
        public LoginView(ILoginDetail login)
            : this()
        {
            DataModel.UpdateView(login);
        }

        private LoginViewModel DataModel
        {
            get
            {
                return this.DataContext as LoginViewModel;
            }
        }
    }
}
