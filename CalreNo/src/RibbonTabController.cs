/*
 * Turns a ribbon button value into the window it opens and hands that window to the UpdateView
 * delegate. One shared instance is reached through Context; MainViewModel's constructor sets its
 * UpdateView and passes RibbonTabAction to the ribbon tabs. RibbonTabAction(object) checks the
 * value's runtime type against five button enums and calls the matching overload. Each overload
 * builds a new window on every call, or returns null for values it does not handle. A null window,
 * or a value of none of the listed types, leaves UpdateView uncalled.
 */
using System;
using System.Windows;
using DatabaseInterface;
using SelnoNor;
using SelnoNor.RibbonMenu.RibbonTabs;
using DrasaRo.AllocateClass;
using DrasaRo.Calendar;
using DrasaRo.ClassFee;
using DrasaRo.Examination;
using DrasaRo.Profile;
using DrasaRo.Room;
using DrasaRo.Syllabus;
using NNSMSControls.Views;
using NNSkinEditor;

namespace CalreNo
{
    public class RibbonTabController
    {
        /// <summary>
        /// Created by the static initializer; the private constructor below keeps it the only
        /// instance.
        /// </summary>
        static RibbonTabController _this = new RibbonTabController();

        public static RibbonTabController Context { get { return _this; } }
        /// <summary>
        /// A public delegate field; until someone assigns it, the ?.Invoke below does nothing.
        /// </summary>
        public Action<object> UpdateView;

        RibbonTabController() { }

        public void RibbonTabAction(object value)
        {
            // Exceptions thrown while a window is built, or thrown synchronously by UpdateView,
            // are caught below and dropped, so a failing screen simply opens nothing.
            try
            {
                Window win = null;
                // Each check unboxes the value to its enum and picks the overload of the same
                // name; only one of the five can match a given value.
                if (value is SettingButton)
                    win = RibbonTabAction((SettingButton)value);
                else if (value is ViewProfile)
                    win = RibbonTabAction((ViewProfile)value);
                else if (value is ViewButton)
                    win = RibbonTabAction((ViewButton)value);
                else if (value is ExaminationButton)
                    win = RibbonTabAction((ExaminationButton)value);
                else if (value is ClassSyllabusButton)
                    win = RibbonTabAction((ClassSyllabusButton)value);
                // Reached with null for enum values that have no case.
                if (win == null)
                    return;
               
                UpdateView?.Invoke(win);
            }
            catch (Exception) { }
        }

        Window RibbonTabAction(SettingButton e)
        {
            switch (e)
            {
                // The nested initializer sets IsEditable on the DataModel the view already has; it
                // does not replace that DataModel, so DataModel must be non-null once the view is
                // constructed.
                case SettingButton.ClassFees: return new ClassFeeSettingView { DataModel = { IsEditable = true } };
                case SettingButton.AcademicYear: return new AcademicYearView();
                case SettingButton.ComputerList: return new MobileListView();
                case SettingButton.RoomLocation: return new RoomLocationView();
                case SettingButton.SkinEditor: return new SkinEditorView();
            }
            // Any SettingButton value not listed above falls through to here, and so opens
            // nothing.
            return null;
        }

        Window RibbonTabAction(ViewProfile e)
        {
            switch (e)
            {
                case ViewProfile.Students: return new StudentProfilesView();
                case ViewProfile.Teachers: return new TeacherProfilesView();
                case ViewProfile.Examiners: return new ExaminersProfilesDlg();
                case ViewProfile.SMSText: return new DrasaRo.SMSText.SMSTextView();
            }
            return null;
        }

        Window RibbonTabAction(ViewButton e)
        {
            // Reports opens the reports dialog with the active database context and the button
            // value; SMS opens the SMS screen over the tables of the open database.
            if (e == ViewButton.Reports)
                return new DrasaRo.Reports.ReportsDlg(DatabaseFactory.ActiveContext, e);
            else if (e == ViewButton.SMSView)
                return new NNServerClientViews.SMS.SMSView(new DataTableModel(MadresahDatabaseFactory.UserLogin));
            else
                return null;
        }

        Window RibbonTabAction(ExaminationButton e)
        {
            switch (e)
            {
                case ExaminationButton.ExamResults: return new ExamResultsView();
                case ExaminationButton.SetupExams: return new ExamSetupView();
            }
            return null;
        }

        Window RibbonTabAction(ClassSyllabusButton e)
        {
            switch (e)
            {
                case ClassSyllabusButton.ClassAllocation: return new ClassAllocationView();
                case ClassSyllabusButton.Syllabus: return new SyllabusView();
            }
            return null;
        }

    }
}
