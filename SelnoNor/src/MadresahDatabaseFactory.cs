/*
 * Holds the application's single database factory and answers queries about exams, examiners, the
 * academic year and class allocations. Login builds a new factory from the given login details and
 * keeps it in a static field. SetupModel runs the base setup, keeps the login as UserLogin and
 * calls Model<T>() once for each of sixteen model types. The static queries go through Model<T>();
 * all but AcademicYearRef filter that model's Data.
 */
using System.Collections.Generic;
using System.Linq;
using DatabaseInterface;
using DatabaseInterface.Default;
using DatabaseInterface.Model;
using SQLDatabase = DatabaseInterface.SQLDatabase;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.ClassFee;
using SelnoNor.Exams;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using SelnoNor.Rooms;
using SelnoNor.Syllabus;

namespace SelnoNor
{
    public class MadresahDatabaseFactory : DatabaseFactory
    {
        private static MadresahDatabaseFactory _this;

        protected MadresahDatabaseFactory(SQLDatabase.ILoginDetail databaseLogin) : base(databaseLogin)
        {
        }

        protected override void SetupModel(SQLDatabase.ILoginDetail databaseLogin)
        {
            base.SetupModel(databaseLogin);
            // The as cast gives null when the login is not a DefaultLogin, so UserLogin is null
            // for any other login type.
            UserLogin = databaseLogin as DefaultLogin;
            Model<UserLoginModel>();
            Model<AcademicYears>();
            Model<AllocateClasses>();
            Model<AllocatePersonClasses>();
            Model<AssesmentContents>();
            Model<AssesmentSheets>();
            Model<AttendedDetails>();
            Model<ClassFees>();
            Model<CourseSyllabuses>();
            Model<CourseObjectiveDetails>();
            Model<ExaminerProfiles>();
            Model<EventCalendars>();
            Model<RoomLocations>();
            Model<StudentProfiles>();
            Model<StudentFeePayments>();
            Model<TeacherProfiles>();
        }

        public static void Login(SQLDatabase.ILoginDetail databaseLogin)
        {
            // Each call replaces the factory held in _this with a new one.
            _this = new MadresahDatabaseFactory(databaseLogin);
        }

        /// <summary>
        /// Gets the academic days held for the exams
        /// </summary>
        public static IEnumerable<AcademicDates> ExamTimes(string year) => Model<AcademicYears>().Data.Where(x => x.AcademicDay == AcademicDayType.Exams && x.AcademicYearRef == year);

        /// <summary>
        /// True when any assessment content names this examiner's ExaminerRef as its assessor.
        /// </summary>
        public static bool ExaminerAssigned(ExaminerProfile profile) => Model<AssesmentContents>().Data.FirstOrDefault(x => x.AssessorRef == profile.ExaminerRef) != null;

        public static string AcademicYearRef => Model<AcademicYears>().GetCurrentAcademicYear();

        /// <summary>
        /// One ref is checked against the student, teacher and class columns alike, so a student,
        /// teacher or class ref all work; the result is true on the first allocation that matches.
        /// </summary>
        public static bool ClassAssigned(string selectedRef) => Model<AllocatePersonClasses>().Data.FirstOrDefault(x => x.StudentRef == selectedRef || x.TeacherRef == selectedRef || x.ClassRef == selectedRef) != null;

        public static DefaultLogin UserLogin { get; private set; }
    }
}
