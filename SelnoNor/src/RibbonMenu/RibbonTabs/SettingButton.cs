/*
 * Values that name the buttons on the settings ribbon tab.
 */
namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public enum SettingButton
    {
        AcademicYear,
        ClassFees,
        ComputerList,
        RoomLocation,
        SkinEditor
    }
}
