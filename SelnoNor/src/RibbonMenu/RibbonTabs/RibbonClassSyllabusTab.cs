/*
 * Builds the Class Syllabus ribbon tab with one General group holding two buttons, Syllabus and
 * Class. Each button reports its choice by calling the shared action with a ClassSyllabusButton
 * value, and the argument the button passes in is ignored.
 */
using System.Collections.ObjectModel;
using System.Windows;
using SelnoNor.Properties;
using SyreRex.NNRibbon;

namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public class RibbonClassSyllabusTab : IRibbonTabModel
    {
        public RibbonClassSyllabusTab(System.Action<object> action, Visibility visible) : base("Class Syllabus", visible)
        {
            // The group and its buttons are fixed at construction, so only the tab's visibility
            // changes how it appears.
            RibbonGroupData = new ObservableCollection<RibbonGroupModel>
            {
                new RibbonGroupModel("General")
                {
                    RibbonButtonData = new ObservableCollection<RibbonButtonModel>
                    {
                        new RibbonButtonModel("Syllabus", Resources.DocumentOutline, true, (obj) => 
                        {
                            action(ClassSyllabusButton.Syllabus);                        
                        })
                        {
                            ButtonToolTip = "Set course syllabus"
                        },
                        new RibbonButtonModel("Class", Resources.AllocateClass, true, (obj) => 
                        {                            
                            action(ClassSyllabusButton.ClassAllocation);                        
                        })
                        {
                            ButtonToolTip = "Allocate class"
                        }
                    }
                }
            };
        }
    }
}
