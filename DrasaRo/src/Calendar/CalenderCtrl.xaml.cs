/*
 * Shows the current academic year's entries as events in a calendar tab. UpdateView labels the tab
 * with the year and refreshes the selected date; UpdateSelectedDate takes the year key back out of
 * that label, turns each stored entry into a month event, black text on white when it has no
 * colour, and redraws the month and week views. Until the label is set, the base behaviour is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Calendar
{
	/// <summary>
	/// Interaction logic for CalenderCtrl.xaml
	/// </summary>
	public partial class CalenderCtrl : UserControl
	{
		public CalenderCtrl()
		{
			InitializeComponent();
		}
	}

	public class CalenderCtrlModel : NNCalendar.Controls.CalendarTabCtrlModel
	{
		public CalenderCtrlModel()
		{
		}

		public override void UpdateView()
		{
			AcademicYear = "Academic Year " + DatabaseInterface.DatabaseFactory.Model<SelnoNor.Calendar.AcademicYears>().GetCurrentAcademicYear();
			UpdateSelectedDate(SelectedDate);
		}

		protected override void UpdateSelectedDate(DateTime date)
		{
			if (string.IsNullOrEmpty(AcademicYear))
			{
				base.UpdateSelectedDate(date);
				return;
			}
			var events = new List<NNCalendar.MonthEvent>();
			// The key is the label with its "Academic Year" prefix removed and the spaces trimmed.
			foreach (var item in DatabaseInterface.DatabaseFactory.Model<SelnoNor.Calendar.AcademicYears>().GetItems(AcademicYear.Replace("Academic Year", "").Trim()))
			{
				events.Add(new NNCalendar.MonthEvent()
				{
					Description = item.Description,
					Information = item.Information,
					StartDate = item.StartDate,
					EndDate = item.EndDate,
					Background = item.ColourText?.Background ?? System.Windows.Media.Brushes.White,
					Foreground = item.ColourText?.Foreground ?? System.Windows.Media.Brushes.Black,
					FontSize = 13,
					Height = 17,
				});
			}
			MonthContext.UpdateView(date, events);
			WeekContext.UpdateView(date);
		}

		#region AcademicYear
		public string AcademicYear { get => Getstring(); set => SetValue(value); }
		#endregion AcademicYear
	}
}
