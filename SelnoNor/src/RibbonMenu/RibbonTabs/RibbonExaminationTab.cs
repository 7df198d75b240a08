/*
 * Builds the Examination tab's Setup and Results buttons, which report their choice through the
 * shared action with an ExaminationButton value. The constructor only creates the two buttons.
 * Show makes the tab visible and places both buttons in a group.
 */
using System.Collections.ObjectModel;
using System.Windows;
using SelnoNor.Properties;
using SyreRex.NNRibbon;

namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public class RibbonExaminationTab : IRibbonTabModel
    {
        private RibbonButtonModel _examSetup;
        private RibbonButtonModel _examResults;

        public RibbonExaminationTab(System.Action<object> action, Visibility visible) : base("Examination", visible)
        {
            _examSetup = new RibbonButtonModel("Setup", Resources.ExamResult, true, (obj) =>
            {
                action(ExaminationButton.SetupExams);
            })
            {
                ButtonToolTip = "Examination"
            };
            _examResults = new RibbonButtonModel("Results", Resources.Sales, true, (obj) =>
            {
                action(ExaminationButton.ExamResults);
            })
            {
                ButtonToolTip = "Examination Results"
            };
        }

        public void Show(string userType)
        {
            Visible = Visibility.Visible;
            // Each call replaces RibbonGroupData with a new unnamed group holding the same two
            // button objects. userType is not read, so every role gets both buttons.
            RibbonGroupData = new ObservableCollection<RibbonGroupModel> {
                                new RibbonGroupModel("") {
                                    RibbonButtonData = new ObservableCollection<RibbonButtonModel>{ 
                                        _examSetup,
                                        _examResults
                                    }
                                }
                            };
        }
    }
}
