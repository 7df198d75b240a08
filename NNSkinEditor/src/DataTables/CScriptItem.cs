using System;

namespace NNSkinEditor.DataTables
{
    /// <summary>One named C# script source.</summary>
    public class CScriptItem
    {
        readonly Action<string> _changed;
        string _cScript;

        public CScriptItem(string name, string cScript, Action<string> changed = null)
        {
            Name = name;
            _cScript = cScript;
            _changed = changed;
        }

        public string Name { get; }

        /// <summary>The source; a change is handed to the owner that asked for it.</summary>
        public string CScript { get => _cScript; set { _cScript = value; _changed?.Invoke(value); } }
    }
}
