using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace NNViewModel
{
    /// <summary>
    /// View model of a window. It finds its window (the one whose DataContext it is) when that
    /// window loads, and offers the Apply, Close and Cancel commands.
    /// </summary>
    public class WindowViewModel : ViewModel
    {
        public WindowViewModel()
        {
            ApplyCommand = new Command(ApplyExecute, ApplyCanExecute);
            CloseCommand = new Command(CloseExecute, CloseCanExecute);
            CancelCommand = new Command(CancelExecute);
        }

        public Window Win
        {
            get { return GetValue<Window>(); }
            private set { SetValue(value); }
        }

        internal void Attach(Window win, RoutedEventArgs e)
        {
            Win = win;
            win.Closed += OnClosed;
            OnWindowLoaded(win, e);
        }

        void OnClosed(object sender, EventArgs e)
        {
            (sender as Window).Closed -= OnClosed;
            OnWindowClosed(sender, e);
            Win = null;
        }

        protected virtual void OnWindowLoaded(object sender, RoutedEventArgs e) { }

        protected virtual void OnWindowClosed(object sender, EventArgs e) { }

        public Command ApplyCommand { get; }
        public Command CloseCommand { get; }
        public Command CancelCommand { get; }

        public bool ApplyData
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>Kept here, and handed to the window only when it closes.</summary>
        public bool? DialogResult
        {
            get { return GetValue<bool?>(); }
            set { SetValue(value); }
        }

        protected virtual bool ApplyCanExecute(object parameter)
        {
            return ApplyData;
        }

        protected virtual void ApplyExecute(object parameter)
        {
            ApplyData = false;
        }

        protected virtual bool CloseCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Applies what is pending when Apply is allowed, then closes the window. Safe after the
        /// window has closed.
        /// </summary>
        public virtual void CloseExecute(object parameter)
        {
            if (ApplyCanExecute("CloseExecute"))
                ApplyExecute("CloseExecute");
            CloseWindow();
        }

        /// <summary>Closes the window with DialogResult false.</summary>
        protected virtual void CancelExecute(object parameter)
        {
            DialogResult = false;
            CloseWindow();
        }

        protected void CloseWindow()
        {
            if (GetValue<object>(nameof(Win)) != null)
                CloseWin();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void CloseWin()
        {
            var win = Win;
            Win = null;
            try
            {
                // A dialog closes when its result is set.
                if (DialogResult != null)
                {
                    win.DialogResult = DialogResult;
                    return;
                }
            }
            catch (InvalidOperationException) { }
            win.Close();
        }

        protected T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        public object SelectedRow
        {
            get { return GetValue<object>(); }
            set { SetValue(value); }
        }

        public bool TabEnabled
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public virtual Visibility IsApplyVisible
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        /// <summary>Asks the licence server for a key for AppCode; it issues none here.</summary>
        public void CreateKey()
        {
            AppKey = LicenceServer.LicenceCheck.Issue(AppName, AppCode);
        }

        public Visibility IsCreateKeyVisible
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        public Visibility IsGetKeyVisible
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }
    }
}
