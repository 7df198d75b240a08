/*
 * Groups the assessments of one exam date into one tree root per class and caches the result per
 * AcademicDates key in a static dictionary for the life of the process. Initialize builds a list
 * once and then returns that same instance, so unsaved edits persist across calls. Apply and
 * HasChanged forward to the class nodes.
 */
using SelnoNor.Calendar;
using SelnoNor.Exams;
using System.Collections.Generic;
using System.Linq;

namespace DrasaRo.Examination.Controls
{
    public class ExamClassList : List<AllocatedClassTreeRootNode>
    {
        private static readonly Dictionary<AcademicDates, ExamClassList> _dic = new Dictionary<AcademicDates, ExamClassList>();

        private void Create(AcademicDates examDateItem)
        {
            var dic = new Dictionary<string, AllocatedClassTreeRootNode>();

            this.Clear();
            // Sorting by class name keeps assessments of one class together; for classes A, A and
            // B this yields two nodes, with A holding two sheet rows.
            foreach (AssesmentContent obj in Assesments.GetItems(examDateItem).OrderBy(x => x.ClassName))
            {
                if (dic.TryGetValue(obj.ClassName, out AllocatedClassTreeRootNode node))
                {
                    node.Add(obj);
                }
                else
                {
                    dic[obj.ClassName] = new AllocatedClassTreeRootNode(obj);
                }
            }
            this.AddRange(dic.Values);
        }

        private static AssesmentContents Assesments => DatabaseInterface.DatabaseFactory.Model<AssesmentContents>();

        public static ExamClassList Initialize(AcademicDates examDateItem)
        {
            if (_dic.TryGetValue(examDateItem, out ExamClassList existing))
            {
                return existing;
            }
            var list = new ExamClassList();
            list.Create(examDateItem);
            return _dic[examDateItem] = list;
        }

        public void Apply()
        {
            foreach (AllocatedClassTreeRootNode obj in this.Where(x => x.HasChanged))
            {
                obj.Apply();
            }
        }

        public bool HasChanged => this.Any(x => x.HasChanged);
    }
}
