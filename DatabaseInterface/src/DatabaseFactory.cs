using System;
using System.Collections.Generic;
using System.Windows;
using DatabaseInterface.Model;
using DatabaseInterface.SQLDatabase;

namespace DatabaseInterface
{
  /// <summary>
  /// Opens a database and holds one model per table type. Model&lt;T&gt;() returns the registered
  /// model, creating it on first request.
  /// </summary>
  public class DatabaseFactory
  {
    static readonly Dictionary<Type, object> _models = new Dictionary<Type, object>();

    protected DatabaseFactory(ILoginDetail login)
    {
      lock (_models) _models.Clear();
      LoginDetails = login;
      ActiveContext = new SQLContext(login);
      SetupModel(login);
    }

    /// <summary>Creates the database when it does not exist yet.</summary>
    protected virtual void SetupModel(ILoginDetail login)
    {
      if (!ActiveContext.Exist)
        ActiveContext.CreateDatabase();
    }

    public ILoginDetail LoginDetails { get; }

    public static IDatabaseContext ActiveContext { get; private set; }

    public static UserLoginDetail SelectedUser { get; set; }

    public static T Model<T>() where T : class
    {
      lock (_models)
      {
        if (!_models.TryGetValue(typeof(T), out object model))
        {
          model = Activator.CreateInstance(typeof(T), ActiveContext);
          _models[typeof(T)] = model;
        }
        return (T)model;
      }
    }

    /// <summary>Reads every registered table again.</summary>
    public static void Refresh(Window owner)
    {
      List<object> models;
      lock (_models) models = new List<object>(_models.Values);
      foreach (var model in models)
        (model as IDataTable)?.GetItemAsync();
    }
  }
}
