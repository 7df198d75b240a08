using System.Collections.Generic;
using System.Linq;

namespace DatabaseInterface.Model
{
    public class AccesLevelEnumList : List<string>
    {
        private static AccesLevelEnumList _this;
        private static Dictionary<string, AccesLevelEnum> _values;
        public AccesLevelEnumList()
        {
            _values = new Dictionary<string, AccesLevelEnum>();
            _values.Add("Admin", AccesLevelEnum.Admin);
            _values.Add("Power", AccesLevelEnum.Power);
            _values.Add("User", AccesLevelEnum.User);

            AddRange(_values.Keys);
        }

        public static AccesLevelEnum Value(string key)
        {
            if (!Values.ContainsKey(key))
            {
                if (key.Contains("Admin"))
                    return AccesLevelEnum.Admin;
                else
                    return AccesLevelEnum.User;
            }

            return Values[key];
        }
        public static string Value(AccesLevelEnum value)
        {
            return  Values.FirstOrDefault(k => k.Value == value).Key;
        }
        public static Dictionary<string, AccesLevelEnum> Values
        {
            get
            {
                if (_this == null)
                    _this = new AccesLevelEnumList();

                return _values;
            }
        }
    }
}
