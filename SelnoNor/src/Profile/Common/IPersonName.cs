/*
 * A person's name, birth date and name-order flag as a database row type that IProfile builds on.
 */
using DatabaseInterface;
using System;

namespace SelnoNor.Profile.Common
{
    public interface IPersonName : IDataRow
    {
        string Firstname { get; set; }
        string Surname { get; set; }
        DateTime DateOfBirth { get; set; }
        bool ShowSurnameFirst { get; set; }
    }
}
