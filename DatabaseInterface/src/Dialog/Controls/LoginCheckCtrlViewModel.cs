using NNViewModel;
using System.Collections.ObjectModel;
using System.Windows;

namespace DatabaseInterface.Dialog.Controls
{
    /// <summary>
    /// Base of the dialogs that take a user name and a password typed twice, with a test command
    /// and the list of roles (AppCodes) a login can have.
    /// </summary>
    public class LoginCheckCtrlViewModel : WindowViewModel
    {
        public LoginCheckCtrlViewModel()
        {
            TestLoginCommand = new Command(TestLoginExecute);
        }

        public Command TestLoginCommand { get; }

        protected virtual void TestLoginExecute(object parameter) { }

        public virtual string UserName
        {
            get => Getstring();
            set => SetValue(value);
        }

        public virtual string Password
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string RetypePassword
        {
            get => Getstring();
            set => SetValue(value);
        }

        public Visibility IsTestLoginVisible
        {
            get => GetValue<Visibility>();
            set => SetValue(value);
        }

        public ObservableCollection<string> AppCodes
        {
            get => GetValue<ObservableCollection<string>>();
            set => SetValue(value);
        }
    }
}
