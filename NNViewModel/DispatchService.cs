/*
 * Runs actions on the WPF UI thread when there is one, and on the caller's thread otherwise. The
 * code that touches WPF sits in NoInlining helpers. If the WPF assemblies cannot be found, the
 * FileNotFoundException arises when a helper is compiled, inside the caller's try block, and
 * Invoke then runs the action directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace NNViewModel
{
    /// <summary>
    /// The UI dispatcher. Without a WPF application the action runs on the calling thread.
    /// </summary>
    public static class DispatchService
    {
        public static void Invoke(Action action)
        {
            bool done = false;
            try { done = InvokeOnUI(action); }
            catch (System.IO.FileNotFoundException) { }
            // done is false both when there is no application and when WPF could not be loaded.
            if (!done) action();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool InvokeOnUI(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null) return false;
            if (dispatcher.CheckAccess()) action();
            else dispatcher.Invoke(action);
            return true;
        }

        /// <summary>Runs what is queued on the UI dispatcher, renders included.</summary>
        public static void DoEvents()
        {
            try { PushFrame(); }
            catch (System.IO.FileNotFoundException) { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void PushFrame()
        {
            var dispatcher = Application.Current?.Dispatcher;
            // Called from any thread but the UI thread, this does nothing.
            if (dispatcher == null || !dispatcher.CheckAccess()) return;
            var frame = new DispatcherFrame();
            // The Background item queues behind all work of higher priority, rendering included,
            // so the nested frame runs that work before the item ends the frame.
            dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }
    }
}
