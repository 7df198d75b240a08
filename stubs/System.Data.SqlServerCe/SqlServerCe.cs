// Stand-in for SQL Server Compact 4 (System.Data.SqlServerCe), a Windows-only engine that no
// registry here serves. It keeps one SQLite file per database (Microsoft.Data.Sqlite), translates
// only the SQL CE dialect the project's own SQL uses (IDENTITY(1,1), INFORMATION_SCHEMA look-ups)
// and keeps the database password: a wrong password fails to open.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class SqlCeInvalidDatabaseFormatException : SqlCeException
    {
        public SqlCeInvalidDatabaseFormatException(string message) : base(message) { }
    }

    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string name, object value) { ParameterName = name; Value = value; }
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public sealed class SqlCeParameterCollection : List<SqlCeParameter>
    {
        public void AddRange(SqlCeParameter[] parameters) { base.AddRange(parameters); }
        public SqlCeParameter AddWithValue(string name, object value) { var p = new SqlCeParameter(name, value); Add(p); return p; }
    }

    public sealed class SqlCeConnection : IDisposable
    {
        const string Meta = "__ce_meta";

        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; }
        public ConnectionState State => Sqlite?.State ?? ConnectionState.Closed;
        internal SqliteConnection Sqlite { get; private set; }

        internal static (string file, string password) Parse(string connectionString)
        {
            string file = null, password = "";
            foreach (var part in (connectionString ?? "").Split(';'))
            {
                int i = part.IndexOf('=');
                if (i < 0) continue;
                var key = part.Substring(0, i).Replace(" ", "").ToLowerInvariant();
                var value = part.Substring(i + 1).Trim();
                if (key == "datasource") file = value;
                else if (key == "password" || key == "pwd") password = value;
            }
            return (file, password);
        }

        internal static SqliteConnection OpenFile(string file, bool create)
        {
            var cn = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = file,
                Mode = create ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite,
                Pooling = false
            }.ToString());
            cn.Open();
            return cn;
        }

        /// <summary>Creates a new database file that keeps the password it was created with.</summary>
        internal static void Create(string connectionString)
        {
            var (file, password) = Parse(connectionString);
            if (File.Exists(file))
                throw new SqlCeException("The database file already exists. [ " + file + " ]");
            using (var cn = OpenFile(file, true))
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = "CREATE TABLE " + Meta + " (Password TEXT); INSERT INTO " + Meta + " VALUES ($p)";
                cmd.Parameters.AddWithValue("$p", password);
                cmd.ExecuteNonQuery();
            }
        }

        public void Open()
        {
            var (file, password) = Parse(ConnectionString);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                throw new SqlCeException("The database file cannot be found. [ Data Source = " + file + " ]");
            var cn = OpenFile(file, false);
            try
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = "SELECT Password FROM " + Meta;
                    if (!Equals(cmd.ExecuteScalar() as string, password))
                        throw new SqlCeException("The specified password does not match the database password.");
                }
            }
            catch (SqliteException e)
            {
                cn.Dispose();
                throw new SqlCeInvalidDatabaseFormatException("The database file is not a SQL Server Compact database. " + e.Message);
            }
            catch
            {
                cn.Dispose();
                throw;
            }
            Sqlite = cn;
        }

        public void Close()
        {
            Sqlite?.Dispose();
            Sqlite = null;
        }

        public void Dispose() { Close(); }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }
        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        /// <summary>The SQL CE forms the project writes, in SQLite's words.</summary>
        internal static string Translate(string sql)
        {
            // Only these three forms are rewritten. Other SQL Server Compact syntax goes to SQLite
            // unchanged, where the real engine would accept it. The INFORMATION_SCHEMA views
            // become subqueries over sqlite_master, with the password table left out of the table
            // list.
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"INFORMATION_SCHEMA\.TABLES", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%' AND name <> '__ce_meta')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"INFORMATION_SCHEMA\.COLUMNS", "(SELECT p.name AS COLUMN_NAME, m.name AS TABLE_NAME, p.type AS DATA_TYPE, p.cid + 1 AS ORDINAL_POSITION FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table')", RegexOptions.IgnoreCase);
            return sql;
        }

        SqliteCommand Create()
        {
            if (Connection?.Sqlite == null)
                throw new InvalidOperationException("The connection is not open.");
            var cmd = Connection.Sqlite.CreateCommand();
            cmd.CommandText = Translate(CommandText);
            foreach (var p in Parameters)
                cmd.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            return cmd;
        }

        static T Wrap<T>(Func<T> f)
        {
            try { return f(); }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        public int ExecuteNonQuery()
        {
            using (var cmd = Create())
                return Wrap(() => cmd.ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            using (var cmd = Create())
                return Wrap(() => cmd.ExecuteScalar());
        }

        /// <summary>Reads the result into a table whose column types follow the declared SQL CE types.</summary>
        internal void Fill(DataTable table)
        {
            using (var cmd = Create())
            using (var reader = Wrap(() => cmd.ExecuteReader()))
            {
                var types = new Type[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    types[i] = ClrType(reader.GetDataTypeName(i));
                    if (!table.Columns.Contains(reader.GetName(i)))
                        table.Columns.Add(reader.GetName(i), types[i] ?? typeof(object));
                }
                while (Wrap(() => reader.Read()))
                {
                    var row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = Value(reader.GetValue(i), types[i]);
                    table.Rows.Add(row);
                }
            }
        }

        static Type ClrType(string declared)
        {
            var t = (declared ?? "").Replace("[", "").Replace("]", "").ToLowerInvariant();
            if (t.Length == 0) return null;
            if (t.StartsWith("bit")) return typeof(bool);
            if (t.StartsWith("bigint")) return typeof(long);
            // SQL Server Compact reads tinyint as byte, smallint as short, numeric and money as
            // decimal, and uniqueidentifier as Guid; this stub gives int, int, double, double and
            // string.
            if (t.Contains("int")) return typeof(int);
            if (t.StartsWith("float") || t.StartsWith("real") || t.StartsWith("decimal") || t.StartsWith("numeric") || t.StartsWith("money")) return typeof(double);
            if (t.StartsWith("datetime")) return typeof(DateTime);
            if (t.StartsWith("image") || t.Contains("binary")) return typeof(byte[]);
            return typeof(string);
        }

        static object Value(object value, Type type)
        {
            if (value == null || value is DBNull || type == null) return value ?? DBNull.Value;
            if (type == typeof(DateTime)) return value is string s ? DateTime.Parse(s, Globalization.CultureInfo.InvariantCulture) : value;
            if (type == typeof(byte[])) return value is byte[] ? value : Text.Encoding.UTF8.GetBytes(value.ToString());
            return Convert.ChangeType(value, type, Globalization.CultureInfo.InvariantCulture);
        }

        public void Dispose() { }
    }

    public sealed class SqlCeDataAdapter : IDisposable
    {
        public SqlCeCommand SelectCommand { get; set; }

        public int Fill(DataTable table)
        {
            SelectCommand.Fill(table);
            // Returns every row the table now holds, including rows it had before; a
            // DbDataAdapter's Fill counts only the rows it added or refreshed.
            return table.Rows.Count;
        }

        public void Dispose() { }
    }

    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine(string connectionString) { LocalConnectionString = connectionString; }

        public string LocalConnectionString { get; set; }

        public void CreateDatabase() { SqlCeConnection.Create(LocalConnectionString); }

        /// <summary>True when the file opens with the password given.</summary>
        public bool Verify()
        {
            // This only checks that the file opens with the password given; SQL Server Compact's
            // Verify also recomputes and compares each page's checksum.
            try
            {
                using (var cn = new SqlCeConnection(LocalConnectionString))
                    cn.Open();
                return true;
            }
            catch (SqlCeException) { return false; }
        }

        /// <summary>Writes the database, in the current format, to the file the other connection string names.</summary>
        public void Upgrade(string destinationConnectionString)
        {
            var (from, _) = SqlCeConnection.Parse(LocalConnectionString);
            var (to, _) = SqlCeConnection.Parse(destinationConnectionString);
            using (var cn = new SqlCeConnection(LocalConnectionString))
                cn.Open();
            // Copies the file as it is, with no conversion, where SQL Server Compact rewrites an
            // older-format database into the current format.
            File.Copy(from, to, true);
        }

        public void Dispose() { }
    }
}
