/*
 * Builds a two-level tree of SMS contacts and a tree control that shows them. A root node is
 * either a class, whose children are one node per person allocated to that class and academic
 * year, or a single profile that carries its own packet and has no children. Checking a class root
 * pushes its checked state down to every child through the property-change hook. Selecting in the
 * tree sets SelectedItem, and setting SelectedItem selects the matching top-level item in _tv.
 */
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using NNTCPInterface.Packets;
using NNViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.SMSText.Controls
{
	public class ContactTreeRootNode : ViewModel, IContactTreeNode
	{
		public ContactTreeRootNode(SelnoNor.ClassAllocation.AllocatedClass classAllocated)
		{
			Name = classAllocated.Name;
			Rows = new ObservableCollection<ContactRootNode>();
			// Only allocations that match both the class reference and the academic year are
			// taken, and they are sorted by name so the children appear in that order.
			foreach (AllocatePerson c in DatabaseInterface.DatabaseFactory.Model<AllocatePersonClasses>().Data
				.Where(x => x.ClassRef == classAllocated.ClassRef && x.AcademicYear == classAllocated.AcademicYear)
				.OrderBy(x => x.Name))
			{
				Rows.Add(new ContactRootNode(c));
			}
		}
		public ContactTreeRootNode(IProfile person)
		{
			// A single-profile root keeps Rows null and is the only kind of root with a packet.
			Packet = new SMSPacket(string.Empty, person.Mobile, string.Empty) { ContactName = person.ToString() };
			Name = person.ToString();
		}

		protected override void NotifyPropertyChanged(string info)
		{
			base.NotifyPropertyChanged(info);
			// Only IsChecked changes are passed down, and roots built from one profile are skipped
			// because their Rows is null.
			if (info != "IsChecked")
				return;
			if (Rows == null)
				return;

			foreach (ContactRootNode n in Rows)
				n.IsChecked = IsChecked;
		}

		public bool IsChecked
		{
			get { return GetValue<bool>(); }
			set { SetValue(value); }
		}
		public string Name
		{
			get { return Getstring(); }
			set { SetValue(value); }
		}
		public string Mobile
		{
			// A single-profile root gives its packet's number; a class root has no packet and
			// borrows the first child's mobile, or null when the class has no children.
			get { return Packet?.PhoneNumber ?? Rows?.FirstOrDefault()?.Mobile; }
		}
		public SMSPacket Packet { get; }
		public ObservableCollection<ContactRootNode> Rows
		{
			get { return GetValue<ObservableCollection<ContactRootNode>>(); }
			set { SetValue(value); }
		}
	}
	public class ContactRootNode : ViewModel, IContactTreeNode
	{
		public ContactRootNode(AllocatePerson person)
		{
			Name = person.Name;
			// An empty or null StudentRef means the person is looked up as a teacher instead.
			if (string.IsNullOrEmpty(person.StudentRef))
				Profile = DatabaseInterface.DatabaseFactory.Model<TeacherProfiles>().GetItem(person.TeacherRef);
			else
				Profile = DatabaseInterface.DatabaseFactory.Model<StudentProfiles>().GetItem(person.StudentRef);

			// The Profile lookup must have found a match, because Mobile is read from it here.
			Packet = new SMSPacket(string.Empty, Profile.Mobile, string.Empty) { ContactName = Profile.ToString() };
		}
		public bool IsChecked
		{
			get { return GetValue<bool>(); }
			set { SetValue(value); }
		}
		public string Name
		{
			get { return GetValue<string>(); }
			set { SetValue(value); }
		}
		public string Mobile
		{
			get { return Packet.PhoneNumber; }
		}
		public SMSPacket Packet { get; }
		public IProfile Profile { get; }
	}
	/// <summary>
	/// Interaction logic for ContactListCtrl.xaml
	/// </summary>
	public partial class ContactListCtrl : UserControl
	{
		public ContactListCtrl()
		{
			InitializeComponent();
		}

		private void OnClassListSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (!(sender is TreeView classList))
				return;
			// Null selections are ignored, so clearing the tree's selection leaves SelectedItem as
			// it was.
			if (classList.SelectedItem is null)
				return;

			SelectedItem = classList.SelectedItem;
		}

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}
		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem", typeof(object), typeof(ContactListCtrl), new PropertyMetadata(null, (sender, e) =>
			{
				(sender as ContactListCtrl)?.SelectItem(e.NewValue);
			}));
		public void SelectItem(object value)
		{
			// IndexOf searches only top-level items, so a child node gives -1 and nothing is
			// selected.
			SelectItem(_tv.Items.IndexOf(value));
		}
		public void SelectItem(int index)
		{
			if (index < 0)
				return;
			if (_tv.Items.Count > index)
			{
				// ContainerFromIndex returns null when the item's container has not been generated
				// yet, and then nothing is selected.
				if (_tv.ItemContainerGenerator.ContainerFromIndex(index) is TreeViewItem item)
				{
					item.BringIntoView();
					item.IsSelected = true; // Makes it selected
				}
			}
		}
	}
}
