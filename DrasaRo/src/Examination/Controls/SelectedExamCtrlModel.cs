/*
 * Holds the state of one day slot in the exam week grid: its day, the assessment it shows, and the
 * hour, minute and second text the view edits. Showing an assessment moves it onto the slot's day
 * but keeps its time. Drops from another slot or from outside show the assessment and save it at
 * once. The date editor writes the edited time back before it opens, and hiding only empties the
 * slot without saving.
 */
using System;
using System.Windows;
using DatabaseInterface;
using SelnoNor.Exams;
using NNViewModel;

namespace DrasaRo.Examination.Controls
{
    public class SelectedExamCtrlModel : ViewModel
    {
        /// <summary>
        /// Fetched from DatabaseFactory on each access instead of being held in a field.
        /// </summary>
        private static AssesmentContents _assesmentContents => DatabaseFactory.Model<AssesmentContents>();

        /// <summary>
        /// The day this slot stands for, and only its date part is used. The parameterless
        /// constructor leaves it at DateTime.MinValue.
        /// </summary>
        private DateTime _defaultDateTime;
        public SelectedExamCtrlModel()
        {
            // The slot starts collapsed and empty, and the placeholder texts stay until an
            // assessment is shown.
            HidePanel();
            Examiner = "Test";
            Subject = "SubTest";
            ClassName = "Class Name";
        }

        public SelectedExamCtrlModel(DateTime dateTime):this()
        {
            _defaultDateTime = dateTime;
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
        }

        public override void UpdateView<T>(T item)
        {
            // Items that are not an AssesmentContent are ignored.
            if (!(item is AssesmentContent assesmentContent)) return;
            ShowPanel(assesmentContent);
        }

        public void UpdateDrop(SelectedExamCtrlModel model)
        {
            // This must run before model.HidePanel, which sets the source model's AssesmentContent
            // to null. ShowPanel also moves the content onto this slot's day before Store saves
            // it.
            ShowPanel(model.AssesmentContent);
            model.HidePanel();
            Store();
        }

        public void UpdateDrop(AssesmentContent assesmentContent)
        {
            // Prefers the stored item with the same subject, class and course objective in this
            // day's exam period, so a dropped entry is replaced by its saved record when one exists.
            var content = _assesmentContents.GetItem(assesmentContent.SubjectRef,
                assesmentContent.ClassRef,
                assesmentContent.CourseObjectiveRef, assesmentContent.AcademicYear, _defaultDateTime) ?? assesmentContent;
            ShowPanel(content);
            Store();
        }

        /// <summary>
        /// A placed or moved exam is stored with its new date at once, so the week grid shows it
        /// again when it reloads.
        /// </summary>
        private void Store()
        {
            if (string.IsNullOrEmpty(AssesmentContent.AssesmentRef))
                AssesmentContent.AssesmentRef = _assesmentContents.NewAssesmentRef();
            _assesmentContents.SetItem(AssesmentContent);
        }

        public void StartDrop<T>(T sender) where T:System.Windows.DependencyObject
        {
            // The model itself is the drag payload, and SelectedExamCtrl.OnDrop recognises it by
            // its type.
            DragDrop.DoDragDrop(sender, this, DragDropEffects.Move);
        }

        public AssesmentContent AssesmentContent { get; private set; }

        public Visibility Visible
        {
            get { return GetValue<Visibility>("Visible"); }
            set { SetValue("Visible", value); }
        }

        public string TextHour
        {
            get { return Getstring("TextHour"); }
            set { SetValue("TextHour", ToTwoDecimal(value)); }
        }

        public string TextMin
        {
            get { return Getstring("TextMin"); }
            set { SetValue("TextMin", ToTwoDecimal(value)); }
        }

        public string TextSec
        {
            get { return Getstring("TextSec"); }
            set { SetValue("TextSec", ToTwoDecimal(value)); }
        }

        public string Examiner
        {
            get { return Getstring("Examiner"); }
            set { SetValue("Examiner", value); }
        }

        public string Subject
        {
            get { return Getstring("Subject"); }
            set { SetValue("Subject", value); }
        }

        public string ClassName
        {
            get { return Getstring("ClassName"); }
            set { SetValue("ClassName", value); }
        }

        public void ShowPanel(AssesmentContent assesmentContent)
        {
            // Changes the passed object itself: an exam at 14:30 dropped here keeps 14:30 but
            // takes this slot's date, and SetTime then gives "14", "30" and "00".
            assesmentContent.AssesmentDate = _defaultDateTime.Date+assesmentContent.AssesmentDate.TimeOfDay;
            SetTime(assesmentContent);
            Subject = assesmentContent.Subject;
            ClassName = assesmentContent.ClassName;
            Examiner = assesmentContent.AssessorName;
            AssesmentContent = assesmentContent;
            Visible = Visibility.Visible;
        }

        private void SetTime(AssesmentContent assesmentContent)
        {
            TextHour = assesmentContent.AssesmentDate.Hour.ToString();
            TextMin = assesmentContent.AssesmentDate.Minute.ToString();
            TextSec = assesmentContent.AssesmentDate.Second.ToString();
        }

        private TimeSpan GetTime()
        {
            // A field that is not a plain integer, such as "ab" from the ToTwoDecimal fallback,
            // makes int.Parse throw FormatException.
            return new TimeSpan(int.Parse(TextHour), int.Parse(TextMin), int.Parse(TextSec));
        }

        private string FormatTime(string info)
        {
            return (Getstring(info) + "000").Substring(0, 2);
        }

        public void HidePanel()
        {
            Visible = Visibility.Collapsed;
            AssesmentContent = null;
        }

        private string ToTwoDecimal(string value)
        {
            // Numbers from 0 to 99 become two digits, so "5" gives "05". Anything else keeps its
            // first two characters after zero padding: "123" gives "12", and both "" and null give
            // "00".
            string formatted = (value + "000").Substring(0, 2);
            if (int.TryParse(value, out int dec) && dec >= 0 && dec < 100)
            {
                formatted = dec.ToString("D2");
            }
            return formatted;
        }

        public void ShowExamDateView()
        {
            // An empty slot has no exam to edit.
            if (AssesmentContent == null) return;
            // Replaces the time of day with the edited fields and keeps the date, so "09", "05"
            // and "00" give that day at 09:05:00.
            AssesmentContent.AssesmentDate = AssesmentContent.AssesmentDate.Date + GetTime();
            var view = new CreateExamDateView {Owner = Application.Current.MainWindow};
            view.DataModel.UpdateView(AssesmentContent);
            // Once the dialog is accepted, ShowPanel reloads the shown fields from the content and
            // moves it onto this slot's day. Nothing is stored here.
            if (view.ShowDialog() == true)
                ShowPanel(AssesmentContent);
        }
    }
}
