/*
 * Builds the application menu's three entries, for switching database, setting up users and
 * editing the database, and shows only the entries a role may use. The constructor wires each
 * entry's click action, hides all three by calling Show with an empty role, and then adds them in
 * a fixed order. Show can be called again whenever the signed-in role changes. It collapses every
 * entry first, so no entry stays visible from an earlier role.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using SelnoNor.Properties;
using SyreRex;
using SyreRex.NNRibbon;
using DatabaseInterface;
using DatabaseInterface.Default;
using DatabaseInterface.Views;
using DatabaseInterface.Model;
using SelnoNor.Profile;

namespace SelnoNor.RibbonMenu
{
    public class RibbonApplicationMenu : ObservableCollection<RibbonApplicationMenuModel>
    {
        private RibbonApplicationMenuModel _selectDatabase;
        private RibbonApplicationMenuModel _setupUsers;
        private RibbonApplicationMenuModel _databaseEditor;

        public RibbonApplicationMenu(Action<object> update, string[] userTypes)
        {
            _selectDatabase = new RibbonApplicationMenuModel(Resources.LoginScreen_32x.GetHbitmap(), "Select database", value =>
            {
                // The restart happens only when a default model exists; otherwise the click does
                // nothing. A new copy of the running program is started before this one shuts
                // down.
                if (DatabaseLinks.Content.GetDefaultModel() != null)
                {
                    // Close application to allow the databse to reset.
                    System.Diagnostics.Process.Start(Environment.ProcessPath);
                    Application.Current.Shutdown();
                }
            });

            _setupUsers = new RibbonApplicationMenuModel(Resources.User_32x.GetHbitmap(), "Setup users", value =>
            {
                // The dialog gets the active context and the names of the UserTypes enum as the
                // roles it can assign; ShowDialog blocks until the dialog closes.
                var view = new DatabaseInterface.Dialog.AddLoginUsersDlg(DatabaseFactory.ActiveContext, Enum.GetNames(typeof(UserTypes))) { Owner = Application.Current.MainWindow };
                view.ShowDialog();
            });

            _databaseEditor = new RibbonApplicationMenuModel(Resources.ComputerService_32x.GetHbitmap(), "Database Editor", value =>
            {
                var view = new SelectDatabaseView() { Owner = Application.Current.MainWindow };
                view.DataModel.UpdateView(DatabaseLinks.Content.DefaultSettings);

                view.ShowDialog();
                // Runs after the editor closes and passes this menu entry itself to the caller's
                // callback; a null callback is skipped. The field is read at click time, when it
                // is already set.
                update?.Invoke(_databaseEditor);
            });

            // An empty role falls to the default case, so every entry starts collapsed.
            Show(String.Empty);

            // Adding through Items fills the underlying list without raising collection-change
            // events.
            Items.Add(_selectDatabase);
            Items.Add(_setupUsers);
            Items.Add(_databaseEditor);
        }

        public void Show(string userType)
        {
            _selectDatabase.Visible = Visibility.Collapsed;
            _setupUsers.Visible = Visibility.Collapsed;
            _databaseEditor.Visible = Visibility.Collapsed;
            // Collapsed entries take no layout space. Accounts sees only Select database and
            // Administrator sees all three; every other role, known or not, sees none.
            switch (userType)
            {
                default:
                case "User":
                case "Teacher":
                case "Student":
                case "Examiner":
                    break;
                case "Reception":
                    break;
                case "Accounts":
                    _selectDatabase.Visible = Visibility.Visible;
                    break;
                case "Administrator":
                    _selectDatabase.Visible = Visibility.Visible;
                    _setupUsers.Visible = Visibility.Visible;
                    _databaseEditor.Visible = Visibility.Visible;
                    break;
            }
        }
    }
}
