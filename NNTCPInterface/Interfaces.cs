using System;
using System.Collections.Generic;
using System.Data;

namespace NNTCPInterface
{
    /// <summary>What a reply is about (the SMS packet it answers).</summary>
    public interface IDataKey { }

    /// <summary>A database seen as tables, here or on another machine.</summary>
    public interface IDatabaseSerializer
    {
        DataTable Table(string tableName);
        IEnumerable<DataRow> GetRows(string table, string column, string value);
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
