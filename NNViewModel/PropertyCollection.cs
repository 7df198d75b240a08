/*
 * A static event bus for selections. FireSelectionChanged raises SelectionChanged with the item as
 * sender, wrapped in a SelectedEventArg of the item's static type, so a handler that tests for
 * SelectedEventArg<X> sees only items fired as X. Being static, the event keeps each subscriber
 * alive until it unsubscribes.
 */
using System;

namespace NNViewModel
{
    public class PropertyEventArgs : EventArgs { }

    public class SelectedEventArg<T> : PropertyEventArgs
    {
        public SelectedEventArg(T item) { Item = item; }
        public T Item { get; }
    }

    /// <summary>The program-wide selection bus.</summary>
    public static class PropertyCollection
    {
        public static event EventHandler<PropertyEventArgs> SelectionChanged;

        public static bool PreventPropertyChange { get; set; }

        public static void FireSelectionChanged<T>(T item)
        {
            SelectionChanged?.Invoke(item, new SelectedEventArg<T>(item));
        }
    }
}
