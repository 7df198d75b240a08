/*
 * Contract for an examiner tree node exposing the examiner profile, a name and change flag, its
 * default view and a view chosen by name for a given person.
 */
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using System.Windows.Controls;

namespace DrasaRo.Profile
{
    public interface IExaminerTreeNode
    {
        ContentControl GetView(string view, IPersonName person);
        
        bool IsChanged { get; set; }
        string Name { get; set; }
        ExaminerProfile Person { get; }
        ContentControl View { get; }
    }
}
