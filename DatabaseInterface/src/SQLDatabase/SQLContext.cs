/*
 * Chooses a back end once, in the constructor, and forwards every IDatabaseContext member to it
 * unchanged. Callers keep one type whether the data lives in MySQL or SQL Server Compact. All
 * state is in the chosen back end; this class holds no state of its own.
 */
using System.Collections.Generic;
using System.Data;
using DatabaseInterface.Database.Mysql;

namespace DatabaseInterface.SQLDatabase
{
  /// <summary>
  /// The public face of the back ends: MySQL for a MySQL login, SQL Server Compact otherwise.
  /// </summary>
  public class SQLContext : IDatabaseContext
  {
    readonly DatabaseContext _db;

    public SQLContext(ILoginDetail login)
    {
      // Any DatabaseType other than MySQL, including an unset value, gets the SQL Compact back
      // end, which also receives the login's password.
      if (login.DatabaseType == DatabaseTypeEnum.MySQL)
        _db = new MySqlContext(login);
      else
        _db = new SqlCompact(login as Default.DefaultLogin, login.DataSource, login.Password);
    }

    public bool CheckIfColumnExists<T>(string TableName) => _db.CheckIfColumnExists<T>(TableName);
    public void CreateDatabase() => _db.CreateDatabase();
    public string CreateTableScript(DataTable Table, string primaryKey) => _db.CreateTableScript(Table, primaryKey);
    public string CreateTableScript<T>(string table, string primaryKey) => _db.CreateTableScript<T>(table, primaryKey);
    public void DeleteRow(string tableName, int id) => _db.DeleteRow(tableName, id);
    public void DeleteTable(string tableName) => _db.DeleteTable(tableName);
    public IEnumerable<DataRow> GetColumnNames(string tableName) => _db.GetColumnNames(tableName);
    public string InsertSql<T>(string table, string primaryKey) => _db.InsertSql<T>(table, primaryKey);
    public string InsertSql(DataRow row, string primaryKey) => _db.InsertSql(row, primaryKey);
    public bool TableExists(string TableName) => _db.TableExists(TableName);
    public string UPDATESql<T>(string table, string[] primaryKey) => _db.UPDATESql<T>(table, primaryKey);
    public string UPDATESql(DataRow row, string primaryKey) => _db.UPDATESql(row, primaryKey);
    public string DataSource => _db.DataSource;
    /// <summary>
    /// Location is read through the IDatabaseContext cast, so the interface's member is used rather
    /// than a class member with the same name.
    /// </summary>
    public Default.DefaultLogin Location => ((IDatabaseContext)_db).Location;
    public string ErrorMessage => _db.ErrorMessage;
    public DataTable ExecuteSQL(string sql) => _db.ExecuteSQL(sql);
    public IEnumerable<T> ExecuteSQL<T>(string sql) => _db.ExecuteSQL<T>(sql);
    public void ExecuteSQL(string sql, object value) => _db.ExecuteSQL(sql, value);
    public string ConnectionString => _db.ConnectionString;
    public bool Exist => _db.Exist;
    public IEnumerable<string> TableList => _db.TableList;
  }
}
