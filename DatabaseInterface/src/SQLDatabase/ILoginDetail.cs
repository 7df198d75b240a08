namespace DatabaseInterface.SQLDatabase
{
  /// <summary>
  /// What a back end needs to reach a database: its type, where it is and who logs in.
  /// </summary>
  public interface ILoginDetail
  {
    DatabaseTypeEnum DatabaseType { get; }
    string IP { get; }
    string Port { get; }
    string DataSource { get; }
    string UserName { get; }
    string Password { get; }
  }
}
