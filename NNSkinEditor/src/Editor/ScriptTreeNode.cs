using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using NNViewModel;

namespace NNSkinEditor.Editor
{
    using DataTables;

    /// <summary>
    /// One layout in the skin editor: its C# script items as tabs, and the view and view model
    /// its scripts build.
    /// </summary>
    public class ScriptTreeNode : ViewModel, IScriptTreeNode
    {
        public ScriptTreeNode(SkinLayout skinLayout)
        {
            SkinLayout = skinLayout;
            Tabs = new ObservableCollection<TabItemViewModel>(skinLayout.CScriptItems.Select(x => new TabItemViewModel(this, x)));
        }

        public string Name => SkinLayout.Name;

        public string Error { get => Getstring(); private set => SetValue(value); }

        public SkinLayout SkinLayout { get; }

        public MVVMControl Control { get; private set; }

        public ObservableCollection<TabItemViewModel> Tabs { get; }

        public string WpfScript
        {
            get => SkinLayout.WpfScript;
            set { SkinLayout.WpfScript = value; NotifyPropertyChanged(nameof(WpfScript)); }
        }

        public void SetScript(string modelScript, CScriptItem[] cScriptItems)
        {
            SkinLayout.CScript = modelScript;
        }

        /// <summary>The view the WPF script describes; null, with Error set, when it does not parse.</summary>
        public UIElement CreateWPF(string wpfScript)
        {
            try
            {
                return (UIElement)XamlReader.Parse(wpfScript);
            }
            catch (Exception e)
            {
                Error = e.Message;
                return null;
            }
        }

        /// <summary>
        /// Compiles the C# script (kept in the layout when update is set) and returns the view
        /// with the compiled view model as its DataContext.
        /// </summary>
        public UIElement CreateModel(bool update, string cScript, CScriptItem[] cScriptItems)
        {
            if (update)
                SetScript(cScript, cScriptItems);
            Control = new MVVMControl(SkinLayout);
            Control.Model.GetControl(cScript);
            Error = Control.Model.Error;
            if (Error != null)
                return null;
            var view = CreateWPF(SkinLayout.WpfScript) as FrameworkElement;
            if (view != null)
                view.DataContext = Control.ViewModel;
            return view;
        }
    }
}
