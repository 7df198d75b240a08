/*
 * Connects view models to WPF. Once an application exists, Start queues a hook on the UI
 * dispatcher. The hook adds ViewModel.RunIdle to the thread's idle event and registers a Loaded
 * handler for every Window, and it also runs that handler for windows already loaded. The handler
 * attaches each live WindowViewModel that has no window yet to the window whose DataContext it is.
 * With no application yet, Start stays unmarked, so a later call tries again; any exception marks
 * it started and ends further tries.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;

namespace NNViewModel
{
    /// <summary>
    /// Joins the view models to WPF: the idle pass and the windows they are the DataContext of.
    /// Where WPF is not loaded (no application) nothing is hooked.
    /// </summary>
    static class UIHooks
    {
        static bool _started;

        public static void Start()
        {
            if (_started) return;
            try { Hook(); } catch (Exception) { _started = true; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Hook()
        {
            var app = Application.Current;
            if (app == null) return;
            _started = true;
            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                ComponentDispatcher.ThreadIdle += ViewModel.RunIdle;
                // A class handler is registered once and sees the Loaded event of every Window
                // created after it.
                EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(OnLoaded));
                foreach (Window w in app.Windows)
                    if (w.IsLoaded) OnLoaded(w, null);
            }));
        }

        static void OnLoaded(object sender, RoutedEventArgs e)
        {
            var win = sender as Window;
            foreach (var vm in ViewModel.Live.OfType<WindowViewModel>().Where(x => x.Win == null && ReferenceEquals(win.DataContext, x)))
                vm.Attach(win, e);
        }

        public static bool InDesignMode()
        {
            try { return DesignMode(); } catch (Exception) { return false; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool DesignMode()
        {
            return DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }
    }
}
