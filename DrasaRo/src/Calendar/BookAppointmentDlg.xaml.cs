/*
 * Books or edits one calendar appointment in a dialog. The view model's constructors chain: the
 * parameterless one sets the current date and time, the first event type and the time list; the
 * store overload keeps the EventCalendars store and picks the first colour; the bool overload
 * fetches the store and marks the appointment new with ID -1 and a fresh reference; the
 * EventCalendar overload builds on that and copies an existing appointment. Apply is allowed under
 * the same checks as Close, writes the appointment through the store and keeps the returned ID.
 * The window starts with a new-appointment view model and, given an appointment, replaces it and
 * adds the owner's name to the title.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Calendar
{
	/// <summary>
	/// Interaction logic for BookAppointmentDlg.xaml
	/// </summary>
	public partial class BookAppointmentDlg : Window
	{
		public BookAppointmentDlg()
		{
			InitializeComponent();
			DataContext = new BookAppointmentDlgViewModel(false);
		}

		public BookAppointmentDlg(SelnoNor.Calendar.EventCalendar eventCal) : this()
		{
			DataContext = new BookAppointmentDlgViewModel(eventCal);
			Title += " (" + eventCal.Username + ")";
		}

		BookAppointmentDlgViewModel ViewModel => this.DataContext as BookAppointmentDlgViewModel;
	}

	public class BookAppointmentDlgViewModel : NNViewModel.WindowViewModel
	{
		/// <summary>
		/// Store used by ApplyExecute; every constructor chain sets it except the parameterless one
		/// used alone.
		/// </summary>
		private SelnoNor.Calendar.EventCalendars _eventCalendars;

		public BookAppointmentDlgViewModel()
		{
			StartDate = DateTime.Now;
			EndDate = DateTime.Now;
			EventTypeText = SelnoNor.Calendar.EventTypeList.Values.Keys.First();
			TimeList = new ObservableCollection<string>();
			TimeList.Add("All");
			// The list starts with "All", for no time, then 48 half-hour times: the number 930
			// formats as "09:30", so i runs 0, 100 … 2300 and each step adds the hour and the half
			// hour.
			for (int i = 0; i < 2400; i += 100)
			{
				TimeList.Add(string.Format("{0:00:00}", i));
				TimeList.Add(string.Format("{0:00:00}", i + 30));
			}
			// Both times start at "All", so the end time starts hidden.
			StartTime = EndTime = TimeList.First();
		}

		public BookAppointmentDlgViewModel(SelnoNor.Calendar.EventCalendars eventCalendars) : this()
		{
			_eventCalendars = eventCalendars;
			ColourText = SelnoNor.Calendar.ColorTextList.Values.First();
		}

		public BookAppointmentDlgViewModel(bool test) : this(DatabaseInterface.DatabaseFactory.Model<SelnoNor.Calendar.EventCalendars>())
		{
			ID = -1;
			EventCalendarRef = _eventCalendars.NewEventCalendarsRef();
		}

		/// <summary>
		/// StartTime is set before EndTime because the StartTime setter copies its value into an
		/// EndTime still at "All"; the following EndTime line then restores the stored end.
		/// </summary>
		public BookAppointmentDlgViewModel(SelnoNor.Calendar.EventCalendar eventCal) : this(false)
		{
			ID = eventCal.ID;
			EventCalendarRef = eventCal.EventCalendarRef;
			EventTypeText = eventCal.TypeString;
			ColourText = eventCal.ColourText;
			Username = eventCal.Username;
			Description = eventCal.Description;
			StartDate = eventCal.StartDate;
			EndDate = eventCal.EndDate;
			StartTime = eventCal.StartTime;
			EndTime = eventCal.EndTime;
		}

		protected override bool ApplyCanExecute(object parameter)
		{
			return CloseCanExecute(parameter);
		}

		protected override void ApplyExecute(object parameter)
		{
			var calendar = new SelnoNor.Calendar.EventCalendar()
			{
				ID = ID,
				EventCalendarRef = EventCalendarRef,
				TypeString = EventTypeText,
				ColourText = ColourText,
				Username = Username,
				Description = Description,
				StartDate = StartDate,
				EndDate = EndDate,
				StartTime = StartTime,
				EndTime = EndTime
			};
			// The stored ID is kept, so a second Apply updates the same appointment.
			ID = _eventCalendars.SetItem(calendar);
			DialogResult = true;
			base.ApplyExecute(parameter);
		}

		/// <summary>
		/// Close: once Apply has stored the appointment the dialog's result stays true.
		/// </summary>
		protected override void CancelExecute(object parameter)
		{
			if (DialogResult == true) CloseWindow();
			else base.CancelExecute(parameter);
		}

		protected override bool CloseCanExecute(object parameter)
		{
			var timeOK = true;
			// The time check runs only when both sides are real times; "All" on either side passes
			// it.
			if (StartTime != TimeList.First() && EndTime != TimeList.First())
			{
				// Convert.ToDateTime reads "09:30" as that time today, so only times of day are
				// compared, and equal times fail.
				var time1 = Convert.ToDateTime(StartTime);
				var time2 = Convert.ToDateTime(EndTime);
				timeOK = time1.CompareTo(time2) < 0;
			}

			if (!string.IsNullOrEmpty(Description))
			{
				// A description is required. The days are compared without their time: the end
				// may not fall before the start, and on one day the times must be in order. So
				// 10:00 to 09:00 passes only when the end falls on a later day.
				if (StartDate.Date <= EndDate.Date && (timeOK || StartDate.Date < EndDate.Date)) return true;
			}

			return false;
		}

		#region ID
		public int ID { get => GetValue<int>(); set => SetValue(value); }
		#endregion ID

		#region Username
		public string Username { get => GetValue<string>(); set => SetValue(value); }
		#endregion Username

		#region EventTypeText
		public string EventTypeText { get => GetValue<string>(); set => SetValue(value); }
		#endregion EventTypeText

		#region EventCalendarRef
		public string EventCalendarRef { get => GetValue<string>(); set => SetValue(value); }
		#endregion EventCalendarRef

		#region ColourText
		public SelnoNor.Calendar.ColourTextBlock ColourText { get => GetValue<SelnoNor.Calendar.ColourTextBlock>(); set => SetValue(value); }

		/// <summary>The colour's name, by which the colour list selects.</summary>
		public string Colour { get => ColourText?.Text; set => ColourText = SelnoNor.Calendar.ColorTextList.Value(value); }
		#endregion ColourText

		#region Description
		public string Description { get => GetValue<string>(); set => SetValue(value); }
		#endregion Description

		#region EndDate
		public DateTime EndDate { get => GetValue<DateTime>(); set => SetValue(value); }
		#endregion EndDate

		#region StartDate
		public DateTime StartDate { get => GetValue<DateTime>(); set => SetValue(value); }
		#endregion StartDate

		#region ShowEndTime
		public Visibility ShowEndTime { get => GetValue<Visibility>(); set => SetValue(value); }
		#endregion ShowEndTime

		#region StartTime
		public string StartTime
		{
			get => GetValue<string>();
			set
			{
				SetValue(value);
				// The end time is shown only once a start time is chosen.
				ShowEndTime = value == TimeList.First() ? Visibility.Hidden : Visibility.Visible;
				// An end time still at "All" follows the new start: choosing 09:00 sets the end to
				// 09:00 too, which fails the time check until a later end time or a later end day
				// is picked.
				if (EndTime == TimeList.First()) EndTime = value;
			}
		}
		#endregion StartTime

		#region EndTime
		public string EndTime
		{
			get => GetValue<string>();
			set
			{
				SetValue(value);
			}
		}
		#endregion EndTime

		#region TimeList
		/// <summary>
		/// Filled once in the constructor; its first entry, "All", is what the time checks compare
		/// against.
		/// </summary>
		public ObservableCollection<string> TimeList { get; }
		#endregion TimeList
	}
}
