using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DatabaseInterface.Default
{
  /// <summary>
  /// Where the program keeps its databases: LocalPath holds a folder per application with its
  /// "Default" settings database (table DatabaseList).
  /// </summary>
  public static class DatabaseLinks
  {
    public static DatabaseContent Content { get; } = new DatabaseContent();
  }

  public class DatabaseContent
  {
    public const string AppName = "CalreNo";

    public string LocalPath { get; set; } =
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName);

    /// <summary>The settings database of this application.</summary>
    public string DefaultDatabase => Path.Combine(LocalPath, AppName, "Default.sdf");

    /// <summary>Where a new school database is made by default.</summary>
    public string SQLDatabase => Path.Combine(LocalPath, AppName, "Madresah.sdf");

    public DefaultLogin DefaultSettings => new FileRootNode(AppName, DefaultDatabase).LoginDetails as DefaultLogin;

    /// <summary>The settings table, made on first use; null when it cannot be opened.</summary>
    public DefaultLoginModel DefaultModel
    {
      get
      {
        try
        {
          Directory.CreateDirectory(Path.GetDirectoryName(DefaultDatabase));
          return new DefaultLoginModel(DefaultSettings);
        }
        catch (Exception)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Shows the database list over the settings database, owned by the main window; gives the
    /// settings model when the dialog's result is true, and null otherwise.
    /// </summary>
    public DefaultLoginModel GetDefaultModel()
    {
      if (DefaultModel == null)
        return null;
      var view = new UI.DefaultDatabaseView(DefaultSettings) { Owner = System.Windows.Application.Current?.MainWindow };
      return view.ShowDialog() == true ? view.DataModel.DefaultModel : null;
    }

    public IEnumerable<DefaultLogin> DefaultLoginList => DefaultModel?.Data ?? Enumerable.Empty<DefaultLogin>();
  }
}
