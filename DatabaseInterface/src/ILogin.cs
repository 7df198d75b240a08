using DatabaseInterface.Model;
using DatabaseInterface.SQLDatabase;

namespace DatabaseInterface
{
  /// <summary>
  /// Login storage database model interface
  /// </summary>
  public interface ILogin : ILoginDetail, IDataRow
  {
    /// <summary>
    /// Regardless how this is fetch the cache value when checking what a user can access
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// UI helper
    /// </summary>
    string RetypePassword { get; set; }

  }

}
