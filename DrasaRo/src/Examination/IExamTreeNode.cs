/*
 * Contract for an exam tree node with a name, change flag, Apply and a view object.
 */
namespace DrasaRo.Examination
{
    public interface IExamTreeNode
    {
        void Apply();
        bool HasChanged { get; }
        string Name { get; }
        object View { get; }
    }
}
