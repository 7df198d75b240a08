/*
 * Runs the shared DatabaseContext operations against a MySQL server through MySqlConnector. The
 * connection string is built from the login, with DataSource as the schema. Pooling is off, and
 * each call opens and disposes its own connection. SQL passed to ExecuteSQL is rewritten by
 * Dialect before it runs. Schema lookups go through Query, which binds the table name as a
 * parameter. Exist records the last connection error, and ErrorMessage returns it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MySqlConnector;

using DatabaseInterface.SQLDatabase;

namespace DatabaseInterface.Database.Mysql
{
  /// <summary>
  /// MySQL (and MariaDB) back end. DataSource is the schema; the server, port and user come from
  /// the login. The SQL the base writes in SQL CE's dialect is rewritten before it runs.
  /// </summary>
  internal sealed class MySqlContext : DatabaseContext
  {
    private string _errorMessage = string.Empty;
    private readonly ILoginDetail _login;

    /// <summary>
    /// The base gets the login cast with "as", so it receives null for any ILoginDetail that is not
    /// a DefaultLogin.
    /// </summary>
    public MySqlContext(ILoginDetail login) : base(login as Default.DefaultLogin, login.DataSource)
    {
      _login = login;
      ConnectionString = Builder(login.DataSource).ConnectionString;
    }

    private MySqlConnectionStringBuilder Builder(string database)
    {
      // With Pooling off, every using block below opens a new server connection. A null database
      // leaves the schema empty, which lets CreateDatabase connect before the schema exists.
      var builder = new MySqlConnectionStringBuilder
      {
        Server = _login.IP,
        UserID = _login.UserName,
        Password = _login.Password,
        Database = database ?? string.Empty,
        Pooling = false,
      };
      // When Port is not an unsigned number, for example "" or "abc", the builder keeps its
      // default port.
      if (uint.TryParse(_login.Port, out uint port))
        builder.Port = port;
      return builder;
    }

    /// <summary>[name] becomes `name` and the SQL CE identity column an AUTO_INCREMENT one.</summary>
    private static string Dialect(string sql)
    {
      // "[ID] int IDENTITY(1,1)" becomes "`ID` INT AUTO_INCREMENT". Only names made of word
      // characters are re-quoted, so "[First Name]" stays bracketed.
      sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INT AUTO_INCREMENT", RegexOptions.IgnoreCase);
      return Regex.Replace(sql, @"\[(\w+)\]", "`$1`");
    }

    public override void CreateDatabase()
    {
      // This connects without a schema and quotes the name in backticks; a backtick inside the
      // name is doubled, so "a`b" becomes `a``b`.
      using (var cn = new MySqlConnection(Builder(null).ConnectionString))
      using (var cmd = new MySqlCommand("CREATE DATABASE IF NOT EXISTS `" + DataSource.Replace("`", "``") + "`", cn))
      {
        cn.Open();
        cmd.ExecuteNonQuery();
      }
    }

    public override DataTable ExecuteSQL(string sql)
    {
      return Query(Dialect(sql));
    }

    /// <summary>
    /// Values come from a DataRow's columns or an object's properties, one parameter for each
    /// @Name the SQL holds; null becomes DBNull.
    /// </summary>
    public override void ExecuteSQL(string sql, object value)
    {
      // Parameter names are collected in upper case so matching is case-insensitive; "@id" in the
      // SQL matches a column or property named "ID".
      var names = Regex.Matches(sql, @"@(\w+)").Cast<Match>().Select(x => x.Groups[1].Value.ToUpper()).ToList();
      var parameters = new List<MySqlParameter>();
      if (value is DataRow row)
      {
        foreach (DataColumn column in row.Table.Columns)
          if (names.Contains(column.ColumnName.ToUpper()))
            parameters.Add(new MySqlParameter("@" + column.ColumnName, row[column] ?? DBNull.Value));
      }
      else
      {
        foreach (PropertyInfo info in value.GetType().GetProperties())
          if (names.Contains(info.Name.ToUpper()))
            parameters.Add(new MySqlParameter("@" + info.Name, ParameterValue(info.GetValue(value, null))));
      }
      // When no column or property matches an @name, the statement is not run at all.
      if (parameters.Count < 1)
        return;

      using (var cn = new MySqlConnection(ConnectionString))
      using (var cmd = new MySqlCommand(Dialect(sql), cn))
      {
        cmd.Parameters.AddRange(parameters.ToArray());
        cn.Open();
        cmd.ExecuteNonQuery();
      }
    }

    public override IEnumerable<DataRow> GetColumnNames(string tableName)
    {
      // DATABASE() limits the lookup to the schema of this connection, and the table name is bound
      // as @t.
      using (var dt = Query("SELECT COLUMN_NAME, TABLE_NAME, DATA_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @t ORDER BY ORDINAL_POSITION", tableName))
        return dt.Rows.Cast<DataRow>().ToList();
    }

    public override bool TableExists(string TableName)
    {
      using (var dt = Query("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @t", TableName))
        return dt.Rows.Count > 0;
    }

    /// <summary>Runs a query; a table name given is the value of @t.</summary>
    private DataTable Query(string sql, string table = null)
    {
      var dt = new DataTable();
      using (var cn = new MySqlConnection(ConnectionString))
      using (var cmd = new MySqlCommand(sql, cn))
      using (var adapter = new MySqlDataAdapter(cmd))
      {
        if (table != null)
          cmd.Parameters.AddWithValue("@t", table);
        cn.Open();
        adapter.Fill(dt);
      }
      return dt;
    }

    protected override string GetSQLTypeAsString(Type dataType)
    {
      // Enums are stored as INT. Single is widened to DOUBLE, and any type not listed, including
      // String, maps to LONGTEXT.
      if (dataType.IsEnum) { return "INT"; }
      switch (dataType.Name)
      {
        case "Boolean": return "TINYINT(1)";
        case "Char": return "CHAR(1)";
        case "SByte": return "TINYINT";
        case "Byte": return "TINYINT UNSIGNED";
        case "Int16": return "SMALLINT";
        case "UInt16": return "SMALLINT UNSIGNED";
        case "Int32": return "INT";
        case "UInt32": return "INT UNSIGNED";
        case "Int64": return "BIGINT";
        case "UInt64": return "BIGINT UNSIGNED";
        case "Single": case "Double": return "DOUBLE";
        case "Decimal": return "DECIMAL(18,4)";
        case "DateTime": return "DATETIME";
        case "Guid": return "CHAR(36)";
        case "Byte[]": return "LONGBLOB";
        default: return "LONGTEXT";
      }
    }

    public override string ErrorMessage => _errorMessage;

    /// <summary>True when the server answers, the user logs in and the schema exists.</summary>
    public override bool Exist
    {
      get
      {
        // Only MySqlException is caught; its message is kept for ErrorMessage, and a successful
        // open clears it.
        try
        {
          using (var cn = new MySqlConnection(ConnectionString))
            cn.Open();
          _errorMessage = string.Empty;
          return true;
        }
        catch (MySqlException e)
        {
          _errorMessage = e.Message;
          return false;
        }
      }
    }

    public override IEnumerable<string> TableList
    {
      get
      {
        // This goes through ExecuteSQL, so Dialect runs; the query has no brackets or IDENTITY and
        // passes through unchanged.
        using (var dt = ExecuteSQL("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() ORDER BY TABLE_NAME"))
          return dt.Rows.Cast<DataRow>().Select(x => x[0].ToString()).ToList();
      }
    }
  }
}
