/*
 * View model for the login window. UpdateView wraps the given login in a LoginCtrlModel, and on
 * every idle pass the Apply state follows that model's password test.
 */
using DatabaseInterface.SQLDatabase;
using DatabaseInterface.UIControls;
using NNViewModel;
using System;
using System.Windows;

namespace DatabaseInterface.Views
{
    public class LoginViewModel : WindowViewModel
    {
        public LoginViewModel()
        {
        }

        public override void UpdateView<T>(T item)
        {
            // An item that is not a DefaultLogin is passed on as null.
            LoginContext = new LoginCtrlModel(item as Default.DefaultLogin);
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            // ApplyData stays false until a login context exists and its TestPassword returns
            // true.
            ApplyData = LoginContext?.TestPassword() ?? false;
        }

        protected override bool ApplyCanExecute(object parameter)
        {
            return base.ApplyCanExecute(parameter);
        }

        protected override void ApplyExecute(object parameter)
        {
            base.ApplyExecute(parameter);
        }

        protected override bool CloseCanExecute(object parameter)
        {
            return base.CloseCanExecute(parameter);
        }

        public override void CloseExecute(object parameter)
        {
            base.CloseExecute(parameter);
        }

        public override Visibility IsApplyVisible
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        public LoginCtrlModel LoginContext
        {
            get { return GetValue<LoginCtrlModel>("LoginContext"); }
            set { SetValue<LoginCtrlModel>("LoginContext", value); }
        }
    }
}
