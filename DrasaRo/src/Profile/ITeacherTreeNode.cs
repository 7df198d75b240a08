/*
 * Contract for a teacher tree node with name, change flag, person details, teacher reference,
 * login details and view.
 */
using DatabaseInterface.Model;
using SelnoNor.Profile.Common;
using System.Windows.Controls;

namespace DrasaRo.Profile
{
    public interface ITeacherTreeNode
    {
        bool IsChanged { get; set; }
        UserLoginDetail Login { get; }
        string Name { get; set; }
        IPersonName Person { get; }
        string TeacherRef { get; }
        ContentControl View { get; }
    }
}
