/*
 * Login window. Its view model is a LoginWinViewModel built from the given DefaultLogin entries.
 */
using DatabaseInterface.Default;
using System.Windows;

namespace DatabaseInterface.Dialog
{
    public partial class LoginView : Window
    {
        public LoginView()
        {
            InitializeComponent();
        }

        public LoginView(DefaultLogin[] db) : this()
        {
            DataContext = new LoginWinViewModel(db);
        }

        /// <summary>
        /// This is null when the window was built with the parameterless constructor.
        /// </summary>
        public LoginWinViewModel ViewModel { get => DataContext as LoginWinViewModel; }
    }
}
