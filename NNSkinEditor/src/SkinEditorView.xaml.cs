/*
 * The skin editor window and its model. The model loads every stored skin layout into tree nodes,
 * selects the first, and saves the selected layout through SaveCommand. When a tab of the selected
 * node is selected on the program-wide bus, it rebuilds that node from the tab's text. It then
 * lists the compiled view model's settable properties. The code-behind only loads a picture file
 * into the selected layout.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using DatabaseInterface;
using Microsoft.Win32;
using NNSkinEditor.DataTables;
using NNSkinEditor.Editor;
using NNViewModel;

namespace NNSkinEditor
{
    /// <summary>Edits a layout's WPF and C# scripts and its picture, builds it and previews it.</summary>
    public partial class SkinEditorView : Window
    {
        public SkinEditorView()
        {
            InitializeComponent();
        }

        private void OnLoadImageClick(object sender, RoutedEventArgs e)
        {
            var layout = (DataContext as SkinEditorViewModel)?.SelectedNode?.SkinLayout;
            var dialog = new OpenFileDialog { Filter = "Pictures|*.png;*.jpg;*.bmp|All files|*.*" };
            if (layout == null || dialog.ShowDialog() != true)
                return;
            layout.ImageBytes = File.ReadAllBytes(dialog.FileName);
            // An existing image name is kept, so loading another picture replaces only the bytes;
            // the file name without its extension is used only when there is no name.
            if (string.IsNullOrEmpty(layout.ImageName))
                layout.ImageName = Path.GetFileNameWithoutExtension(dialog.FileName);
        }
    }

    public class SkinEditorViewModel : WindowViewModel
    {
        readonly SkinLayouts _layouts = DatabaseFactory.Model<SkinLayouts>();

        public SkinEditorViewModel()
        {
            Nodes = new ObservableCollection<ScriptTreeNode>(_layouts.GetItems().Select(x => new ScriptTreeNode(x)));
            SelectedNode = Nodes.FirstOrDefault();
            // The guard stops Save from running without a selected node, and WPF checks it again
            // on its requery passes.
            SaveCommand = new Command(x => _layouts.SetItem(SelectedNode.SkinLayout), x => SelectedNode != null);
            // The static event holds this model until it unsubscribes, which OnWindowClosed does
            // so that the model can be collected.
            PropertyCollection.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnWindowClosed(object sender, EventArgs e)
        {
            base.OnWindowClosed(sender, e);
            PropertyCollection.SelectionChanged -= OnSelectionChanged;
        }

        /// <summary>A script tab's Build: the layout is built from that tab's script.</summary>
        private void OnSelectionChanged(object sender, PropertyEventArgs e)
        {
            // Only a SelectedEventArg whose tab belongs to the selected node starts a build;
            // selections from elsewhere in the program are ignored.
            if (e is SelectedEventArg<TabItemViewModel> tab && SelectedNode?.Tabs.Contains(tab.Item) == true)
                Build(tab.Item.Text);
        }

        /// <summary>
        /// Shows the built view, and the compiled view model's own properties so that sample values
        /// can be set; errors are shown by the node.
        /// </summary>
        public void Build(string cScript)
        {
            Preview = SelectedNode.CreateModel(true, cScript, SelectedNode.SkinLayout.CScriptItems);
            var model = SelectedNode.Control?.ViewModel;
            // DeclaredOnly keeps just the properties the script class declares itself, not
            // inherited ones. Indexers and read-only or write-only properties are dropped, so
            // every listed item can be both shown and set. Without a compiled model the list is
            // empty, not null.
            Properties = new ObservableCollection<PropertyItem>(model == null ? Enumerable.Empty<PropertyItem>() :
                model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(x => x.CanRead && x.CanWrite && x.GetIndexParameters().Length == 0)
                    .Select(x => new PropertyItem(model, x)));
        }

        public ObservableCollection<ScriptTreeNode> Nodes { get; }
        public ScriptTreeNode SelectedNode { get => GetValue<ScriptTreeNode>(); set => SetValue(value); }
        public object Preview { get => GetValue<object>(); set => SetValue(value); }
        public ObservableCollection<PropertyItem> Properties { get => GetValue<ObservableCollection<PropertyItem>>(); set => SetValue(value); }
        public Command SaveCommand { get; }
    }
}
