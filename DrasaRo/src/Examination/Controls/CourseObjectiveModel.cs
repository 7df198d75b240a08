/*
 * Shows the objectives of a course syllabus. UpdateView copies the title, description and text
 * books from a CourseSyllabus and rebuilds the objective rows from a CourseObjectiveList created
 * with the syllabus reference.
 */
using NNViewModel;
using System.Collections.ObjectModel;

using SelnoNor.Syllabus;
using DrasaRo.Syllabus.Controls;

namespace DrasaRo.Examination.Controls
{
    public class CourseObjectiveModel : ViewModel
    {
        public CourseObjectiveModel()
        {
        }

        public override void UpdateView<T>(T item)
        {
            // The header name is set on every call. When the item is not a CourseSyllabus, the
            // rest of the view keeps its earlier values.
            HeaderName = "Course Objective";

            if (!(item is CourseSyllabus courseSyllabus))
                return;
            SyllabusRef = courseSyllabus.SyllabusRef;
            Title = courseSyllabus.Title;
            CourseDescription = courseSyllabus.CourseDescription;
            CourseTextBooks = courseSyllabus.CourseTextBooks;

            // A new collection replaces the old one, so the bound grid sees a single property
            // change.
            CourseObjectiveRows = new ObservableCollection<CourseObjectiveItem>(new CourseObjectiveList(SyllabusRef));
        }

        /// <summary>
        /// A new collection is built on every read, so changes made to it are not kept.
        /// </summary>
        public ObservableCollection<object> CourseGradingRows
        {
            get { return new ObservableCollection<object>(CourseGradings.Values); }
        }

        public ObservableCollection<CourseObjectiveItem> CourseObjectiveRows
        {
            get { return GetValue<ObservableCollection<CourseObjectiveItem>>(); }
            set { SetValue(value); }
        }

        public CourseObjectiveItem CourseObjectiveRow
        {
            get { return GetValue<CourseObjectiveItem>(); }
            set { SetValue(value); }
        }

        public string HeaderName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string SyllabusRef
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Title
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string CourseDescription
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string CourseTextBooks
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
    }
}
