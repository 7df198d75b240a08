/*
 * Shows one tab per database found in a login model and lets the user pick a source and a target
 * database for a table copy. UpdateView clears the tabs and starts loading. AsyncUpdateView then
 * adds a tab for each login that has a data source, selects the first tab and copies the tabs into
 * the From and To lists. The Select command reloads everything from the logins chosen in a file
 * list dialog, and the Transfer command opens the copy window with the chosen pair.
 */
using DatabaseInterface.Default;
using DatabaseInterface.Default.UI;
using DatabaseInterface.SQLDatabase;
using DatabaseInterface.UIControls;
using NNViewModel;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace DatabaseInterface.Views
{
    public class SelectDatabaseViewModel : WindowViewModel
    {
        public SelectDatabaseViewModel()
        {
            SelectDatabaseCommand = new Command(SelectDatabaseCommandExecute);
            TransferDatabaseCommand = new Command(TransferDatabaseCommandExecute, TransferDatabaseCommandCanExecute);
            Tabs = new ObservableCollection<TabViewModel>();
        }
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
        }

        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);
            // Refreshes the Transfer button on each idle pass, since its state depends on the From
            // and To choices.
            TransferDatabaseCommand.RaiseCanExecute();
        }

        public Command SelectDatabaseCommand { get; set; }
        private void SelectDatabaseCommandExecute(object obj)
        {
            var view = new DefaultFileListView();
            view.Owner = Win;
            // Reloads only when the dialog returns true.
            if (view.ShowDialog() == true)
                UpdateView(view.DataModel.LoginDetails);
        }

        public Command TransferDatabaseCommand { get; set; }
        private bool TransferDatabaseCommandCanExecute(object obj)
        {
            // A copy needs two distinct databases: both must be picked and they must not be the
            // same tab.
            return FromItem != null && ToItem != null && FromItem != ToItem;
        }
        private void TransferDatabaseCommandExecute(object obj)
        {

            var view = new CopyDataTableView();
            view.Owner = Win;
            view.DataModel.FromItem = FromItem;
            view.DataModel.ToItem = ToItem;
            view.ShowDialog();
        }
        public override void UpdateView<T>(T item)
        {
            Tabs.Clear();

            var value = item as ILoginDetail;
            // A DefaultLoginModel is used as given. Any other item is wrapped in a new model built
            // from it as an ILoginDetail, which is null when the item is neither.
            var model = item as DefaultLoginModel;
            if (model == null)
                model = new DefaultLoginModel(value);
            else
                if (item == null && model == null)
                return;

            // Lets the cleared tab list render before loading starts.
            DispatchService.DoEvents();
            AsyncUpdateView(model);
        }

        public async void AsyncUpdateView(DefaultLoginModel model)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                // Tab building is marshalled back to the dispatcher, since Tabs is bound to the
                // view.
                DispatchService.Invoke(() =>
                {
                    // Logins with an empty data source are skipped.
                    foreach (var item in model.GetItems().Where(x => !string.IsNullOrEmpty(x.DataSource)))
                        AddTab(new DataTableModel(item));
                });
            });

            if (Tabs.Count > 0)
                Tabs.First().IsSelected = true;

            // Both lists are new collections copied from Tabs at this point, so tabs added later
            // do not appear in them.
            FromList = new ObservableCollection<TabViewModel>(Tabs);
            ToList = new ObservableCollection<TabViewModel>(Tabs);
        }

        public void AddTab(DataTableModel tableModel)
        {
            var datasource = Path.GetFileName(tableModel.DB.DataSource);
            // Tabs are matched by file name alone: "a\main.sdf" and "b\main.sdf" share the name
            // "main.sdf", so only the first becomes a tab.
            var oldModel = Tabs.FirstOrDefault(x => x.Name == datasource);
            if (oldModel == null)
                Tabs.Add(new TabViewModel()
                {
                    Name = datasource,
                    DatabaseContext = new DatabaseCtrlModel(tableModel)
                });
        }

        #region Databases

        public ObservableCollection<TabViewModel> Tabs
        {
            get { return GetValue<ObservableCollection<TabViewModel>>("Tabs"); }
            set { SetValue<ObservableCollection<TabViewModel>>("Tabs", value); }
        }

        public ObservableCollection<TabViewModel> FromList
        {
            get { return GetValue<ObservableCollection<TabViewModel>>("FromList"); }
            set { SetValue<ObservableCollection<TabViewModel>>("FromList", value); }
        }
        public TabViewModel FromItem
        {
            get { return GetValue<TabViewModel>("FromItem"); }
            set { SetValue<TabViewModel>("FromItem", value); }
        }

        public ObservableCollection<TabViewModel> ToList
        {
            get { return GetValue<ObservableCollection<TabViewModel>>("ToList"); }
            set { SetValue<ObservableCollection<TabViewModel>>("ToList", value); }
        }
        public TabViewModel ToItem
        {
            get { return GetValue<TabViewModel>("ToItem"); }
            set { SetValue<TabViewModel>("ToItem", value); }
        }
        #endregion

    }
}
