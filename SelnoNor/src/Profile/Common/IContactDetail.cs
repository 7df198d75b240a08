/*
 * Contact details held as plain strings; IProfile takes these in alongside name fields.
 */
namespace SelnoNor.Profile.Common
{
    public interface IContactDetail
    {
        string Address { get; set; }
        string PostCode { get; set; }
        string Telephone { get; set; }
        string Mobile { get; set; }
        string E_Mail { get; set; }
    }
}
