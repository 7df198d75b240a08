/*
 * A window and its view model for copying tables between two editor tabs. Tables always reflects
 * FromItem's table list, and a change of FromItem raises a change for Tables. CopyCommand is
 * checked again on every idle tick. Each copy reads through the source tab's DB, writes through
 * the target's, and then refreshes the target tab.
 */
using NNViewModel;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace DatabaseInterface.Views
{
    /// <summary>
    /// Copies the checked tables of one editor tab into the database of another.
    /// </summary>
    public partial class CopyDataTableView : Window
    {
        public CopyDataTableView()
        {
            InitializeComponent();
        }

        public CopyDataTableViewModel DataModel => DataContext as CopyDataTableViewModel;
    }

    public class CopyDataTableViewModel : WindowViewModel
    {
        public CopyDataTableViewModel()
        {
            // Copy is enabled only when both tabs are chosen and at least one table is checked.
            CopyCommand = new Command(CopyExecute, x => FromItem != null && ToItem != null && Tables.Any(t => t.IsChecked));
        }

        public TabViewModel FromItem
        {
            get => GetValue<TabViewModel>();
            set => SetValue(value);
        }

        public TabViewModel ToItem
        {
            get => GetValue<TabViewModel>();
            set => SetValue(value);
        }

        /// <summary>
        /// Tables has no stored value; without a source tab it returns a new empty collection on
        /// each read.
        /// </summary>
        public ObservableCollection<DataTableName> Tables =>
            FromItem?.DatabaseContext?.TableList ?? new ObservableCollection<DataTableName>();

        public string Message
        {
            get => Getstring();
            set => SetValue(value);
        }

        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);
            // Checking a table raises no command event, so the command is checked again on idle.
            CopyCommand.RaiseCanExecute();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (info == nameof(FromItem))
                base.NotifyPropertyChanged(nameof(Tables));
        }

        public Command CopyCommand { get; }

        /// <summary>
        /// Each checked table is made in the target when missing, and its rows are added there;
        /// the target gives them new IDs.
        /// </summary>
        public void CopyExecute(object parameter)
        {
            var from = FromItem.DatabaseContext.TableModel.DB;
            var to = ToItem.DatabaseContext.TableModel.DB;
            int rows = 0;
            foreach (var table in Tables.Where(x => x.IsChecked))
            {
                // The table name goes into the SQL as it is. Every copy uses "ID" as the key for
                // both the create script and the inserts.
                using (var data = from.ExecuteSQL("SELECT * FROM " + table.TableName))
                {
                    data.TableName = table.TableName;
                    if (!to.TableExists(table.TableName))
                        to.ExecuteSQL(to.CreateTableScript(data, "ID"));
                    foreach (DataRow row in data.Rows)
                    {
                        // Rows are inserted one at a time, and the row itself supplies the
                        // parameter values.
                        to.ExecuteSQL(to.InsertSql(row, "ID"), row);
                        rows++;
                    }
                }
            }
            Message = rows + " rows copied";
            // The target tab is refreshed so it shows any new tables and rows.
            ToItem.DatabaseContext.Refresh();
        }
    }
}
