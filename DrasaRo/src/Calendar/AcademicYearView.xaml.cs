/*
 * Edits the dated entries of one academic year, such as term time, Ramadhan and Hajj, in a grid
 * window whose view model loads, tracks and saves them. When the window loads, the view model
 * reads the current academic year's entries as PreviousYear, fills the year list and selects the
 * current year. Selecting a year rebuilds AcademicRows from the database, or from generated
 * defaults when that year has none. Each AcademicItem copies one stored AcademicDates, keeps it as
 * a baseline and sets HasChanged when a field differs. An idle check enables Apply while any row
 * has changed, and Apply stores those rows and then reloads the year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Calendar
{
	/// <summary>
	/// Interaction logic for AcademicYearView.xaml
	/// </summary>
	public partial class AcademicYearView : Window
	{
		public AcademicYearView()
		{
			this.InitializeComponent();
		}

		private void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
		}

		private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var dataGrid = sender as DataGrid;
			// Brings the selected row into view whether the user or a bound property changed the
			// selection; a null selection, as when the grid is emptied, is skipped.
			if (dataGrid.SelectedItem != null) dataGrid.ScrollIntoView(dataGrid.SelectedItem);
		}

		AcademicYearViewModel ViewModel => this.DataContext as AcademicYearViewModel;
	}

	public class AcademicYearViewModel : NNViewModel.WindowViewModel
	{
		/// <summary>
		/// One academic-year data model is fetched when the view model is built and used for the
		/// item reads, writes and deletes below.
		/// </summary>
		public SelnoNor.Calendar.AcademicYears DB { get; } = DatabaseInterface.DatabaseFactory.Model<SelnoNor.Calendar.AcademicYears>();

		public AcademicYearViewModel()
		{
			AddCommand = new NNViewModel.Command(AddCommandExecute);
			RemoveCommand = new NNViewModel.Command(RemoveCommandExecute, RemoveCommandCanExecute);
		}

		protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
		{
			base.OnWindowLoaded(sender, e);

			// PreviousYear is filled before AcademicYearItem is set, because the AcademicItem rows
			// built for the selected year take it as the source of their day-type colours.
			PreviousYear = DB.GetItems(DatabaseInterface.DatabaseFactory.Model<SelnoNor.Calendar.AcademicYears>().GetCurrentAcademicYear());
			// The selectable years are derived from the current calendar year.
			AcademicYearList = new System.Collections.ObjectModel.ObservableCollection<string>(SelnoNor.Calendar.AcademicYears.AcademicYearList(DateTime.Now.Year));
			var year = DB.GetCurrentAcademicYear();
			AcademicYearItem = year;
		}

		protected override void OnIdle(object sender, EventArgs e)
		{
			base.OnIdle(sender, e);
			// Apply is enabled while at least one row differs from its stored copy; before the
			// rows are first loaded AcademicRows is null and the check yields false.
			ApplyData = AcademicRows?.FirstOrDefault(x => x.HasChanged) != null;
			ApplyCommand.RaiseCanExecute();
		}

		protected override void NotifyPropertyChanged(string info)
		{
			base.NotifyPropertyChanged(info);
			// Selecting a year replaces the whole row collection with one built from that year's
			// stored entries, so unsaved edits to the old rows are dropped.
			switch (info)
			{
				case "AcademicYearItem":
					var rows = new List<AcademicItem>();
					foreach (var row in DB.GetItems(AcademicYearItem))
					{
						var item = new AcademicItem(row, PreviousYear);
						rows.Add(item);
					}
					// A year with no stored entries gets the rows from SetDefault instead.
					if (rows.Count > 0) AcademicRows = new System.Collections.ObjectModel.ObservableCollection<AcademicItem>(rows);
					else AcademicRows = new System.Collections.ObjectModel.ObservableCollection<DrasaRo.Calendar.AcademicItem>(SetDefault());
					break;
				case "AcademicRow":
					break;
			}
			// Every notification, including a new AcademicRow selection, re-evaluates whether
			// Remove is enabled.
			RemoveCommand?.RaiseCanExecute();
		}

		/// <summary>
		/// Builds the default rows of the year being edited: term time, then Ramadan, then Hajj,
		/// each from the year's start. Ramadan runs 30 days from its start, so a 1 March start ends
		/// on 31 March. Hajj starts on 8 Dhu al-Hijjah and ends 7 days later.
		/// </summary>
		private List<AcademicItem> SetDefault()
		{
			var start = SyreRex.IslamicCalender.Calender.AcademicYearStartDate(AcademicYearItem);
			var rows = new List<AcademicItem>
			{
				new AcademicItem(new SelnoNor.Calendar.AcademicDates() { AcademicYearRef = AcademicYearItem, AcademicDay = SelnoNor.Calendar.AcademicDayType.TermTime, Description = "Term time", StartDate = start, EndDate = SyreRex.IslamicCalender.Calender.AcademicYearEndDate(AcademicYearItem) }, PreviousYear),
			};
			var date = SyreRex.IslamicCalender.Calender.RamadanDate(start);
			rows.Add(new AcademicItem(new SelnoNor.Calendar.AcademicDates() { AcademicYearRef = AcademicYearItem, AcademicDay = SelnoNor.Calendar.AcademicDayType.School, Description = "Ramadhan", StartDate = date, EndDate = date.AddDays(30) }, PreviousYear));
			var time = SyreRex.IslamicCalender.Calender.GetDate(start, SyreRex.IslamicCalender.IslamicMonths.Dhu_al_Hijjah, 8);
			rows.Add(new AcademicItem(new SelnoNor.Calendar.AcademicDates() { AcademicYearRef = AcademicYearItem, AcademicDay = SelnoNor.Calendar.AcademicDayType.School, Description = "Hajj", StartDate = time, EndDate = time.AddDays(7) }, PreviousYear));
			return rows;
		}

		#region AddCommand
		public NNViewModel.Command AddCommand { get; set; }

		/// <summary>
		/// Adds a School row running from now until the same time tomorrow, with an empty
		/// description, and selects it so it can be edited or removed at once.
		/// </summary>
		public void AddCommandExecute(object parameter)
		{
			var row = new SelnoNor.Calendar.AcademicDates() { AcademicYearRef = AcademicYearItem, AcademicDay = SelnoNor.Calendar.AcademicDayType.School, Description = string.Empty, StartDate = DateTime.Now, EndDate = DateTime.Now.AddDays(1) };
			AcademicRows.Add(new AcademicItem(row, PreviousYear));
			NotifyPropertyChanged("AcademicRows");
			AcademicRow = AcademicRows.Last();
		}
		#endregion AddCommand

		#region RemoveCommand
		public NNViewModel.Command RemoveCommand { get; set; }

		public void RemoveCommandExecute(object parameter)
		{
			// The entry is deleted from the database as soon as the user confirms, not at Apply.
			if (MessageBox.Show("Remove Selected Item?", "Acadenic Year", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.No) return;
			DB.DeleteItem(AcademicRow.ID);
			// AcademicRowIndex must point at the same row as AcademicRow, since the delete uses
			// one and the list removal the other. The selection then stays at that index, or moves
			// to the new last row when the last was removed: removing index 2 of three rows leaves
			// two, so index 1 is selected.
			var index = AcademicRowIndex;
			AcademicRows.RemoveAt(index);
			NotifyPropertyChanged("AcademicRows");
			if (AcademicRows.Count > index) AcademicRowIndex = index;
			else if (AcademicRows.Count > 0) AcademicRowIndex = AcademicRows.Count - 1;
		}

		public bool RemoveCommandCanExecute(object parameter)
		{
			return AcademicRow != null;
		}
		#endregion RemoveCommand

		/// <summary>
		/// Only changed rows are written. SetItem returns the stored ID; when it differs from the
		/// row's own ID the row is re-read from the database, otherwise it is refreshed from the
		/// data just sent, and either refresh makes that data the row's new baseline.
		/// </summary>
		protected override void ApplyExecute(object parameter)
		{
			var rows = AcademicRows.Where(x => x.HasChanged);
			foreach (var row in rows)
			{
				var id = DB.SetItem(row.NewItem);
				if (row.NewItem.ID != id) row.UpdateView(DB.GetItem(id));
				else row.UpdateView(row.NewItem);
			}
			// The grid is filled again with the year's rows as now stored.
			AcademicRows.Clear();
			// Raising the year's notification runs the rebuild in NotifyPropertyChanged for the
			// same year.
			NotifyPropertyChanged("AcademicYearItem");
			base.ApplyExecute(parameter);
		}

		/// <summary>
		/// ApplyData is recomputed on each idle pass in OnIdle.
		/// </summary>
		protected override bool ApplyCanExecute(object parameter)
		{
			return ApplyData;
		}

		/// <summary>
		/// The current academic year's entries, read once at window load and handed to every
		/// AcademicItem as the place to look up a colour by day type.
		/// </summary>
		public IEnumerable<SelnoNor.Calendar.AcademicDates> PreviousYear { get; private set; }

		#region AcademicYearList
		public System.Collections.ObjectModel.ObservableCollection<string> AcademicYearList { get => GetValue<System.Collections.ObjectModel.ObservableCollection<string>>(); set => SetValue(value); }
		#endregion AcademicYearList

		#region AcademicYearItem
		/// <summary>
		/// The selected year's key; each change rebuilds AcademicRows through
		/// NotifyPropertyChanged.
		/// </summary>
		public string AcademicYearItem { get => GetValue<string>(); set => SetValue(value); }
		#endregion AcademicYearItem

		#region AcademicRows
		public System.Collections.ObjectModel.ObservableCollection<AcademicItem> AcademicRows { get => GetValue<System.Collections.ObjectModel.ObservableCollection<AcademicItem>>(); set => SetValue(value); }
		#endregion AcademicRows

		#region AcademicRow
		public AcademicItem AcademicRow { get => GetValue<AcademicItem>(); set => SetValue(value); }
		#endregion AcademicRow

		#region AcademicRowIndex
		/// <summary>
		/// Position of the selected row in AcademicRows, read and set by Remove.
		/// </summary>
		public int AcademicRowIndex { get => GetValue<int>(); set => SetValue(value); }
		#endregion AcademicRowIndex
	}

	/// <summary>
	/// Editable view of one AcademicDates entry: it copies the fields into notifying properties,
	/// keeps the entry as the baseline Item and compares the two after each change.
	/// </summary>
	public class AcademicItem : NNViewModel.ViewModel
	{
		public AcademicItem(SelnoNor.Calendar.AcademicDates data, IEnumerable<SelnoNor.Calendar.AcademicDates> previousYear)
		{
			// PreviousYear is stored before the first UpdateView so later day-type edits can find
			// a colour.
			PreviousYear = previousYear;
			UpdateView(data);
		}

		public override void UpdateView<T>(T data)
		{
			// Item is cleared while the fields are copied, so NotifyPropertyChanged skips the
			// colour lookup and the change check. It is set last, so the baseline equals the
			// copied data; only a row not stored yet starts as changed.
			Item = null;
			var item = data as SelnoNor.Calendar.AcademicDates;
			ID = item.ID;
			AcademicYearRef = item.AcademicYearRef;
			ColourText = item.ColourText;
			AcademicDayString = item.AcademicDayString;
			Description = item.Description;
			StartDate = item.StartDate;
			EndDate = item.EndDate;
			Information = item.Information;
			Item = data as SelnoNor.Calendar.AcademicDates;
			// A row not stored yet, such as a default row, is a change to apply.
			HasChanged = ID < 0;
		}

		protected override void NotifyPropertyChanged(string info)
		{
			base.NotifyPropertyChanged(info);
			// Colour is derived from ColourText, so its change is announced as well.
			if (info == "ColourText") base.NotifyPropertyChanged("Colour");
			if (Item == null) return;
			if (info == "AcademicDayString")
			{
				// A new day type takes the colour of the first PreviousYear entry with the same
				// day type, or no colour when none matches; this also runs when the baseline had
				// no colour. Setting the day type back to the stored one leaves an existing colour
				// as it is.
				if (string.IsNullOrEmpty(Item.ColourText?.Text) || AcademicDayString != Item.AcademicDayString)
				{
					var rows = PreviousYear.FirstOrDefault(x => x.AcademicDayString == AcademicDayString);
					ColourText = rows?.ColourText;
				}
			}
			// HasChanged stays true while any compared field differs from the baseline and turns
			// false once all match again, so undoing an edit takes the row out of Apply;
			// AcademicYearRef is not compared.
			if (ID == Item.ID
				&& ColourText == Item.ColourText
				&& AcademicDayString == Item.AcademicDayString
				&& Description == Item.Description
				&& StartDate == Item.StartDate
				&& EndDate == Item.EndDate
				&& Information == Item.Information)
			{
				HasChanged = false;
				return;
			}
			HasChanged = true;
		}

		/// <summary>
		/// Read by OnIdle to enable Apply and by ApplyExecute to pick the rows to store.
		/// </summary>
		public bool HasChanged { get; private set; }
		public int ID { get; private set; }

		#region AcademicYearRef
		/// <summary>
		/// A plain property: setting it raises no notification and does not affect HasChanged.
		/// </summary>
		public string AcademicYearRef { get; set; }
		#endregion AcademicYearRef

		#region ColourText
		public SelnoNor.Calendar.ColourTextBlock ColourText { get => GetValue<SelnoNor.Calendar.ColourTextBlock>(); set => SetValue(value); }

		/// <summary>The colour's name, by which the row's colour list selects.</summary>
		public string Colour { get => ColourText?.Text; set => ColourText = SelnoNor.Calendar.ColorTextList.Value(value); }
		#endregion ColourText

		#region AcademicDay
		public string AcademicDayString { get => Getstring(); set => SetValue(value); }
		#endregion AcademicDay

		#region Description
		public string Description { get => Getstring(); set => SetValue(value); }
		#endregion Description

		#region StartDate
		public DateTime StartDate { get => GetValue<DateTime>(); set => SetValue(value); }
		#endregion StartDate

		#region EndDate
		public DateTime EndDate { get => GetValue<DateTime>(); set => SetValue(value); }
		#endregion EndDate

		#region Information
		public string Information { get => Getstring(); set => SetValue(value); }
		#endregion Information

		/// <summary>
		/// Each read builds a new AcademicDates from the current values, so ApplyExecute's several
		/// reads yield separate objects with equal fields.
		/// </summary>
		public SelnoNor.Calendar.AcademicDates NewItem => new SelnoNor.Calendar.AcademicDates()
		{
			ID = ID,
			AcademicYearRef = AcademicYearRef,
			ColourText = ColourText,
			AcademicDayString = AcademicDayString,
			Description = Description,
			StartDate = StartDate,
			EndDate = EndDate,
			Information = Information
		};

		public IEnumerable<SelnoNor.Calendar.AcademicDates> PreviousYear { get; private set; }

		/// <summary>
		/// Baseline copy of the stored entry; null only while UpdateView copies the fields.
		/// </summary>
		private SelnoNor.Calendar.AcademicDates Item { get; set; }
	}
}
