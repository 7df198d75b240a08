namespace NNSkinEditor.DataTables
{
    /// <summary>One named C# script source.</summary>
    public class CScriptItem
    {
        public CScriptItem(string name, string cScript)
        {
            Name = name;
            CScript = cScript;
        }

        public string Name { get; }

        public string CScript { get; set; }
    }
}
