/*
 * Edits the saved database logins held in the DatabaseList table, along with the app code and key
 * tied to the selected login. UpdateView builds a DefaultLoginModel from the passed login and
 * fills TableRows. Add, remove and apply write through that model and then rebuild the rows,
 * keeping the selection near its old position. Selecting a row refreshes AppCode, AppKey and the
 * cached AppKeys store opened with that row's login, and the key commands read and write that
 * store. An idle handler recomputes whether Apply is allowed, the dialog result and the command
 * states.
 */
using DatabaseInterface.UIControls;
using DatabaseInterface.SQLDatabase;
using NNViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DatabaseInterface.Default.UI
{
    public partial class DefaultDatabaseView : Window
    {
        public DefaultDatabaseView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so InitializeComponent runs before DataModel, which reads DataContext,
        /// is used.
        /// </summary>
        public DefaultDatabaseView(ILoginDetail login):this()
        {
            DataModel.UpdateView(login);
        }
        public DefaultDatabaseViewModel DataModel => DataContext as DefaultDatabaseViewModel;

        /// <summary>
        /// Scrolls the newly selected item into view; a cleared selection is ignored.
        /// </summary>
        private void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lv = sender as ListView;
            if (lv.SelectedItem != null)
                lv.ScrollIntoView(lv.SelectedItem);
        }
    }

    public class DefaultDatabaseViewModel:WindowViewModel
    {
        /// <summary>
        /// Key store for the selected row's login. It is reset when the selection moves to a row
        /// lacking an existing database, a data source or a password, and the key commands create
        /// it on demand.
        /// </summary>
        AppKeys _appKeys = null;
        public DefaultDatabaseViewModel()
        {
            AddCommand = new Command(AddCommandExecute);
            RemoveCommand = new Command(RemoveCommandExecute);
            CreateKeyCommand = new Command(CreateKeyCommandExecute, CreateKeyCommandCanExecute);
            GetKeyCommand = new Command(GetKeyCommandExecute, GetKeyCommandCanExecute);
            Name = "??";
        }

        /// <summary>
        /// Writes back only the rows flagged as changed, each through Apply, before the base apply
        /// runs.
        /// </summary>
        protected override void ApplyExecute(object parameter)
        {
            foreach(var item in TableRows.Where(x => x.IsChanged))
            {
                DefaultModel.SetItem(item.Apply());
            }
            base.ApplyExecute(parameter);
        }

        protected override bool ApplyCanExecute(object parameter)
        {
            return ApplyData;
        }

        public override void CloseExecute(object parameter)
        {
            SelectedRow?.SetTableModel();
            base.CloseExecute(parameter);
        }
        public Command CreateKeyCommand { get; set; }
        /// <summary>
        /// Enabled only when the create-key control is visible, the selected row's password test
        /// passes and its database exists.
        /// </summary>
        public bool CreateKeyCommandCanExecute(object parameter)
        {
            if (SelectedRow == null) return false;
            return IsCreateKeyVisible == Visibility.Visible && SelectedRow.TestPassword() && SelectedRow.IsExist;
        }

        /// <summary>
        /// CreateKey runs first; the AppKey read afterwards is stored under the row's trimmed data
        /// source, AppCode and AppName, reusing an existing entry or adding a new one. Any
        /// exception ends the attempt silently.
        /// </summary>
        public void CreateKeyCommandExecute(object parameter)
        {
            try
            {

                CreateKey();
                if (_appKeys == null)
                    _appKeys = new AppKeys(SelectedRow.NewDefaultLogin);

                var item = _appKeys.GetItem(SelectedRow.DataSource.Trim(), AppCode, AppName);
                if (item == null) item = new AppKeyItem()
                {
                    DataSource = SelectedRow.DataSource.Trim(),
                    AppCode = AppCode,
                    AppName = AppName,
                };
                item.AppKey = AppKey;
                _appKeys.SetItem(item);
            }
            catch (Exception)
            {

            }
        }

        public Command GetKeyCommand { get; set; }
        public bool GetKeyCommandCanExecute(object parameter)
        {
            if (SelectedRow == null) return false;
            return SelectedRow.TestPassword() && SelectedRow.IsExist;
        }
        /// <summary>
        /// Loads the stored code and key when an entry exists for the selected row; otherwise it
        /// falls through to creating one.
        /// </summary>
        public void GetKeyCommandExecute(object parameter)
        {
            if (_appKeys == null)
                _appKeys = new AppKeys(SelectedRow.NewDefaultLogin);
            var item = _appKeys.GetItem(SelectedRow.DataSource.Trim(), AppCode, AppName);
            if (item != null)
            {
                AppCode = item.AppCode;
                AppKey = item.AppKey;
                return;
            }

            CreateKeyCommandExecute(parameter);
        }

        public Command AddCommand { get; set; }

        /// <summary>
        /// The new row is flagged selected only when the list was empty. Update receives the old
        /// count, e.g. 2, so after the rebuild index 2, the third row, is selected.
        /// </summary>
        private void AddCommandExecute(object parameter)
        {
            DefaultModel.SetItem(new DefaultLogin
            {
                IsSelected = TableRows.Count == 0,
                Location = "Local",
                DatabaseType = DatabaseTypeEnum.SQLCompact,
                DataSource = DatabaseLinks.Content.SQLDatabase,
            });
            Update(TableRows.Count);
        }

        public Command RemoveCommand { get; set; }

        /// <summary>
        /// Keeps the position from before the delete so Update selects the row that moves into it.
        /// Removing index 1 of 3 selects the new index 1; removing index 2 of 3 falls back to index
        /// 1.
        /// </summary>
        private void RemoveCommandExecute(object parameter)
        {
           if (SelectedRow == null) return;
           var index = TableRows.IndexOf(SelectedRow);
           DefaultModel.DeleteItem(SelectedRow.ID);
            Update(index);
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
        }

        /// <summary>
        /// Runs repeatedly while idle. With no selection it only hides the login details. Otherwise
        /// Apply is allowed only when some row has changed and either IgnoreAppKey is set or
        /// AppKeyValid passes; in that case DialogResult follows the selected row's password test.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            if(SelectedRow == null)
            {
                ShowLoginDetails = Visibility.Hidden;
                return;
            }
            if (IgnoreAppKey || AppKeyValid())
            {
                ApplyData = TableRows?.FirstOrDefault(x => x.IsChanged) != null;
                DialogResult = SelectedRow?.TestPassword();
            }
            else
                ApplyData =  false;

            Name = SelectedRow?.TableName;
            ApplyCommand.RaiseCanExecute();
            CreateKeyCommand.RaiseCanExecute();
            GetKeyCommand.RaiseCanExecute();
            if (TableRows?.Count > 0)
                ShowLoginDetails = Visibility.Visible;
            else
                ShowLoginDetails = Visibility.Hidden;

            IsGetKeyVisible = Visibility.Visible;


        }

        /// <summary>
        /// On a SelectedRow change: a row without an existing database gets the machine name as
        /// AppCode and empty key and name. Otherwise the row's code (the machine name if blank),
        /// key and table name are shown, and the key store reopens only when the row has both a
        /// data source and a password.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (info == nameof(SelectedRow))
            {
                if (SelectedRow?.IsExist != true)
                {
                    AppCode = System.Environment.MachineName;
                    AppKey = Name = string.Empty;
                    _appKeys = null;
                    return;
                }
                AppCode = string.IsNullOrEmpty(SelectedRow.AppCode) ? System.Environment.MachineName : SelectedRow.AppCode;
                AppKey = SelectedRow.AppKey;
                Name = SelectedRow.TableName;
                if (string.IsNullOrEmpty(SelectedRow.DataSource) || string.IsNullOrEmpty(SelectedRow.NewDefaultLogin.Password))
                {
                    _appKeys = null;
                    return;
                }
                _appKeys = new AppKeys(SelectedRow.NewDefaultLogin);
            }
        }

        /// <summary>
        /// Opens the login table from the passed login (null when it is not a DefaultLogin), checks
        /// its columns, then selects the flagged row or the first row.
        /// </summary>
        public override void UpdateView<T>(T item)
        {
            var dfl = item as DefaultLogin;
            DefaultModel = new Default.DefaultLoginModel(dfl);
            DefaultModel.CheckColumns();
            Update(-1);
            ApplyData = false;
        }

        /// <summary>
        /// Rebuilds TableRows from the model on every call. A negative index picks the flagged row
        /// or else the first. Other indexes are clamped to the last row, e.g. index 5 with 3 rows
        /// selects index 2, and an empty list clears the selection.
        /// </summary>
        private void Update(int index)
        {
            TableRows = new System.Collections.ObjectModel.ObservableCollection<LoginCtrlModel>();
            foreach (var login in DefaultModel.GetItems())
            {
                TableRows.Add(new LoginCtrlModel(login));
            }

            if (index < 0)
            {
                var item = TableRows.FirstOrDefault(x => x.IsSelected) ?? TableRows.FirstOrDefault();
                SelectedRow = item;
                return;
            }

            if (TableRows.Count > index)
                SelectedRow = TableRows[index];
            else if (TableRows.Count > 0)
                SelectedRow = TableRows[TableRows.Count - 1];
            else
                SelectedRow = null;
        }

        /// <summary>
        /// Both read and write through the selected row; with no row selected, reads give null and
        /// writes are dropped.
        /// </summary>
        public override string AppKey { get => SelectedRow?.AppKey; set { if (SelectedRow != null) SetValue(SelectedRow.AppKey = value); } }
        public override string AppCode { get => SelectedRow?.AppCode; set { if (SelectedRow != null) SetValue(SelectedRow.AppCode = value); } }

        public bool IgnoreAppKey { get => GetValue<bool>(); set => SetValue(value); }
        public DefaultLoginModel DefaultModel { get; private set; }

        public string Name { get => GetValue<string>(); set => SetValue(value); }

        public new LoginCtrlModel SelectedRow { get => GetValue<LoginCtrlModel>(); set => SetValue(value); }
        /// <summary>
        /// Requires a selected row, since SelectedRow is dereferenced directly.
        /// </summary>
        public DataTableModel TableModel => SelectedRow.TableModel;
        public System.Collections.ObjectModel.ObservableCollection<LoginCtrlModel> TableRows { get => GetValue<System.Collections.ObjectModel.ObservableCollection<LoginCtrlModel>>(); set => SetValue(value); }
    
        public Visibility ShowLoginDetails { get => GetValue<Visibility>();
            set => SetValue(value); }
    }

}
