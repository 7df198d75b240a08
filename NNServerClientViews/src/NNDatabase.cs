using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NNTCPInterface;

namespace NNServerClientViews
{
    /// <summary>
    /// The tables of a server machine, fetched over the network on first use and kept.
    /// </summary>
    public class NNDatabase : IDatabaseSerializer
    {
        static readonly NNDatabase _this = new NNDatabase();
        readonly ConcurrentDictionary<string, DataTable> _tables = new ConcurrentDictionary<string, DataTable>();
        NetworkItem _server;

        public static NNDatabase DB => _this;

        public static bool HasValidDB { get; private set; }

        /// <summary>Takes the tables from this server from now on; the class and attendance tables are read at once.</summary>
        public static void Set(NetworkItem server)
        {
            HasValidDB = false;
            _this._tables.Clear();
            _this._server = server;
            HasValidDB = _this.Table("AllocateClasses") != null && _this.Table("AllocatePersonClasses") != null;
            _this.Table("AttendedDetails");
        }

        public DataTable this[string tableName] => Table(tableName);

        public DataTable Table(string tableName)
        {
            if (_tables.TryGetValue(tableName, out var table))
                return table;
            table = _server?.GetTable(tableName);
            if (table != null)
                _tables[tableName] = table;
            return table;
        }
    }
}
