/*
 * Defines the Settings ribbon tab as one untitled group of five buttons. The group is built once
 * in the constructor and has no role check, so every user sees the same buttons. Each button
 * ignores its click argument and passes a fixed SettingButton value to the callback, which must
 * route it.
 */
using SyreRex.NNRibbon;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public class RibbonSettingsTab : IRibbonTabModel
    {
        /// <summary>
        /// visible goes to the base together with the tab title. Unlike the Profile tab, nothing in
        /// this class changes it later.
        /// </summary>
        public RibbonSettingsTab(Action<object> action, Visibility visible) : base("Settings", visible)
        {
            // The group and its buttons are fixed at construction. A new setting needs its own
            // button here with its own SettingButton value, since nothing else in this class fills
            // RibbonGroupData.
            RibbonGroupData = new ObservableCollection<RibbonGroupModel>()
            {
                new RibbonGroupModel("")
                {
                    // The Network button sends SettingButton.ComputerList, a value not named after
                    // its label, so handlers must key on that name.
                    RibbonButtonData = new ObservableCollection<RibbonButtonModel>()
                    {
                        new RibbonButtonModel(
                            "Class Fees",
                            Properties.Resources.DocumentOutline,
                            true,
                            (obj) => { action(SettingButton.ClassFees); }, null
                            ) { ButtonToolTip = "Default Class Fee dates" },

                        new RibbonButtonModel(
                            "Academic Year",
                            Properties.Resources.DateTimeAxis_24x,
                            true,
                            (obj) => { action(SettingButton.AcademicYear); }, null
                            ) { ButtonToolTip = "Select database" },

                        new RibbonButtonModel(
                            "Room Location",
                            Properties.Resources.RoomLocation,
                            true,
                            (obj) => { action(SettingButton.RoomLocation); }, null
                            ) { ButtonToolTip = "Set room location" },

                        new RibbonButtonModel(
                            "Network",
                            Properties.Resources.ComputerService_32x,
                            true,
                            (obj) => { action(SettingButton.ComputerList); }, null
                            ) { ButtonToolTip = "List of network IP Address" },

                        new RibbonButtonModel(
                            "Skin Editor",
                            Properties.Resources.Editor_32x,
                            true,
                            (obj) => { action(SettingButton.SkinEditor); }, null
                            ) { ButtonToolTip = "Add new document" },
                    }
                },
            };
        }
    }


}
