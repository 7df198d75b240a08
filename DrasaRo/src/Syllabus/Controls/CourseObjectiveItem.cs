/*
 * Wraps one course objective record as an editable row. The constructor copies the record's fields
 * into notifying properties and keeps the record as a baseline. HasChanged compares the current
 * values with that baseline field by field, and NewSubject builds the record to save from the
 * current values.
 */
using SelnoNor.Syllabus;

namespace DrasaRo.Syllabus.Controls
{
    public class CourseObjectiveItem : NNViewModel.ViewModel
    {
        /// <summary>
        /// The record as loaded. It is set only in the constructor, so HasChanged stays true after
        /// a save until the row is rebuilt.
        /// </summary>
        private CourseObjectiveDetail _course;

        public CourseObjectiveItem(CourseObjectiveDetail course)
        {
            ID = course.ID;
            SubjectRef = course.SubjectRef;
            Subject = course.Subject;
            EmergingLevel = course.EmergingLevel;
            ExpectedLevel = course.ExpectedLevel;
            ExceedingLevel = course.ExceedingLevel;
            _course = course;
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
        }

        public bool HasChanged => ID != _course.ID || SubjectRef != _course.SubjectRef || Subject != _course.Subject ||
                                  EmergingLevel != _course.EmergingLevel || ExpectedLevel != _course.ExpectedLevel ||
                                  ExceedingLevel != _course.ExceedingLevel;


        /// <summary>
        /// CourseObjectiveRef is not edited in the row, so it is carried over from the baseline.
        /// </summary>
        public CourseObjectiveDetail NewSubject =>
            new CourseObjectiveDetail
            {
                ID = ID, SubjectRef = SubjectRef, Subject = Subject, EmergingLevel = EmergingLevel,
                ExpectedLevel = ExpectedLevel, ExceedingLevel = ExceedingLevel, CourseObjectiveRef = _course.CourseObjectiveRef
            };

        #region Properties
        /// <summary>
        /// Unlike the other fields, ID is a plain property and raises no change notification.
        /// </summary>
        public int ID { get; set; }

        public string SubjectRef
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string Subject
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string EmergingLevel
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string ExpectedLevel
        {
            get => Getstring();
            set => SetValue(value);
        }

        public string ExceedingLevel
        {
            get => Getstring();
            set => SetValue(value);
        }

        #endregion
    }
}
