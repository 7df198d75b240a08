/*
 * View model for one course objective row paired with its assessment content, tracking whether
 * that content or the row's selection has been edited. The constructor builds placeholder content
 * when none exists, then SetContent stores the content and a field-by-field snapshot; IsChanged
 * compares the live content and selection against that snapshot, and OnIdle turns the result into
 * StatusColour.
 */
using SelnoNor.Exams;
using SelnoNor.ClassAllocation;
using SelnoNor.Syllabus;
using NNViewModel;
using System;

namespace DrasaRo.Exams.Setup
{
	/// <summary>
	/// Summary description for CourseObjectiveItems.
	/// </summary>
	public class CourseObjectiveItem : ViewModel
	{
		private AssesmentContent _oldContent = null;
		private bool _isSelected;

		public CourseObjectiveItem(CourseObjectiveDetail item, AssesmentContent content, AllocatedClass allocatedClass)
		{
			Value = item;

			var inputContent = content;
			// With no saved content a placeholder is built from the objective and class; its ID of
			// -1 marks it as unsaved, so SetContent leaves the row unselected.
			if (content is null)
			{
				inputContent = new AssesmentContent
				{
					ID = -1,
					AcademicYear = allocatedClass.AcademicYear,
					Subject = item.Subject,
					ClassRef = allocatedClass.ClassRef,
					ClassName = allocatedClass.Name,
					AssesmentRef = string.Empty,
					AssessorName = string.Empty,
					AssessorRef = string.Empty,
					AssesmentDate = DateTime.Now,
					Column1Name = string.Empty,
					Column2Name = string.Empty,
					Column3Name = string.Empty,
					Column4Name = string.Empty,
				};
			}
			SetContent(inputContent);
		}

		protected override void OnIdle(object sender, EventArgs e)
		{
			base.OnIdle(sender, e);
			// Example: a placeholder row starts unselected; once IsSelected becomes true it
			// differs from _isSelected, and the next idle pass sets Red. Calling SetContent again
			// resets the baseline.
			StatusColour = IsChanged ? "Red" : "Blue";
		}

		public void SetContent(AssesmentContent content)
		{
			Content = content;
			// A row starts selected only when its content has a positive ID; _isSelected keeps
			// this value as the baseline for IsChanged.
			_isSelected = IsSelected = content?.ID > 0;
			// The snapshot is a separate object, so edits made later through the Content reference
			// leave it as it was for IsChanged to compare against.
			_oldContent = new AssesmentContent
			{
				ID = Content.ID,
				AcademicYear = Content.AcademicYear,
				ClassRef = Content.ClassRef,
				ClassName = Content.ClassName,
				Subject = Content.Subject,
				AssesmentRef = Content.AssesmentRef,
				AssessorName = Content.AssessorName,
				AssessorRef = Content.AssessorRef,
				AssesmentDate = Content.AssesmentDate,
				Colour = Content.Colour,
				Column1Name = Content.Column1Name,
				Column2Name = Content.Column2Name,
				Column3Name = Content.Column3Name,
				Column4Name = Content.Column4Name
			};
		}

		public bool IsChanged => _isSelected != IsSelected
								|| Content.ID != _oldContent.ID
								|| Content.AcademicYear != _oldContent.AcademicYear
								|| Content.ClassRef != _oldContent.ClassRef
								|| Content.ClassName != _oldContent.ClassName
								|| Content.Subject != _oldContent.Subject
								|| Content.AssesmentRef != _oldContent.AssesmentRef
								|| Content.AssessorName != _oldContent.AssessorName
								|| Content.AssessorRef != _oldContent.AssessorRef
								|| Content.AssesmentDate != _oldContent.AssesmentDate
								|| Content.ColourText != _oldContent.ColourText
								|| Content.Column1Name != _oldContent.Column1Name
								|| Content.Column2Name != _oldContent.Column2Name
								|| Content.Column3Name != _oldContent.Column3Name
								|| Content.Column4Name != _oldContent.Column4Name;

		public bool IsSelected { get => GetValue<bool>(); set => SetValue(value); }
		public bool IsEnabled { get => GetValue<bool>(); set => SetValue(value); }
		public string Text => Value.Subject;
		public string StatusColour { get => GetValue<string>(); set => SetValue(value); }
		public CourseObjectiveDetail Value { get; }
		public AssesmentContent Content { get; private set; }
	}
}
