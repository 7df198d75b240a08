/*
 * An ICommand over two delegates: Execute runs the action, and CanExecute runs the guard, or
 * allows when there is no guard. Each CanExecuteChanged handler is kept here for RaiseCanExecute
 * and also added to WPF's CommandManager.RequerySuggested, so bound controls check the guard again
 * on WPF's own requery passes too.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace NNViewModel
{
    public class Command : ICommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;

        public Command(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        EventHandler _canExecuteChanged;

        /// <summary>
        /// Raised by RaiseCanExecute, and by WPF whenever it asks its commands again.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { _canExecuteChanged += value; Requery(value, true); }
            remove { _canExecuteChanged -= value; Requery(value, false); }
        }

        /// <summary>
        /// NoInlining keeps the reference to the WPF type CommandManager in this method's own body,
        /// so that type is resolved only when Requery is compiled, not in the event accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Requery(EventHandler handler, bool add)
        {
            if (add) CommandManager.RequerySuggested += handler;
            else CommandManager.RequerySuggested -= handler;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecute()
        {
            _canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
