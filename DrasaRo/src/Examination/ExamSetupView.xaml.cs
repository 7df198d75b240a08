/*
 * Sets up an exam timetable: a window lists academic years, exam periods, classes and their
 * subjects, and lets a subject be dragged onto weekly calendar tabs. Changes cascade through
 * NotifyPropertyChanged. Choosing a year reloads the exam periods and the classes, then picks the
 * first class, which reloads its subjects. Choosing an exam period rebuilds one tab per week. Each
 * TabItemViewModel keeps one ExamDatesCalenderCtrlModel that every calendar control it creates is
 * bound to and registered with. Preview sizes a fresh control from the first tab to an A3
 * landscape page and shows it in a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DatabaseInterface;
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.Exams;
using SelnoNor.Syllabus;
using DrasaRo.Examination.Controls;
using NNPrinter;
using NNSkinEditor;
using NNViewModel;

namespace DrasaRo.Examination
{
    /// <summary>
    /// Interaction logic for ExamSetupView.xaml
    /// </summary>
    public partial class ExamSetupView : Window
    {
        public ExamSetupView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
             
        }

        /// <summary>
        /// This is an expression-bodied property, so each read calls DatabaseFactory.Model again;
        /// the two uses below each make their own call.
        /// </summary>
        private static CourseObjectiveDetails _courseObjectiveDetails => DatabaseFactory.Model<CourseObjectiveDetails>();

        /// <summary>
        /// A drag starts only while the left button is held and both a class and a subject are
        /// selected; otherwise mouse moves are ignored.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && DataModel != null && DataModel.SubjectItem != null && DataModel.AllocatedClassItem != null)
            {
                // The handler expects a ListView sender; any other sender makes the cast throw.
                var dragSource = (ListView)sender;

                // A subject with no course objective ref gets a new one and is stored through
                // SetItem before the drag, so the dropped content carries the ref that was saved.
                if (string.IsNullOrEmpty(DataModel.SubjectItem.CourseObjectiveRef))
                {
                    DataModel.SubjectItem.CourseObjectiveRef = _courseObjectiveDetails.NewCourseObjectiveRef();
                    _courseObjectiveDetails.SetItem(DataModel.SubjectItem);   
                }
                var data = new AssesmentContent
                {
                    AcademicYear = DataModel.AcademicYearRef,
                    ClassName = DataModel.AllocatedClassItem.Name,
                    ClassRef = DataModel.AllocatedClassItem.ClassRef,
                    CourseObjectiveRef = DataModel.SubjectItem.CourseObjectiveRef,
                    Subject = DataModel.SubjectItem.Subject,
                    SubjectRef = DataModel.SubjectItem.SubjectRef
                };
                // DoDragDrop passes the AssesmentContent itself as the drag data and offers only
                // the Copy effect.
                DragDrop.DoDragDrop(dragSource, data, DragDropEffects.Copy);
            }
            

        }

        /// <summary>
        /// This is null when DataContext is not an ExamSetupViewModel, which the guard in
        /// OnMouseMove checks for.
        /// </summary>
        private ExamSetupViewModel DataModel
        {
            get { return DataContext as ExamSetupViewModel; }
        }
    }

    public class ExamSetupViewModel : WindowViewModel
    {
        public ExamSetupViewModel()
        {
            // Preview is enabled only when there is at least one tab; a null ExamDateTabs makes
            // the lifted comparison false.
            PreviewCommand = new Command(PreviewCommandExecute, x => ExamDateTabs?.Count > 0);
        }

        public Command PreviewCommand { get; set; }
        public void PreviewCommandExecute(object parameter)
        {
            var viewModel = new ShowSkinViewModel();
            var view = new ShowSkinView
            {
                DataContext = viewModel,
                Owner = Application.Current.MainWindow
            };
            // This builds a new control from the first tab, sized to the A3 landscape width and
            // 2000 high; it is registered with that tab's shared model like the control shown in
            // the tab.
            viewModel.ShowView(PageLayout.A3L, ExamDateTabs.First().Ctrl(PageLayout.A3L.Size.Width, 2000));
            view.ShowDialog();
        }

        /// <summary>
        /// The models are assigned before AcademicYearRef because the AcademicYearRef branch of
        /// NotifyPropertyChanged filters classes through _courseObjectiveDetails.
        /// </summary>
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            SelectedPageSize = PageLayout.A4sL;
            DataModel = new PrintPreViewModel();
            _academicDateDic = new Dictionary<AcademicDates, StackPanel>();

            _courseObjectiveDetails = DatabaseFactory.Model<CourseObjectiveDetails>();
            _courseSyllabusesSubjectDB = DatabaseFactory.Model<CourseSyllabusesSubjects>();

            AcademicYearRef = MadresahDatabaseFactory.AcademicYearRef;
            // The year choices are built around the current calendar year.
            AcademicYearList = new ObservableCollection<string>(AcademicYears.AcademicYearList(DateTime.Now.Year));

        }

        protected override void OnWindowClosed(object sender, EventArgs e)
        {
            base.OnWindowClosed(sender, e);
            
        }

        /// <summary>
        /// The base notification is sent first; then the named property's dependents are rebuilt,
        /// and those setters can notify again and cascade further.
        /// </summary>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            switch (info)
            {
                case "AcademicYearRef":
                    // Only the period list is replaced here; ExamDateItem and the tabs are rebuilt
                    // only when ExamDateItem itself changes.
                    ExamDateList = new ObservableCollection<AcademicDates>(MadresahDatabaseFactory.ExamTimes(AcademicYearRef));
                    // Lists only classes in the chosen academic year whose syllabus has at least one
                    // course objective detail, sorted by name.
                    AllocatedClassList = new ObservableCollection<AllocatedClass>(DatabaseFactory.Model<AllocateClasses>().Data
                        .Where(x => x.AcademicYear == AcademicYearRef && _courseObjectiveDetails.Data.Any(y => y.SubjectRef == x.SyllabusRef))
                        .OrderBy(x => x.Name));
                    // If no class qualifies, this is null, and GetSubject then matches against a
                    // null SyllabusRef.
                    AllocatedClassItem = AllocatedClassList.FirstOrDefault();
                    break;
                case "AllocatedClassItem":
                    GetSubject(AllocatedClassItem);
                    break;
                case "ExamDateItem":
                    // Each change builds new tabs, each with its own new calendar model. Index 0
                    // selects the first week.
                    ExamDateTabs = new ObservableCollection<TabItemViewModel>(CreateExamDateControls(ExamDateItem));
                    ExamDateTabIndex = 0;
                    break;
            }
        }
        private Dictionary<AcademicDates, StackPanel> _academicDateDic;
        private CourseSyllabusesSubjects _courseSyllabusesSubjectDB;
        private CourseObjectiveDetails _courseObjectiveDetails;
        private void GetSubject(AllocatedClass allocatedClassItem)
        {
            // A class's subjects are the course objective details whose SubjectRef equals the
            // class's SyllabusRef, copied into an array at this moment.
            var list = _courseObjectiveDetails.Data.Where(x => x.SubjectRef == allocatedClassItem?.SyllabusRef).ToArray();
            SubjectList = new ObservableCollection<CourseObjectiveDetail>(list);
        }

        private TabItemViewModel[] CreateExamDateControls(AcademicDates examDateItem)
        {
            List<TabItemViewModel> list = new List<TabItemViewModel>();
            // The period's list is replaced when another year is chosen, which clears the choice.
            if (examDateItem == null) return list.ToArray();
            // One tab per seven days, counted from StartDate while the offset is within the span. A
            // 7-day span gives tabs at days 0 and 7, so its last day has a week, and a span of zero
            // days gives one tab.
            var totalDays = (examDateItem.EndDate - examDateItem.StartDate).TotalDays;
            // The offset is a double so it compares directly with the fractional TotalDays. For a
            // 20-day span it takes 0, 7 and 14, giving three tabs, and stops at 21.
            var i = 0.0;

            var startDate = examDateItem.StartDate;
            while (i <= totalDays)
            {
                // Each tab starts on its week's first day and carries the year so its calendar
                // model can use it.
                list.Add(new TabItemViewModel(startDate.AddDays(i), AcademicYearRef));
                i += 7;
            }
            return list.ToArray();
        }

        public ObservableCollection<string> AcademicYearList
        {
            get { return GetValue<ObservableCollection<string>>(); }
            set { SetValue(value); }
        }

        public string AcademicYearRef
        {
            get { return Getstring(); }
            set { SetValue(value); }
        }

        public ObservableCollection<AllocatedClass> AllocatedClassList
        {
            get { return GetValue<ObservableCollection<AllocatedClass>>(); }
            set { SetValue(value); }
        }

        public AllocatedClass AllocatedClassItem
        {
            get { return GetValue<AllocatedClass>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<TabItemViewModel> ExamDateTabs
        {
            get { return GetValue<ObservableCollection<TabItemViewModel>>(); }
            set { SetValue(value); }
        }

        public int ExamDateTabIndex
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        public PrintPreViewModel DataModel
        {
            get { return GetValue<PrintPreViewModel>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<AcademicDates> ExamDateList
        {
            get { return GetValue<ObservableCollection<AcademicDates>>(); }
            set { SetValue(value); }
        }

        public AcademicDates ExamDateItem
        {
            get { return GetValue<AcademicDates>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<object> ExamDateControls
        {
            get { return GetValue<ObservableCollection<object>>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<CourseObjectiveDetail> SubjectList
        {
            get { return GetValue<ObservableCollection<CourseObjectiveDetail>>(); }
            set { SetValue(value); }
        }

        public CourseObjectiveDetail SubjectItem
        {
            get { return GetValue<CourseObjectiveDetail>(); }
            set { SetValue(value); }
        }

        public PageLayout SelectedPageSize
        {
            get { return GetValue<PageLayout>(); }
            set { SetValue(value); }
        }


        public object SelectedPrinter
        {
            get { return GetValue<object>(); }
            set { SetValue(value); }
        }
    }

    /// <summary>
    /// Holds one week's calendar tab. The tab's label is the long date string of its first day.
    /// </summary>
    public class TabItemViewModel : ViewModel
    {
        public TabItemViewModel(DateTime dateTime, string academicYearRef)
        {
            Name = dateTime.ToLongDateString();
            _model = new ExamDatesCalenderCtrlModel
            {
                StartDate = dateTime,
                AcademicYearRef = academicYearRef
            };
            // The tab starts with one control at default size, bound to the tab's model.
            ExamDateControls = new ObservableCollection<ExamDatesCalenderCtrl>
            {
                Ctrl()
            };
        }

        /// <summary>
        /// Like the parameterless overload, this adds another control bound to and registered with
        /// the same model, but with a fixed size for page output.
        /// </summary>
        public ExamDatesCalenderCtrl Ctrl(double width, double height)
        {
            var ctrl = new ExamDatesCalenderCtrl {DataContext = _model, Width = width, Height = height};
            _model.AddControl(ctrl);
            return ctrl;
        }


        public ExamDatesCalenderCtrl Ctrl()
        {
            var ctrl = new ExamDatesCalenderCtrl {DataContext = _model};
            _model.AddControl(ctrl);
            return ctrl;
        }

        /// <summary>
        /// Name is a plain auto-property and raises no change notification, unlike the GetValue and
        /// SetValue properties.
        /// </summary>
        public String Name { get; set; }

        public Boolean IsSelected
        {
            get { return GetValue<Boolean>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<ExamDatesCalenderCtrl> ExamDateControls
        {
            get { return GetValue<ObservableCollection<ExamDatesCalenderCtrl>>(); }
            set { SetValue(value); }
        }

        private ExamDatesCalenderCtrlModel _model;
    }
}
