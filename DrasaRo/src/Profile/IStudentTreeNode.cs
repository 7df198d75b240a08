/*
 * Contract for a student tree node: name, change flag, person name details, student reference and
 * view.
 */
using SelnoNor.Profile.Common;
using System.Windows.Controls;

namespace DrasaRo.Profile
{
    public interface IStudentTreeNode
    {
        bool IsChanged { get; set; }
        string Name { get; set; }
        IPersonName Person { get; }
        string StudentRef { get; }
        ContentControl View { get; }
    }
}
