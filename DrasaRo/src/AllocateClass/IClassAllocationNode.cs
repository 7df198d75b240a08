/*
 * Contract for a node in the class allocation tree: a display name, the allocated class it stands
 * for, a change flag, the backing AllocateClassViewModel, and its default view or one picked by
 * name.
 */
using SelnoNor.ClassAllocation;
using DrasaRo.AllocateClass.Controls;
using System.Windows.Controls;

namespace DrasaRo.AllocateClass
{
    public interface IClassAllocationNode
    {
        AllocateClassViewModel DataContext { get; }

        bool IsChanged { get; set; }
        string Name { get; set; }
        AllocatedClass SelectedItem { get; set; }
        ContentControl View { get; }
        ContentControl GetView(string view);
    }
}
