/*
 * Extends a script with its C# results: the class name, a map of names to types, and the script
 * items.
 */
using System;
using System.Collections.Generic;

namespace NNSkinEditor.Script
{
    using DataTables;
    public interface ICScript : IScript
    {
        string                  ClassName     { get; }
        Dictionary<string, Type> Types         { get; } 
        CScriptItem[]           CScriptItems { get; }
    }
}
