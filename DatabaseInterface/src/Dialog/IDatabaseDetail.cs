using System.Collections.Generic;
using System.Windows;
using System.Collections.Concurrent;
using DatabaseInterface.SQLDatabase;
using System.Windows.Controls;
using DatabaseInterface.Database.Mysql;

namespace DatabaseInterface.Dialog
{
  /// <summary>
  /// This is the constructions detail, enabling construction.
  /// </summary>
  public interface IDatabaseDetail : ILogin, IDataRow
  {
    /// <summary>
    /// The enumeration wrapper for constructing access members to database.
    /// </summary>
    IDatabaseContext Context { get; }

    /// <summary>
    /// A enumeration of string of class names.
    /// As this is the same as the context store names string.
    /// </summary>
    IEnumerable<string> TableNames { get; }
  }
}
