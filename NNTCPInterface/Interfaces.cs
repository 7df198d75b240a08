using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NNTCPInterface
{
    /// <summary>What a reply is about (the SMS packet it answers).</summary>
    public interface IDataKey { }

    /// <summary>A database seen as tables, here or on another machine.</summary>
    public interface IDatabaseSerializer
    {
        DataTable Table(string tableName);

        /// <summary>The rows of a table whose column holds the value; none when there is no such table.</summary>
        IEnumerable<DataRow> GetRows(string table, string column, string value) =>
            Table(table)?.Rows.Cast<DataRow>().Where(x => x[column].ToString() == value) ?? Enumerable.Empty<DataRow>();
    }

    public class NetworkArg : EventArgs
    {
        public NetworkArg(NetworkItem item, bool hasChanged) { Item = item; HasChanged = hasChanged; }
        public NetworkItem Item { get; }
        public bool HasChanged { get; }
    }

    /// <summary>One line of the protocol, sent as JSON.</summary>
    public class Packet
    {
        public string Type { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Role { get; set; }
        public string ProfileRef { get; set; }
        public string PhoneNumber { get; set; }
        public string Message { get; set; }
        public string Table { get; set; }
    }
}
