/*
 * Contract for an exam list item: a name and change flag, Apply, and its printable document
 * elements.
 */
using NNPrinter;

namespace DrasaRo.Examination.Controls
{
    public interface IExamListTreeNode
    {
        bool HasChanged { get; }
        string Name { get; }

        void Apply();

        DocumentElement[] GetElement();
    }
}
