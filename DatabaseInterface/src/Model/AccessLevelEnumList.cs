/*
 * Maps access-level names to AccessLevelEnum values in both directions through one static
 * dictionary. The Values getter fills the dictionary on first use by building an instance, whose
 * constructor writes the static field. Names not in the table are resolved by a substring rule.
 */
using System.Collections.Generic;
using System.Linq;

namespace DatabaseInterface.Model
{
    public class AccessLevelEnumList : List<string>
    {
        private static AccessLevelEnumList _this;
        private static Dictionary<string, AccessLevelEnum> _values;
        public AccessLevelEnumList()
        {
            _values = new Dictionary<string, AccessLevelEnum>();
            _values.Add("Admin", AccessLevelEnum.Admin);
            _values.Add("Power", AccessLevelEnum.Power);
            _values.Add("User", AccessLevelEnum.User);

            AddRange(_values.Keys);
        }

        public static AccessLevelEnum Value(string key)
        {
            // An unknown key falls back by substring: "SiteAdmin" gives Admin, while "Guest" or ""
            // gives User.
            if (!Values.ContainsKey(key))
            {
                if (key.Contains("Admin"))
                    return AccessLevelEnum.Admin;
                else
                    return AccessLevelEnum.User;
            }

            return Values[key];
        }
        public static string Value(AccessLevelEnum value)
        {
            // A value missing from the table gives the default pair, whose Key is null.
            return  Values.FirstOrDefault(k => k.Value == value).Key;
        }
        public static Dictionary<string, AccessLevelEnum> Values
        {
            get
            {
                // Every new instance, including ones made elsewhere, replaces _values with a newly
                // filled dictionary.
                if (_this == null)
                    _this = new AccessLevelEnumList();

                return _values;
            }
        }
    }
}
