/*
 * Values that name the buttons on the examination ribbon tab.
 */
namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public enum ExaminationButton
    {
        ExamResults,
        ExamResultSummary,
        Planner,
        SetupExams
    }
}
