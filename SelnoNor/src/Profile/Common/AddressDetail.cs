/*
 * Abstract holder of five contact fields, each labelled with a DisplayName, that satisfies
 * IContactDetail. Only derived classes can be created, and no defaults are set, so each field
 * starts null.
 */
using System.ComponentModel;

using DatabaseInterface;

namespace SelnoNor.Profile.Common
{
    public abstract class AddressDetail  : IContactDetail
    {
        [DisplayName("Address")]
        public string Address { get; set; }

        [DisplayName("PostCode")]
        public string PostCode { get; set; }

        [DisplayName("Telephone")]
        public string Telephone { get; set; }

        [DisplayName("Mobile")]
        public string Mobile { get; set; }

        [DisplayName("E Mail")]
        public string E_Mail { get; set; }
    }
}
