using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;

namespace DatabaseInterface
{
  /// <summary>
  /// A typed table: the table is created on first use, its rows are cached in Data, and SetItem
  /// inserts (ID below 0) or updates a row and returns its ID.
  /// </summary>
  public class DatabaseModel<T> : IDatabaseModel<T> where T : IDataRow, new()
  {
    protected List<T> _data = new List<T>();

    public DatabaseModel(string tableName, IDatabaseContext db)
    {
      TableName = tableName;
      DB = db;
      CreateTable();
      GetItems();
    }

    protected IDatabaseContext DB { get; }

    public string TableName { get; }

    /// <summary>The property whose Description is "PRIMARY KEY".</summary>
    protected static string Key { get; } = typeof(T).GetProperties()
      .FirstOrDefault(x => x.GetCustomAttribute<DescriptionAttribute>()?.Description == "PRIMARY KEY")?.Name ?? "ID";

    protected virtual bool CreateTable()
    {
      if (!DB.TableExists(TableName))
        DB.ExecuteSQL(DB.CreateTableScript<T>(TableName, Key));
      return true;
    }

    public bool IsReadingData { get; private set; }

    public IEnumerable<T> Data
    {
      get { lock (this) return _data.ToList(); }
    }

    public IEnumerable<object> DataObjects => Data.Cast<object>();

    /// <summary>Reads the table again, so rows stored by another instance are seen.</summary>
    public IEnumerable<T> GetItems()
    {
      IsReadingData = true;
      var items = DB.ExecuteSQL<T>("SELECT * FROM " + TableName).ToList();
      lock (this) _data = items;
      IsReadingData = false;
      return items.ToList();
    }

    public void GetItemAsync()
    {
      GetItems();
    }

    public T GetItem(int id)
    {
      return Data.FirstOrDefault(x => x.ID == id);
    }

    public virtual int SetItem(T value)
    {
      if (value.ID < 0)
      {
        DB.ExecuteSQL(DB.InsertSql<T>(TableName, Key), value);
        using (var dt = DB.ExecuteSQL("SELECT MAX(" + Key + ") as ID FROM " + TableName))
          value.ID = Convert.ToInt32(dt.Rows[0]["ID"]);
      }
      else
      {
        DB.ExecuteSQL(DB.UPDATESql<T>(TableName, new[] { Key }), value);
      }

      lock (this)
      {
        _data.RemoveAll(x => x.ID == value.ID);
        _data.Add(value);
      }
      return value.ID;
    }

    public void DeleteItem(int id)
    {
      DB.DeleteRow(TableName, id);
      lock (this) _data.RemoveAll(x => x.ID == id);
    }

    public void DeleteTable()
    {
      DB.DeleteTable(TableName);
      lock (this) _data.Clear();
    }

    public DataTable GetTable()
    {
      return DB.ExecuteSQL("SELECT * FROM " + TableName);
    }

    public int SetObject(object value)
    {
      return SetItem((T)value);
    }

    public void DeleteObject(object value)
    {
      DeleteItem(((T)value).ID);
    }

    /// <summary>Empties the cache; the table keeps its rows.</summary>
    protected virtual void Clear()
    {
      lock (this) _data.Clear();
    }

    /// <summary>Adds the columns of T that the table lacks.</summary>
    public void CheckColumns()
    {
      DB.CheckIfColumnExists<T>(TableName);
    }
  }
}
