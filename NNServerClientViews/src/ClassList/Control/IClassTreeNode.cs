/*
 * Defines the attendance statuses, with None implicitly 0, and the read-only shape of a named
 * class-tree node holding attendance items.
 */
using System.Collections.ObjectModel;

namespace NNServerClientViews.ClassList.Control
{
   public enum AttendedType
   {
      None,
      Punctual = 1, //1
      Late, //2
      Absent, //3
      Sick, //4
      Holiday, //5
      AuthorizeLeave, //6
      EarlyPickUp //7
   }
   public interface IClassTreeNode
   {
      string Name { get; }
      string ClassName { get; }
      ObservableCollection<AttendanceItem> Items { get; }
   }
}
