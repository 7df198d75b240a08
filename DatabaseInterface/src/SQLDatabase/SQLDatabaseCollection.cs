/*
 * A two-level dictionary keyed by strings, whose inner dictionaries map strings to T. CreateKey
 * joins a login's DataSource with its IP and then its Port, adding each only when it is non-empty.
 * For example, "db.sdf" with port "1433" and no IP gives "db.sdf1433".
 */
using System.Collections.Generic;

namespace DatabaseInterface.SQLDatabase
{
  public class SQLDatabaseCollection<T> : Dictionary<string, Dictionary<string, T>>
  {
    public SQLDatabaseCollection(ILoginDetail loginDetail) : base()
    {
    }

    private string CreateKey(ILoginDetail loginDetail)
    {
      string Key = loginDetail.DataSource;
      if (!string.IsNullOrEmpty(loginDetail.IP))
      {
        Key += loginDetail.IP;
      }
      if (!string.IsNullOrEmpty(loginDetail.Port))
      {
        Key += loginDetail.Port;
      }
      return Key;
    }
  }
}
