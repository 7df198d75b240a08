/*
 * Loads the objective rows of one syllabus, looked up by its reference, and saves back only the
 * rows whose values differ from what was loaded.
 */
using System.Collections.Generic;
using System.Linq;
using DatabaseInterface;
using SelnoNor.Syllabus;

namespace DrasaRo.Syllabus.Controls
{
    public class CourseObjectiveList : List<CourseObjectiveItem>
    {
        public CourseObjectiveList(string syllabusRef)
        {
            var subjectRefItems = DatabaseFactory.Model<CourseObjectiveDetails>().GetSubjectRefItems(syllabusRef);
            foreach (var t in subjectRefItems)
            {
                Add(new CourseObjectiveItem(t));
            }
        }

        public void Apply()
        {
            CourseObjectiveDetails courseObjectiveDetails = DatabaseFactory.Model<CourseObjectiveDetails>();
            // Unchanged rows are skipped, so an untouched list makes no writes.
            foreach (CourseObjectiveItem t in this.Where(x => x.HasChanged))
            {
                courseObjectiveDetails.SetItem(t.NewSubject);
            }
        }

        /// <summary>
        /// True as soon as any one row has changed.
        /// </summary>
        public bool HasChanged => this.FirstOrDefault(x => x.HasChanged) != null;
    }
}
