/*
 * Backs a class-allocation screen for one allocated class: it loads the course syllabus and its
 * objectives, lists the teachers and students allocated to that class and academic year, and shows
 * the profile of whichever row was selected last. Each read of the allocations comes from a new
 * AllocatePersonList, which also holds pending row edits until Apply saves them, so every refresh
 * replaces _allocatePersonList. Adding a person goes through a search dialog and inserts a row
 * only when that person is not already listed. Removing one row deletes it by id, reads the lists
 * again and keeps the selection position where it can.
 */
using DatabaseInterface;
using SelnoNor.ClassAllocation;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using SelnoNor.Syllabus;
using DrasaRo.Search;
using NNViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using AcademicDates = SelnoNor.Calendar.AcademicDates;
using AcademicDayType = SelnoNor.Calendar.AcademicDayType;
using AcademicYears = SelnoNor.Calendar.AcademicYears;
namespace DrasaRo.AllocateClass.Controls
{
	public class AllocateClassViewModel : ViewModel
	{
		/// <summary>
		/// Class and year whose allocations are shown; every row inserted here copies its ClassRef,
		/// AcademicYear and CourseTitle from it.
		/// </summary>
		private AllocatedClass _allocatedClass;
		public AllocateClassViewModel()
		{
			this.AddStudentCommand = new Command(this.AddStudentCommandExecute);
			this.AddTeacherCommand = new Command(this.AddTeacherCommandExecute);
		}
		public AllocateClassViewModel(AllocatedClass allocatedClass)
			: this()
		{
			_allocatedClass = allocatedClass;
			// SyllabusRef and Course are get-only, so they are fixed here. An empty SyllabusRef on
			// the class is looked up from its SyllabusId instead.
			this.SyllabusRef = (string.IsNullOrEmpty(_allocatedClass.SyllabusRef)) ?
				CourseSyllabuses.SyllabusRef(_allocatedClass.SyllabusId) : _allocatedClass.SyllabusRef;
			this.Course = DatabaseFactory.Model<CourseSyllabuses>().GetSyllabusRef(this.SyllabusRef);

			AcademicYears academicYears = DatabaseFactory.Model<AcademicYears>();
			// Uses the year's enrolment day for the dates of a new allocation; without one they
			// start today.
			_academicDate = academicYears.GetItems(_allocatedClass.AcademicYear)
				.FirstOrDefault(x => x.AcademicDay == AcademicDayType.Enrollment);
			// UpdateCourseSyllabus reads Course, so it must run after Course is set. Refresh(0, 0)
			// then loads both lists and selects their first rows when they have any.
			UpdateCourseSyllabus();
			Refresh(0, 0);
		}
		protected override void OnIdle(object sender, EventArgs e)
		{
			base.OnIdle(sender, e);
			// Checks the selected rows on each idle pass so the checkboxes follow HasLeftCourse
			// when it changes by another route. The inequality check avoids setting a value that
			// is already shown.
			if (StudentProfileItem?.IsStudent ?? false)
			{
				if (this.StudentHasLeft != StudentProfileItem?.HasLeftCourse)
					StudentHasLeft = StudentProfileItem.HasLeftCourse;
			}
			if (TeacherProfileItem?.IsTeacher ?? false)
			{
				if (this.TeacherHasLeft != TeacherProfileItem?.HasLeftCourse)
					TeacherHasLeft = TeacherProfileItem.HasLeftCourse;
			}
		}
		protected override void NotifyPropertyChanged(string info)
		{
			base.NotifyPropertyChanged(info);
			// Selecting a row in either list reloads the shared profile fields from that row, so
			// they show whichever list's selection changed last.
			switch (info)
			{
				case nameof(StudentProfileItem):
					UpdateProfile(StudentProfileItem);
					break;
				case nameof(TeacherProfileItem):
					UpdateProfile(TeacherProfileItem);
					break;
				// The checkbox writes straight through to the selected item, which marks it
				// changed until Apply saves it. With nothing selected there is nothing to mark.
				case nameof(StudentHasLeft):
					if (StudentProfileItem != null)
						StudentProfileItem.HasLeftCourse = StudentHasLeft;
					break;
				case nameof(TeacherHasLeft):
					if (TeacherProfileItem != null)
						TeacherProfileItem.HasLeftCourse = TeacherHasLeft;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Enrolment day of the class's academic year, or null when the year has none; it supplies
		/// StartDate and EndDate for rows added by either Add command.
		/// </summary>
		private AcademicDates _academicDate;
		public Command AddStudentCommand { get; set; }
		public void AddStudentCommandExecute(object parameter)
		{
			SearchView dlg = new SearchView();
			dlg.DataModel.IsSearchEnabled = false;
			dlg.DataModel.IsSearchStudent = true;
			dlg.DataModel.AcademicYearRef = _allocatedClass.AcademicYear;
			dlg.Owner = Application.Current.MainWindow;
			// A false dialog result leaves the lists and the database unchanged.
			if (dlg.ShowDialog() == false)
				return;
			var db = DatabaseFactory.Model<AllocatePersonClasses>();
			var item = StudentProfileRows.FirstOrDefault(x => x.StudentRef == dlg.DataModel.ProfileRef);
			// A student already listed keeps their row id and no row is inserted, so the id only
			// serves to select them again. A student not yet listed gives -1, so the id returned
			// by SetItem is used.
			int id = item?.ID ?? -1;
			if (id < 1)
			{
				id = db.SetItem(new AllocatePerson()
				{
					ClassRef = _allocatedClass.ClassRef,
					TeacherRef = string.Empty,
					StudentRef = dlg.DataModel.ProfileRef,
					AcademicYear = _allocatedClass.AcademicYear,
					Name = dlg.DataModel.ToString(),
					Comment = "Student",
					StartDate = _academicDate?.StartDate ?? DateTime.Today,
					EndDate = _academicDate?.EndDate ?? DateTime.Today,
					CourseTitle = _allocatedClass.CourseTitle,
					HasLeftCourse = false
				});
			}
			// Only the student list's selection is left alone (index -1); the new row is then
			// selected by its database id, since its position depends on the name ordering.
			// The rows on screen are kept, so their pending edits are still applied; only the
			// new row is read again.
			var list = Refresh();
			// Trace: with students A and B shown and new student C inserted, the re-read list
			// holds the teachers, A, B and C. Removing the teachers and the ids of A and B leaves
			// only C.
			list.RemoveAll(x => x.IsTeacher || StudentProfileRows.Any(y => y.ID == x.ID));
			// Teacher rows on screen are added too because _allocatePersonList is replaced by this
			// list, and Apply and HasTeachersChanged read only that list. Without them, their
			// edits would not be saved.
			list.AddRange(TeacherProfileRows);
			list.AddRange(StudentProfileRows);
			RefreshStudent(-1, list);
			StudentProfileItem = StudentProfileRows.FirstOrDefault(x => x.ID == id);
		}
		public Command AddTeacherCommand { get; set; }
		public void AddTeacherCommandExecute(object parameter)
		{
			SearchView dlg = new SearchView();
			dlg.DataModel.IsSearchEnabled = false;
			dlg.DataModel.IsSearchTeacher = true;
			dlg.DataModel.AcademicYearRef = _allocatedClass.AcademicYear;
			dlg.Owner = Application.Current.MainWindow;
			if (dlg.ShowDialog() == false)
				return;
			var db = DatabaseFactory.Model<AllocatePersonClasses>();
			var item = TeacherProfileRows.FirstOrDefault(x => x.TeacherRef == dlg.DataModel.ProfileRef);
			int id = item?.ID ?? -1;
			if (id < 1)
			{
				id = db.SetItem(new AllocatePerson()
				{
					ClassRef = _allocatedClass.ClassRef,
					TeacherRef = dlg.DataModel.ProfileRef,
					StudentRef = string.Empty,
					AcademicYear = _allocatedClass.AcademicYear,
					Name = dlg.DataModel.ToString(),
					Comment = "Teacher",
					StartDate = _academicDate?.StartDate ?? DateTime.Today,
					EndDate = _academicDate?.EndDate ?? DateTime.Today,
					CourseTitle = _allocatedClass.CourseTitle,
					HasLeftCourse = false
				});
			}
			// Only the teacher list's selection is left alone (index -1); the new row is then
			// selected by its database id, since its position depends on the name ordering.
			// The rows on screen are kept, so their pending edits are still applied; only the
			// new row is read again.
			var list = Refresh();
			// Same as the student case: only a newly inserted teacher row survives this filter,
			// and the shown student rows are added back so Apply still sees their edits.
			list.RemoveAll(x => x.IsStudent || TeacherProfileRows.Any(y => y.ID == x.ID));
			list.AddRange(StudentProfileRows);
			list.AddRange(TeacherProfileRows);
			RefreshTeacher(-1, list);
			TeacherProfileItem = TeacherProfileRows.FirstOrDefault(x => x.ID == id);
		}

		private AllocatePersonList _allocatePersonList;
		public void Apply()
		{
			// Saves the rows marked changed in the list loaded most recently.
			_allocatePersonList.Apply();
		}	
		public void UpdateCourseSyllabus()
		{
			// With no course found, CourseDescription becomes null and the objectives are looked
			// up with a null reference.
			var subjectDetailsModel = DatabaseFactory.Model<CourseObjectiveDetails>();
			CourseDescription = Course?.CourseDescription;
			var items = subjectDetailsModel.GetSubjectRefItems(Course?.SyllabusRef);
			CourseObjectiveRows = new ObservableCollection<CourseObjectiveDetail>(items);
		}
		public bool HasStudentsChanged
		{
			// False when no list has been loaded yet, as after the parameterless constructor.
			get { return _allocatePersonList?.IsStudentsChanged ?? false; }
		}
		public bool HasTeachersChanged
		{
			get { return _allocatePersonList?.IsTeachersChanged ?? false; }
		}
		/// <summary>
		/// Set only in the constructor; may be null when no syllabus matches SyllabusRef.
		/// </summary>
		public CourseSyllabus Course { get; }
		public string SyllabusRef { get; }
		public ObservableCollection<AllocatePersonItem> StudentProfileRows
		{
			get { return GetValue<ObservableCollection<AllocatePersonItem>>(); }
			set { SetValue(value); }
		}
		public AllocatePersonItem StudentProfileItem
		{
			get { return GetValue<AllocatePersonItem>(); }
			set { SetValue(value); }
		}
		public int StudentProfileIndex
		{
			get { return GetValue<int>(); }
			set { SetValue(value); }
		}
		public ObservableCollection<AllocatePersonItem> TeacherProfileRows
		{
			get { return GetValue<ObservableCollection<AllocatePersonItem>>(); }
			set { SetValue(value); }
		}
		public AllocatePersonItem TeacherProfileItem
		{
			get { return GetValue<AllocatePersonItem>(); }
			set { SetValue(value); }
		}
		public int TeacherProfileIndex
		{
			get { return GetValue<int>(); }
			set { SetValue(value); }
		}
		public string CourseDescription
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public ObservableCollection<CourseObjectiveDetail> CourseObjectiveRows
		{
			get { return GetValue<ObservableCollection<CourseObjectiveDetail>>(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// The profile fields below are shared by both lists and filled by UpdateProfile.
		/// </summary>
		public string Firstname
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string Surname
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public DateTime DateOfBirth
		{
			get { return GetValue<DateTime>(); }
			// Age in whole years: born December 2010, shown in January 2024, gives 13.
			set { SetValue(value); Age = PersonName.Age(value).ToString(); }
		}
		public string Age
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string Address
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string PostCode
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string Telephone
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string Mobile
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string E_Mail
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string NextOfKin
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string NextOfKinTelephone
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string Relationship
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		/// <summary>
		/// Bound to the left-course checkbox. A change is copied onto the selected row in
		/// NotifyPropertyChanged and copied back in OnIdle.
		/// </summary>
		public bool StudentHasLeft
		{
			get { return GetValue<bool>(); }
			set { SetValue(value); }
		}
		public bool TeacherHasLeft
		{
			get { return GetValue<bool>(); }
			set { SetValue(value); }
		}

		private void UpdateProfile(AllocatePersonItem item)
		{
			IProfile profile;
			// The profile comes from the student or teacher table, chosen by the row's role. A
			// null row, or one with neither role, falls back to an empty student profile.
			if (item?.IsStudent ?? false)
			{
				var studentProfilesModel = DatabaseFactory.Model<StudentProfiles>();
				profile = studentProfilesModel.Data.FirstOrDefault(x => x.StudentRef == item.StudentRef) ?? new StudentProfile();
			}
			else if (item?.IsTeacher ?? false)
			{
				var teacherProfilesModel = DatabaseFactory.Model<TeacherProfiles>();
				profile = teacherProfilesModel.Data.FirstOrDefault(x => x.TeacherRef == item.TeacherRef) ?? new TeacherProfile();
			}
			else
				profile = new StudentProfile();

			Firstname = profile.Firstname;
			Surname = profile.Surname;
			// A row whose profile is missing shows blank fields.
			DateOfBirth = profile.DateOfBirth;
			Address = profile.Address;
			PostCode = profile.PostCode;
			Telephone = profile.Telephone;
			Mobile = profile.Mobile;
			E_Mail = profile.E_Mail;
			NextOfKin = profile.NextOfKin;
			NextOfKinTelephone = profile.NextOfKinTelephone;
			Relationship = profile.Relationship;
			// Only the checkbox for the row's own role is set; the other list's checkbox keeps its
			// value.
			if (item?.IsStudent ?? false)
				StudentHasLeft = item?.HasLeftCourse ?? false;
			else if (item?.IsTeacher ?? false)
				TeacherHasLeft = item?.HasLeftCourse ?? false;
		}
		private void RemoveItem(AllocatePersonItem item)
		{
			// Passed to every row as its remove callback; choosing No leaves the allocation in
			// place.
			if (MessageBox.Show(" Are you sure you want to remove " + item.Name + " ?", "Class Allocation",
				MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
				return;

			// The indices are taken before the delete so the same positions are selected again. If
			// the deleted row was last, the refresh selects the new last row: deleting the fifth
			// of five rows, at index 4, selects index 3.
			int teacherIndex = TeacherProfileIndex;
			int studentIndex = StudentProfileIndex;
			var db = DatabaseFactory.Model<AllocatePersonClasses>();
			db.DeleteItem(item.ID);
			Refresh(teacherIndex, studentIndex);
		}
		public void RemoveAll()
		{
			// The allocations are read once and each row deleted by id; the lists are then shown
			// again without them.
			var list = Refresh();
			var db = DatabaseFactory.Model<AllocatePersonClasses>();
			// Both the teachers and the students of the class and year are deleted, and no prompt
			// is shown here, unlike RemoveItem.
			foreach (var item in list)
				db.DeleteItem(item.ID);
			Refresh(0, 0);
		}
		private AllocatePersonList Refresh()
		{
			// Each call reads the database again. Passing RemoveItem makes every row's remove
			// button visible and wires it to the confirm-and-delete path.
			return new AllocatePersonList(_allocatedClass, RemoveItem);
		}
		private void Refresh(int teacherIndex, int studentIndex)
		{
			var list = Refresh();
			RefreshTeacher(teacherIndex, list);
			RefreshStudent(studentIndex, list);
		}
		private void RefreshStudent(int index, AllocatePersonList list)
		{
			// RefreshStudent and RefreshTeacher each store the list they are given, so after
			// Refresh(int, int) both sides are backed by one list.
			_allocatePersonList = list;
			this.StudentProfileRows = new ObservableCollection<AllocatePersonItem>(_allocatePersonList.Students);
			// A negative index keeps the current selection, and an empty list selects nothing new.
			if (index < 0 || this.StudentProfileRows.Count < 1)
				return;
			// An index past the end picks the last row.
			if (this.StudentProfileRows.Count > index)
				this.StudentProfileItem = this.StudentProfileRows[index];
			else
				this.StudentProfileItem = this.StudentProfileRows[this.StudentProfileRows.Count - 1];
		}
		private void RefreshTeacher(int index, AllocatePersonList list)
		{
			_allocatePersonList = list;
			this.TeacherProfileRows = new ObservableCollection<AllocatePersonItem>(_allocatePersonList.Teachers);

			if (index < 0 || this.TeacherProfileRows.Count < 1)
				return;
			if (this.TeacherProfileRows.Count > index)
				this.TeacherProfileItem = this.TeacherProfileRows[index];
			else
				this.TeacherProfileItem = this.TeacherProfileRows[this.TeacherProfileRows.Count - 1];
		}
	}
}
