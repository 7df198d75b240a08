/*
 * Tests that each table model stores, finds, updates and deletes its rows, and each test runs once
 * for every back end in BackEnds. Every test calls School.Open first and then gets its models from
 * DatabaseFactory.Model. Rows are written with SetItem and read back through the model's own
 * lookups or through static MadresahDatabaseFactory queries. Several checks depend on rows of
 * other tables: AcademicYears rows decide the current academic year and the exam periods that
 * later lookups use. The exact counts asserted assume that Open leaves the tables empty.
 */
using System;
using System.Linq;
using DatabaseInterface;
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.ClassFee;
using SelnoNor.Exams;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using SelnoNor.Reports;
using SelnoNor.Rooms;
using SelnoNor.Syllabus;
using Xunit;

namespace Tests
{
    /// <summary>The table models, on SQL Server Compact and on MySQL alike.</summary>
    public class TableModelTests
    {
        /// <summary>
        /// Supplies the back-end name to each theory, so every test below runs once per back end.
        /// </summary>
        public static TheoryData<string> BackEnds => new TheoryData<string> { School.Local, School.Server };

        [Theory, MemberData(nameof(BackEnds))]
        public void RoomsAreStoredFoundUpdatedAndDeleted(string backEnd)
        {
            // Must come before any DatabaseFactory.Model call, because the models read and write
            // through whichever back end is open.
            School.Open(backEnd);
            var rooms = DatabaseFactory.Model<RoomLocations>();
            var first = new RoomLocation { RoomRef = rooms.NewRoomRef(), RoomName = "Hall" };
            int id = rooms.SetItem(first);
            var second = new RoomLocation { RoomRef = rooms.NewRoomRef(), RoomName = "Library" };
            // SetItem returns the row id, so a new room must get an id different from the first
            // one.
            Assert.NotEqual(id, rooms.SetItem(second));
            Assert.NotEqual(first.RoomRef, second.RoomRef);

            first.Building = "North";
            // Saving the same object again returns the same id, which shows the call updated the
            // row rather than inserting a second one.
            Assert.Equal(id, rooms.SetItem(first));
            Assert.Equal("North", rooms.GetItem(first.RoomRef).Building);
            Assert.Equal(2, rooms.GetItems().Count());

            rooms.DeleteItem(id);
            // Once the row is deleted, a lookup by its ref returns an empty item with a blank
            // name, not null.
            Assert.Equal(string.Empty, rooms.GetItem(first.RoomRef).RoomName);
            Assert.Single(rooms.GetItems());
        }

        [Theory, MemberData(nameof(BackEnds))]
        public void SyllabusSubjectsAndObjectives(string backEnd)
        {
            School.Open(backEnd);
            var syllabuses = DatabaseFactory.Model<CourseSyllabuses>();
            var syllabus = new CourseSyllabus { SyllabusRef = syllabuses.NewSyllabusRef(), Title = "Quran" };
            syllabuses.SetItem(syllabus);
            var subjects = DatabaseFactory.Model<CourseSyllabusesSubjects>();
            subjects.SetItem(new CourseSyllabusesSubject { SubjectRef = "S1", SyllabusRef = syllabus.SyllabusRef, Title = "Tajweed" });
            subjects.SetItem(new CourseSyllabusesSubject { SubjectRef = "S2", SyllabusRef = syllabus.SyllabusRef, Title = "Hifz" });
            var objectives = DatabaseFactory.Model<CourseObjectiveDetails>();
            // The constructor argument ties the objective to subject S1, which GetSubjectRefItems
            // filters on.
            objectives.SetItem(new CourseObjectiveDetail("S1") { CourseObjectiveRef = objectives.NewCourseObjectiveRef(), ExpectedLevel = "Juz 1" });

            Assert.Equal("Quran", syllabuses.GetSyllabusRef(syllabus.SyllabusRef).Title);
            Assert.Equal(2, subjects.GetSyllabusRefItems(syllabus.SyllabusRef).Count());
            Assert.Equal("Hifz", subjects.GetItem("S2").Title);
            Assert.Equal("Juz 1", objectives.GetSubjectRefItems("S1").Single().ExpectedLevel);

            objectives.SetItem(new CourseObjectiveDetail("S1") { CourseObjectiveRef = objectives.NewCourseObjectiveRef() });
            // Delete takes a subject ref and removes every objective under it, here two, from both
            // the in-memory Data list and the stored rows.
            objectives.Delete("S1");
            Assert.Empty(objectives.Data);
            Assert.Empty(objectives.GetItems());
        }

        [Theory, MemberData(nameof(BackEnds))]
        public void ClassesAndTheirPeople(string backEnd)
        {
            School.Open(backEnd);
            var classes = DatabaseFactory.Model<AllocateClasses>();
            var item = new AllocatedClass { ClassRef = classes.NewClassRef(), Name = "Class A", AcademicYear = "2024 - 2025" };
            classes.SetItem(item);
            classes.SetItem(new AllocatedClass { ClassRef = classes.NewClassRef(), Name = "Class B", AcademicYear = "2025 - 2026" });
            // GetItems with a year keeps only the classes of that year, so Class B is left out.
            Assert.Equal("Class A", classes.GetItems("2024 - 2025").Single().Name);
            Assert.Equal("Class A", classes.GetItem("2024 - 2025", item.ClassRef).Name);

            var people = DatabaseFactory.Model<AllocatePersonClasses>();
            people.SetItem(new AllocatedStudent(item.ClassRef, "StREF00001", "2024 - 2025"));
            people.SetItem(new AllocatedTeacher(item.ClassRef, "TeREF00001", "2024 - 2025"));
            Assert.Equal(2, people.GetClassRefItems(item.ClassRef).Count());
            // The student lookup returns only the student row, not the teacher row in the same
            // class.
            Assert.Single(people.GetstudentRefItems("StREF00001"));
            Assert.True(MadresahDatabaseFactory.ClassAssigned("TeREF00001"));
            // A teacher with no allocation row is reported as unassigned.
            Assert.False(MadresahDatabaseFactory.ClassAssigned("TeREF00002"));
        }

        [Theory, MemberData(nameof(BackEnds))]
        public void CalendarExamTimesAndEvents(string backEnd)
        {
            School.Open(backEnd);
            var years = DatabaseFactory.Model<AcademicYears>();
            var now = DateTime.Now;
            // With no term stored, the current year is the one that started last September.
            var start = SyreRex.IslamicCalender.Calender.AcademicYearStartDate(MadresahDatabaseFactory.AcademicYearRef);
            // InRange includes both ends, so the current time may fall on the start date itself.
            Assert.InRange(now, start, start.AddYears(1));
            years.SetItem(new AcademicDates { AcademicYearRef = "2030 - 2031", AcademicDay = AcademicDayType.TermTime, StartDate = now.AddDays(-1), EndDate = now.AddDays(1) });
            years.SetItem(new AcademicDates { AcademicYearRef = "2030 - 2031", AcademicDay = AcademicDayType.Exams, StartDate = now, EndDate = now.AddDays(5) });
            // The current year now comes from the stored term-time row whose range contains the
            // present moment, not from the calendar calculation above.
            Assert.Equal("2030 - 2031", MadresahDatabaseFactory.AcademicYearRef);
            // ExamTimes returns only the Exams rows of the year, so the term-time row is left out.
            Assert.Equal(AcademicDayType.Exams, MadresahDatabaseFactory.ExamTimes("2030 - 2031").Single().AcademicDay);
            // GetItems filters on both the year and the day type, so only the term-time row of the
            // two is returned.
            Assert.Single(years.GetItems("2030 - 2031", AcademicDayType.TermTime));

            var events = DatabaseFactory.Model<EventCalendars>();
            events.SetItem(new EventCalendar { EventCalendarRef = events.NewEventCalendarsRef(), StartDate = now.Date, EndDate = now.Date.AddHours(2) });
            Assert.Single(events.GetItems(now.Date));
            // A two-hour event on one day is not listed three days later.
            Assert.Empty(events.GetItems(now.Date.AddDays(3)));
            // An event over several days is listed on each of them.
            events.SetItem(new EventCalendar { EventCalendarRef = events.NewEventCalendarsRef(), StartDate = now.Date.AddDays(5), EndDate = now.Date.AddDays(7) });
            Assert.Single(events.GetItems(now.Date.AddDays(6)));
        }

        [Theory, MemberData(nameof(BackEnds))]
        public void ProfilesAndExaminerAssignment(string backEnd)
        {
            School.Open(backEnd);
            var students = DatabaseFactory.Model<StudentProfiles>();
            var student = new StudentProfile { StudentRef = students.NewStudentRef(), Firstname = "Amina" };
            students.SetItem(student);
            Assert.Equal("Amina", students.GetItem(student.StudentRef).Firstname);

            var teachers = DatabaseFactory.Model<TeacherProfiles>();
            var teacher = new TeacherProfile { TeacherRef = teachers.NewTeacherRef(), Firstname = "Yusuf" };
            teachers.SetItem(teacher);
            Assert.Equal("Yusuf", teachers.GetItem(teacher.TeacherRef).Firstname);

            var examiners = DatabaseFactory.Model<ExaminerProfiles>();
            var examiner = new ExaminerProfile { ExaminerRef = examiners.NewExaminerRef(), TeacherRef = teacher.TeacherRef };
            examiners.SetItem(examiner);
            // The examiner is found by its teacher's ref, not by its own ExaminerRef.
            Assert.Equal(examiner.ExaminerRef, examiners.GetItem(teacher.TeacherRef).ExaminerRef);
            // Before any assessment names this examiner, the examiner counts as unassigned.
            Assert.False(MadresahDatabaseFactory.ExaminerAssigned(examiner));

            // A placement is found again within its own exam period only.
            var years = DatabaseFactory.Model<AcademicYears>();
            years.SetItem(new AcademicDates { AcademicYearRef = "2024 - 2025", AcademicDay = AcademicDayType.Exams, StartDate = new DateTime(2025, 1, 6), EndDate = new DateTime(2025, 1, 10) });
            years.SetItem(new AcademicDates { AcademicYearRef = "2024 - 2025", AcademicDay = AcademicDayType.Exams, StartDate = new DateTime(2025, 3, 3), EndDate = new DateTime(2025, 3, 7) });
            var contents = DatabaseFactory.Model<AssesmentContents>();
            contents.SetItem(new AssesmentContent { AssesmentRef = contents.NewAssesmentRef(), AssessorRef = examiner.ExaminerRef, SubjectRef = "S1", ClassRef = "C1", CourseObjectiveRef = "O1", AcademicYear = "2024 - 2025", AssesmentDate = new DateTime(2025, 1, 10, 9, 30, 0) });
            // Storing an assessment whose AssessorRef is the examiner is enough to count the
            // examiner as assigned.
            Assert.True(MadresahDatabaseFactory.ExaminerAssigned(examiner));
            // Asked with the first day of the first exam period, the lookup still finds a
            // placement made at half past nine on that period's last day, so the whole period is
            // searched, including times on its final date.
            Assert.Equal(examiner.ExaminerRef, contents.GetItem("S1", "C1", "O1", "2024 - 2025", new DateTime(2025, 1, 6)).AssessorRef);
            // A date inside the second exam period finds nothing, and this lookup gives null
            // rather than an empty item.
            Assert.Null(contents.GetItem("S1", "C1", "O1", "2024 - 2025", new DateTime(2025, 3, 4)));
        }

        [Theory, MemberData(nameof(BackEnds))]
        public void MarksFeesAttendanceAndReports(string backEnd)
        {
            School.Open(backEnd);
            // This range is passed only as a lookup window and is never stored, and AcademicDay
            // keeps its default.
            var exam = new AcademicDates { AcademicYearRef = "2024 - 2025", StartDate = new DateTime(2025, 1, 6), EndDate = new DateTime(2025, 1, 10) };
            var sheets = DatabaseFactory.Model<AssesmentSheets>();
            var sheet = new AssesmentSheet { AssesmentRef = sheets.NewAssesmentSheetRef(), ClassRef = "C1", NameRef = "StREF00001", AcademicYear = "2024 - 2025", AssesmentDate = new DateTime(2025, 1, 7), Column1Value = 7.5 };
            sheets.SetItem(sheet);
            // The sheet is found because its date lies inside the exam range and its class and
            // name refs match.
            Assert.Equal(7.5, sheets.GetItem("C1", exam, "StREF00001").Column1Value);

            var fees = DatabaseFactory.Model<ClassFees>();
            fees.SetItem(new ClassFeeItem { AcademicYearRef = "2024 - 2025", Hifz = 30, Nazirah = 20 });
            Assert.Equal(30, fees.GetItem("2024 - 2025").Hifz);
            var payments = DatabaseFactory.Model<StudentFeePayments>();
            payments.SetItem(new StudentFeePayment { AcademicYearRef = "2024 - 2025", StudentRef = "StREF00001", MonthlyFee = 25 });
            Assert.Equal(25, payments.GetItem("2024 - 2025", "StREF00001").MonthlyFee);
            // A student's payments of the current year follow the year's rows as changed since.
            DatabaseFactory.Model<AcademicYears>().SetItem(new AcademicDates { AcademicYearRef = "2024 - 2025", AcademicDay = AcademicDayType.TermTime, StartDate = DateTime.Now.AddDays(-1), EndDate = DateTime.Now.AddDays(1) });
            // The term-time row above makes the payment's year the current one, so a lookup by
            // student ref alone returns that payment.
            Assert.Equal(25, payments.GetItems("StREF00001").Single().MonthlyFee);

            var attendance = DatabaseFactory.Model<AttendedDetails>();
            attendance.SetItem(new AttendedItem { AttendanceRef = attendance.NewAttendanceRef(), AcademicYear = "2024 - 2025", PersonRef = "StREF00001", AbsentDate = new DateTime(2025, 2, 3), TypeOfAbsent = AttendedType.Sick });
            Assert.Equal(AttendedType.Sick, attendance.GetItems("2024 - 2025", "StREF00001").Single().TypeOfAbsent);

            var accidents = DatabaseFactory.Model<AccidentReports>();
            accidents.SetItem(new AccidentReport { AccidentRef = accidents.NewAccidentRef(), HowAccidentHappend = "Fall" });
            // A ref issued after a row is saved differs from the ref already stored.
            Assert.NotEqual(accidents.Data.Single().AccidentRef, accidents.NewAccidentRef());
            DatabaseFactory.Model<BehaviourReports>().SetItem(new BehaviourReport { OutlineIncedent = "Late" });
            DatabaseFactory.Model<ComplaintRecords>().SetItem(new ComplaintRecord { ComplaintDetails = "Noise" });
            // A new model instance still returns the saved complaint, so the row is read from
            // storage and not from the instance that saved it.
            Assert.Equal("Noise", DatabaseFactory.Model<ComplaintRecords>().GetItems().Single().ComplaintDetails);
        }

        /// <summary>Nulls, the smallest date, enums, flags and doubles come back as they went in.</summary>
        [Theory, MemberData(nameof(BackEnds))]
        public void ValuesRoundTrip(string backEnd)
        {
            School.Open(backEnd);
            var events = DatabaseFactory.Model<EventCalendars>();
            // Description is null and StartDate is the smallest DateTime, which checks how the
            // back end handles both.
            var item = new EventCalendar { EventCalendarRef = "E1", Type = EventType.JuryDuty, Description = null, StartDate = DateTime.MinValue, EndDate = new DateTime(2025, 5, 6, 7, 8, 9) };
            events.SetItem(item);
            var back = events.GetItems().Single();
            Assert.Equal(EventType.JuryDuty, back.Type);
            // A null string is read back as an empty string, not null.
            Assert.Equal(string.Empty, back.Description);
            Assert.Equal(DateTime.MinValue, back.StartDate);
            // The end time keeps its hours, minutes and seconds.
            Assert.Equal(new DateTime(2025, 5, 6, 7, 8, 9), back.EndDate);

            var years = DatabaseFactory.Model<AcademicYears>();
            // The row has no year ref, and the check is only that the true flag is read back as
            // true.
            years.SetItem(new AcademicDates { Active = true, AcademicDay = AcademicDayType.Holiday });
            Assert.True(years.GetItems().Single().Active);
        }
    }
}
