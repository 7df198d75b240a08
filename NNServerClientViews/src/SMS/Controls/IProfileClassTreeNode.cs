/*
 * Describes a checkable recipient-tree node that exposes its name, class, profile reference,
 * mobile number and child nodes.
 */
using System.Collections.ObjectModel;

namespace NNServerClientViews.SMS.Controls
{
	public interface IProfileClassTreeNode
	{
		bool IsChecked { get; set; }
		string Name { get; }
		string ClassName { get; }
		string ProfileRef { get; }
		string Mobile { get; }
		ObservableCollection<IProfileClassTreeNode> Items { get; }
	}
}
