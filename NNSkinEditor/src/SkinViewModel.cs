/*
 * The base for script view models. By default, a model counts as changed when its property
 * tracking says so. Save only clears that flag, the Save that takes an item calls it and returns
 * the item unchanged, and GetCollection yields nothing.
 */
using System.Collections.Generic;
using System.Linq;
using NNViewModel;

namespace NNSkinEditor
{
    /// <summary>Base of the view models that layouts' C# scripts define.</summary>
    public class SkinViewModel : ViewModel, ISkinViewModel
    {
        public virtual bool HasChanged => HasPropertyChanged;

        public virtual IEnumerable<T> GetCollection<T>() => Enumerable.Empty<T>();

        public virtual void Save()
        {
            HasPropertyChanged = false;
        }

        public virtual object Save<T>(T item)
        {
            Save();
            return item;
        }
    }
}
