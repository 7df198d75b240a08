/*
 * Joins the name and contact members with next-of-kin fields into one database row type.
 */
using DatabaseInterface;

namespace SelnoNor.Profile.Common
{
    public interface IProfile : IPersonName, IDataRow, IContactDetail
    {
        string NextOfKin { get; set; }
        string NextOfKinTelephone { get; set; }
        string Relationship { get; set; }
    }
}
