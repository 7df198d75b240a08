/*
 * Two sets of values, one for the view ribbon buttons and one for the profile views.
 */
namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public enum ViewButton
    {
        Reports,
        SMSView,
    }
    public enum ViewProfile
    {
        Examiners,
        Teachers,
        Students,
        SMSText
    }
}
