/*
 * Page that hosts the week planner for an exam date; its data constructor chains to the
 * parameterless one, which loads the XAML before anything else runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SelnoNor.Exams;
using SelnoNor.Calendar;

namespace DrasaRo.Exams.Planner
{
    public partial class WeekPlannerPage : Page
    {

        public WeekPlannerPage()
        {
            InitializeComponent();
        }
        public WeekPlannerPage(DateTime startDate, int showNoOfWeeks, AcademicDates examDate, Dictionary<string, List<AssesmentContent>> assesmentDic) 
                                        : this()
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
