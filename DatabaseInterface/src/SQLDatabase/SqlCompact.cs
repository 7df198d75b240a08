/*
 * Implements the database context on SQL Server Compact and adds static helpers that open a
 * database and upgrade older files in place. SqlCompact builds its connection string once at login
 * and opens a fresh connection for every statement. Queries fill and return a DataTable. The
 * two-argument ExecuteSQL binds @-parameters by matching names against an object's properties or a
 * DataRow's columns. SqlCompactDatabase asks the user through message boxes before any upgrade. On
 * Yes it keeps an "Old"-prefixed copy, upgrades into a "New"-prefixed file and copies that file
 * back over the original.
 */
using DatabaseInterface.Default;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DatabaseInterface.SQLDatabase
{
  internal sealed class SqlCompact : DatabaseContext
  {
    private string _errorMessage = string.Empty;
    private string _file;

    public SqlCompact(string dataSource, string Password) : base(dataSource)
    {
      Login(dataSource, Password);
    }

    public SqlCompact(DefaultLogin location, string dataSource, string Password)
      : base(location, dataSource)
    {
      Login(dataSource, Password);
    }

    /// <summary>
    /// A path without an extension gets ".sdf". The connection string and the file checks see it;
    /// DataSource keeps the caller's value.
    /// </summary>
    private void Login(string dataSource, string Password)
    {
      if (string.IsNullOrEmpty(Path.GetExtension(dataSource)))
        dataSource += ".sdf";
      _file = dataSource;

      // For example, source "db\Main" with password "x" gives "DataSource = db\Main.sdf; Password
      // = x". With no password, the second part is left out.
      ConnectionString = string.Concat("DataSource = " + dataSource,
                                       string.IsNullOrEmpty(Password) ? "" : ("; Password = " + Password));
    }

    public override void CreateDatabase()
    {
      // An existing file is left as it is; otherwise the engine creates an empty database at the
      // path in the connection string.
      if (File.Exists(_file))
        return;
      SqlCeEngine engine = new SqlCeEngine(ConnectionString);
      engine.CreateDatabase();
    }

    public override DataTable ExecuteSQL(string SQL)
    {
      // A connection is opened, used and closed within each call, so no connection outlives one
      // statement.
      DataTable dt = new DataTable();
      using (var cn = new SqlCeConnection(ConnectionString))
      {
        this.Open(cn);
        using (SqlCeCommand cmd = new SqlCeCommand(SQL, cn))
        {
          using (SqlCeDataAdapter adapt = new SqlCeDataAdapter())
          {
            adapt.SelectCommand = cmd;
            // Statements that return no rows, such as ALTER or DROP, also run through here and
            // yield an empty table.
            adapt.Fill(dt);
          }
        }
        cn.Close();
      }

      return dt;
    }

    public override void ExecuteSQL(string SQL, object value)
    {
      try
      {
        // A DataRow supplies values by column; any other object supplies them by its public
        // properties.
        var sqlParameter = value is DataRow ?
          this.CreateSqlCeParameter(SQL, value as DataRow) :
          CreateSqlCeParameter(SQL, value);

        // When the SQL names none of the value's members, nothing is executed.
        if (sqlParameter.Length < 1)
          return;

        using (var cn = new SqlCeConnection(ConnectionString))
        {
          this.Open(cn);
          using (SqlCeCommand cmd = new SqlCeCommand(SQL, cn))
          {
            cmd.Parameters.AddRange(sqlParameter);
            cmd.ExecuteNonQuery();
          }
          cn.Close();
        }
      }
      catch (Exception e)
      {
        // The exception is wrapped again with the same message, and the original is kept as its
        // InnerException.
        throw new Exception(e.Message, e);
      }
    }

    public override IEnumerable<DataRow> GetColumnNames(string tableName)
    {
      // Single quotes in the name are doubled so the name stays inside the string literal.
      string sql =
        "SELECT * " +
        "FROM INFORMATION_SCHEMA.COLUMNS " +
        "WHERE TABLE_NAME = '" + tableName?.Replace("'", "''") + "'";

      var table = this.ExecuteSQL(sql);

      // Each row describes one column of the table, so a table name that is not found gives an
      // empty sequence.
      return table?.Rows.Cast<DataRow>();
    }

    public override bool TableExists(string TableName)
    {
      var SQL = "SELECT TABLE_NAME " +
         "\r\n FROM INFORMATION_SCHEMA.TABLES " +
         "\r\n WHERE TABLE_NAME = '" + TableName?.Replace("'", "''") + "'";

      var dt = this.ExecuteSQL(SQL);
      return dt.Rows.Count > 0;
    }

    /// <summary>
    /// Maps CLR types to column types; unlisted types fall back to ntext, and plain strings are
    /// capped at 1000 characters.
    /// </summary>
    protected override string GetSQLTypeAsString(Type dataType)
    {
      // Enums are stored as int columns. ConvertToList parses them back from the column's text.
      if (dataType.IsEnum) { return "[int]"; }
      switch (dataType.Name)
      {
        case "Boolean": return "[BIT]";
        case "Char": return "[char]";
        case "SByte": return "[tinyint]";
        case "Int16": return "[smallint]";
        case "Int32": return "[int]";
        case "Int64": return "[bigint]";
        case "Byte": return "[tinyint]";
        // UInt16 and UInt32 map to the next wider signed type, which holds their whole range.
        case "UInt16": return "[int]";
        case "UInt32": return "[bigint]";
        case "UInt64": return "[bigint]";
        case "Single": return "[float]";
        case "Double": return "[float]";
        case "Decimal": return "[decimal]";
        case "DateTime": return "[datetime]";
        case "Guid": return "[uniqueidentifier]";
        case "Object": return "[ntext]";
        case "String": return "[nvarchar](1000)";
        // The Type.Name of a byte array is "Byte[]", so this case catches binary properties.
        case "Byte[]": case "Image": return "[image]";
        default: return "[ntext]";
      }
    }

    private SqlCeParameter[] CreateSqlCeParameter(string SQL, object value)
    {
      List<SqlCeParameter> list = new List<SqlCeParameter>();
      foreach (PropertyInfo info in value.GetType().GetProperties())
      {
        // Names are compared in upper case, so "@name" in the SQL picks up a property called Name.
        // Each value found passes through ParameterValue.
        if (SQL.ToUpper().Contains("@" + info.Name.ToUpper()))
        {
          list.Add(new SqlCeParameter("@" + info.Name, ParameterValue(info.GetValue(value, null))));
        }
      }

      return list.ToArray();
    }

    private SqlCeParameter[] CreateSqlCeParameter(string SQL, DataRow row)
    {
      List<SqlCeParameter> list = new List<SqlCeParameter>();
      foreach (DataColumn column in row.Table.Columns)
      {
        if (SQL.ToUpper().Contains("@" + column.ColumnName.ToUpper()))
        {
          // Cell values are passed as they are, without the ParameterValue conversion used for
          // objects, so DBNull cells stay DBNull.
          list.Add(new SqlCeParameter("@" + column.ColumnName, row[column.ColumnName]));
        }
      }

      return list.ToArray();
    }

    private void Open(SqlCeConnection cn)
    {
      while (cn.State != ConnectionState.Closed) ;
      cn.Open();
    }

    public override string ErrorMessage => _errorMessage;

    public override bool Exist
    {
      get
      {
        // Asks the engine to verify the database at the connection string instead of only testing
        // whether the file exists.
        using (SqlCeEngine engine = new SqlCeEngine(ConnectionString))
        {
          return engine.Verify();
        }
      }
    }

    public override IEnumerable<string> TableList
    {
      get
      {
        string SQLstr = "SELECT TABLE_NAME " +
                    " FROM INFORMATION_SCHEMA.TABLES ORDER BY TABLE_NAME ASC";

        var data = new List<string>();
        // Names come back sorted, and the first field of each row is the table name.
        var dt = this.ExecuteSQL(SQLstr)?.Rows;
        foreach (DataRow dr in dt)
          data.Add(dr[0].ToString());

        return data;
      }
    }
    public override string ConnectionString { get; set; }
  }

  public class SqlCompactDatabase
  {
    /// <summary>
    /// A failed upgrade is shown to the user and returns false; the new file is then not used.
    /// </summary>
    public static bool Upgrade(string oldSource, string newSource)
    {
      try
      {
        // Both arguments are full connection strings. The engine writes the upgraded copy to the
        // file named in newSource, then opens that file once, so a failure there also makes the
        // method return false.
        using (var engine = new SqlCeEngine(oldSource))
        {
          engine.Upgrade(newSource);
          using (SqlCeConnection connection = new SqlCeConnection(newSource))
          {
            connection.Open();
            connection.Close();
          }
        }
        return true;
      }
      catch (Exception e)
      {
        System.Windows.MessageBox.Show(e.Message, "Upgrade",
             System.Windows.MessageBoxButton.OK,
             System.Windows.MessageBoxImage.Hand);
        return false;
      }
    }

    public static SQLContext UpgradeDatabase(SQLContext db, string error)
    {
      // error is shown to the user. Answering No returns db without touching any file.
      var result = System.Windows.MessageBox.Show(error + "\n\n Do yo want to update",
           "Login",
           System.Windows.MessageBoxButton.YesNo,
           System.Windows.MessageBoxImage.Hand);

      if (result == System.Windows.MessageBoxResult.Yes)
      {
        // For example, "db\Main.sdf" is first copied to "db\OldMain.sdf" and upgraded into
        // "db\NewMain.sdf". That file is then copied back over "db\Main.sdf" and deleted.
        var oldPath = Path.GetDirectoryName(db.DataSource);
        var oldFileName = Path.GetFileName(db.DataSource);
        var newFileName = "New" + oldFileName;
        const string oldFileToken = "Old";
        File.Copy(db.DataSource, Path.Combine(oldPath, oldFileToken + oldFileName), true);
        var newDataSource = Path.Combine(oldPath, newFileName);

        // A leftover file at the new path is removed, so the upgrade starts with no file there.
        if (File.Exists(newDataSource))
          File.Delete(newDataSource);

        var oldCon = db.ConnectionString;
        // Only the file name is swapped, so the rest of the connection string, including any
        // password part, carries over. This depends on the file name appearing in the string.
        var newCon = oldCon.Replace(oldFileName, newFileName);
        // The same db object is returned in every case; only the file on disk changes. On failure
        // the original file is left as it was.
        if (!SqlCompactDatabase.Upgrade(oldCon, newCon))
          return db;
        File.Copy(newDataSource, db.DataSource, true);
        if (File.Exists(newDataSource))
          File.Delete(newDataSource);
      }

      return db;
    }

    /// <summary>
    /// Returns a ready DataTableModel or null. It returns null when verification fails or the table
    /// list is null, when an upgrade fails, and after any exception other than the format one.
    /// </summary>
    public static DataTableModel GetDataTable(ILoginDetail loginDetail)
    {
      DataTableModel dt = null;
      try
      {
        dt = new DataTableModel(loginDetail);
        // Both failures are reported to the user as an invalid password.
        if (!dt.DB.Exist || dt.TableList == null)
        {
          System.Windows.MessageBox.Show("Invalid Password",
           "Login",
           System.Windows.MessageBoxButton.OK,
           System.Windows.MessageBoxImage.Hand);

          dt = null;
        }
      }
      catch (System.Data.SqlServerCe.SqlCeInvalidDatabaseFormatException e)
      {
        // An older file format ends up here. On Yes, the file is upgraded the same way as in
        // UpgradeDatabase.
        var result = System.Windows.MessageBox.Show(e.Message + "\n\n Do yo want to update", "Login",
            System.Windows.MessageBoxButton.YesNo,
            System.Windows.MessageBoxImage.Hand);

        if (result == System.Windows.MessageBoxResult.Yes)
        {
          var oldPath = Path.GetDirectoryName(loginDetail.DataSource);
          var oldFileName = Path.GetFileName(loginDetail.DataSource);
          var newFileName = "New" + oldFileName;
          const string oldFileToken = "Old";
          File.Copy(loginDetail.DataSource, Path.Combine(oldPath, oldFileToken + oldFileName), true);
          var newDataSource = Path.Combine(oldPath, newFileName);

          if (File.Exists(newDataSource))
            File.Delete(newDataSource);

          // A temporary SQLContext supplies the login's connection string, which Replace then
          // points at the New file.
          var oldCon = new SQLContext(loginDetail).ConnectionString;
          var newCon = oldCon.Replace(oldFileName, newFileName);
          if (!Upgrade(oldCon, newCon))
            return null;
          File.Copy(newDataSource, loginDetail.DataSource, true);
          if (File.Exists(newDataSource))
            File.Delete(newDataSource);
          // The model is rebuilt without checking Exist or TableList again.
          dt = new DataTableModel(loginDetail);
        }
      }
      catch (Exception)
      {
        dt = null;
      }

      return dt;
    }

  }
}
