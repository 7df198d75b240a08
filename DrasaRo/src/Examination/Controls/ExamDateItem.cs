/*
 * Builds one row of a seven-day exam grid, with one day model per date. SetDay finds the column
 * whose header date matches an assessment's date. It passes the assessment to the day model at
 * that column's display position, returns that model and puts the assessment's time of day in the
 * row header.
 */
using System;
using SelnoNor.Exams;
using NNViewModel;

namespace DrasaRo.Examination.Controls
{
    public class ExamDateItem : ViewModel
    {
        /// <summary>
        /// Needs at least seven dates, since fewer make the indexing throw
        /// IndexOutOfRangeException, and any dates past seven are ignored. Entry i becomes the day
        /// that Day(i+1) moves shown or dropped exams onto.
        /// </summary>
        public ExamDateItem(DateTime[] dateTimes)
        {
            Day1 = new SelectedExamCtrlModel(dateTimes[0]);
            Day2 = new SelectedExamCtrlModel(dateTimes[1]);
            Day3 = new SelectedExamCtrlModel(dateTimes[2]);
            Day4 = new SelectedExamCtrlModel(dateTimes[3]);
            Day5 = new SelectedExamCtrlModel(dateTimes[4]);
            Day6 = new SelectedExamCtrlModel(dateTimes[5]);
            Day7 = new SelectedExamCtrlModel(dateTimes[6]);
        }

        public SelectedExamCtrlModel SetDay(System.Windows.Controls.DataGridColumn[] columns, AssesmentContent assesment)
        {
            foreach (var dataGridColumn in columns)
            {
                // Each column header must be a TextBox whose Tag holds a DateTime. The
                // assessment's date at midnight is compared with it, so a Tag carrying a time of
                // day never matches.
                DateTime content = (DateTime)(dataGridColumn.Header as System.Windows.Controls.TextBox).Tag;
                DateTime value = assesment.AssesmentDate.Date;
                if (value.CompareTo(content) != 0) continue;
                 value = assesment.AssesmentDate;
                // The value comes from the matched assessment, so an assessment at 10:15 gives
                // "10:15:00".
                RowHeaderText = value.TimeOfDay.ToString();

                // The day is chosen by DisplayIndex, not by the column's place in the array, so a
                // moved column still maps to the day shown at its position. An index above 6
                // matches no case, and the loop goes on to the next column.
                switch (dataGridColumn.DisplayIndex)
                {
                    case 0:
                        Day1.UpdateView(assesment);
                        return Day1;
                    case 1:
                        Day2.UpdateView(assesment);
                        return Day2;
                    case 2:
                        Day3.UpdateView(assesment);
                        return Day3;
                    case 3:
                        Day4.UpdateView(assesment);
                        return Day4;
                    case 4:
                        Day5.UpdateView(assesment);
                        return Day5;
                    case 5:
                        Day6.UpdateView(assesment);
                        return Day6;
                    case 6:
                        Day7.UpdateView(assesment);
                        return Day7;
                }
            }

            // Reached when no header date matched, or when no matching column had a DisplayIndex
            // from 0 to 6.
            return null;
        }

        public string RowHeaderText { get; set; }

        public SelectedExamCtrlModel Day1
        {
            get { return GetValue<SelectedExamCtrlModel>("Day1"); }
            set { SetValue("Day1", value); }
        }
        public SelectedExamCtrlModel Day2
        {
            get { return GetValue<SelectedExamCtrlModel>("Day2"); }
            set { SetValue("Day2", value); }
        }
        public SelectedExamCtrlModel Day3
        {
            get { return GetValue<SelectedExamCtrlModel>("Day3"); }
            set { SetValue("Day3", value); }
        }
        public SelectedExamCtrlModel Day4
        {
            get { return GetValue<SelectedExamCtrlModel>("Day4"); }
            set { SetValue("Day4", value); }
        }
        public SelectedExamCtrlModel Day5
        {
            get { return GetValue<SelectedExamCtrlModel>("Day5"); }
            set { SetValue("Day5", value); }
        }
        public SelectedExamCtrlModel Day6
        {
            get { return GetValue<SelectedExamCtrlModel>("Day6"); }
            set { SetValue("Day6", value); }
        }
        public SelectedExamCtrlModel Day7
        {
            get { return GetValue<SelectedExamCtrlModel>("Day7"); }
            set { SetValue("Day7", value); }
        }
    }
}
