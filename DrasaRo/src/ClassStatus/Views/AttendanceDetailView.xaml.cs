/*
 * A dialog that lists one person's attendance entries for a class and year, and lets the user add
 * or remove them. Setting Person loads a fresh AttendedDetails model, sets the title and fills
 * Items. Add and Remove write through that model, set DialogResult to true to mark a change, and
 * reload the list. PersonRef prefers the student reference and falls back to the teacher
 * reference.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DatabaseInterface;
using NNViewModel;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;

namespace DrasaRo.ClassStatus.Views
{
    /// <summary>A person's absences in a class for the year; true when something changed.</summary>
    public partial class AttendanceDetailView : Window
    {
        public AttendanceDetailView()
        {
            InitializeComponent();
        }

        public AttendanceDetailViewModel DataModel => DataContext as AttendanceDetailViewModel;
    }

    public class AttendanceDetailViewModel : WindowViewModel
    {
        AttendedDetails _details;

        public AttendanceDetailViewModel()
        {
            AddCommand = new Command(x => Add(), x => Person != null);
            RemoveCommand = new Command(x => Remove(), x => SelectedItem != null);
            Types = new ObservableCollection<AttendedType>(Enum.GetValues(typeof(AttendedType)).Cast<AttendedType>());
            AbsentDate = DateTime.Today;
            TypeOfAbsent = AttendedType.Absent;
        }

        /// <summary>
        /// A person with an empty StudentRef is treated as a teacher and uses TeacherRef.
        /// </summary>
        string PersonRef => string.IsNullOrEmpty(Person?.StudentRef) ? Person?.TeacherRef : Person.StudentRef;

        public AllocatePerson Person
        {
            get => GetValue<AllocatePerson>();
            set
            {
                SetValue(value);
                // A new model is fetched on each assignment; Refresh then reads Person's fields,
                // so Person must not be null here.
                _details = DatabaseFactory.Model<AttendedDetails>();
                Title = value?.Name;
                Refresh();
            }
        }

        void Refresh()
        {
            // Entries are filtered by year and person, then by class, and ordered by date.
            Items = new ObservableCollection<AttendedItem>(_details.GetItems(Person.AcademicYear, PersonRef).Where(x => x.ClassRef == Person.ClassRef).OrderBy(x => x.AbsentDate));
        }

        public void Add()
        {
            // A cleared date picker saves today's date, and an empty reason is saved as an empty
            // string.
            _details.SetItem(new AttendedItem
            {
                AttendanceRef = _details.NewAttendanceRef(),
                AcademicYear = Person.AcademicYear,
                PersonRef = PersonRef,
                ClassRef = Person.ClassRef,
                Name = Person.Name,
                AbsentDate = AbsentDate ?? DateTime.Today,
                TypeOfAbsent = TypeOfAbsent,
                ReasonForAbsent = Reason ?? string.Empty,
            });
            // DialogResult is set on each add, so the window reports a change even if it is left
            // open for further edits.
            DialogResult = true;
            Refresh();
        }

        public void Remove()
        {
            // SelectedItem is non-null here because RemoveCommand is enabled only when an item is
            // selected.
            _details.DeleteItem(SelectedItem.ID);
            DialogResult = true;
            Refresh();
        }

        public Command AddCommand { get; }
        public Command RemoveCommand { get; }
        public string Title { get => Getstring(); set => SetValue(value); }
        public ObservableCollection<AttendedType> Types { get; }
        public ObservableCollection<AttendedItem> Items { get => GetValue<ObservableCollection<AttendedItem>>(); set => SetValue(value); }
        public AttendedItem SelectedItem { get => GetValue<AttendedItem>(); set => SetValue(value); }
        public DateTime? AbsentDate { get => GetValue<DateTime?>(); set => SetValue(value); }
        public AttendedType TypeOfAbsent { get => GetValue<AttendedType>(); set => SetValue(value); }
        public string Reason { get => Getstring(); set => SetValue(value); }
    }
}
