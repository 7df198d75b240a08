using System.Windows;

namespace NNViewModel
{
    /// <summary>
    /// View model of a control: the control registers itself with AddControl and its Loaded event
    /// reaches Loaded.
    /// </summary>
    public class ControlViewModel : ViewModel
    {
        public FrameworkElement Ctrl { get; private set; }

        public void AddControl(FrameworkElement ctrl)
        {
            Ctrl = ctrl;
            ctrl.Loaded += Loaded;
        }

        protected virtual void Loaded(object sender, RoutedEventArgs e) { }
    }
}
