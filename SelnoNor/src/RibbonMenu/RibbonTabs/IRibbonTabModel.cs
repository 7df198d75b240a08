/*
 * Base for ribbon tabs: a tab starts hidden unless the two-argument constructor replaces that with
 * another visibility.
 */
using System.Windows;
using SyreRex.NNRibbon;

namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public abstract class IRibbonTabModel : RibbonTabModel
    {
        public IRibbonTabModel(string name) : base(name) => Visible = Visibility.Hidden;
        public IRibbonTabModel(string name, Visibility visible) : this(name) => Visible = visible;
    }
}
