/*
 * Contract for record view models: Add and Apply, an IsValid flag, the selected items and a view
 * refresh from an object, with a typed refresh in the generic form.
 */
using System.Collections.ObjectModel;

namespace DrasaRo.Reports.Control
{
    public interface IRecordViewModel
    {
        void Add();
        void Apply();
        bool IsValid { get; }

        ObservableCollection<object> SelectedItems { get; }

        void UpdateView(object complaint);

        
    }

    /// <summary>
    /// Implementers supply both UpdateView overloads, the object one and the one taking T.
    /// </summary>
    public interface IRecordViewModel<T> : IRecordViewModel
    {               
        void UpdateView(T complaint);
    }
}
