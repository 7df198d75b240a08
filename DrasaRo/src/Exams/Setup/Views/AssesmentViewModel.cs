/*
 * Turns one assessment's header (AssesmentContent) into an editable score sheet with one row per
 * student in the class, and saves edited rows back to the AssesmentSheets store.
 * AssesmentViewModel copies the header fields and builds a StudentAssesments list. That list reads
 * each student's stored sheet, or makes a blank one from the header, and wraps it in a
 * StudentAssesment row. Each row keeps the sheet it was loaded from, so IsChanged compares against
 * it field by field, and Apply saves only changed rows and then reloads each one from its saved
 * sheet. Score cells are held as text and totalled as the user edits.
 */
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.Exams;
using SelnoNor.Profile;
using SelnoNor.Syllabus;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NNViewModel;
using NNPrinter;
using DatabaseInterface;

namespace DrasaRo.Exams.Setup.Views
{
    public class AssesmentViewModel : ViewModel
    {
        private AssesmentContent _assesmentContent = null;
        /// <summary>
        /// _studentAssesments is set only by UpdateView(content), so Apply and IsChanged need an
        /// instance made with the content constructor.
        /// </summary>
        private StudentAssesments _studentAssesments;

        public AssesmentViewModel()
        {
        }

        public AssesmentViewModel(AssesmentContent assesmentContent)
            :this()
        {
            _assesmentContent = assesmentContent;
            UpdateView(_assesmentContent);
        }

        public void Apply()
        {
            _studentAssesments.Apply();
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }

        private void UpdateView(AssesmentContent content)
        {
            ID = content.ID;
            AcademicYear = content.AcademicYear;
            ClassRef = content.ClassRef;
            ClassName = content.ClassName;
            Subject = content.Subject;
            AssesmentRef = content.AssesmentRef;
            AssessorName = content.AssessorName;
            AssessorRef = content.AssessorRef;
            AssesmentDate = content.AssesmentDate;
            // A header without a colour falls back to the first entry of ColorTextList.Values.
            ColourText = content.ColourText ?? ColorTextList.Values.First();
            Column1Name = content.Column1Name;
            Column2Name = content.Column2Name;
            Column3Name = content.Column3Name;
            Column4Name = content.Column4Name;

            _studentAssesments = new StudentAssesments(content);
            // The new collection holds the same row objects as _studentAssesments, so edits made
            // through the grid are what Apply saves. Rows added to or removed from AssesmentItems
            // are not.
            AssesmentItems = new ObservableCollection<StudentAssesment>(_studentAssesments);
        }

        public bool IsChanged {
            get 
            {
                return _studentAssesments.IsChanged;
            }
        }

        public Action AppendAssesment { get; set; }

        public ObservableCollection<StudentAssesment> AssesmentItems
        {
            get { return GetValue<ObservableCollection<StudentAssesment>>("AssesmentItems"); }
            set { SetValue("AssesmentItems", value); }
        }

        #region ViewItem

        public StudentAssesment AssesmentItem
        {
            get { return GetValue<StudentAssesment>("AssesmentItem"); }
            set { SetValue("AssesmentItem", value); }
        }

        #endregion

        /// <summary>
        /// Gets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public PageLayout PageSize
        {
            get { return PageLayout.A4; }
        }

        /// <summary>
        /// The outer width and the page height take 30 off the A4 size, and the inner page width
        /// takes 60.
        /// </summary>
        public double OuterPageWidth
        {
            get
            {
                return PageSize.Size.Width - 30;
            }
        }

        public double PageWidth
        {
            get
            {
                return PageSize.Size.Width - 60;
            }
        }

        public double PageHeight
        {
            get
            {
                return PageSize.Size.Height - 30;
            }
        }

        #region CourseGrading

        public ObservableCollection<object> CourseGradingRows
        {
            // Each read builds a new collection from CourseGradings.Values, so a binding sees the
            // values as they were when it read the property.
            get { return new ObservableCollection<object>(CourseGradings.Values); }
        }


        #endregion

        #region Properties

        /// <summary>
        /// ID, AcademicYear, ClassRef and AssessorRef are plain properties that raise no change
        /// notice, unlike the ones stored through GetValue and SetValue.
        /// </summary>
        public int ID { get; set; }
        public string AcademicYear { get; set; }
        public string ClassRef { get; set; }
        public string ClassName { get { return GetValue<string>("ClassName"); } set { SetValue("ClassName", value); } }
        public string AssesmentRef { get { return Getstring("AssesmentRef"); } set { SetValue("AssesmentRef", value); } }
        public DateTime AssesmentDate { get { return GetValue<DateTime>("AssesmentDate"); } set { SetValue("AssesmentDate", value); } }
        public string AssessorRef { get; set; }
        public string AssessorName { get { return GetValue<string>("AssessorName"); } set { SetValue("AssessorName", value); } }
        public string Subject { get { return GetValue<string>("Subject"); } set { SetValue("Subject", value); } }
        public ColourTextBlock ColourText { get { return GetValue<ColourTextBlock>("ColourText"); } set { SetValue("ColourText", value); } }
        public string Column1Name { get { return GetValue<string>("Column1Name"); } set { SetValue("Column1Name", value); } }
        public string Column2Name { get { return GetValue<string>("Column2Name"); } set { SetValue("Column2Name", value); } }
        public string Column3Name { get { return GetValue<string>("Column3Name"); } set { SetValue("Column3Name", value); } }
        public string Column4Name { get { return GetValue<string>("Column4Name"); } set { SetValue("Column4Name", value); } }

        #endregion

    }

    /// <summary>
    /// Holds one row per student allocated to the assessment's class, in the order given by each
    /// allocation item's ToString.
    /// </summary>
    public class StudentAssesments : List<StudentAssesment>
    {
        private AssesmentSheets _assesmentSheets;

        public StudentAssesments(AssesmentContent assesmentContent)
        {
            var studentAllocatedClasses = DatabaseInterface.DatabaseFactory.Model<AllocatePersonClasses>().GetClassRefItems(assesmentContent.ClassRef).OrderBy(x => x.ToString());
            _assesmentSheets = DatabaseInterface.DatabaseFactory.Model<AssesmentSheets>();
            // Allocation entries without a StudentRef are skipped, so only students get rows.
            var students = studentAllocatedClasses.Where(x => !string.IsNullOrEmpty(x.StudentRef));
            foreach (var student in students)
            {
                // A stored sheet for this assessment and student is reused; otherwise a new one is
                // filled from the header and the student's name. Either way the row is loaded from
                // that sheet, so it starts out unchanged.
                var assesmentSheet = _assesmentSheets.GetItem(assesmentContent.AssesmentRef, student.StudentRef) ?? new AssesmentSheet() 
                {
                    AssesmentRef = assesmentContent.AssesmentRef,
                    AssesmentDate = assesmentContent.AssesmentDate,
                    AssessorName = assesmentContent.AssessorName,
                    AssessorRef = assesmentContent.AssessorRef,
                    AcademicYear = assesmentContent.AcademicYear,
                    ClassRef = assesmentContent.ClassRef,
                    Subject = assesmentContent.Subject,
                    Name = student.Name,
                    NameRef = student.StudentRef,
                };
                // Count is read before Add, so the first student gets 0, which displays as index
                // 1.
                Add( new StudentAssesment(Count, assesmentContent, assesmentSheet));
            }
        }

        public void Apply()
        {
            foreach(var assesment in this.Where(x => x.IsChanged))
            {
                var assesmentSheet = assesment.NewAssesmentSheet;
                // SetItem's return becomes the sheet's ID. Reloading the row from that sheet makes
                // it the row's new baseline, so IsChanged turns false and a second Apply saves
                // nothing more.
                assesmentSheet.ID = _assesmentSheets.SetItem(assesmentSheet);
                assesment.SetValue(assesmentSheet);
            }
        }

        public bool IsChanged
        {
            get
            {
                // This is true as soon as any row differs from its loaded sheet; an empty list
                // gives false.
                return (this.FirstOrDefault(x => x.IsChanged) != null);
            }
        }
    }

    /// <summary>
    /// Holds one student's line on the sheet. Its values are stored through the base view model's
    /// GetValue and SetValue, and _assesmentSheet is the last loaded or saved copy, used as the
    /// baseline for change checks.
    /// </summary>
    public class StudentAssesment : ViewModel
    {
        private AssesmentSheet _assesmentSheet;
        public StudentAssesment(int count, AssesmentContent content, AssesmentSheet sheet)
        {
            // The format " 0" puts a literal space before the whole number, so count 0 displays as
            // " 1".
            Index = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0: 0}", count + 1);
            SetValue(sheet);
        }

        /// <summary>
        /// An edit to any of the four score columns recomputes Total as their sum; for example, 4,
        /// 3.5, blank and 2 give "9.5". On the first load _assesmentSheet is still null because
        /// SetValue assigns it last, so Total is taken from the sheet instead of being summed.
        /// Total's own name is not in the list, so setting it triggers no second sum.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (_assesmentSheet == null)
            {
                return;
            }
            if (info == "Column1Name" || info == "Column2Name" || info == "Column3Name" || info == "Column4Name")
            {
                Total = (GetDoubleValue("Column1Name") + GetDoubleValue("Column2Name") + GetDoubleValue("Column3Name") + GetDoubleValue("Column4Name")).ToString();
                return;
            }
        }


        /// <summary>
        /// Loads every field from a sheet and makes that sheet the baseline for IsChanged.
        /// _assesmentSheet is assigned only after all the fields are set.
        /// </summary>
        public void SetValue(AssesmentSheet sheet)
        {
            ID = sheet.ID;
            AssesmentRef = sheet.AssesmentRef;
            ClassRef = sheet.ClassRef;
            AcademicYear = sheet.AcademicYear;
            AssesmentDate = sheet.AssesmentDate;
            AssessorName = sheet.AssessorName;
            AssessorRef = sheet.AssessorRef;
            Subject = sheet.Subject;
            Name = sheet.Name;
            NameRef = sheet.NameRef;
            // The score setters normalise through CheckNumber, so a stored 0 shows as an empty
            // cell.
            Column1Name = sheet.Column1Value.ToString();
            Column2Name = sheet.Column2Value.ToString();
            Column3Name = sheet.Column3Value.ToString();
            Column4Name = sheet.Column4Value.ToString();
            // On later reloads, the Total summed by the column setters is replaced here by the
            // sheet's own Total.
            Total = sheet.Total.ToString();
            Comment = sheet.Comment;
            IsCompleted = sheet.IsCompleted;
            _assesmentSheet = sheet;
        }

        /// <summary>
        /// Empty or non-numeric cells count as 0, so blank scores add nothing to the total and
        /// compare equal to a stored 0.
        /// </summary>
        private double GetDoubleValue(string property)
        {
            double value;
            CheckNumber(GetValue<string>(property), out value);
            return value;
        }

        private string CheckNumber(string strValue)
        {
            double value;
            return CheckNumber(strValue, out value);
        }

        /// <summary>
        /// Parses with the current culture, and text that does not parse becomes 0. Only positive
        /// values are kept, returned as value.ToString(): "7.50" becomes "7.5", while "0", "-3" and
        /// "abc" all become an empty string.
        /// </summary>
        private string CheckNumber(string strValue, out double value)
        {
            if (!double.TryParse(strValue, out value))
            {
                value = 0;
            }

            if (value > 0)
            {
                return value.ToString();
            }
            return string.Empty;

        }

        /// <summary>
        /// Builds a fresh sheet from the row's current values on each read, with the score text
        /// parsed back to numbers.
        /// </summary>
        public AssesmentSheet NewAssesmentSheet
        {
            get
            {
                return new AssesmentSheet()
                {
                    ID = this.ID,
                    AssesmentRef = this.AssesmentRef,
                    ClassRef = this.ClassRef,
                    AcademicYear = this.AcademicYear,
                    AssesmentDate = this.AssesmentDate,
                    AssessorName = this.AssessorName,
                    AssessorRef = this.AssessorRef,
                    Subject = this.Subject,
                    Name = this.Name,
                    NameRef = this.NameRef,
                    Column1Value = GetDoubleValue("Column1Name"),
                    Column2Value = GetDoubleValue("Column2Name"),
                    Column3Value = GetDoubleValue("Column3Name"),
                    Column4Value = GetDoubleValue("Column4Name"),
                    Comment = this.Comment,
                    IsCompleted = this.IsCompleted
                };
            }
        }

        /// <summary>
        /// Compares every saved field against the baseline sheet. Scores are compared as parsed
        /// numbers, so "5" matches a stored 5 and a blank cell matches a stored 0. Total is not
        /// compared, since it is derived from the scores.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return 
                        (_assesmentSheet.ID != ID) ||
                        (_assesmentSheet.AssesmentRef != AssesmentRef) ||
                        (_assesmentSheet.ClassRef != ClassRef) ||
                        (_assesmentSheet.AcademicYear != AcademicYear) ||
                        (_assesmentSheet.AssesmentDate != AssesmentDate) ||
                        (_assesmentSheet.AssessorName != AssessorName) ||
                        (_assesmentSheet.AssessorRef != AssessorRef) ||
                        (_assesmentSheet.Subject != Subject) ||
                        (_assesmentSheet.Name != Name) ||
                        (_assesmentSheet.NameRef != NameRef) ||
                        (_assesmentSheet.Column1Value != GetDoubleValue("Column1Name")) ||
                        (_assesmentSheet.Column2Value != GetDoubleValue("Column2Name")) ||
                        (_assesmentSheet.Column3Value != GetDoubleValue("Column3Name")) ||
                        (_assesmentSheet.Column4Value != GetDoubleValue("Column4Name")) ||
                        (_assesmentSheet.Comment != Comment) ||
                        (_assesmentSheet.IsCompleted != IsCompleted);
            }
        }

        #region Properties
        public string Index { get { return Getstring("Index"); } set { SetValue("Index", value); } }
        /// <summary>
        /// Changed only by SetValue, so a row keeps the ID its sheet was loaded or saved with.
        /// </summary>
        public int ID {  get; private set; }
        public string AssesmentRef { get { return Getstring("AssesmentRef"); } set { SetValue("AssesmentRef", value); } }
        public string ClassRef {get { return Getstring("ClassRef"); } set { SetValue("ClassRef", value); } }
        public string AcademicYear { get { return Getstring("AcademicYear"); } set { SetValue("AcademicYear", value); } }
        public DateTime AssesmentDate { get { return GetValue<DateTime>("AssesmentDate"); } set { SetValue("AssesmentDate", value); } }
        public string AssessorName { get { return Getstring("AssessorName"); } set { SetValue("AssessorName", value); } }
        public string AssessorRef { get { return Getstring("AssessorRef"); } set { SetValue("AssessorRef", value); } }
        public string Subject { get { return Getstring("Subject"); } set { SetValue("Subject", value); } }
        public string Name { get { return Getstring("Name"); } set { SetValue("Name", value); } }
        public string NameRef { get { return Getstring("NameRef"); } set { SetValue("NameRef", value); } }
        /// <summary>
        /// Typed text is normalised on the way in, so zero, negative or non-numeric input is stored
        /// as an empty string.
        /// </summary>
        public string Column1Name { get { return Getstring("Column1Name"); } set { SetValue("Column1Name", CheckNumber(value)); } }
        public string Column2Name { get { return Getstring("Column2Name"); } set { SetValue("Column2Name", CheckNumber(value)); } }
        public string Column3Name { get { return Getstring("Column3Name"); } set { SetValue("Column3Name", CheckNumber(value)); } }
        public string Column4Name { get { return Getstring("Column4Name"); } set { SetValue("Column4Name", CheckNumber(value)); } }
        public string Total { get { return Getstring("Total"); } set { SetValue("Total", CheckNumber(value)); } }
        public string Comment { get { return Getstring("Comment"); } set { SetValue("Comment", value); }}
        public bool IsCompleted { get { return GetValue<bool>("IsCompleted"); } set { SetValue("IsCompleted", value); }}

        #endregion 

    }
}
