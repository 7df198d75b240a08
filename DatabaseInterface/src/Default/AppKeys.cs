/*
 * Stores application keys in the "AppKeys" table and finds one by data source, application code
 * and application name. AppKeys binds the AppKeyItem row type to that table through DatabaseModel.
 * It works either on a given context or on a new SQLContext built from login details.
 */
using DatabaseInterface.SQLDatabase;
using System.ComponentModel;
using System.Linq;

namespace DatabaseInterface.Default
{
  public class AppKeys : DatabaseModel<AppKeyItem>
  {
    public AppKeys(IDatabaseContext db) : base("AppKeys", db)
    {
    }

    public AppKeys(ILoginDetail login) : this(new SQLContext(login))
    {
    }

    public AppKeyItem GetItem(string datasource, string appCode, string appName)
    {
      // The rows from GetItems are filtered in memory. All three fields must match exactly, with
      // case-sensitive string equality. No match returns null, and among duplicates the first row
      // returned wins.
      var item = this.GetItems().FirstOrDefault(x =>
         x.DataSource == datasource &&
         x.AppCode == appCode &&
         x.AppName == appName);

      return item;
    }
  }

  public class AppKeyItem : IDataRow
  {
    /// <summary>
    /// The script builders in DatabaseContext treat a property as a column only if it has at least
    /// one custom attribute, which every property here has.
    /// </summary>
    [Description("PRIMARY KEY")]
    [DisplayName("ID")]
    public int ID { get; set; } = -1;

    [DisplayName("Data Source")]
    public string DataSource { get; set; } = string.Empty;

    [DisplayName("Application Name")]
    public string AppName { get; set; } = string.Empty;

    [DisplayName("App Code")]
    public string AppCode { get; set; } = string.Empty;

    [DisplayName("App Key")]
    public string AppKey { get; set; } = string.Empty;
  }
}
