/*
 * Wraps one class allocation record as a bindable grid row, with editable copies of the record's
 * fields kept beside the record itself. SetModel copies the record into the properties and keeps
 * it as the baseline. HasChanged compares against that baseline, and the attendance dialog and
 * IsStudent/IsTeacher read from it, while NewAllocatedPerson builds a fresh record from the
 * current values. On load the row also works out three display values from the database: a Red or
 * Green fee flag, an attendance percentage and exam score summaries. The Attendance and Fees
 * commands open modal dialogs and recompute their value when the dialog returns true, and the
 * Remove command hands the row to whatever RemoveItem callback the owner set.
 */
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.ClassFee;
using SelnoNor.Exams;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using DrasaRo.ClassFee;
using DrasaRo.ClassStatus.Views;
using NNViewModel;
using System;
using System.Linq;
using System.Windows;

namespace DrasaRo.AllocateClass.Controls
{
    public class AllocatePersonItem : ViewModel
    {
        /// <summary>
        /// Position given by the creator of the row; it cannot change afterwards.
        /// </summary>
        public int Index { get; }

        public AllocatePersonItem(int index, string year, AllocatePerson person)
        {
            Index = index;
            // SetModel must run before SetExamDetails, which looks up exam sheets by StudentRef
            // and would otherwise see it unset.
            SetModel(person);
            SetExamDetails(year);
            AttendanceCommand = new Command(AttendanceCommandExecute);
            FeesCommand = new Command(FeesCommandExecute);
            RemoveCommand = new Command(RemoveCommandExecute, RemoveCommandCanExecute);
        }

        /// <summary>
        /// Baseline from the last SetModel; editing the properties below does not touch it, so it
        /// stays the reference for HasChanged and the source for IsStudent, IsTeacher and the
        /// status lookups.
        /// </summary>
        private AllocatePerson AllocatedPerson { get; set; }

        /// <summary>
        /// Each get builds a new record from the current property values, leaving the baseline
        /// untouched.
        /// </summary>
        public AllocatePerson NewAllocatedPerson
        {
            get
            {
                return new AllocatePerson
                {
                    ID = ID,
                    ClassRef = ClassRef,
                    TeacherRef = TeacherRef,
                    StudentRef = StudentRef,
                    AcademicYear = AcademicYear,
                    Name = Name,
                    Comment = Comment,
                    StartDate = StartDate,
                    EndDate = EndDate,
                    CourseTitle = CourseTitle,
                    HasLeftCourse = HasLeftCourse
                };
            }
        }

        public Visibility RemoveVisible
        {
            get { return GetValue<Visibility>(nameof(RemoveVisible)); }
            set { SetValue(nameof(RemoveVisible), value); }
        }

        public Command RemoveCommand { get; set; }

        public bool RemoveCommandCanExecute(object parameter)
        {
            return true;
        }

        public void RemoveCommandExecute(object parameter)
        {
            // With no RemoveItem callback assigned the command does nothing.
            RemoveItem?.Invoke(this);
        }

        /// <summary>
        /// Set by the owner of the row, which receives the row that asked to be removed.
        /// </summary>
        public Action<AllocatePersonItem> RemoveItem;

        /// <summary>
        /// Holds the percentage text from SetAbsentStatus, or empty when it cannot be worked out.
        /// </summary>
        public string Attendance { get { return Getstring(nameof(Attendance)); } set { SetValue(nameof(Attendance), value); } }
        public string InitialExam { get { return Getstring(nameof(InitialExam)); } set { SetValue(nameof(InitialExam), value); } }
        public string MidExam { get { return Getstring(nameof(MidExam)); } set { SetValue(nameof(MidExam), value); } }
        public string FinalExam { get { return Getstring(nameof(FinalExam)); } set { SetValue(nameof(FinalExam), value); } }
        /// <summary>
        /// Holds the text "Red" or "Green" from SetFeePaymentStatus.
        /// </summary>
        public string FeesBackground { get { return Getstring(nameof(FeesBackground)); } set { SetValue(nameof(FeesBackground), value); } }

        /// <summary>
        /// ID and the four reference strings are plain auto-properties, while the remaining fields
        /// go through the base class's GetValue/SetValue store.
        /// </summary>
        public int ID { get; set; }
        public string ClassRef { get; set; }
        public string TeacherRef { get; set; }
        public string StudentRef { get; set; }
        public string AcademicYear { get; set; }
        public string Name { get { return Getstring(nameof(Name)); } set { SetValue(nameof(Name), value); } }
        public string Comment { get { return Getstring(nameof(Comment)); } set { SetValue(nameof(Comment), value); } }
        public DateTime StartDate { get { return GetValue<DateTime>(nameof(StartDate)); } set { SetValue(nameof(StartDate), value); } }
        public DateTime EndDate { get { return GetValue<DateTime>(nameof(EndDate)); } set { SetValue(nameof(EndDate), value); } }
        public string CourseTitle { get { return Getstring(nameof(CourseTitle)); } set { SetValue(nameof(CourseTitle), value); } }
        public bool HasLeftCourse { get { return GetValue<bool>(nameof(HasLeftCourse)); } set { SetValue(nameof(HasLeftCourse), value); } }

        /// <summary>
        /// True when any field differs from the baseline; strings compare by value, so text edited
        /// back to its original counts as unchanged, but a null baseline field against an empty
        /// string counts as a change.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return this.ID != AllocatedPerson.ID ||
                    this.ClassRef != AllocatedPerson.ClassRef ||
                    this.TeacherRef != AllocatedPerson.TeacherRef ||
                    this.StudentRef != AllocatedPerson.StudentRef ||
                    this.AcademicYear != AllocatedPerson.AcademicYear ||
                    this.Name != AllocatedPerson.Name ||
                    this.Comment != AllocatedPerson.Comment ||
                    this.StartDate != AllocatedPerson.StartDate ||
                    this.EndDate != AllocatedPerson.EndDate ||
                    this.CourseTitle != AllocatedPerson.CourseTitle ||
                    this.HasLeftCourse != AllocatedPerson.HasLeftCourse;
            }
        }

        /// <summary>
        /// Judged from the baseline: a row with no TeacherRef is a student, and a row with both
        /// references empty counts as both student and teacher.
        /// </summary>
        public bool IsStudent
        {
            get
            {
                return String.IsNullOrEmpty(AllocatedPerson.TeacherRef);
            }
        }
        public bool IsTeacher
        {
            get
            {
                return String.IsNullOrEmpty(AllocatedPerson.StudentRef);
            }
        }

        public Command AttendanceCommand { get; set; }
        public void AttendanceCommandExecute(object parameter)
        {
            var dialog = new AttendanceDetailView
            {
                Owner = Application.Current.MainWindow
            };

            // The dialog gets the baseline record, not the edited values; on OK only the
            // attendance text is recomputed from the database.
            dialog.DataModel.Person = AllocatedPerson;
            if (dialog.ShowDialog() == true)
            {
                Attendance = SetAbsentStatus(AllocatedPerson);
            }
        }

        /// <summary>
        /// Exam periods are taken in start-date order: the first fills InitialExam, the second
        /// MidExam and the third FinalExam, and later ones are not shown. A period with no sheets
        /// still uses up its slot. Each sheet appends "Subject Total: ", e.g. "Maths 80: Quran 90:
        /// ".
        /// </summary>
        private void SetExamDetails(string year)
        {
            var monthlyExams = MadresahDatabaseFactory.ExamTimes(year);
            // Counts exam periods, not sheets, so every sheet in the current period goes to the
            // same field.
            int count = 0;

            // Cleared first so the appends below start from empty text.
            MidExam = String.Empty;
            InitialExam = String.Empty;
            FinalExam = String.Empty;
            foreach (var academicDate in monthlyExams.OrderBy(x => x.StartDate))
            {
                foreach (var sheet in DatabaseInterface.DatabaseFactory.Model<AssesmentSheets>().GetItem(academicDate, this.StudentRef))
                {
                    // The results screen keeps the subject in Topics and the class name in Subject.
                    var subject = string.IsNullOrEmpty(sheet.Topics) ? sheet.Subject : sheet.Topics;
                    switch (count)
                    {
                        case 0:
                            InitialExam += $"{subject} {sheet.Total}: ";
                            break;
                        case 1:
                            MidExam += $"{subject} {sheet.Total}: ";
                            break;
                        case 2:
                            FinalExam += $"{subject} {sheet.Total}: ";
                            break;
                    }
                }
                count++;
            }
        }

        public Command FeesCommand { get; set; }
        public void FeesCommandExecute(object parameter)
        {
            var dialog = new ClassFeeSettingView
            {
                Owner = Application.Current.MainWindow
            };

            dialog.DataModel.ShowPaidIsChecked = Visibility.Visible;
            // This dialog receives the row itself, unlike the attendance dialog; when it returns
            // true the fee flag is recomputed from the baseline record.
            dialog.DataModel.PersonItem = this;

            if (dialog.ShowDialog() == true)
            {
                FeesBackground = SetFeePaymentStatus(AllocatedPerson);
            }
        }

        public override void UpdateView<T>(T item)
        {
            // Anything other than an AllocatePerson, including null, is ignored.
            var selectedItem = item as AllocatePerson;
            if (selectedItem == null)
            {
                return;
            }
            // Reloading also replaces the baseline, so HasChanged becomes false afterwards.
            SetModel(selectedItem);
        }

        private void SetModel(AllocatePerson person)
        {
            ID = person.ID;
            ClassRef = person.ClassRef;
            TeacherRef = person.TeacherRef;
            StudentRef = person.StudentRef;
            AcademicYear = person.AcademicYear;
            Name = person.Name;
            Comment = person.Comment;
            StartDate = person.StartDate;
            EndDate = person.EndDate;
            CourseTitle = person.CourseTitle;
            HasLeftCourse = person.HasLeftCourse;
            AllocatedPerson = person;

            // Both status values are recomputed from the database each time a model is loaded.
            FeesBackground = SetFeePaymentStatus(this.AllocatedPerson);
            Attendance = SetAbsentStatus(this.AllocatedPerson);
        }

        private string SetFeePaymentStatus(AllocatePerson person)
        {
            // Takes the starting year from the row's AcademicYear, e.g. "2023-2024" gives 2023;
            // int.Parse throws if the text before the first dash is not a whole number.
            var academicYear = int.Parse(AcademicYear.Split('-')[0]);
            var feeSamples = DatabaseInterface.DatabaseFactory.Model<ClassFees>().GetItem(person.AcademicYear);
            var feeStudent = DatabaseInterface.DatabaseFactory.Model<StudentFeePayments>().GetItem(person.AcademicYear, person.StudentRef);

            // A missing fee schedule or a missing payment record for the student shows as Red.
            if (feeStudent == null || feeSamples == null)
            {
                return "Red";
            }

            // Instalments 1 to 14 are checked in turn, and an unpaid one returns Red at once if
            // its due date falls in or after the start year and is earlier than now. With start
            // year 2023, an unpaid instalment due in 2023 that has already passed gives Red, while
            // one dated 2022 or earlier is skipped.
            if(!feeStudent.Paid1)
            {
                if(feeSamples.Payment1.Year >= academicYear)
                {
                    if(DateTime.Compare(feeSamples.Payment1, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid2)
            {
                if (feeSamples.Payment2.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment2, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid3)
            {
                if (feeSamples.Payment3.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment3, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid4)
            {
                if (feeSamples.Payment4.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment4, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid5)
            {
                if (feeSamples.Payment5.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment5, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid6)
            {
                if (feeSamples.Payment6.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment6, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid7)
            {
                if (feeSamples.Payment7.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment7, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid8)
            {
                if (feeSamples.Payment8.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment8, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid9)
            {
                if (feeSamples.Payment9.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment9, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid10)
            {
                if (feeSamples.Payment10.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment10, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid11)
            {
                if (feeSamples.Payment11.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment11, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid12)
            {
                if (feeSamples.Payment12.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment12, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid13)
            {
                if (feeSamples.Payment13.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment13, DateTime.Now) < 0)
                        return "Red";
                }
            }
            if (!feeStudent.Paid14)
            {
                if (feeSamples.Payment14.Year >= academicYear)
                {
                    if (DateTime.Compare(feeSamples.Payment14, DateTime.Now) < 0)
                        return "Red";
                }
            }
            // Reached only when no unpaid instalment in range is past due, including when every
            // due date is still in the future.
            return "Green";
        }

        private string SetAbsentStatus(AllocatePerson person)
        {
            // Each record of a day missed is subtracted below as one day; punctual, late and early
            // pick-up days were attended.
            var attendItems = DatabaseInterface.DatabaseFactory.Model<AttendedDetails>().GetItems(person.AcademicYear, person.StudentRef)
                .Where(x => x.TypeOfAbsent != AttendedType.Punctual && x.TypeOfAbsent != AttendedType.Late && x.TypeOfAbsent != AttendedType.EarlyPickUp);
            // Only the first Exams entry for the year is used, and its start-to-end span is the
            // base day count.
            var daysInYear = DatabaseInterface.DatabaseFactory.Model<AcademicYears>().Data.FirstOrDefault(x => x.AcademicDay == AcademicDayType.Exams && x.AcademicYearRef == person.AcademicYear);
            // Without an exam period for the year there is no span to count against.
            if (daysInYear == null)
                return string.Empty;

            var numberOfDays = (daysInYear.EndDate - daysInYear.StartDate).Days;

            // The spans of all other entries for the year are subtracted, except Exams and
            // Festival ones; e.g. a 300-day base less 60 days of such entries leaves 240.
            foreach (var items in DatabaseInterface.DatabaseFactory.Model<AcademicYears>()
                .Data.Where(x => x.AcademicDay != AcademicDayType.Exams && x.AcademicDay != AcademicDayType.Festival && x.AcademicYearRef == person.AcademicYear))
            {
                numberOfDays -= (items.EndDate - items.StartDate).Days;
            }
            // Keeps a zero or negative day count away from the division below.
            if (numberOfDays <= 0)
                return string.Empty;
            // E.g. 12 missed records over 240 days: (240 - 12) / 240 * 100 = 95.
            var percentage = (numberOfDays - attendItems.Count()) / (double)numberOfDays * 100;
            // The cast truncates, so 95.8 shows as 95, and the " 00" format puts a literal space
            // before two padded digits, giving " 95%" or " 05%".
            return $"{(int)percentage: 00}%";
        }
    }
}
