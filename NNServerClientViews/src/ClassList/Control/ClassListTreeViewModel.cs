/*
 * Builds the class tree data: one root node per AllocateClasses row. Each root has a teacher child
 * and a student child, both made from the AllocatePersonClasses rows with the same ClassRef and
 * holding AttendanceItem rows for the current week. The root passes on its first child's ClassName
 * and Items, so selecting a class shows its teachers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using NNServerClientViews.Profiles;

namespace NNServerClientViews.ClassList.Control
{
    public class AllocatedClassList : List<ClassTreeRootNode>
    {
        public AllocatedClassList() : base()
        {
            foreach (DataRow row in NNDatabase.DB["AllocateClasses"].Rows)
                Add(new ClassTreeRootNode(row));
        }
    }

    public class ClassTreeRootNode : NNViewModel.ViewModel, IClassTreeNode
    {
        public ClassTreeRootNode(DataRow row)
        {
            Name = row["Name"].ToString();

            // Classes are matched on the text form of ClassRef.
            DataRow[] rows = NNDatabase.DB["AllocatePersonClasses"].Rows.Cast<DataRow>().Where(x => x["ClassRef"].ToString() == row["ClassRef"].ToString()).ToArray();
            // A row with both StudentRef and TeacherRef empty appears in both children; the
            // teacher child comes first.
            Rows = new ObservableCollection<ProfileTreeRootNode>() {
                new ProfileTreeRootNode(Name + " = Teacher", rows.Where(x => string.IsNullOrEmpty(x["StudentRef"].ToString())).ToArray()),
                new ProfileTreeRootNode(Name + " = Student", rows.Where(x => string.IsNullOrEmpty(x["TeacherRef"].ToString())).ToArray())
            };
        }

        public string Name { get => GetValue<string>(); set => SetValue(value); }
        /// <summary>
        /// Rows.First() is the teacher child, so a class node shows its teacher heading and rows.
        /// </summary>
        public string ClassName { get => Rows.First().ClassName; }
        public ObservableCollection<AttendanceItem> Items { get => Rows.First().Items; }
        public ObservableCollection<ProfileTreeRootNode> Rows { get; }
    }

    public class ProfileTreeRootNode : NNViewModel.ViewModel, IClassTreeNode
    {
        public ProfileTreeRootNode(string name, DataRow[] rows)
        {
            ClassName = Name = name;
            // DateTime.Now makes every cell belong to the current week.
            Items = new ObservableCollection<AttendanceItem>(new AttendanceList(rows, DateTime.Now));
        }

        public string Name { get => GetValue<string>(); set => SetValue(value); }
        public string ClassName { get => GetValue<string>(); set => SetValue(value); }
        public ObservableCollection<AttendanceItem> Items { get; }
    }
}
