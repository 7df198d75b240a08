/*
 * Holds access-level names as strings: by default every key of AccessLevelEnumList.Values, or else
 * the names it is given.
 */
using System.Collections.Generic;

namespace DatabaseInterface.Dialog
{
    public class AccessLevelList : List<string>
    {
        public AccessLevelList() : base()
        {
            AddRange(Model.AccessLevelEnumList.Values.Keys);
        }
        public AccessLevelList(string[] userTypes) : base()
        {
            AddRange(userTypes);
        }
    }

}
