using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using DatabaseInterface;
using NNViewModel;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;

namespace DrasaRo.Profile
{
    /// <summary>
    /// The examiners' root nodes, as TeacherList holds the teachers'; the refresh callback gets
    /// them whenever the list is read again.
    /// </summary>
    public class ExaminerList
    {
        readonly Action<ExaminerTreeRootNode[]> _update;

        public ExaminerList(Action<ExaminerTreeRootNode[]> update)
        {
            _update = update;
            Profiles = DatabaseFactory.Model<ExaminerProfiles>();
            UpdateList();
        }

        public void UpdateList()
        {
            _update?.Invoke(Profiles.Data.Select(x => new ExaminerTreeRootNode(x)).ToArray());
        }

        /// <summary>A new external examiner, not stored until Apply.</summary>
        public ExaminerProfile GetNewExaminer()
        {
            return new ExaminerProfile { ExaminerRef = Profiles.NewExaminerRef(), Firstname = "New", Surname = "Examiner" };
        }

        /// <summary>A new examiner made from a teacher's profile.</summary>
        public ExaminerProfile GetNewExaminer(string teacherRef)
        {
            var teacher = DatabaseFactory.Model<TeacherProfiles>().GetItem(teacherRef);
            var examiner = GetNewExaminer();
            examiner.TeacherRef = teacherRef;
            examiner.Firstname = teacher?.Firstname;
            examiner.Surname = teacher?.Surname;
            return examiner;
        }

        public int SetItem(ExaminerProfile profile) => Profiles.SetItem(profile);

        public void RemoveItem(IPersonName person) => Profiles.DeleteItem(person.ID);

        public ExaminerProfiles Profiles { get; }
    }

    public class ExaminerTreeRootNode : ViewModel, IExaminerTreeNode
    {
        public ExaminerTreeRootNode(ExaminerProfile person)
        {
            Person = person;
            Name = person.ToString();
            // One child per editor section; the names are the cases of GetView.
            Rows = new ObservableCollection<ExaminerTreeNode> { new ExaminerTreeNode(this, "Contact"), new ExaminerTreeNode(this, "DBS Details") };
            // An examiner not yet stored starts out as a change to apply.
            IsChanged = person.ID < 1;
        }

        public ContentControl GetView(string view, IPersonName person)
        {
            switch (view)
            {
                case "DBS Details":
                    return new DrasaRo.Profile.Examiners.DBSDetailsCtrl();
                default:
                    return new DrasaRo.Profile.Examiners.ExaminerContactDetailsCtrl();
            }
        }

        public bool IsChanged { get => GetValue<bool>(); set => SetValue(value); }
        public string Name { get => Getstring(); set => SetValue(value); }
        public ExaminerProfile Person { get; }
        public ContentControl View => GetView("Contact", Person);
        public ObservableCollection<ExaminerTreeNode> Rows { get; }
    }

    /// <summary>Section node under an examiner; all but its name comes from the parent.</summary>
    public class ExaminerTreeNode : IExaminerTreeNode
    {
        readonly ExaminerTreeRootNode _parent;
        readonly string _name;
        ContentControl _view;

        public ExaminerTreeNode(ExaminerTreeRootNode parent, string name)
        {
            _parent = parent;
            _name = name;
        }

        public ContentControl GetView(string view, IPersonName person) => _parent.GetView(view, person);
        public bool IsChanged { get => _parent.IsChanged; set => _parent.IsChanged = value; }
        /// <summary>The section keeps its name; a new name is the person's, for the parent.</summary>
        public string Name { get => _name; set => _parent.Name = value; }
        public ExaminerProfile Person => _parent.Person;
        public ContentControl View => _view ?? (_view = GetView(_name, Person));
    }
}
