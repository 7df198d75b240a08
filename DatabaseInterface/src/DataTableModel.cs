using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DatabaseInterface.SQLDatabase;
using NNViewModel;

namespace DatabaseInterface
{
  /// <summary>
  /// A whole database seen without types: its tables, for the database editor, and for the
  /// machines on the network that ask for them.
  /// </summary>
  public class DataTableModel : NNTCPInterface.IDatabaseSerializer
  {
    public DataTableModel(ILoginDetail login)
    {
      Login = login;
      DB = new SQLContext(login);
    }

    public ILoginDetail Login { get; }

    public IDatabaseContext DB { get; }

    /// <summary>The table names, or null when the database cannot be read.</summary>
    public IEnumerable<string> TableList
    {
      get
      {
        try { return DB.TableList; }
        catch (Exception) { return null; }
      }
    }

    public DataTable Table(string tableName)
    {
      return TableList?.Contains(tableName) == true ? DB.ExecuteSQL("SELECT * FROM " + tableName) : null;
    }

    /// <summary>The table names as a table; throws when the database cannot be read.</summary>
    public DataTable GetTable()
    {
      var dt = new DataTable("Tables");
      dt.Columns.Add("TABLE_NAME");
      foreach (var name in DB.TableList)
        dt.Rows.Add(name);
      return dt;
    }
  }

  /// <summary>
  /// One table of the editor. Setting SQLMessage runs that SQL: its rows become TableView, and
  /// SQLMessage then reads the SQL, or the SQL and the error it gave.
  /// </summary>
  public class DataTableName : ViewModel
  {
    readonly DataTableModel _model;

    public DataTableName(DataTableModel model, string tableName)
    {
      _model = model;
      TableName = tableName;
    }

    public string TableName { get; }

    public bool IsChecked { get { return GetValue<bool>(); } set { SetValue(value); } }

    public string SQLMessage
    {
      get { return Getstring() ?? "SELECT * FROM " + TableName; }
      set
      {
        try
        {
          TableView = _model.DB.ExecuteSQL(value).DefaultView;
          SetValue(value);
        }
        catch (Exception e)
        {
          SetValue(value + Environment.NewLine + e.Message);
        }
      }
    }

    public object TableView
    {
      get
      {
        if (GetValue<object>() == null)
          SQLMessage = SQLMessage;
        return GetValue<object>();
      }
      private set { SetValue(value); }
    }
  }

  public class DataTableCollection : List<DataTableName>
  {
    public DataTableCollection(DataTableModel model)
      : base((model.TableList ?? Enumerable.Empty<string>()).Select(x => new DataTableName(model, x)))
    {
    }
  }
}
