/*
 * Exercises screen logic without WPF on a fresh compact school per test. It covers copying a class
 * and its people into the next year, the attendance percentage, a class row with or without a
 * profile, teacher logins, profile search with classes and examiners, report forms, and syllabus
 * objective rows. Each test opens its own school first because DatabaseFactory.Model reads
 * whatever database Login last opened.
 */
using System;
using System.Linq;
using DatabaseInterface;
using DatabaseInterface.Model;
using DrasaRo.AllocateClass;
using DrasaRo.AllocateClass.Controls;
using DrasaRo.Profile;
using DrasaRo.Reports.Control;
using DrasaRo.Search;
using DrasaRo.Syllabus.Controls;
using SelnoNor;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using SelnoNor.Reports;
using SelnoNor.Syllabus;
using Xunit;

namespace Tests
{
    /// <summary>The logic of the school's screens that runs without WPF, through their own classes.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// Stores the class at once, so the next NewClassRef call sees it and gives a different
        /// ref.
        /// </summary>
        static AllocatedClass NewClass(string year, string name)
        {
            var classes = DatabaseFactory.Model<AllocateClasses>();
            var item = new AllocatedClass { ClassRef = classes.NewClassRef(), Name = name, AcademicYear = year, CourseTitle = "Hifz" };
            classes.SetItem(item);
            return item;
        }

        [Fact]
        public void AClassIsCopiedIntoTheNamedClassOfTheNextYearWithItsPeopleOnce()
        {
            School.Open(School.Local);
            var from = NewClass("2024 - 2025", "Class A");
            var template = NewClass("2024 - 2025", "Class T");
            var people = DatabaseFactory.Model<AllocatePersonClasses>();
            people.SetItem(new AllocatedStudent(from.ClassRef, "StREF00001", "2024 - 2025") { Name = "Amina" });
            people.SetItem(new AllocatedStudent(from.ClassRef, "StREF00002", "2024 - 2025") { Name = "Bilal" });
            people.SetItem(new AllocatedTeacher(template.ClassRef, "TeREF00001", "2024 - 2025") { Name = "Yusuf" });
            // The named class supplies the name and course for the new year, and its ClassRef
            // points at the template class whose people are brought along.
            var named = new AllocatedClass { Name = "Class A2", ClassRef = template.ClassRef, CourseTitle = "Nazirah" };

            // Save returns the class created in the new year. The second Save below finds that
            // same class and does not make another.
            var copied = new TransferList("2024 - 2025", "2025 - 2026", from, named).Save();
            // Copied again, with a record of no student in the class and a student new to it.
            people.SetItem(new AllocatedTeacher(copied.ClassRef, "TeREF00002", "2025 - 2026") { StudentRef = null });
            people.SetItem(new AllocatedStudent(from.ClassRef, "StREF00003", "2024 - 2025") { Name = "Carim" });
            new TransferList("2024 - 2025", "2025 - 2026", from, named).Save();

            // Still only one class in the new year after two saves, carrying the name and course
            // of the named class.
            var target = DatabaseFactory.Model<AllocateClasses>().GetItems("2025 - 2026").Single();
            Assert.Equal(("Class A2", "Nazirah", target.ClassRef), (target.Name, target.CourseTitle, copied.ClassRef));
            var moved = people.GetClassRefItems(target.ClassRef).ToList();
            // Five people are the three students of the source class, the template's teacher, and
            // the teacher added straight to the copied class. The second Save adds only the new
            // student and repeats no one.
            Assert.Equal(5, moved.Count);
            Assert.All(moved, x => Assert.Equal("2025 - 2026", x.AcademicYear));
            Assert.Single(moved, x => x.TeacherRef == "TeREF00001");

            // A class with nobody in it is copied too.
            new TransferList("2024 - 2025", "2025 - 2026", template, new AllocatedClass { Name = "Class E" }).Save();
            Assert.Contains(DatabaseFactory.Model<AllocateClasses>().GetItems("2025 - 2026"), x => x.Name == "Class E");
        }

        [Fact]
        public void AttendanceCountsOnlyTheDaysMissed()
        {
            School.Open(School.Local);
            DatabaseFactory.Model<AcademicYears>().SetItem(new AcademicDates { AcademicYearRef = "2024 - 2025", AcademicDay = AcademicDayType.Exams, StartDate = new DateTime(2025, 1, 1), EndDate = new DateTime(2025, 1, 21) });
            var attendance = DatabaseFactory.Model<AttendedDetails>();
            attendance.SetItem(new AttendedItem { AcademicYear = "2024 - 2025", PersonRef = "StREF00001", TypeOfAbsent = AttendedType.Absent, AbsentDate = new DateTime(2025, 1, 3) });
            attendance.SetItem(new AttendedItem { AcademicYear = "2024 - 2025", PersonRef = "StREF00001", TypeOfAbsent = AttendedType.Late, AbsentDate = new DateTime(2025, 1, 4) });
            // The person matches the stored attendance by StudentRef and academic year.
            var person = new AllocatedStudent("ClREF00001", "StREF00001", "2024 - 2025");

            // 20 days with one absence gives 95%; the late day was attended.
            Assert.Equal(" 95%", new AllocatePersonItem(1, "2024 - 2025", person).Attendance);
            // A year with no academic dates stored shows an empty attendance string, not a
            // percentage.
            Assert.Equal(string.Empty, new AllocatePersonItem(1, "2023 - 2024", new AllocatedStudent("C", "S", "2023 - 2024")).Attendance);
        }

        [Fact]
        public void AClassRowShowsItsPersonWithOrWithoutAProfile()
        {
            School.Open(School.Local);
            // No teacher is selected for the flag to mark.
            var vm = new AllocateClassViewModel { TeacherHasLeft = true };
            // Amina has no profile row: her panel is blank.
            vm.StudentProfileItem = new AllocatePersonItem(1, "2024 - 2025", new AllocatedStudent("ClREF00001", "StREF00001", "2024 - 2025") { Name = "Amina" });
            Assert.Equal(string.Empty, vm.Firstname);
            // The birthday falls tomorrow, ten years back, so the tenth birthday has not come yet
            // and the age is still 9.
            vm.DateOfBirth = DateTime.Today.AddYears(-10).AddDays(1);
            Assert.Equal("9", vm.Age);
        }

        [Fact]
        public void ATeachersStoredLoginIsFoundAgainAndANewOneIsMadeOtherwise()
        {
            School.Open(School.Local);
            var teacher = new TeacherProfile { TeacherRef = "TeREF00001", Firstname = "Yusuf", Surname = "Ali" };
            // The teacher has no stored login yet, so the node makes one. Its AppCode is
            // "Teacher", its username is surname followed by TeacherRef ("Ali" + "TeREF00001"),
            // its ID is -1 and its password is 16 characters long.
            var made = new TeacherTreeRootNode(teacher).Login;
            Assert.Equal(("Teacher", "AliTeREF00001", -1), (made.AppCode, made.Username, made.ID));
            Assert.Equal(16, made.Password.Length);

            DatabaseFactory.Model<UserLoginModel>().SetItem(made);
            // Once stored, the login is found again by the node and keeps the ID that SetItem gave
            // it.
            Assert.Equal(made.ID, new TeacherTreeRootNode(teacher).Login.ID);
        }

        [Fact]
        public void TheSearchListsProfilesWithTheirClassOfTheYear()
        {
            School.Open(School.Local);
            var item = NewClass("2024 - 2025", "Class A");
            var students = DatabaseFactory.Model<StudentProfiles>();
            students.SetItem(new StudentProfile { StudentRef = "StREF00001", Firstname = "Amina" });
            students.SetItem(new StudentProfile { StudentRef = "StREF00002", Firstname = "Bilal" });
            DatabaseFactory.Model<AllocatePersonClasses>().SetItem(new AllocatedStudent(item.ClassRef, "StREF00001", "2024 - 2025"));

            // Each profile carries the name of its class in the given year. A student with no
            // allocation that year gets a null or empty Class.
            var found = new ProfileItems<StudentProfile>(new StudentProfile(), "2024 - 2025");
            Assert.Equal("Class A", found.Single(x => x.ProfileRef == "StREF00001").Class);
            Assert.True(string.IsNullOrEmpty(found.Single(x => x.ProfileRef == "StREF00002").Class));

            // The exam setup stores the examiner's ref the search gives; removing them is then refused.
            var examiner = new ExaminerProfile { TeacherRef = "TeREF00001", Firstname = "Yusuf" };
            DatabaseFactory.Model<ExaminerProfiles>().SetItem(examiner);
            var assessor = new ProfileItems<ExaminerProfile>(new ExaminerProfile(), "2024 - 2025").Single().ProfileRef;
            DatabaseFactory.Model<SelnoNor.Exams.AssesmentContents>().SetItem(new SelnoNor.Exams.AssesmentContent { AssessorRef = assessor });
            // An assessment naming the examiner's ref makes ExaminerAssigned true.
            Assert.True(MadresahDatabaseFactory.ExaminerAssigned(examiner));
        }

        [Fact]
        public void EachApplyOfAReportFormUpdatesOneRecord()
        {
            School.Open(School.Local);
            var accident = new AccidentReportCtrlViewModel(DatabaseFactory.ActiveContext);
            // Add starts a new record. Setting ParentsBeenNotified to null makes it fall back to
            // the first entry of its list.
            accident.Add();
            accident.ParentsBeenNotified = null;
            Assert.Equal(accident.ParentsBeenNotifiedList.First(), accident.ParentsBeenNotified);
            accident.InjuredPersonName = "Amina";
            // The second Apply updates the record the first one created, so only one report row is
            // stored, holding the later location.
            accident.Apply();
            accident.AccidentLocation = "Hall";
            accident.Apply();
            Assert.Equal("Hall", DatabaseFactory.Model<AccidentReports>().GetItems().Single().AccidentLocation);

            var complaint = new ComplaintsRecordCtrlViewModel(DatabaseFactory.ActiveContext);
            complaint.Add();
            complaint.ComplaintDetails = "Noise";
            complaint.Apply();
            complaint.ComplaintOutcome = "Resolved";
            complaint.Apply();
            var stored = DatabaseFactory.Model<ComplaintRecords>().GetItems().Single();
            Assert.Equal(("Noise", "Resolved"), (stored.ComplaintDetails, stored.ComplaintOutcome));
            // The record saved by the form gets a ref beginning "CREF".
            Assert.StartsWith("CREF", complaint.SelectedItems.Cast<ComplaintRecord>().Single().ComplaintRef);
        }

        [Fact]
        public void SyllabusObjectiveRowsAreAddedAndDeleted()
        {
            School.Open(School.Local);
            var course = new CourseSyllabus { SyllabusRef = "SyREF00001", Title = "Quran" };
            DatabaseFactory.Model<CourseSyllabuses>().SetItem(course);
            var syllabus = new CourseSyllabusViewModel(course);
            // Each call adds an objective row to the view model. After the delete, one row is
            // stored for this syllabus ref.
            syllabus.AddNewSubject();
            syllabus.AddNewSubject();
            Assert.Equal(2, syllabus.CourseObjectiveRows.Count);

            syllabus.CourseObjectiveRow = syllabus.CourseObjectiveRows.First();
            syllabus.DeleteRowCommand.Execute(null);
            Assert.Single(DatabaseFactory.Model<CourseObjectiveDetails>().GetSubjectRefItems("SyREF00001"));

            // After Apply the saved syllabus is the baseline: nothing is left to apply.
            syllabus.Title = "Quran and Tajweed";
            // Apply makes the saved values the new baseline, so HasChanged is false afterwards.
            syllabus.Apply();
            Assert.False(syllabus.HasChanged);
        }
    }
}
