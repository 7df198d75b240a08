/*
 * Presents one script item as a tab with a name and editable text. Edits to Text are copied into
 * the underlying CScriptItem. RunCommand reports the tab as the current selection through
 * PropertyCollection. ClassName reads the class name out of the script text.
 */
using NNViewModel;
using System;

namespace NNSkinEditor.DataTables
{
    using Editor;

    public class TabItemViewModel : ViewModel
    {
        CScriptItem      _scriptItem;
        IScriptTreeNode  _pageLayoutItem;

        public TabItemViewModel(IScriptTreeNode pageLayoutItem, CScriptItem scriptItem)
        {
            _pageLayoutItem = pageLayoutItem;
            // The item stays null while Name and Text are first set, so the override returns early
            // instead of writing the initial text back.
            _scriptItem     = null;

            Name = scriptItem.Name;
            Text = scriptItem.CScript;

            _scriptItem = scriptItem;
            RunCommand  = new Command(RunCommandExecute, RunCommandCanExecute);
        }

        public Command RunCommand { get; set; }

        public bool RunCommandCanExecute(object parameter)
        {
            return true;
        }

        public void RunCommandExecute(object parameter)
        {
            PropertyCollection.FireSelectionChanged(this);
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

            if (_scriptItem == null)
                return;

            if (info == nameof(Text))
            {
                // Skips the write when the text is unchanged.
                if (_scriptItem.CScript.Equals(Text))
                    return;

                _scriptItem.CScript = Text;
            }
        }

        public string ClassName()
        {
            if (string.IsNullOrEmpty(Text))
                return null;

            var text       = Text;
            // For "public class Foo : Bar" the start is 7 + 5 = 12. The ':' is at 17, so the
            // length is 5, and " Foo " is trimmed to "Foo".
            var indexStart = text.IndexOf("class") + 5;
            var indexEnd   = text.IndexOf(':') - indexStart;

            // Covers a missing ':' (IndexOf gives -1) or a ':' before the name start.
            if (indexEnd <= 0)
                return null;

            return text.Substring(indexStart, indexEnd).Trim();
        }

        public string Name
        {
            get => Getstring(nameof(Name));
            set => SetValue(nameof(Name), value);
        }

        public string Text
        {
            get => Getstring(nameof(Text));
            set => SetValue(nameof(Text), value);
        }

        public bool IsSelected
        {
            get => GetValue<bool>(nameof(IsSelected));
            set => SetValue(nameof(IsSelected), value);
        }
    }
}
