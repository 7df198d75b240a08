/*
 * Defines the Profile ribbon tab, whose buttons report a ViewProfile value to the callback passed
 * in. The constructor builds all four buttons once. Show then picks which of them appear for a
 * user type and rebuilds the tab's single Profile group from that choice. This class sets
 * RibbonGroupData only in Show.
 */
using SyreRex.NNRibbon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace SelnoNor.RibbonMenu.RibbonTabs
{
    public class RibbonProfileTab : IRibbonTabModel
    {
        public RibbonProfileTab(Action<object> action, Visibility visible) : base("Profile", visible)
        {
            // Each click ignores its argument and passes a fixed ViewProfile value to action, so
            // the caller tells the buttons apart by that value alone.
            _teacher = new RibbonButtonModel(
               "Teachers",
               Properties.Resources.Teacher,
               true,
               (obj) => { action(ViewProfile.Teachers); }, null
               ) { ButtonToolTip = "Teacher details" };

            _students = new RibbonButtonModel(
               "Students",
               Properties.Resources.Student,
               true,
               (obj) => { action(ViewProfile.Students); }, null
               ) { ButtonToolTip = "Student details" };

            _examiner = new RibbonButtonModel(
               "Examiner",
               Properties.Resources.Examiner_32,
               true,
               (obj) => { action(ViewProfile.Examiners); }, null
               )
            { ButtonToolTip = "Examiner details" };

            _sms = new RibbonButtonModel(
               "SMS",
               Properties.Resources.PhoneLibrary_32x,
               true,
               (obj) => { action(ViewProfile.SMSText); }, null
               ) { ButtonToolTip = "Send SMS Message" };
        }

        /// <summary>
        /// These four instances are created once and reused by every call to Show, so any state on
        /// a button carries across role changes.
        /// </summary>
        RibbonButtonModel _teacher;
        RibbonButtonModel _students;
        RibbonButtonModel _examiner;
        RibbonButtonModel _sms;

        /// <summary>
        /// Matches userType as an exact, case-sensitive string. "Administrator" gets all four
        /// buttons and "Teacher" gets Teachers and Students. Any other value, null included, leaves
        /// an empty Profile group. In every case the group collection is replaced with a new one
        /// and the tab is made visible.
        /// </summary>
        public void Show(string userType)
        {
            List<RibbonButtonModel> list = new List<RibbonButtonModel>();

            switch (userType)
            {
                case "Administrator":
                    {
                        list.Add(_teacher);
                        list.Add(_students);
                        list.Add(_examiner);
                        list.Add(_sms);
                    }
                    break;

                case "Teacher":
                    {
                        list.Add(_teacher);
                        list.Add(_students);
                    }
                    break;
            }

            RibbonGroupData = new ObservableCollection<RibbonGroupModel>()
            {
                new RibbonGroupModel("Profile")
                {
                   RibbonButtonData = new ObservableCollection<RibbonButtonModel>(list)
                }
            };
            Visible = System.Windows.Visibility.Visible;
        }
    }

}
