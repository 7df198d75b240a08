/*
 * Lets callers refresh a skin view, list its items by type, and save when HasChanged reports
 * edits.
 */
using System.Collections.Generic;

namespace NNSkinEditor
{
    public interface ISkinViewModel
    {
        void UpdateView();
        void UpdateView<T>(T item);
        IEnumerable<T> GetCollection<T>();
		bool HasChanged { get; }
		void Save();
		object Save<T>(T item);
    }
}
