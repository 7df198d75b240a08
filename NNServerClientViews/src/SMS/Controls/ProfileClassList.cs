/*
 * Builds a checkable three-level tree for choosing SMS recipients: one root per AllocateClasses
 * row, a member node per class member, and a phone-number leaf per profile row. Roots load their
 * members at once, while each member loads its numbers on a background task and adds them on the
 * UI thread. Checking a root cascades to its members, and GetSelectedItems collects the checked
 * members so their Mobile and ProfileRef serve as send targets.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using NNTCPInterface;
using NNViewModel;

namespace NNServerClientViews.SMS.Controls
{
	public class ProfileClassList : List<ProfileClassRootNode>
	{
		public ProfileClassList(IDatabaseSerializer db)
		{
			foreach (var row in db.Table("AllocateClasses")?.Rows)
			{
				Add(new ProfileClassRootNode(db, row as DataRow));
			}
		}

		/// <summary>
		/// Returns only checked member nodes from the second level; roots and number leaves are
		/// never included, even when checked.
		/// </summary>
		public IEnumerable<IProfileClassTreeNode> GetSelectedItems()
		{
			var list = new List<IProfileClassTreeNode>();
			foreach (var node in this)
			{
				var selected = node.Items.Where(x => x.IsChecked);
				if (selected.Count() > 0) list.AddRange(selected);
			}
			return list;
		}
	}

	public class ProfileClassRootNode : ViewModel, IProfileClassTreeNode
	{
		public ProfileClassRootNode(IDatabaseSerializer db, DataRow row)
		{
			Name = row["Name"].ToString();
			// Items must exist before IsChecked is assigned, because the IsChecked setter walks
			// Items to cascade the value.
			Items = new ObservableCollection<IProfileClassTreeNode>();
			var items = db.GetRows("AllocatePersonClasses", "ClassRef", row["ClassRef"].ToString()).ToArray();
			IsChecked = false;
			GetProfile(db, items);
		}

		private void GetProfile(IDatabaseSerializer db, DataRow[] profileRows)
		{
			// Rows with an empty StudentRef are taken as teachers and added first, then rows with
			// an empty TeacherRef as students, so teachers head each class.
			foreach (var row in profileRows
				.Where(x => string.IsNullOrEmpty(x["StudentRef"].ToString())).ToArray())
			{
				Items.Add(new ProfileClassTreeRootNode(db, row));
			}
			
			foreach (var row in profileRows
				.Where(x => string.IsNullOrEmpty(x["TeacherRef"].ToString())).ToArray())
			{
				Items.Add(new ProfileClassTreeRootNode(db, row));
			}
		}

		/// <summary>
		/// Setting pushes the value to every member; reading returns only the root's stored value,
		/// not its members' state.
		/// </summary>
		public bool IsChecked
		{
			get { return GetValue<bool>(); }
			set
			{
				SetValue(value);
				foreach (var item in Items)
				{
					item.IsChecked = value;
				}
			}
		}

		public string Name { get; }
		public string ClassName { get; }
		/// <summary>
		/// Shows the first person's number; a class with no people has none.
		/// </summary>
		public string Mobile => Items.FirstOrDefault()?.Mobile;

		/// <summary>
		/// Like Mobile, taken from the first member, so it is null for an empty class.
		/// </summary>
		public string ProfileRef => Items.FirstOrDefault()?.ProfileRef;

		public ObservableCollection<IProfileClassTreeNode> Items { get; }
	}

	public class ProfileClassTreeRootNode : ViewModel, IProfileClassTreeNode
	{
		private string _mobile;
		private string _profileRef;
		/// <summary>
		/// Builds a phone-number leaf: the number serves as its name, class name and Mobile, its
		/// checkbox is hidden and Items is left unset.
		/// </summary>
		public ProfileClassTreeRootNode(string number, string profileRef)
		{
			Name = ClassName = _mobile = number;
			_profileRef = profileRef;
			HideCheckBox = Visibility.Collapsed;
			Image = "/NNServerClientViews;component/Resources/PhoneLibrary_32x.png";
		}
		/// <summary>
		/// Builds a member node shown as a student when TeacherRef is empty, otherwise as a
		/// teacher; its numbers load afterwards.
		/// </summary>
		public ProfileClassTreeRootNode(IDatabaseSerializer db, DataRow row)
		{
			ClassName = Name = row["Name"].ToString();
			Items = new ObservableCollection<IProfileClassTreeNode>();
			if (string.IsNullOrEmpty(row["TeacherRef"].ToString()))
				Image = "/NNServerClientViews;component/Resources/Student.png";
			else
				Image = "/NNServerClientViews;component/Resources/Teacher.png";

			GetProfile(db, row);
		}

		/// <summary>
		/// The lookup runs on a worker task, so the constructor returns before any leaves exist and
		/// Mobile and ProfileRef stay null until it finishes.
		/// </summary>
		private async void GetProfile(IDatabaseSerializer db, DataRow row)
		{
			await System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				if (string.IsNullOrEmpty(row["TeacherRef"].ToString()))
				{
					foreach (var profileRow in db.GetRows("StudentProfiles", "StudentRef", row["StudentRef"].ToString()))
					{
						// The bound list is filled on the UI thread.
						var node = new ProfileClassTreeRootNode(profileRow["Mobile"].ToString(), profileRow["StudentRef"].ToString());
						DispatchService.Invoke(() => Items.Add(node));
					}
				}
				else
				{
					foreach (var profileRow in db.GetRows("TeacherProfiles", "TeacherRef", row["TeacherRef"].ToString()))
					{
						// The bound list is filled on the UI thread.
						var node = new ProfileClassTreeRootNode(profileRow["Mobile"].ToString(), profileRow["TeacherRef"].ToString());
						DispatchService.Invoke(() => Items.Add(node));
					}
				}
				// The member takes the last profile row's values, so with several profiles the
				// earlier numbers show as leaves but are not its send target.
				_mobile = Items.LastOrDefault()?.Mobile;
				_profileRef = Items.LastOrDefault()?.ProfileRef;
			});
		}

		public string Image
		{
			get { return GetValue<string>(); }
			set { SetValue(value); }
		}

		public bool IsChecked
		{
			get { return GetValue<bool>(); }
			set
			{
				SetValue(value);
			}
		}

		public Visibility HideCheckBox
		{
			get { return GetValue<Visibility>(); }
			set { SetValue(value); }
		}
		public string Name
		{
			get { return GetValue<string>(); }
			set { SetValue(value); }
		}

		public string ClassName
		{
			get { return GetValue<string>(); }
			set
			{
				SetValue(value);
			}
		}

		public string Mobile => _mobile;
		public string ProfileRef => _profileRef;

		public ObservableCollection<IProfileClassTreeNode> Items { get; }
	}
}
