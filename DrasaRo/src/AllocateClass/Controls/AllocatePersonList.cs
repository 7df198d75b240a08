/*
 * Reads the allocations of one class and year from the database, sorted by name, and wraps each in
 * an AllocatePersonItem that collects edits. Apply writes back only the changed items, and
 * Teachers and Students are filtered views over the same list.
 */
using DatabaseInterface;
using SelnoNor.ClassAllocation;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DrasaRo.AllocateClass.Controls
{
	public class AllocatePersonList : List<AllocatePersonItem>
	{
		public AllocatePersonList(AllocatedClass allocatedClass, Action<AllocatePersonItem> removeItem)
			: this(allocatedClass.AcademicYear, allocatedClass, removeItem)
		{
		}
		public AllocatePersonList(string year, AllocatedClass allocatedClass, Action<AllocatePersonItem> removeItem)
		{
			_db = DatabaseFactory.Model<AllocatePersonClasses>();
			// Students and teachers are numbered separately from 1 in name order: rows ordered
			// teacher, student, student get 1, 1 and 2.
			int t = 0;
			int s = 0;
			foreach (var item in _db.Data.Where(x => x.ClassRef == allocatedClass.ClassRef && x.AcademicYear == year).OrderBy(x => x.Name))
			{
				// A row with an empty TeacherRef is counted as a student.
				if (string.IsNullOrEmpty(item.TeacherRef))
					this.Add(new AllocatePersonItem(++s, year, item));
				else
					this.Add(new AllocatePersonItem(++t, year, item));

				// A null callback hides the remove button.
				if (removeItem == null)
					this.Last().RemoveVisible = Visibility.Collapsed;
				this.Last().RemoveItem = removeItem;
			}
		}

		public void Apply()
		{
			foreach (var item in this.Where(x => x.HasChanged))
			{
				// SetItem returns the row's id, which is stored on the item before its view is
				// updated from it.
				int id = _db.SetItem(item.NewAllocatedPerson);
				item.NewAllocatedPerson.ID = id;
				item.UpdateView(item.NewAllocatedPerson);
			}
		}
		public bool IsStudentsChanged
		{
			get { return (Students.FirstOrDefault(x => x.HasChanged) != null); }
		}
		public bool IsTeachersChanged
		{
			get { return (Teachers.FirstOrDefault(x => x.HasChanged) != null); }
		}
		public IEnumerable<AllocatePersonItem> Teachers
		{
			get { return this.Where(x => x.IsTeacher); }
		}
		public IEnumerable<AllocatePersonItem> Students
		{
			get { return this.Where(x => x.IsStudent); }
		}

		private AllocatePersonClasses _db;
	}
}
