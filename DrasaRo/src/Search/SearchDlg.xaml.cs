/*
 * A search window whose view model does the work, while the window maps a search type onto it and
 * reads results back. The constructors chain so that the DataContext and the tree's selection
 * action are in place before the search mode is set, and the mode is set before a profile is
 * selected.
 */
using SelnoNor.Profile;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrasaRo.Search
{
	/// <summary>
	/// Interaction logic for SearchDlg.xaml
	/// </summary>
	public partial class SearchDlg : Window
	{
		public SearchDlg()
		{
			InitializeComponent();

			DataContext = new SearchDlgViewModel();
			// This must follow the DataContext assignment, since ViewModel is a cast of
			// DataContext and is null before it.
			ViewModel.SelectItem = new Action<int>(_treeView.SelectItem);
		}
		public SearchDlg(SearchType search) : this()
		{
			// A SearchType not listed here leaves every mode flag and visibility at its default.
			switch (search)
			{
				case SearchType.Examiner:
					ViewModel.IsExaminerEnabled = true;
					ViewModel.StudentVisibility = Visibility.Collapsed;
					ViewModel.TeacherVisibility = Visibility.Collapsed;
					break;
				case SearchType.Student:
					ViewModel.IsSearchStudent = true;
					ViewModel.ExaminerVisibility = Visibility.Collapsed;
					ViewModel.TeacherVisibility = Visibility.Collapsed;
					break;
				case SearchType.Teacher:
					ViewModel.IsSearchTeacher = true;
					ViewModel.ExaminerVisibility = Visibility.Collapsed;
					ViewModel.StudentVisibility = Visibility.Collapsed;
					break;
			}
		}
		/// <summary>
		/// This runs after the type-specific setup, so the profile is selected with the search mode
		/// already fixed.
		/// </summary>
		public SearchDlg(SearchType search, string profileRef) : this(search)
			=> ViewModel.SelectProfile(search, profileRef);

		private void OnComboBoxKeyUp(object sender, KeyEventArgs e)
			=> (sender as ComboBox).IsDropDownOpen = true;

		public void SelectProfile(string profileRef)
			=> ViewModel.SelectProfile(profileRef);

		/// <summary>
		/// For example, Firstname "Ana" and Surname "Lee" give "Ana Lee".
		/// </summary>
		public string ProfileName
			=> $"{ViewModel.Firstname} {ViewModel.Surname}";

		public string ProfileRef
		{
			get => ViewModel.ProfileRef;
			set => ViewModel.ProfileRef = value;
		}

		public AllocatedStudent[] SubjectList
			=> ViewModel.SubjectList;

		/// <summary>
		/// The as-cast returns null if DataContext is replaced with another type.
		/// </summary>
		SearchDlgViewModel ViewModel
			=> DataContext as SearchDlgViewModel;
	}
}
