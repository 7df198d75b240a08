/*
 * Values that name the buttons on the class and syllabus ribbon tab.
 */
namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public enum ClassSyllabusButton
    {
        ClassAllocation,
        Syllabus,
    }
}
