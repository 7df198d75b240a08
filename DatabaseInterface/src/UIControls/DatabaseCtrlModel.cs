/*
 * Presents the tables of one database: it lists them, tracks which one is selected, and exposes
 * that table's rows, title and SQL text for display. Refresh rebuilds the table list from the
 * DataTableModel passed in. A change to SelectedTable, or running ExecuteCommand, goes through
 * UpdateView, which copies the selected table's current view into DataTableRows, SelectedTableName
 * and SQLMessage. Changing IsAllSelected pushes the same checked state onto every listed table.
 */
using System.Collections.ObjectModel;
using NNViewModel;
using System.Data;
using System.IO;
using System.Windows;


namespace DatabaseInterface.UIControls
{
    public class DatabaseCtrlModel : ViewModel
    {
        public DatabaseCtrlModel()
            : base()
        {
            ExecuteCommand = new Command(ExecuteCommandExecute);
            this.Refresh();
        }

        /// <summary>
        /// The chained default constructor has already run Refresh with no TableModel, so Refresh
        /// runs again here once TableModel is assigned.
        /// </summary>
        public DatabaseCtrlModel(DataTableModel tableModel)
            : this()
        {
            // Only the file-name part is kept, so the title reads like "app.sdf - Orders" and not
            // the full path.
            this.Datasource = Path.GetFileName(tableModel.DB.DataSource);
            this.TableModel = tableModel;

            this.Refresh();
          
        }


        /// <summary>
        /// Reacts to property notifications after the base has handled them.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch (info)
            {
                case "SelectedTable":
                    UpdateView();
                    break;
                case "IsAllSelected":
                    foreach (var table in this.TableList)
                        table.IsChecked = IsAllSelected;
                    break;
            }
        }


        public Command ExecuteCommand { get; set; }
        public void ExecuteCommandExecute(object parameter)
        {
            if (SelectedTable == null)
                return;
            // Hands the typed SQL to the selected table, then UpdateView reads the table's
            // refreshed view and message back; with no selection the text is simply ignored.
            SelectedTable.SQLMessage = this.SQLMessage;
            UpdateView();
          }

        /// <summary>
        /// Does nothing until a table is selected, so the previous rows and title stay on screen.
        /// </summary>
        public override void UpdateView()
        {
            if (SelectedTable == null)
                return;
           
           
            DataTableRows = SelectedTable.TableView;
            SelectedTableName = Datasource + " - " + SelectedTable.TableName;
            SQLMessage = SelectedTable.SQLMessage;
        }

        /// <summary>
        /// With no TableModel the list is empty and the name blank; otherwise a fresh collection is
        /// built, which drops any checked state set before.
        /// </summary>
        public void Refresh()
        {
            if (TableModel == null)
            {
                DatabaseName = string.Empty;
                TableList = new ObservableCollection<DataTableName>();
            }
            else
            {
                DatabaseName = TableModel.Login.DataSource;
                TableList = new ObservableCollection<DataTableName>( new DataTableCollection(TableModel) );
                if (TableList.Count > 0)
                {
                    // Only the index is set here; SelectedTable itself is not assigned in this
                    // class.
                    SelectedTableIndex = 0;
                }
            }
        }

        public string Datasource { get; private set; }
        public DataTableModel TableModel { get; }
        public ObservableCollection<DataTableName> TableList { get { return GetValue<ObservableCollection<DataTableName>>("TableList"); } set { SetValue("TableList", value); } }
        public DataTableName SelectedTable { get { return GetValue<DataTableName>("SelectedTable"); } set { SetValue("SelectedTable", value); } }
        public int SelectedTableIndex { get { return GetValue<int>("SelectedTableIndex"); } set { SetValue("SelectedTableIndex", value); } }
        public string DatabaseName { get { return GetValue<string>("DatabaseName"); } set { SetValue("DatabaseName", value); } }
        public object DataTableRows { get { return GetValue<object>("DataTableRows"); } set { SetValue("DataTableRows", value); } }

        public bool IsAllSelected { get { return GetValue<bool>("IsAllSelected"); } set { SetValue("IsAllSelected", value); } }
        public string SelectionText { get { return Getstring("SelectionText"); } set { SetValue("SelectionText", value); } }
        public string SelectedTableName { get { return Getstring("SelectedTableName"); } set { SetValue("SelectedTableName", value); } }
        public string SQLMessage { get { return Getstring("SQLMessage"); } set { SetValue("SQLMessage", value); } }
    }
}
