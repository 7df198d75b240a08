using System.Collections.Generic;

namespace DatabaseInterface.Dialog
{
    public class AccesLevelList : List<string>
    {
        public AccesLevelList() : base()
        {
            AddRange(Model.AccesLevelEnumList.Values.Keys);
        }
        public AccesLevelList(string[] userTypes) : base()
        {
            AddRange(userTypes);
        }
    }

}
