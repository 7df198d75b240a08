using System.Collections.Generic;

namespace DatabaseInterface
{
  /// <summary>
  /// This is the same as SQLTable, but as SQLTable is static it needs
  /// an interface to allow an implementation of this interface to be used.
  /// Wrapper class around the db table creation.
  /// </summary>
  /// <typeparam name="TType"></typeparam>
  public interface IDatabaseModel<TType> : IDataTable
  {
    /// <summary>
    /// Add an item to the database, the key must exist for the object and it not be duplicated.
    /// </summary>
    /// <param name="value"></param>
    /// <returns>insert key id for update, -1 (new insert)</returns>
    int SetItem(TType value);
    /// <summary>
    /// From an object get the id field and delete the record from the table.
    /// No notify
    /// </summary>
    /// <param name="id"></param>
    void DeleteItem(int id);
    /// <summary>
    /// The only way to destroy the cache is to delete the static item in the SQLTable list
    /// No notify.
    /// </summary>
    void DeleteTable();

    /// <summary>
    /// Enumerated through each row from the deserialised string back each item.
    /// </summary>
    /// <returns></returns>
    IEnumerable<TType> GetItems();

    /// <summary>
    /// True while the implementation is still loading rows, so Data may not yet hold every item.
    /// Callers that need the full set should check this flag before reading the cache instead of
    /// assuming it is complete.
    /// </summary>
    bool IsReadingData { get; }

    /// <summary>
    /// A cached copy of our items
    /// </summary>
    IEnumerable<TType> Data { get; }
  }
}
