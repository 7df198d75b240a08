/*
 * A section row under a teacher's root node. It shows its own Name but forwards IsChanged, Login,
 * Person and TeacherRef to the parent, and it asks the parent for its control once, caching it in
 * _view.
 */
using System.Windows.Controls;
using DatabaseInterface.Model;
using SelnoNor.Profile.Common;
namespace DrasaRo.Profile
{
    public class TeacherTreeNode : ITeacherTreeNode
    {
        private ContentControl _view;
        private TeacherTreeRootNode _parent;
        /// <summary>
        /// This constructor sets only Name; the forwarding members need the parent passed to the
        /// other constructor.
        /// </summary>
        public TeacherTreeNode()
        {
            Name = "Empty";
        }
        public TeacherTreeNode(TeacherTreeRootNode parent, string  name)
        {
            Name = name;
            _parent = parent;
        }

        #region Properties
        public bool IsChanged { get => _parent.IsChanged; set => _parent.IsChanged = value; }
        public UserLoginDetail Login => _parent.Login;
        public string Name { get; set; }
        public IPersonName Person => _parent.Person;
        public string TeacherRef => _parent.TeacherRef;
        public ContentControl View => _view ?? ( _view = _parent.GetView(Name, Person));

        #endregion
    }
}
