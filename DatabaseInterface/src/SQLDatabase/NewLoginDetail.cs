/*
 * Holds the connection details for a new login. The database type is fixed at construction; ID
 * starts at -1, and the address, port, source and credential fields start empty and stay editable.
 */
namespace DatabaseInterface.SQLDatabase
{
  public class NewLoginDetail : ILoginDetail, IDataRow
  {
    public NewLoginDetail(DatabaseTypeEnum type)
    {
      DatabaseType = type;
    }

    public DatabaseTypeEnum DatabaseType { get; } 
    public int ID { get; set; } = -1;
    public string IP { get; set; } = string.Empty;
    public string Port { get; set; } = string.Empty; 
    public string DataSource { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
  }

}
