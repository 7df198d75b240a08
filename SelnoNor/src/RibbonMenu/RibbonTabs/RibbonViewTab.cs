/*
 * Defines the View ribbon tab with two one-button groups: Reports under Profile and SMS under SMS.
 * Both buttons are built once and pass a fixed ViewButton value to the callback.
 */
using SyreRex.NNRibbon;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public class RibbonViewTab : IRibbonTabModel
    {
        /// <summary>
        /// Both groups are fixed at construction, and every user sees the same two buttons.
        /// </summary>
        public RibbonViewTab(Action<object> action, Visibility visible) : base("View", visible)
        {
            // The SMS button here sends ViewButton.SMSView, while the Profile tab's SMS button
            // sends ViewProfile.SMSText. The two come from different enums and are handled
            // separately.
            RibbonGroupData = new ObservableCollection<RibbonGroupModel>()
            {
                new RibbonGroupModel("Profile")
                {
                    RibbonButtonData = new ObservableCollection<RibbonButtonModel>()
                    {
                        new RibbonButtonModel(
                            "Reports",
                            Properties.Resources.Complaint,
                            true,
                            (obj) => { action(ViewButton.Reports); }, null
                            ) { ButtonToolTip = "details" },
                    }
                },
                new RibbonGroupModel("SMS")
                {
                    RibbonButtonData = new ObservableCollection<RibbonButtonModel>()
                    {
                        new RibbonButtonModel(
                            "SMS",
                            Properties.Resources.PhoneLibrary_32x,
                            true,
                            (obj) => { action(ViewButton.SMSView); }, null
                            ) { ButtonToolTip = "Send SMS mesage" },
                    }
                },

            };
        }
    }

}
