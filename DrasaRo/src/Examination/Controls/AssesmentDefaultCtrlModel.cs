/*
 * Backs an assessment grid screen. A view model holds the header values (class, subject, four
 * column captions, assessor and date) and the grid rows, and keeps one row list per
 * class-and-subject pair in a dictionary under the current key. UpdateView with an
 * AssesmentContent switches the pair: the first time a pair is seen, its rows are built from the
 * students allocated to that class and academic year, and each row loads any stored sheet for that
 * assessment reference. SaveAssesmentContent writes the header and gives the content a reference,
 * which SaveAssesmentSheets then puts on every row it writes. HasChanged compares header values
 * and rows with what was loaded or last saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DatabaseInterface;
using SelnoNor.Calendar;
using SelnoNor.Exams;
using SelnoNor.Profile;
using SelnoNor.Syllabus;
using DrasaRo.Search;
using NNSkinEditor;
using NNViewModel;

namespace DrasaRo.Examination.Controls
{
    public class AssesmentDefaultCtrlModel : SkinViewModel
    {
        /// <summary>
        /// One row list per class-and-subject key. A list is created the first time its pair is
        /// seen and is kept for the life of the model, so rows edited for one pair are still there
        /// after switching to another pair and back.
        /// </summary>
        private Dictionary<string, ClassAssesments> _classDict = new Dictionary<string, ClassAssesments>();
        /// <summary>
        /// Key of the pair shown now. HasChanged and SaveAssesmentContent find the current list
        /// through it.
        /// </summary>
        private string _key;
        private SkinLayouts _skinLayouts;

        public AssesmentDefaultCtrlModel()
        {
            _skinLayouts = DatabaseFactory.Model<SkinLayouts>();
            // The constructor expects a skin named "AssesmentView" to exist, and when the skin has
            // any image items, one named "RendaRixLogo".
            var skin = _skinLayouts.Data.FirstOrDefault(x => x.Name == "AssesmentView");
            if (skin.ImageItems.Count > 0)
                ShowImage = skin.ImageItems.FirstOrDefault(x => x.Name == "RendaRixLogo").ImageBytes;

            // The placeholder values give the first, empty grid a key of its own: "Class" +
            // "Subject" makes "ClassSubject", with no separator, while UpdateAssesmentContent
            // would build "Class_Subject" for the same pair.
            AssesmentDate = DateTime.Now;
            ClassName = "Class";
            Subject = "Subject";
            _key = ClassName + Subject;
            if (!_classDict.ContainsKey(_key))
                _classDict.Add(_key, new ClassAssesments());

            AssessorName = "Tester Name";
            // The parameterless ClassAssesments holds 26 blank rows. The grid gets a new
            // collection that holds the same row objects as the stored list, so an edit to a row
            // is seen through both, but rows added to the grid are not added to the list.
            AssesmentItems = new ObservableCollection<SkinViewModel>(_classDict[_key]);

            SearchCommand = new Command(SearchCommandExecute);

            Column1Name = "Column 1\n(25)";
            Column2Name = "Column 2\n(25)";
            Column3Name = "Column 3\n(25)";
            Column4Name = "Column 4\n(25)";
            HideColumn1 = Visibility.Visible;
            HideColumn2 = Visibility.Visible;
            HideColumn3 = Visibility.Visible;
            HideColumn4 = Visibility.Visible;
        }

        /// <summary>
        /// Each idle tick raises HasChanged again, so anything bound to it reads the getter once
        /// more. The getter compares values rather than tracking edits. Nothing is raised while the
        /// key is null or empty.
        /// </summary>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            if (string.IsNullOrEmpty(_key))
                return;

            NotifyPropertyChanged("HasChanged");
        }

        /// <summary>
        /// While UpdateAssesmentContent has set the grid to null, header changes go no further than
        /// the base notice.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (AssesmentItems == null)
                return;

            // A new date is pushed into every row. Each row then reports a difference from its
            // loaded sheet until a save writes the new date.
            if (info == "AssesmentDate")
            {
                // The cast holds because every list built by ClassAssesments contains only
                // ClassAssesmentItem rows.
                foreach (ClassAssesmentItem item in AssesmentItems)
                    item.AssesmentDate = AssesmentDate;
            }
        }

        public Command SearchCommand { get; set; }

        /// <summary>
        /// Opens the search dialog in examiner mode for the current academic year, modal over the
        /// main window. Only a confirmed result (true) replaces the assessor name and reference;
        /// the name is the first name and surname joined by one space. Cancelling or closing the
        /// dialog leaves both as they were.
        /// </summary>
        private void SearchCommandExecute(object parameter)
        {
            var search = new SearchView();
            search.DataModel.IsSearchExaminer = true;
            search.DataModel.AcademicYearRef = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
            search.Owner = Application.Current.MainWindow;
            bool? result = search.ShowDialog();
            if (result == true)
            {
                AssessorName = search.DataModel.Firstname + " " + search.DataModel.Surname;
                // AssessorRef is a plain property that raises no change notice. HasChanged picks
                // up the new reference on the next idle tick.
                AssessorRef = search.DataModel.ProfileRef;
            }
        }

        public override void Save()
        {
        }

        /// <summary>
        /// Only an AssesmentContent is written; any other item is handed back unchanged.
        /// </summary>
        public override object Save<T>(T item)
        {
            var assesmentContent = item as AssesmentContent;
            if (assesmentContent != null)
                return SaveAssesmentContent(assesmentContent);
            return item;
        }

        /// <summary>
        /// Writes the header of the current pair. When no list exists under the current key, the
        /// content is returned untouched and nothing is stored. A content without a reference gets
        /// a new one before the write. The screen's captions go both to the content and to the
        /// stored list, so HasChanged stops reporting caption edits after a save. The ID returned
        /// by SetItem is kept on the content.
        /// </summary>
        public AssesmentContent SaveAssesmentContent(AssesmentContent contentItem)
        {
            if (!_classDict.TryGetValue(_key, out var item))
                return contentItem;

            var assesmentDB = DatabaseFactory.Model<AssesmentContents>();

            if (string.IsNullOrEmpty(contentItem.AssesmentRef))
                contentItem.AssesmentRef = assesmentDB.NewAssesmentRef();
            contentItem.Column1Name = item.Column1Name = Column1Name;
            contentItem.Column2Name = item.Column2Name = Column2Name;
            contentItem.Column3Name = item.Column3Name = Column3Name;
            contentItem.Column4Name = item.Column4Name = Column4Name;
            contentItem.AssesmentDate = AssesmentDate;
            contentItem.AssessorName = AssessorName;
            contentItem.AssessorRef = AssessorRef;
            contentItem.ID = assesmentDB.SetItem(contentItem);

            return contentItem;
        }

        /// <summary>
        /// Writes the grid rows as sheets. Rows whose HasChanged is false are skipped, and so are
        /// rows missing a student or class reference (IsEmpty), such as the blank filler rows.
        /// Every sheet written is stamped with the content's assessor, whatever the row held.
        /// </summary>
        public void SaveAssesmentSheets(AssesmentContent contentItem)
        {
            var sheetsDB = DatabaseFactory.Model<AssesmentSheets>();
            // The sheets carry the content's reference, by which the content finds them again.
            var assesmentRef = contentItem.AssesmentRef;
            foreach (var item in AssesmentItems.Select(x => (ClassAssesmentItem)x).Where(x => x.HasChanged))
            {
                if (item.IsEmpty) continue;
                // NewAssesmentSheet copies the row into the row's own baseline sheet and returns
                // that same object, so the sheet written is the one HasChanged compares against
                // afterwards.
                var sheet = item.NewAssesmentSheet;
                sheet.AssessorName = contentItem.AssessorName;
                sheet.AssessorRef = contentItem.AssessorRef;
                // A content without a reference leaves it to the first written sheet: it reuses that
                // sheet's reference if it has one, otherwise it asks for a new one. Every later
                // sheet in the loop is then given the same reference.
                if (string.IsNullOrEmpty(assesmentRef))
                {
                    if (string.IsNullOrEmpty(sheet.AssesmentRef))
                        assesmentRef = sheetsDB.NewAssesmentSheetRef();
                    else
                        assesmentRef = sheet.AssesmentRef;
                }
                sheet.AssesmentRef = assesmentRef;
                // The stored ID is kept, so the next save updates this sheet.
                item.ID = sheetsDB.SetItem(sheet);
            }
        }

        /// <summary>
        /// Dispatches on the runtime type; anything other than a sheet array or a content is
        /// ignored.
        /// </summary>
        public override void UpdateView<T>(T item)
        {
            if (item is AssesmentSheet[] assesmentSheets)
                UpdateAssesmentSheet(assesmentSheets);
            else if (item is AssesmentContent assesmentContent)
                UpdateAssesmentContent(assesmentContent);
        }

        private void UpdateAssesmentSheet(AssesmentSheet[] assesmentSheets)
        {
        }

        /// <summary>
        /// Switches the screen to the content's class and subject. The key joins the trimmed class
        /// and subject with an underscore: " 7A " and "Maths" give "7A_Maths". Because both are
        /// trimmed, the content must carry a non-null class and subject.
        /// </summary>
        private void UpdateAssesmentContent(AssesmentContent assesmentContent)
        {
            // The rows shown are let go first, so the header values set below do not reach the
            // rows of the pair shown before.
            AssesmentItems = null;
            // The key shown before is kept so that a reload of the same pair can be told apart
            // from a switch.
            var previousKey = _key;
            ClassName = assesmentContent.ClassName;
            Subject = assesmentContent.Subject;
            _key = ClassName.Trim() + "_" + Subject.Trim();
            // Only a pair not seen before takes its column names, assessor and date from the
            // content. Switching back to a pair already in the dictionary shows its own header
            // again; the same pair once more keeps the header values the screen holds now.
            if (!_classDict.TryGetValue(_key.Trim(), out var item))
            {
                Column1Name = assesmentContent.Column1Name;
                Column2Name = assesmentContent.Column2Name;
                Column3Name = assesmentContent.Column3Name;
                Column4Name = assesmentContent.Column4Name;
                AssessorName = assesmentContent.AssessorName;
                AssessorRef = assesmentContent.AssessorRef;
                AssesmentDate = assesmentContent.AssesmentDate;
                ClassName = assesmentContent.ClassName;
                Subject = assesmentContent.Subject;
                // Building the list reads the allocated students and each student's stored sheet
                // from the database. After that, the pair's rows are reused from the dictionary
                // rather than read again.
                item = new ClassAssesments(assesmentContent);
                _classDict[_key] = item;
            }
            else if (_key != previousKey)
            {
                Column1Name = item.Column1Name;
                Column2Name = item.Column2Name;
                Column3Name = item.Column3Name;
                Column4Name = item.Column4Name;
                AssessorName = item.AssessorName;
                AssessorRef = item.AssessorRef;
                AssesmentDate = item.AssesmentDate;
            }
            // Column 1 always shows. Columns 2 to 4 are hidden when their caption is null or
            // empty: captions "Oral", "", null and "Test" show columns 1 and 4 only. Hidden
            // columns keep their layout space, since Hidden is used rather than Collapsed.
            HideColumn1 = Visibility.Visible;
            HideColumn2 = string.IsNullOrEmpty(Column2Name) ? Visibility.Hidden : Visibility.Visible;
            HideColumn3 = string.IsNullOrEmpty(Column3Name) ? Visibility.Hidden : Visibility.Visible;
            HideColumn4 = string.IsNullOrEmpty(Column4Name) ? Visibility.Hidden : Visibility.Visible;
            // The grid is rebuilt from the stored list, so edits made before switching away appear
            // again.
            AssesmentItems = new ObservableCollection<SkinViewModel>(item);
        }

        /// <summary>
        /// True when the assessor reference or any caption differs from the stored list, or when
        /// any row reports a change. False when no list exists under the current key. The assessor
        /// name and date are left out of the header comparison; a date change still reaches the
        /// rows through NotifyPropertyChanged.
        /// </summary>
        public override bool HasChanged
        {
            get
            {
                if (_classDict.TryGetValue(_key, out var item))
                {
                    if (AssessorRef != item.AssessorRef ||
                        Column1Name != item.Column1Name ||
                        Column2Name != item.Column2Name ||
                        Column3Name != item.Column3Name ||
                        Column4Name != item.Column4Name)
                        return true;

                    return item.HasChanged;
                }
                else
                    return false;
            }
        }

        public ObservableCollection<object> CourseGradingRows =>
            new ObservableCollection<object>(CourseGradings.Values);

        /// <summary>
        /// Replaced as a whole rather than edited in place; it is null for the time a pair switch
        /// is in progress.
        /// </summary>
        public ObservableCollection<SkinViewModel> AssesmentItems
        {
            get { return GetValue<ObservableCollection<SkinViewModel>>(); }
            set { SetValue(value); }
        }

        public string Column1Name
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public Visibility HideColumn1
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        public string Column2Name
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public Visibility HideColumn2
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        public string Column3Name
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public Visibility HideColumn3
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        public string Column4Name
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public Visibility HideColumn4
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        public DateTime AssesmentDate
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }

        public string AssessorName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Unlike the other header values, this property raises no change notice when set.
        /// </summary>
        public string AssessorRef { get; set; }
        public string ClassName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Subject
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public byte[] ShowImage
        {
            get { return GetValue<byte[]>(); }
            set { SetValue(value); }
        }
    }

    /// <summary>
    /// Rows of one class-and-subject pair, plus the header values last loaded or saved for it.
    /// Every constructor pads the list with blank rows up to 26.
    /// </summary>
    internal class ClassAssesments : List<SkinViewModel>
    {
        private AssesmentContent _assesmentContent;

        public ClassAssesments()
        {
            Clear();

            AddEmpty();
        }

        /// <summary>
        /// Each sheet becomes a row numbered from 1 in array order; blank rows then fill the list
        /// up to 26.
        /// </summary>
        public ClassAssesments(AssesmentSheet[] assesmentSheets)
        {
            Clear();
            foreach (var sheet in assesmentSheets)
                Add(new ClassAssesmentItem(Count + 1, sheet));

            AddEmpty();
        }

        /// <summary>
        /// Builds one row for each student allocated to the content's class and academic year with
        /// no teacher reference, sorted by name and numbered from 1. Each row loads that student's
        /// stored sheet under the content's reference when one exists.
        /// </summary>
        public ClassAssesments(AssesmentContent assesmentContent)
        {
            Clear();

            var students = DatabaseFactory.Model<AllocatePersonClasses>().Data
                .Where(x => x.ClassRef == assesmentContent.ClassRef &&
                            x.AcademicYear == assesmentContent.AcademicYear &&
                            string.IsNullOrEmpty(x.TeacherRef))
                .OrderBy(x => x.Name);

            foreach (var student in students)
                Add(new ClassAssesmentItem(Count + 1, student, assesmentContent));

            AddEmpty();

            // The header assessor and date come from the first row. That is a student row when any
            // student matched; otherwise it is a blank row with an empty assessor and a new
            // sheet's default date.
            var item = this.First() as ClassAssesmentItem;

            AssesmentDate = item.AssesmentDate;
            AssessorName = item.AssessorName;
            AssessorRef = item.AssessorRef;
            Column1Name = assesmentContent.Column1Name;
            Column2Name = assesmentContent.Column2Name;
            Column3Name = assesmentContent.Column3Name;
            Column4Name = assesmentContent.Column4Name;
            _assesmentContent = assesmentContent;
        }

        /// <summary>
        /// Adds blank rows until there are 26, numbering each after the last; a list already
        /// holding 26 or more gets none. For example, 20 students leave rows 21 to 26 blank.
        /// </summary>
        private void AddEmpty()
        {
            for (var i = Count; i < 26; i++)
                Add(new ClassAssesmentItem(Count + 1));
        }

        /// <summary>
        /// False for an empty list; otherwise true when any row reports a change.
        /// </summary>
        public bool HasChanged => Count > 0 ? this.Any(x => x.HasChanged) : false;
        public DateTime AssesmentDate { get; set; }
        public string AssessorName { get; set; }
        public string AssessorRef { get; set; }
        public string Column1Name { get; set; }
        public string Column2Name { get; set; }
        public string Column3Name { get; set; }
        public string Column4Name { get; set; }
    }

    /// <summary>
    /// One grid row: editable values laid over the sheet the row was loaded from or will be saved
    /// as.
    /// </summary>
    public class ClassAssesmentItem : SkinViewModel
    {
        /// <summary>
        /// Baseline sheet: the sheet the row was loaded from, or a new one for rows with no stored
        /// sheet. HasChanged compares against it and NewAssesmentSheet writes into it.
        /// </summary>
        private AssesmentSheet _assesmentSheet;

        public string AssesmentRef { get; set; } = string.Empty;

        public string ClassRef { get; set; } = string.Empty;

        public string AcademicYear { get; set; } = string.Empty;

        public string AssessorName { get; set; } = string.Empty;

        public string AssessorRef { get; set; } = string.Empty;

        public string Subject { get; set; } = string.Empty;

        public string Topic { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public string NameRef { get; set; } = string.Empty;

        public string Comment { get; set; } = string.Empty;

        /// <summary>
        /// Resolved through the factory on every access.
        /// </summary>
        private static AssesmentSheets AssesmentDB => DatabaseFactory.Model<AssesmentSheets>();

        /// <summary>
        /// A blank row has a new sheet and empty references, so IsEmpty is true and
        /// SaveAssesmentSheets skips it.
        /// </summary>
        public ClassAssesmentItem(int linenumber)
        {
            LineNumber = linenumber;
            _assesmentSheet = new AssesmentSheet();
            AssesmentDate = _assesmentSheet.AssesmentDate;
        }

        /// <summary>
        /// Looks up the stored sheet for this student under the content's reference. When none is
        /// found, the row and its new sheet both take the content's header values and the student's
        /// name and reference.
        /// </summary>
        public ClassAssesmentItem(int linenumber, AllocatePerson person, AssesmentContent assesmentContent) : this(linenumber)
        {
            if (!UpdateView(AssesmentDB.GetItem(assesmentContent.AssesmentRef, person.StudentRef)))
            {
                AssesmentRef = _assesmentSheet.AssesmentRef = assesmentContent.AssesmentRef;
                AssesmentDate = _assesmentSheet.AssesmentDate = assesmentContent.AssesmentDate;
                AcademicYear = _assesmentSheet.AcademicYear = assesmentContent.AcademicYear;
                AssessorName = _assesmentSheet.AssessorName = assesmentContent.AssessorName;
                AssessorRef = _assesmentSheet.AssessorRef = assesmentContent.AssessorRef;
                ClassRef = _assesmentSheet.ClassRef = assesmentContent.ClassRef;
                Subject = _assesmentSheet.Subject = assesmentContent.Subject;
                Name = _assesmentSheet.Name = person.Name;
                NameRef = _assesmentSheet.NameRef = person.StudentRef;
            }
        }

        public ClassAssesmentItem(int linenumber, DateTime date) : this(linenumber)
        {
            AssesmentDate = _assesmentSheet.AssesmentDate = date;
        }

        public ClassAssesmentItem(int linenumber, AssesmentSheet assesmentSheet) : this(linenumber)
        {
            UpdateView(assesmentSheet);
        }

        /// <summary>
        /// Copies every stored field to the row and adopts the sheet as the baseline. It returns
        /// false on null, so the student constructor can fall back to filling a new sheet.
        /// </summary>
        private bool UpdateView(AssesmentSheet assesmentSheet)
        {
            if (assesmentSheet == null) return false;

            ID = assesmentSheet.ID;
            AssesmentRef = assesmentSheet.AssesmentRef;
            AssesmentDate = assesmentSheet.AssesmentDate;
            AcademicYear = assesmentSheet.AcademicYear;
            ClassRef = assesmentSheet.ClassRef;
            Subject = assesmentSheet.Subject;
            Name = assesmentSheet.Name;
            NameRef = assesmentSheet.NameRef;
            AssessorName = assesmentSheet.AssessorName;
            AssessorRef = assesmentSheet.AssessorRef;
            Column1Value = assesmentSheet.Column1Value;
            Column2Value = assesmentSheet.Column2Value;
            Column3Value = assesmentSheet.Column3Value;
            Column4Value = assesmentSheet.Column4Value;
            Comment = assesmentSheet.Comment;
            IsCompleted = assesmentSheet.IsCompleted;
            _assesmentSheet = assesmentSheet;
            return true;
        }

        /// <summary>
        /// A change to any of the four values recomputes Total as their plain sum (10, 12.5, 0 and
        /// 20 give 42.5) and raises HasChanged again.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (info == "Column1Value" ||
                info == "Column2Value" ||
                info == "Column3Value" ||
                info == "Column4Value")
            {
                Total = Column1Value + Column2Value + Column3Value + Column4Value;
                NotifyPropertyChanged("HasChanged");
            }
        }

        /// <summary>
        /// A row needs both a student reference and a class reference to be saved.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(NameRef) || string.IsNullOrEmpty(ClassRef);

        /// <summary>
        /// Reports a difference from the baseline sheet in any of the four values, the date, or the
        /// trimmed assessor name, assessor reference or comment. Empty or null text on the row
        /// never counts as a change, so clearing a comment alone is not reported. The sheet's
        /// matching text must not be null whenever the row's text is set, since it is trimmed too.
        /// </summary>
        public override bool HasChanged
        {
            get
            {
                if (_assesmentSheet == null) return false;

                return
                    !(Column1Value == _assesmentSheet.Column1Value &&
                      Column2Value == _assesmentSheet.Column2Value &&
                      Column3Value == _assesmentSheet.Column3Value &&
                      Column4Value == _assesmentSheet.Column4Value &&
                      !(!string.IsNullOrEmpty(AssessorName) && AssessorName.Trim() != _assesmentSheet.AssessorName.Trim()) &&
                      !(!string.IsNullOrEmpty(AssessorRef) && AssessorRef.Trim() != _assesmentSheet.AssessorRef.Trim()) &&
                      DateTime.Compare(AssesmentDate, _assesmentSheet.AssesmentDate) == 0 &&
                      !(!string.IsNullOrEmpty(Comment) && Comment.Trim() != _assesmentSheet.Comment.Trim()));
            }
        }

        /// <summary>
        /// Writes every row value into the baseline sheet and returns that same object, so reading
        /// this property also resets what HasChanged compares against.
        /// </summary>
        public AssesmentSheet NewAssesmentSheet
        {
            get
            {
                _assesmentSheet.ID = ID;
                _assesmentSheet.AssesmentRef = AssesmentRef;
                _assesmentSheet.AssesmentDate = AssesmentDate;
                _assesmentSheet.AcademicYear = AcademicYear;
                _assesmentSheet.ClassRef = ClassRef;
                _assesmentSheet.Subject = Subject;
                _assesmentSheet.Name = Name;
                _assesmentSheet.NameRef = NameRef;
                _assesmentSheet.AssessorName = AssessorName;
                _assesmentSheet.AssessorRef = AssessorRef;
                _assesmentSheet.Column1Value = Column1Value;
                _assesmentSheet.Column2Value = Column2Value;
                _assesmentSheet.Column3Value = Column3Value;
                _assesmentSheet.Column4Value = Column4Value;
                _assesmentSheet.Comment = Comment;
                _assesmentSheet.IsCompleted = IsCompleted;

                return _assesmentSheet;
            }
        }

        public int LineNumber { get; set; }
        /// <summary>
        /// Zero until a stored sheet is loaded or the row is saved.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// A plain property: setting it raises no notice, so a date change is seen only when
        /// HasChanged is read.
        /// </summary>
        public DateTime AssesmentDate { get; set; }

        public double Column1Value
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public double Column2Value
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public double Column3Value
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public double Column4Value
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public double Total
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Carried to and from the sheet but not compared by HasChanged, so toggling it alone does
        /// not get the row saved.
        /// </summary>
        public bool IsCompleted { get; set; }
    }
}
