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
    }
}
