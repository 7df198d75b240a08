using System.Collections.ObjectModel;
using System.Windows;

namespace DatabaseInterface.Dialog
{
  /// <summary>
  /// From IRowDetail this is the login credentials and the Construction database selected.
  /// This class and interface instance is only used once with a new winodw or when the db location is
  /// changed in a menu setting
  /// </summary>
  public interface ILoginWindow : ILogin
  {
    /// <summary>
    /// Update database display attributes based on the location
    /// </summary>
    void UpdateDatabase();

    /// <summary>
    /// UI updated when location is valid, switching the controls
    /// </summary>
    ObservableCollection<string> DatabaseLocations { get; }

    /// <summary>
    /// UI element
    /// </summary>
    string DataSourceName { get; set; }

    /// <summary>
    /// SQLite3 DB specific
    /// </summary>
    string DataSourcePath { get; set; }

    /// <summary>
    /// Database location
    /// </summary>
    string Location { get; set; }

    /// <summary>
    /// Logic to enable New login.
    /// </summary>
    bool EnablePasswordCheck { get; }

    /// <summary>
    /// Note if password is new or matches, or doesn't match.
    /// </summary>
    string PasswordStatus { get; set; }

    /// <summary>
    /// UI changing depending on if we have yes to a valid location
    /// </summary>
    ObservableCollection<object> LoginPage { get; set; }
  }
}
