/*
 * Exposes a script's content, the control built from it and its error text, and builds a control
 * from script text.
 */
namespace NNSkinEditor.Script
{
    public interface IScript
    {
        object Control     { get; }
        string Content     { get; }
        string Error       { get; }
		object GetControl(string script);
    }
}
