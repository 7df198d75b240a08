/*
 * Moves the allocations of one class from one academic year into another. The window view model
 * lists the classes of TransferYearRef. Whenever the transfer year or either chosen class changes,
 * it builds a TransferList of rows that are read from TransferYearRef and aimed at
 * AcademicYearRef. Each TransferItem is an editable copy of one AllocatePerson that keeps the
 * original for comparison. TransferList.Save finds or creates the class by name in the target year
 * and then writes one allocation per row.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DatabaseInterface;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.Profile;
using NNViewModel;

namespace DrasaRo.AllocateClass
{
	public class ClassTransferViewModel : WindowViewModel
	{
		public ClassTransferViewModel()
		{
		}

		protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
		{
			base.OnWindowLoaded(sender, e);

			// The first entry is an empty AllocatedClass, placed ahead of the classes of
			// TransferYearRef sorted by name. ClassList is built only here, so it reflects the
			// TransferYearRef set before the window loads.
			var list = new System.Collections.Generic.List<AllocatedClass> { new AllocatedClass() };
			list.AddRange(DatabaseFactory.Model<AllocateClasses>().Data.Where(x => x.AcademicYear == TransferYearRef).OrderBy(x => x.Name));
			ClassList = new ObservableCollection<AllocatedClass>(list);
		}

		protected override void NotifyPropertyChanged(string info)
		{
			base.NotifyPropertyChanged(info);

			// Only these three names trigger a rebuild; setting AcademicYearRef alone does not, so
			// it has to be set before the last of these for rows to appear.
			if (info == "TransferYearRef" || info == "TransferFromItem" || info == "TransferToItem")
			{
				// With any of the four inputs missing, the grid gets an empty collection rather
				// than null, and TransferListRow keeps its previous value.
				if (string.IsNullOrEmpty(TransferYearRef) || string.IsNullOrEmpty(AcademicYearRef) || TransferFromItem == null || TransferToItem == null)
				{
					StudentProfileRows = new ObservableCollection<TransferItem>();
					return;
				}

				// The source year goes first and the target year second, matching the
				// constructor's (year, toYear) order.
				TransferListRow = new TransferList(TransferYearRef, AcademicYearRef, TransferFromItem, TransferToItem);
				StudentProfileRows = new ObservableCollection<TransferItem>(TransferListRow);
			}
		}

		protected override bool CloseCanExecute(object parameter)
		{
			// Every query of the close command sets DialogResult to true, so the command is always
			// enabled.
			DialogResult = true;
			return DialogResult == true;
		}

		protected override void CancelExecute(object parameter)
		{
			// DialogResult is set before the base handler runs.
			DialogResult = false;
			base.CancelExecute(parameter);
		}

		public string AcademicYearRef
		{
			get => Getstring("AcademicYearRef");
			set => SetValue("AcademicYearRef", value);
		}

		public string TransferYearRef
		{
			get => Getstring("TransferYearRef");
			set => SetValue("TransferYearRef", value);
		}

		public AllocatedClass TransferFromItem
		{
			get => GetValue<AllocatedClass>("TransferFromItem");
			set => SetValue("TransferFromItem", value);
		}

		public ObservableCollection<AllocatedClass> ClassList
		{
			get => GetValue<ObservableCollection<AllocatedClass>>("ClassList");
			set => SetValue("ClassList", value);
		}

		public AllocatedClass TransferToItem
		{
			get => GetValue<AllocatedClass>("TransferToItem");
			set => SetValue("TransferToItem", value);
		}

		public ObservableCollection<TransferItem> StudentProfileRows
		{
			get => GetValue<ObservableCollection<TransferItem>>("StudentProfileRows");
			set => SetValue("StudentProfileRows", value);
		}

		public TransferList TransferListRow { get; private set; }
	}

	/// <summary>
	/// Rows hold the students of the source class first, then the teachers of the target class, all
	/// taken from the source year.
	/// </summary>
	public class TransferList : System.Collections.Generic.List<TransferItem>
	{
		private AllocatePersonClasses _db;
		private string _transferToYear;
		private AllocatedClass _transferTo;

		public TransferList(string year, string toYear, AllocatedClass transferFrom, AllocatedClass transferTo)
		{
			_transferToYear = toYear;
			_transferTo = transferTo;

			// FirstOrDefault gives null when the target year has no Year entry; the students then
			// keep their own dates.
			var friday = DatabaseFactory.Model<AcademicYears>().GetItems(toYear, AcademicDayType.Year).FirstOrDefault();
			_db = DatabaseFactory.Model<AllocatePersonClasses>();
			// A student is an allocation with no TeacherRef. Count + 1 numbers rows from 1, so
			// three students get indexes 1 to 3.
			foreach (var item in _db.Data.Where(x => x.ClassRef == transferFrom.ClassRef && string.IsNullOrEmpty(x.TeacherRef) && x.AcademicYear == year).OrderBy(x => x.Name)) //Get from year not toYear
				Add(new TransferItem(Count + 1, item, _transferToYear) { TransferFromItem = transferFrom, TransferToItem = transferTo, StartDate = friday?.StartDate ?? item.StartDate, EndDate = friday?.EndDate ?? item.EndDate });

			// Teachers are allocations with no StudentRef; their indexes continue after the
			// students, so with three students they start at 4. They keep their own dates, and
			// both class fields point at the target class.
			foreach (var item in _db.Data.Where(x => x.ClassRef == transferTo.ClassRef && string.IsNullOrEmpty(x.StudentRef) && x.AcademicYear == year).OrderBy(x => x.Name))
				Add(new TransferItem(Count + 1, item, _transferToYear) { TransferFromItem = transferTo, TransferToItem = transferTo });
		}

		/// <summary>
		/// Finds or creates the target-year class by name, also for a class with nobody in it,
		/// then writes one allocation per row; returns that class.
		/// </summary>
		public AllocatedClass Save()
		{
			var classList = DatabaseFactory.Model<AllocateClasses>();
			// Matching uses the name within the target year, because a newly created class gets a
			// fresh ClassRef from NewClassRef.
			var classItem = classList.Data.FirstOrDefault(x => x.AcademicYear.Equals(_transferToYear) && x.Name == _transferTo.Name);
			if (classItem == null)
			{
				classItem = new AllocatedClass
				{
					ID = -1,
					ClassRef = classList.NewClassRef(),
					AcademicYear = _transferToYear,
					CourseTitle = _transferTo.CourseTitle,
					Name = _transferTo.Name,
					SyllabusId = _transferTo.SyllabusId,
					SyllabusRef = _transferTo.SyllabusRef,
					RoomId = _transferTo.RoomId,
					RoomRef = _transferTo.RoomRef
				};
				// SetItem returns the stored ID, which replaces the -1 placeholder.
				classItem.ID = classList.SetItem(classItem);
			}
			foreach (var item in this)
			{
				AllocatePerson personItem = null;
				// A row with both refs empty counts as both student and teacher; the teacher
				// lookup then runs last and its result is used.
				if (item.IsStudent)
					personItem = _db.Data.FirstOrDefault(x => x.AcademicYear == _transferToYear && x.ClassRef == classItem.ClassRef && x.StudentRef == item.StudentRef);
				if (item.IsTeacher)
					personItem = _db.Data.FirstOrDefault(x => x.AcademicYear == _transferToYear && x.ClassRef == classItem.ClassRef && x.TeacherRef == item.TeacherRef);

				// An allocation that already exists in the target class is written back with its
				// own ID and values. Only new allocations take the row's edited fields, through
				// NewAllocatePerson with ID -1.
				if (personItem == null)
					personItem = item.NewAllocatePerson;

				// ClassRef and AcademicYear are always overwritten, so the ClassRef that
				// NewAllocatePerson takes from the source-year TransferToItem is never stored.
				_db.SetItem(new AllocatePerson
				{
					ID = personItem.ID,
					ClassRef = classItem.ClassRef,
					TeacherRef = personItem.TeacherRef,
					StudentRef = personItem.StudentRef,
					AcademicYear = _transferToYear,
					Name = personItem.Name,
					Comment = personItem.Comment,
					StartDate = personItem.StartDate,
					EndDate = personItem.EndDate,
					CourseTitle = personItem.CourseTitle,
					HasLeftCourse = personItem.HasLeftCourse
				});
			}

			return classItem;
		}
	}

	/// <summary>
	/// Editable row over one AllocatePerson; the original stays in AllocatedPerson for change
	/// detection and role checks.
	/// </summary>
	public class TransferItem : ViewModel
	{
		public TransferItem(int index, AllocatePerson person, string year)
		{
			Index = index;
			ClassRef = person.ClassRef;
			TeacherRef = person.TeacherRef;
			StudentRef = person.StudentRef;
			AcademicYear = year;
			Name = person.Name;
			Comment = person.Comment;
			StartDate = person.StartDate;
			EndDate = person.EndDate;
			CourseTitle = person.CourseTitle;
			HasLeftCourse = person.HasLeftCourse;
			AllocatedPerson = person;
		}

		public AllocatePerson AllocatedPerson { get; }

		/// <summary>
		/// Built anew on every read. It reads TransferToItem, which TransferList sets on every row.
		/// </summary>
		public AllocatePerson NewAllocatePerson => new AllocatePerson
		{
			ID = -1,
			ClassRef = TransferToItem.ClassRef,
			TeacherRef = TeacherRef,
			StudentRef = StudentRef,
			AcademicYear = AcademicYear,
			Name = Name,
			Comment = Comment,
			StartDate = StartDate,
			EndDate = EndDate,
			CourseTitle = TransferToItem.CourseTitle,
			HasLeftCourse = HasLeftCourse
		};

		/// <summary>
		/// True when any editable field differs from the wrapped allocation; the refs, class and
		/// course title are not compared.
		/// </summary>
		public bool HasChanged => Name != AllocatedPerson.Name || Comment != AllocatedPerson.Comment || StartDate != AllocatedPerson.StartDate || EndDate != AllocatedPerson.EndDate || HasLeftCourse != AllocatedPerson.HasLeftCourse;
		/// <summary>
		/// Roles come from the original allocation, not from the editable TeacherRef and
		/// StudentRef.
		/// </summary>
		public bool IsStudent => string.IsNullOrEmpty(AllocatedPerson.TeacherRef);
		public bool IsTeacher => string.IsNullOrEmpty(AllocatedPerson.StudentRef);

		public int Index { get; }
		public string ClassRef
		{
			get => Getstring("ClassRef");
			set => SetValue("ClassRef", value);
		}
		public string TeacherRef
		{
			get => Getstring("TeacherRef");
			set => SetValue("TeacherRef", value);
		}
		public string StudentRef
		{
			get => Getstring("StudentRef");
			set => SetValue("StudentRef", value);
		}
		public string AcademicYear
		{
			get => Getstring("AcademicYear");
			set => SetValue("AcademicYear", value);
		}
		public string Name
		{
			get => Getstring("Name");
			set => SetValue("Name", value);
		}
		public string Comment
		{
			get => Getstring("Comment");
			set => SetValue("Comment", value);
		}
		public DateTime StartDate
		{
			get => GetValue<DateTime>("StartDate");
			set => SetValue("StartDate", value);
		}
		public DateTime EndDate
		{
			get => GetValue<DateTime>("EndDate");
			set => SetValue("EndDate", value);
		}
		public string CourseTitle
		{
			get => Getstring("CourseTitle");
			set => SetValue("CourseTitle", value);
		}
		public bool HasLeftCourse
		{
			get => GetValue<bool>("HasLeftCourse");
			set => SetValue("HasLeftCourse", value);
		}
		public AllocatedClass TransferFromItem
		{
			get => GetValue<AllocatedClass>("TransferFromItem");
			set => SetValue("TransferFromItem", value);
		}
		public AllocatedClass TransferToItem
		{
			get => GetValue<AllocatedClass>("TransferToItem");
			set => SetValue("TransferToItem", value);
		}
	}
}
