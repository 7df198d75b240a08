using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
namespace DatabaseInterface
{
    /// <summary>
    /// Every stored row type exposes an integer ID used for update and delete.
    /// </summary>
    public interface IDataRow
    {
        int ID { get; set; }
    }

    public interface IDataTable
    {
         DataTable GetTable(); 

         void GetItemAsync();

        /// <summary>
        /// Updates or Adds a datarow table with the value provided.
        /// </summary>
        /// <param name="value">A type returned by GetItem</param>
        int SetObject(System.Object value);

        /// <summary>
        /// Deletes a row from the db table with the value provide
        /// </summary>
        /// <param name="value">a type returned by GetItem</param>
        void DeleteObject(Object value);

        string TableName { get; }
        IEnumerable<object> DataObjects { get; }
    }

    public interface IDatabaseFactory
    {
        SQLDatabase.ILoginDetail LoginDetails { get; }
        /// <summary>
        /// Returns rows from the table whose named column equals the value.
        /// </summary>
        IEnumerable<IDataRow> GetRows<T>(string tableName, string rowName, T value);
    }

    public interface IDatabaseContext
    {
        bool CheckIfColumnExists<T>(string TableName);
        void CreateDatabase();
        string CreateTableScript(DataTable Table, string primaryKey);
        string CreateTableScript<T>(string table, string primaryKey);
        void DeleteRow(string tableName, int id);
        void DeleteTable(string tableName);
        IEnumerable<System.Data.DataRow> GetColumnNames(string tableName);
        string InsertSql<T>(string table, string primaryKey);
        /// <summary>
        /// Generates SQL based on the the primaryKey.
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <param name="primaryKey">The primary key column name</param>
        string InsertSql(DataRow row, string primaryKey);
        bool TableExists(string TableName);
        /// <summary>
        /// Takes several key columns, while the DataRow overload takes a single one.
        /// </summary>
        string UPDATESql<T>(string table, string[] primaryKey);
        /// <returns>the update SQL statement</returns>
        string UPDATESql(DataRow row, string primaryKey);

        string DataSource { get; }
        Default.DefaultLogin Location { get; }
        string ErrorMessage { get; }

        DataTable ExecuteSQL(string sql);
        IEnumerable<T> ExecuteSQL<T>(string sql);
        void ExecuteSQL(string sql, object value);

        string ConnectionString { get; }

        bool Exist { get; }

        IEnumerable<string> TableList { get; }
    }
}
