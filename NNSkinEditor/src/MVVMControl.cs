using System.Windows;
using System.Windows.Markup;
using NNSkinEditor.Script;

namespace NNSkinEditor
{
    /// <summary>
    /// A layout made live: Model compiles its C# script into the view model, View is its WPF script
    /// read by XamlReader, with the view model as DataContext.
    /// </summary>
    public class MVVMControl
    {
        readonly SkinLayout _layout;
        FrameworkElement _view;

        public MVVMControl(SkinLayout layout)
        {
            _layout = layout;
            Model = new CScript(layout.CScriptItems);
        }

        public ICScript Model { get; }

        public ISkinViewModel ViewModel => Model.Control as ISkinViewModel;

        public FrameworkElement View
        {
            get
            {
                if (_view == null)
                    _view = NewView();
                _view.DataContext = ViewModel;
                return _view;
            }
        }

        /// <summary>A view of its own over the same view model, e.g. for a print preview.</summary>
        public FrameworkElement NewView()
        {
            var view = (FrameworkElement)XamlReader.Parse(_layout.WpfScript);
            view.DataContext = ViewModel;
            return view;
        }
    }
}
