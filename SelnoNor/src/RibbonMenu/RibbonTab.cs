/*
 * Holds the ribbon's five tabs, shows the ones a role may use and returns the index of the tab to
 * select. All tabs are built hidden with the same click callback and added once in a fixed order:
 * View, Class Syllabus, Profile, Examination, Settings. Show hides every tab first and then
 * reveals tabs for the role. The examination and profile tabs are revealed through their own Show
 * methods, which receive the role.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DatabaseInterface.Views;
using SelnoNor.RibbonMenu.RibbonTabs;
using SelnoNor.Profile;
using SelnoNor.Exams;
using DatabaseInterface.Default;
using DatabaseInterface;
using DatabaseInterface.Model;
using SelnoNor.ClassAllocation;
using SelnoNor.Calendar;
using SelnoNor.ClassFee;

namespace SelnoNor.RibbonMenu
{
    public class RibbonTab : ObservableCollection<IRibbonTabModel>
    {
        private RibbonViewTab _ribbonViewTab;
        private RibbonSettingsTab _ribbonSettingsTab;
        private RibbonExaminationTab _ribbonExaminationTab;
        private RibbonProfileTab _ribbonProfileTab;
        private RibbonClassSyllabusTab _ribbonClassSyllabusTab;

        public RibbonTab(Action<object> action)
        {
            _ribbonViewTab = new RibbonViewTab(action, Visibility.Hidden);
            _ribbonProfileTab = new RibbonProfileTab(action, Visibility.Hidden);
            _ribbonSettingsTab = new RibbonSettingsTab(action, Visibility.Hidden);
            _ribbonExaminationTab = new RibbonExaminationTab(action, Visibility.Hidden);
            _ribbonClassSyllabusTab = new RibbonClassSyllabusTab(action, Visibility.Hidden);

            // Adding through Items raises no collection-change events, and the order here fixes
            // the indices that Show returns.
            Items.Add(_ribbonViewTab);
            Items.Add(_ribbonClassSyllabusTab);
            Items.Add(_ribbonProfileTab);
            Items.Add(_ribbonExaminationTab);
            Items.Add(_ribbonSettingsTab);
        }

        public int Show(string userType)
        {
            _ribbonClassSyllabusTab.Visible = Visibility.Hidden;
            _ribbonSettingsTab.Visible = Visibility.Hidden;
            _ribbonProfileTab.Visible = Visibility.Hidden;
            _ribbonExaminationTab.Visible = Visibility.Hidden;
            _ribbonViewTab.Visible = Visibility.Hidden;
            // Worked example: for Examiner the profile tab stays hidden and the first visible tab
            // is Examination, so Show returns 3. For Accounts the profile tab is visible, so Show
            // returns 2.
            switch (userType)
            {
                // Administrator gets class syllabus and settings directly, and examination and
                // profile through their Show; the view tab stays hidden.
                case "Administrator":
                    _ribbonClassSyllabusTab.Visible = Visibility.Visible;
                    _ribbonSettingsTab.Visible = Visibility.Visible;
                    _ribbonExaminationTab.Show(userType);
                    _ribbonProfileTab.Show(userType);
                    break;
                case "Teacher":
                    _ribbonExaminationTab.Show(userType);
                    _ribbonProfileTab.Show(userType);
                    break;
                case "Examiner":
                    _ribbonExaminationTab.Show(userType);
                    break;
                // Accounts sees profile and view. Roles not listed, such as Student, keep every
                // tab hidden.
                case "Accounts":
                    _ribbonProfileTab.Visible = Visibility.Visible;
                    _ribbonViewTab.Visible = Visibility.Visible;
                    break;
            }
            // The profile tab's index when the role sees it, else that of the first tab it sees;
            // -1 when it sees none.
            return _ribbonProfileTab.Visible == Visibility.Visible ? Items.IndexOf(_ribbonProfileTab) : Items.IndexOf(Items.FirstOrDefault(x => x.Visible == Visibility.Visible));
        }
    }
}
