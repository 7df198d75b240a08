/*
 * Describes a script tree node with a skin layout and control. It accepts model and C# scripts,
 * builds WPF elements from them, and reports problems through Error.
 */
using NNSkinEditor.Script;
using System.Windows;

namespace NNSkinEditor.Editor
{
    using DataTables;

    public interface IScriptTreeNode 
    {
        string           Name      { get; }
        string           Error     { get; }
        
        SkinLayout       SkinLayout { get; }
        MVVMControl      Control    { get; }
        
        void SetScript(string modelScript, CScriptItem[] cScriptItems);
        UIElement CreateWPF(string wpfScript);
        UIElement CreateModel(bool update, string cScript, CScriptItem[] cScriptItems);
    }
}
