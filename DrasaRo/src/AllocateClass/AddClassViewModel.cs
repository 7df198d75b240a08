/*
 * Backs a dialog for adding a class allocation. On window load it fills the room, syllabus and
 * academic-year lists from the database models. On each idle event it re-checks that Name and
 * CourseTitle are set, which enables or disables Apply. Property changes cascade through
 * NotifyPropertyChanged: ticking IsTransfer sets a transfer year, which rebuilds the source-class
 * list and selects its first entry. That selection loads the class's students and builds a target
 * list headed by a blank class. Picking a target copies its name, title, room and syllabus into
 * the form, and NewAllocatedClass builds the new record from the form.
 */
using NNViewModel;
using SelnoNor.ClassAllocation;
using SelnoNor.Calendar;
using SelnoNor.Syllabus;
using SelnoNor.Rooms;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DatabaseInterface;
using System.Collections.Generic;
using DrasaRo.AllocateClass.Controls;

namespace DrasaRo.AllocateClass
{
    public class AddClassViewModel : WindowViewModel
    {
        public AddClassViewModel()
        {
            // Both panels start collapsed; only the IsTransfer handler changes the transfer panel.
            IsTransferVisible = Visibility.Collapsed;
            IsClassRefVisible = Visibility.Collapsed;
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            // Each list is a fresh sorted copy of the model data, rooms by name and syllabuses by
            // title.
            RoomLocationList = new ObservableCollection<RoomLocation>(DatabaseFactory.Model<RoomLocations>().Data.OrderBy(x => x.RoomName));
            CourseSyllabusList = new ObservableCollection<CourseSyllabus>(DatabaseFactory.Model<CourseSyllabuses>().Data.OrderBy(x => x.Title));
            // The year list is derived from the current calendar year, and AcademicYearRef is
            // defaulted only when it is empty, so a year set before loading is kept.
            AcademicYearList = new ObservableCollection<string>(AcademicYears.AcademicYearList(System.DateTime.Now.Year));
            if (string.IsNullOrEmpty(AcademicYearRef))
                AcademicYearRef = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
        }

        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);
            // Validity is polled on idle rather than on each edit, and RaiseCanExecute makes the
            // bound Apply command re-query ApplyCanExecute.
            ApplyData = IsValid();
            ApplyCommand.RaiseCanExecute();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            // Each case sets further properties, which re-enters this method and so drives the
            // next step of the cascade.
            switch (info)
            {
                case nameof(IsTransfer):
                    if (IsTransfer)
                    {
                        TransferYearRef = DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();
                        IsTransferVisible = Visibility.Visible;
                    }
                    else
                    {
                        // Clearing the year re-enters the TransferYearRef case, which then lists
                        // only classes whose academic year is also empty.
                        TransferYearRef = "";
                        IsTransferVisible = Visibility.Collapsed;
                    }
                    break;
                case nameof(TransferYearRef):
                    // Assigning TransferFromList runs its own case, rebuilding the target list,
                    // before TransferFromItem is set on the next line.
                    TransferFromList = new ObservableCollection<AllocatedClass>(DatabaseFactory.Model<AllocateClasses>().Data.Where(x => x.AcademicYear == TransferYearRef)?.OrderBy(x => x.Name));
                    TransferFromItem = TransferFromList.FirstOrDefault();
                    break;
                case nameof(TransferFromItem):
                    // With no year or no selected class the student grid is replaced by an empty
                    // one rather than keeping the previous class's students.
                    if (string.IsNullOrEmpty(TransferYearRef) || TransferFromItem == null)
                        StudentProfileRows = new ObservableCollection<AllocatePersonItem>();
                    else
                        StudentProfileRows = new ObservableCollection<AllocatePersonItem>(new AllocatePersonList(TransferYearRef, TransferFromItem, null).Students);
                    break;
                case nameof(TransferFromList):
                    // A blank AllocatedClass heads the target list and is selected by default; for
                    // example, three source classes give four targets, with the blank one chosen.
                    List<AllocatedClass> List = new List<AllocatedClass>();
                    List.Add(new AllocatedClass());
                    List.AddRange(TransferFromList);
                    TransferToList = new ObservableCollection<AllocatedClass>(List);
                    TransferToItem = List.FirstOrDefault();
                    break;
                case nameof(TransferToItem):
                    // A null selection resets the form to empty text and to new, empty room and
                    // syllabus objects.
                    if (TransferToItem == null)
                    {
                        Name = string.Empty;
                        CourseTitle = string.Empty;
                        RoomLocationItem = new RoomLocation();
                        CourseSyllabusItem = new CourseSyllabus();
                    }
                    else
                    {
                        Name = TransferToItem.Name;
                        CourseTitle = TransferToItem.CourseTitle;
                        // When a class has no room reference string, it is derived from its
                        // numeric RoomId, and the syllabus below uses the same fallback;
                        // FirstOrDefault leaves the selection null when no listed item matches.
                        string RoomRef = string.IsNullOrEmpty(TransferToItem.RoomRef)? RoomLocations.RoomRef(TransferToItem.RoomId) : TransferToItem.RoomRef;
                        RoomLocationItem = RoomLocationList.FirstOrDefault(x => x.RoomRef == RoomRef);
                        string SyllabusRef = string.IsNullOrEmpty(TransferToItem.SyllabusRef) ? CourseSyllabuses.SyllabusRef(TransferToItem.SyllabusId) : TransferToItem.SyllabusRef;
                        CourseSyllabusItem = CourseSyllabusList.FirstOrDefault(x => x.SyllabusRef == SyllabusRef);
                    }
                    break;
            }
        }

        protected override bool ApplyCanExecute(object parameter)
        {
            // ApplyData is refreshed from IsValid on each idle event.
            return ApplyData;
        }

        /// <summary>OK: the caller reads the class from this dialog when it returns true.</summary>
        protected override void ApplyExecute(object parameter)
        {
            DialogResult = true;
            base.ApplyExecute(parameter);
        }

        private bool IsValid()
        {
            // Room and syllabus are not required; when unset, NewAllocatedClass stores 0 and empty
            // references for them.
            return !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(CourseTitle);
        }

        //*****************************************************************

        public AllocatedClass NewAllocatedClass
        {
            // Each read builds a new object and calls NewClassRef again, with ID fixed at -1.
            get
            {
                return new AllocatedClass
                {
                    ID = -1,
                    ClassRef = DatabaseFactory.Model<AllocateClasses>().NewClassRef(),
                    AcademicYear = AcademicYearRef,
                    CourseTitle = CourseTitle,
                    Name = Name,
                    SyllabusId = CourseSyllabusItem?.ID ?? 0,
                    SyllabusRef = CourseSyllabusItem?.SyllabusRef ?? string.Empty,
                    RoomId = RoomLocationItem?.ID ?? 0,
                    RoomRef = RoomLocationItem?.RoomRef ?? string.Empty
                };
            }
        }

        //------------------------------------------------------------------

        public ObservableCollection<string> AcademicYearList { get { return GetValue<ObservableCollection<string>>(); } set { SetValue(value); } }
        public string AcademicYearRef { get { return Getstring(); } set { SetValue(value); } }

        //------------------------------------------------------------------
  
        public ObservableCollection<RoomLocation> RoomLocationList { get { return GetValue<ObservableCollection<RoomLocation>>(); } set { SetValue(value); } }
        public RoomLocation RoomLocationItem { get { return GetValue<RoomLocation>(); } set { SetValue(value); } }
        /// <summary>
        /// This class never sets RoomLocationIndex or CourseSyllabusIndex; the selection it reads
        /// is the Item property.
        /// </summary>
        public int RoomLocationIndex { get { return GetValue<int>(); } set { SetValue(value); } }

        //------------------------------------------------------------------
  
        public ObservableCollection<CourseSyllabus> CourseSyllabusList { get { return GetValue<ObservableCollection<CourseSyllabus>>(); } set { SetValue(value); } }
        public int CourseSyllabusIndex { get { return GetValue<int>(); } set { SetValue(value); } }
        public CourseSyllabus CourseSyllabusItem { get { return GetValue<CourseSyllabus>(); } set { SetValue(value); } }

        //------------------------------------------------------------------

        public Visibility IsClassRefVisible { get { return GetValue<Visibility>(); } set { SetValue(value); } }
        public string CourseTitle { get { return Getstring(); } set { SetValue(value); } }
        public string Name { get { return Getstring(); } set { SetValue(value); } }

        //------------------------------------------------------------------

        public ObservableCollection<AllocatedClass> TransferFromList { get { return GetValue<ObservableCollection<AllocatedClass>>(); } set { SetValue(value); } }
        /// <summary>
        /// Toggling this starts the transfer cascade handled in NotifyPropertyChanged.
        /// </summary>
        public bool IsTransfer { get { return GetValue<bool>(); } set { SetValue(value); } }
        public string TransferYearRef { get { return Getstring(); } set { SetValue(value); } }
        public AllocatedClass TransferFromItem { get { return GetValue<AllocatedClass>(); } set { SetValue(value); } }
        public Visibility IsTransferVisible { get { return GetValue<Visibility>(); } set { SetValue(value); } }

        //------------------------------------------------------------------

        public ObservableCollection<AllocatedClass> TransferToList { get { return GetValue<ObservableCollection<AllocatedClass>>(); } set { SetValue(value); } }
        public AllocatedClass TransferToItem { get { return GetValue<AllocatedClass>(); } set { SetValue(value); } }

        //------------------------------------------------------------------
        public ObservableCollection<AllocatePersonItem> StudentProfileRows { get { return GetValue<ObservableCollection<AllocatePersonItem>>(); } set { SetValue(value); } }
    }
}
