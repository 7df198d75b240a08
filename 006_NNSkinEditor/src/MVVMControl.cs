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
                    _view = (FrameworkElement)XamlReader.Parse(_layout.WpfScript);
                _view.DataContext = ViewModel;
                return _view;
            }
        }
    }
}
