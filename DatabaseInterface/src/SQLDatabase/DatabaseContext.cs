/*
 * Base class for a database backend. Subclasses supply SQL execution, schema queries and type
 * mapping. The shared code builds CREATE, INSERT and UPDATE scripts from a model type's properties
 * or from a DataTable's columns, and maps query results back onto objects by reflection. In the
 * property-based scripts, a property takes part only if it has at least one custom attribute.
 * Values appear in the scripts as @Name parameters, which SqlCompact's two-argument ExecuteSQL
 * fills by matching names. ParameterValue and ConvertToList form a pair: a string list is stored
 * joined by '|' and split again when read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DatabaseInterface.SQLDatabase
{
  internal abstract class DatabaseContext : IDatabaseContext
  {
    public DatabaseContext(string dataSource)
    {
      DataSource = dataSource;
    }

    public DatabaseContext(Default.DefaultLogin location, string dataSource)
      : this(dataSource)
    {
      // Both constructors set DataSource; this one also records the login the context came from.
      this.Location = location;
      DataSource = dataSource;
    }

    public abstract void CreateDatabase();

    public abstract DataTable ExecuteSQL(string sql);

    public abstract void ExecuteSQL(string sql, object value);

    public abstract IEnumerable<DataRow> GetColumnNames(string columnName);

    public virtual void DeleteRow(string tableName, int id)
    {
      // The id is formatted straight into the SQL text. The table name is wrapped in brackets, so
      // names containing spaces still parse.
      ExecuteSQL(string.Format("DELETE FROM [{0}] WHERE ID = {1} ", tableName, id));
    }

    public void DeleteTable(string tableName)
    {
      ExecuteSQL("DROP TABLE [" + tableName + "] ");
    }

    public IEnumerable<T> ExecuteSQL<T>(string sql)
    {
      // The table is disposed only after ConvertToList has built the complete list, so no row is
      // read after disposal.
      using (var dt = ExecuteSQL( sql))
      {
        return ConvertToList<T>(dt);
      }
    }

    /// <summary>
    /// Creates one T per row through its parameterless constructor. It then copies each column
    /// whose name exactly matches a property of T.
    /// </summary>
    private static IEnumerable<T> ConvertToList<T>(DataTable dt)
    {
      var data = new List<T>();
      var type = typeof(T);

      var properties = type.GetProperties();
      var columnNames = dt.Columns.Cast<DataColumn>().ToList();

      foreach (DataRow dr in dt.Rows)
      {
        var record = (T)Activator.CreateInstance(type);

        foreach (var pr in properties)
        {
          // A FormatException skips only the current property, which keeps its constructed value;
          // any other exception ends the conversion.
          try
          {
            // A property with no column of the same name, or with no setter, keeps whatever the
            // constructor gave it.
            if (columnNames.Find(c => c.ColumnName == pr.Name) != null && pr.CanWrite)
            {
              // Types are matched by their short name. Every generic List therefore matches
              // "List`1" and is given a List<string>.
              string typeName = pr.PropertyType.Name.Trim();
              switch (typeName)
              {
                case "Int32":
                  // DBNull becomes 0 here, 0.0 for Double, false for Boolean and an empty array
                  // for Byte[]. A String column gets DBNull's text, an empty string.
                  if (dr[pr.Name].GetType().Name == "DBNull")
                    pr.SetValue(record, 0, null);
                  else
                    pr.SetValue(record, Convert.ToInt32(dr[pr.Name], CultureInfo.InvariantCulture.NumberFormat), null);
                  break;

                case "Double":
                  if (dr[pr.Name].GetType().Name == "DBNull")
                    pr.SetValue(record, 0.0, null);
                  else
                    pr.SetValue(record, Convert.ToDouble(dr[pr.Name], CultureInfo.InvariantCulture.NumberFormat), null);
                  break;

                case "Boolean":
                  if (dr[pr.Name].GetType().Name == "DBNull")
                    pr.SetValue(record, false, null);
                  else
                    pr.SetValue(record, Convert.ToBoolean(dr[pr.Name], CultureInfo.InvariantCulture.NumberFormat), null);
                  break;

                case "String":
                  pr.SetValue(record, dr[pr.Name].ToString(), null);
                  break;

                case "List`1":
                  {
                    List<string> list = new List<string>();
                    string text = dr[pr.Name].ToString();
                    // For example, "a| b||c" splits into "a", " b", "" and "c". The empty piece is
                    // dropped and the others are trimmed, giving a, b, c.
                    foreach (var item in text.Split('|').Where(x => !string.IsNullOrEmpty(x)))
                    {
                      list.Add(item.Trim());
                    }
                    pr.SetValue(record, list, null);
                  }
                  break;

                case "Byte[]":
                  if (dr[pr.Name].GetType().Name == "DBNull")
                    pr.SetValue(record, new byte[0], null);
                  else
                    pr.SetValue(record, dr[pr.Name], null);
                  break;

                default:
                  // For other types, DBNull leaves the property unchanged. An enum is parsed from
                  // the column's text ignoring case, which accepts either a name or digits. Any
                  // other value is assigned as read.
                  if (dr[pr.Name] is DBNull)
                    break;
                  if (pr.PropertyType.IsEnum)
                    pr.SetValue(record, Enum.Parse(pr.PropertyType, dr[pr.Name].ToString(), true), null);
                  else
                    pr.SetValue(record, dr[pr.Name], null);
                  break;
              }
            }
          }
          catch (FormatException)
          {
          }
        }

        data.Add(record);
      }

      return data;
    }

    public bool CheckIfColumnExists<T>(string TableName)
    {
      // The WHERE ID = 0 query is run only to learn the table's columns, so the table needs an ID
      // column. Each attributed property of T that has no column is then added with the backend's
      // type mapping. The method returns true in every path that does not throw.
      var data = this.ExecuteSQL( "SELECT * FROM " + TableName + " WHERE ID = 0");
      var infos = typeof(T).GetProperties().Where(x => x.CustomAttributes.Count() > 0);

      foreach (var pr in infos)
      {
        if (!data.Columns.Contains(pr.Name))
        {
          this.ExecuteSQL(
            "ALTER TABLE " + TableName +
            " ADD " + pr.Name +
            " " + GetSQLTypeAsString(pr.PropertyType));
        }
      }

      return true;
    }

    public virtual string InsertSql<T>(string table, string primaryKey)
    {
      // For example, with attributed properties ID (the key), Name and Code, the result is "(Name,
      // Code)" and "Values(@Name, @Code)", with a line break after each comma.
      var infos = typeof(T).GetProperties().Where(x => x.CustomAttributes.Count() > 0).ToArray();
      var script = new StringBuilder();
      var str = "INSERT INTO [" + table + "] " + Environment.NewLine;
      script.Append(str);
      var values = new StringBuilder();
      values.Append("(");
      var insert = new StringBuilder();
      insert.Append("Values(");

      foreach (var info in infos)
      {
        if (info.Name != primaryKey)
        {
          str = info.Name ?? "";
          if (info != infos.Last())
          {
            str += ", " + Environment.NewLine;
          }

          values.Append(str);
          insert.Append("@" + str);
        }
      }
      values.Append(")");
      insert.Append(")");
      script.Append(values);
      script.Append(Environment.NewLine);
      script.Append(insert);
      return script.ToString();
    }

    public string InsertSql(DataRow row, string primaryKey)
    {
      var script = new StringBuilder();
      // Has the same shape as the generic version but is built from the row's table columns. Here
      // the table name has no brackets, and the last column is found by comparing names.
      var str = "INSERT INTO " + row.Table.TableName + " " + Environment.NewLine;
      script.Append(str);
      var values = new StringBuilder();
      values.Append(" ( ");

      var insert = new StringBuilder();
      insert.Append("VALUES(");

      foreach (var column in row.Table.Columns.Cast<DataColumn>())
      {
        if (column.ColumnName != primaryKey)
        {
          str = column.ColumnName ?? "";
          if (column.ColumnName != row.Table.Columns[row.Table.Columns.Count - 1].ColumnName)
          {
            str += ", " + Environment.NewLine;
          }

          values.Append(str);
          insert.Append("@" + str);
        }
      }
      values.Append(")");
      insert.Append(")");
      script.Append(values);
      script.Append(Environment.NewLine);
      script.Append(insert);
      return script.ToString();
    }

    public virtual string UPDATESql<T>(string table, string[] primaryKey)
    {
      // Each attributed property becomes "Name = @Name". Names listed in primaryKey go into WHERE,
      // joined by AND with their commas removed; the rest form the SET list. For example, keys ID
      // and Site before Name and Code give "SET Name = @Name, Code = @Code WHERE ID = @ID AND Site
      // = @Site".
      var infos = typeof(T).GetProperties().Where(x => x.CustomAttributes.Count() > 0).ToArray();
      var script = new StringBuilder();
      var str = "UPDATE [" + table + "] SET " + Environment.NewLine;
      script.Append(str);
      var values = new StringBuilder();
      var where = new StringBuilder();
      foreach (var info in infos)
      {
        str = " " + info.Name + " = @" + info.Name;
        if (info != infos.Last())
        {
          str += ", " + Environment.NewLine;
        }

        if (primaryKey.Contains(info.Name))
        {
          if (where.Length < 1)
            where.Append((Environment.NewLine + " WHERE" + str).Replace(",", ""));
          else
            where.Append(("   AND" + str).Replace(",", ""));
        }
        else
        {
          values.Append(str);
        }
      }

      script.Append(values);
      script.Append(where);
      return script.ToString();
    }

    public string UPDATESql(DataRow row, string primaryKey)
    {
      var script = new StringBuilder();
      var str = "UPDATE " + row.Table.TableName + " SET " + Environment.NewLine;
      script.Append(str);
      var values = new StringBuilder();
      var where = new StringBuilder();
      foreach (var column in row.Table.Columns.Cast<DataColumn>())
      {
        str = " " + column.ColumnName + " = @" + column.ColumnName;
        if (column.ColumnName != row.Table.Columns[row.Table.Columns.Count - 1].ColumnName)
        {
          str += ", " + Environment.NewLine;
        }

        // primaryKey is a single string, and a column goes into WHERE when its name occurs inside
        // that string. A text such as "ID,Site" therefore puts both columns in WHERE.
        if (primaryKey.Contains(column.ColumnName))
        {
          if (where.Length < 1)
            where.Append((Environment.NewLine + " WHERE" + str).Replace(",", ""));
          else
            where.Append(("   AND" + str).Replace(",", ""));
        }
        else
        {
          values.Append(str);
        }
      }

      script.Append(values);
      script.Append(where);
      return script.ToString();
    }

    public string CreateTableScript<T>(string table, string primaryKey)
    {
      // Passes every public property of T; the overload below keeps only the attributed ones.
      var infos = typeof(T).GetProperties();
      return CreateTableScript(table, infos, primaryKey);
    }

    /// <summary>
    /// The primary key becomes an int IDENTITY(1,1); the other columns take NULL for a missing
    /// value.
    /// </summary>
    protected virtual string CreateTableScript(string table, PropertyInfo[] infos, string primaryKey)
    {
      // For example, under the SqlCompact mapping, ID (the key) and a string Name give "[ID] int
      // IDENTITY(1,1) PRIMARY KEY ," and then "[Name] [nvarchar](1000)".
      infos = infos.Where(x => x.CustomAttributes.Count() > 0).ToArray();
      var script = new StringBuilder();
      var str = "CREATE TABLE [" + table + "] " + Environment.NewLine + "(";
      script.Append(str);
      script.Append(Environment.NewLine);
      foreach (var info in infos)
      {
        if (info.Name == primaryKey)
        {
          str = "  [" + primaryKey + "] int IDENTITY(1,1) PRIMARY KEY";
        }
        else
        {
          str = "  [" + info.Name + "] " + GetSQLTypeAsString(info.PropertyType);
        }

        if (info != infos.Last())
        {
          str += " ,";
        }

        str += Environment.NewLine;

        script.Append(str);
      }

      script.Append(")");
      return script.ToString();
    }

    public virtual string CreateTableScript(DataTable Table, string primaryKey)
    {
      // Returns an empty string when the table already exists, so a caller must treat an empty
      // result as nothing to run.
      if (this.TableExists(Table.TableName))
      {
        return string.Empty;
      }

      var script = new StringBuilder();

      script.AppendFormat("CREATE TABLE [{0}] ({1}   ", Table.TableName, Environment.NewLine);

      bool first = true;
      // A separating comma goes before every column except the first.
      foreach (var column in Table.Columns.OfType<DataColumn>())
      {
        if (first)
        { first = false; }
        else
        { script.Append("   ,"); }
        if (column.ColumnName == primaryKey)
        {
          script.AppendFormat("[{0}] int IDENTITY(1,1) PRIMARY KEY  {1}", primaryKey, Environment.NewLine);
        }
        else
        {
          // A non-key column gets NOT NULL when its DataColumn does not allow nulls; otherwise no
          // null clause is written.
          script.AppendFormat("[{0}] {1} {2} {3}", column.ColumnName, GetSQLTypeAsString(column.DataType),
            column.AllowDBNull ? "" : "NOT NULL",
            Environment.NewLine);
        }
      }
      script.AppendFormat(")");
      return script.ToString();
    }

    public string DataSource { get; }

    public ILoginDetail Location { get; }

    /// <summary>
    /// SqlCompact overrides this and sets it while handling its login.
    /// </summary>
    public virtual string ConnectionString { get; set; }

    /// <summary>
    /// Returns the stored login as a DefaultLogin. It is null when no login was given or the login
    /// is another ILoginDetail type.
    /// </summary>
    Default.DefaultLogin IDatabaseContext.Location => this.Location as Default.DefaultLogin;

    public abstract string ErrorMessage { get; }
    public abstract bool Exist { get; }
    public abstract IEnumerable<string> TableList { get; }

    public abstract bool TableExists(string TableName);

    /// <summary>
    /// The value a property is stored as: null, and a date before the engines' range, as NULL; a
    /// list as its items joined by '|', the form ConvertToList reads back.
    /// </summary>
    protected static object ParameterValue(object value)
    {
      if (value == null || (value is DateTime date && date == DateTime.MinValue))
        return DBNull.Value;
      // This test comes after the null test. A plain string is not an IEnumerable<string>, so
      // strings pass through unchanged.
      if (value is IEnumerable<string> list)
        return string.Join("|", list);
      return value;
    }

    /// <summary>
    /// Each backend maps a CLR type to its column type text, which table creation and column adding
    /// both use.
    /// </summary>
    protected abstract string GetSQLTypeAsString(Type dataType);
  }
}
