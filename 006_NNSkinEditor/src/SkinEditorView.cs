using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DatabaseInterface;
using NNViewModel;

namespace NNSkinEditor
{
    /// <summary>Edits a layout's WPF and C# scripts, builds it and previews it.</summary>
    public class SkinEditorView : Window
    {
        public SkinEditorView()
        {
            Title = "Skin editor";
            Width = 1000;
            Height = 700;
            DataContext = new SkinEditorViewModel();
            var list = new ListBox { Width = 180, DisplayMemberPath = nameof(SkinLayout.Name) };
            list.SetBinding(ItemsControl.ItemsSourceProperty, nameof(SkinEditorViewModel.Layouts));
            list.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, nameof(SkinEditorViewModel.Selected));
            var wpf = new TextBox { AcceptsReturn = true, Height = 200 };
            wpf.SetBinding(TextBox.TextProperty, "Selected.WpfScript");
            var cs = new TextBox { AcceptsReturn = true, AcceptsTab = true, Height = 200 };
            cs.SetBinding(TextBox.TextProperty, "Selected.CScript");
            var error = new TextBlock();
            error.SetBinding(TextBlock.TextProperty, nameof(SkinEditorViewModel.Error));
            var preview = new ContentControl();
            preview.SetBinding(ContentProperty, nameof(SkinEditorViewModel.Preview));
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(new Button { Content = "Build", Command = ((SkinEditorViewModel)DataContext).BuildCommand });
            buttons.Children.Add(new Button { Content = "Save", Command = ((SkinEditorViewModel)DataContext).SaveCommand });
            var editor = new StackPanel();
            foreach (var x in new UIElement[] { new TextBlock { Text = "WPF script" }, wpf, new TextBlock { Text = "C# script" }, cs, buttons, error, preview })
                editor.Children.Add(x);
            var panel = new DockPanel();
            panel.Children.Add(list);
            panel.Children.Add(new ScrollViewer { Content = editor });
            Content = panel;
        }
    }

    public class SkinEditorViewModel : ViewModel
    {
        readonly SkinLayouts _layouts = DatabaseFactory.Model<SkinLayouts>();

        public SkinEditorViewModel()
        {
            Layouts = new ObservableCollection<SkinLayout>(_layouts.GetItems());
            Selected = Layouts.FirstOrDefault();
            BuildCommand = new Command(x => Build(), x => Selected != null);
            SaveCommand = new Command(x => _layouts.SetItem(Selected), x => Selected != null);
        }

        public ObservableCollection<SkinLayout> Layouts { get; }
        public SkinLayout Selected { get => GetValue<SkinLayout>(); set => SetValue(value); }
        public string Error { get => Getstring(); set => SetValue(value); }
        public object Preview { get => GetValue<object>(); set => SetValue(value); }
        public Command BuildCommand { get; }
        public Command SaveCommand { get; }

        /// <summary>Compiles the C# script and reads the WPF script; errors are shown, not thrown.</summary>
        public void Build()
        {
            var control = new MVVMControl(Selected);
            control.Model.GetControl(null);
            Error = control.Model.Error;
            if (Error != null) return;
            try { Preview = control.View; }
            catch (System.Exception e) { Error = e.Message; }
        }
    }
}
