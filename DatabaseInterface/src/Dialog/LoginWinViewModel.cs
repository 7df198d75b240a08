/*
 * Lists the logins it is given and keeps the chosen one in SelectedLogin; Apply is enabled only
 * while a login is chosen, and it sets DialogResult to true.
 */
using DatabaseInterface.Default;
using NNViewModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace DatabaseInterface.Dialog
{
    /// <summary>
    /// Chooses one login from the set the window is given; the selected row comes first.
    /// </summary>
    public class LoginWinViewModel : WindowViewModel
    {
        public LoginWinViewModel(DefaultLogin[] db)
        {
            // A null array gives an empty list, so SelectedLogin stays null and Apply stays
            // disabled.
            Logins = new ObservableCollection<DefaultLogin>(db ?? new DefaultLogin[0]);
            SelectedLogin = Logins.FirstOrDefault(x => x.IsSelected) ?? Logins.FirstOrDefault();
        }

        protected override bool ApplyCanExecute(object parameter) => SelectedLogin != null;

        protected override void ApplyExecute(object parameter)
        {
            // DialogResult is set before the base apply runs.
            DialogResult = true;
            base.ApplyExecute(parameter);
        }

        public ObservableCollection<DefaultLogin> Logins { get; }

        public DefaultLogin SelectedLogin
        {
            get => GetValue<DefaultLogin>();
            set => SetValue(value);
        }
    }
}
