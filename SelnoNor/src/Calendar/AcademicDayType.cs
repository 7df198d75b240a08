/*
 * Kinds of day on the academic calendar; AcademicDayTypeList gives each one a display label.
 */
namespace SelnoNor.Calendar
{
    public enum AcademicDayType
    {
        Holiday, 
        Exams, 
        TermTime, 
        ParentsEvening, 
        StaffInsert, 
        Others,
        Enrollment,
        Festival,
        Year,
        School
    }
}
