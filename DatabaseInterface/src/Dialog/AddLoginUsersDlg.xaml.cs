/*
 * Hosts the dialog for editing login users and copies each committed grid cell edit into its view
 * model. The view model then writes the value onto the selected user.
 */
using DatabaseInterface.Default;
using DatabaseInterface.Model;
using System.Windows;
using System.Windows.Controls;

namespace DatabaseInterface.Dialog
{
    public partial class AddLoginUsersDlg : Window
    {
        public AddLoginUsersDlg()
        {
            InitializeComponent();
        }
        /// <summary>
        /// With a null db the view model is still created but loads no users, so closing and
        /// applying stay disabled.
        /// </summary>
        public AddLoginUsersDlg(IDatabaseContext db, string[] userTypes) : this()
        {
            DataContext = new AddLoginUsersDlgViewModel(db, userTypes);
        }

        /// <summary>
        /// Takes the edited text from a TextBox, or from a ComboBox when the TextBox gives nothing.
        /// Empty input is ignored, so a cell cleared to blank leaves the old value. Only a commit
        /// is copied, chosen by the column's SortMemberPath, and columns not listed are ignored.
        /// </summary>
        private void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            string value = (e.EditingElement as TextBox)?.Text;
            if (string.IsNullOrEmpty(value))
                value = (e.EditingElement as ComboBox)?.Text;

            if (string.IsNullOrEmpty(value))
                return;

            if (e.EditAction == DataGridEditAction.Commit)
            {
                switch (e.Column.SortMemberPath)
                {
                    case "Email":
                        ViewModel.Email = value;
                        break;

                    case "Username":
                        ViewModel.UserName = value;
                        break;

                    case "Password":
                        ViewModel.Password = value;
                        break;

                    case "AccessLevelString":
                        ViewModel.AccessLevelString = value;
                        break;

                    case "AppCode":
                        ViewModel.AppCode = value;
                        break;
                }
            }
        }
        /// <summary>
        /// This is null when DataContext holds any other type, as after the parameterless
        /// constructor.
        /// </summary>
        private AddLoginUsersDlgViewModel ViewModel { get => DataContext as AddLoginUsersDlgViewModel; }
    }
}
