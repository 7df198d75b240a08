/*
 * Dialog window for exam date settings; the overloads chain from (examDate, className) to
 * (examDate) to the parameterless constructor, which loads the XAML once.
 */
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Calendar;


namespace DrasaRo.Exams.Planner
{
    public partial class ExamDateSettingDlg : Window
    {
        public ExamDateSettingDlg()
        {
            InitializeComponent();
        }
        public ExamDateSettingDlg(AcademicDates examDate)
            : this()
        {
        }
        public ExamDateSettingDlg(AcademicDates examDate, string className)
            : this(examDate)
        {
        }
    }
}
