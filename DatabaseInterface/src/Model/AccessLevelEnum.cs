/*
 * Defines three access levels, Admin, Power and User, each with a Description attribute holding
 * its display text.
 */
using DatabaseInterface.SQLDatabase;
using DatabaseInterface.Model;
using System.ComponentModel;

namespace DatabaseInterface.Model
{
  public enum AccessLevelEnum
  {
    [Description("Administrator")]
    Admin,
    [Description("Power user")]
    Power,
    [Description("User")]
    User,
  }
}
