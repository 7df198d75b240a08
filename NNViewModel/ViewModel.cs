using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NNViewModel
{
    /// <summary>
    /// The application key a view model carries: the code it is issued for and the key itself.
    /// </summary>
    public interface ApplicationKey
    {
        string AppCode { get; set; }
        string AppKey { get; set; }
    }

    /// <summary>
    /// Base of every view model: a per-instance value store keyed by property name, change
    /// notification, the idle pass and the application key check.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged, ApplicationKey
    {
        static readonly List<WeakReference<ViewModel>> _live = new List<WeakReference<ViewModel>>();
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModel()
        {
            lock (_live)
                _live.Add(new WeakReference<ViewModel>(this));
            UIHooks.Start();
        }

        protected virtual void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        protected T GetValue<T>([CallerMemberName] string propertyName = null)
        {
            lock (_values)
            {
                if (propertyName != null && _values.TryGetValue(propertyName, out object value) && value is T)
                    return (T)value;
            }
            return default(T);
        }

        protected string Getstring([CallerMemberName] string propertyName = null)
        {
            lock (_values)
            {
                if (propertyName != null && _values.TryGetValue(propertyName, out object value) && value != null)
                    return value.ToString();
            }
            return null;
        }

        /// <summary>
        /// Stores the value under the caller's name. The trailing parameter keeps this overload
        /// behind SetValue(string, T) when both could take a call.
        /// </summary>
        protected void SetValue<T>(T value, [CallerMemberName] string propertyName = null, bool notify = true)
        {
            bool changed;
            lock (_values)
            {
                _values.TryGetValue(propertyName, out object old);
                changed = !Equals(old, value) || !_values.ContainsKey(propertyName);
                _values[propertyName] = value;
            }
            if (!changed)
                return;
            HasPropertyChanged = true;
            if (notify)
                NotifyPropertyChanged(propertyName);
        }

        protected void SetValue<T>(string propertyName, T value)
        {
            SetValue(value, propertyName, true);
        }

        public bool HasPropertyChanged { get; set; }

        public virtual void UpdateView() { }

        public virtual void UpdateView<T>(T item) { }

        protected virtual void OnIdle(object sender, EventArgs e) { }

        /// <summary>Runs OnIdle of every live view model; called on each UI idle pass.</summary>
        internal static void RunIdle(object sender, EventArgs e)
        {
            foreach (var vm in Live)
                vm.OnIdle(sender, e);
        }

        /// <summary>The view models still alive; the references to collected ones are dropped.</summary>
        internal static IEnumerable<ViewModel> Live
        {
            get
            {
                lock (_live)
                {
                    _live.RemoveAll(x => !x.TryGetTarget(out _));
                    var list = new List<ViewModel>();
                    foreach (var w in _live)
                        if (w.TryGetTarget(out ViewModel vm))
                            list.Add(vm);
                    return list;
                }
            }
        }

        public bool InDesignMode => UIHooks.InDesignMode();

        public virtual string AppKey
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public virtual string AppCode
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string AppName => "CalreNo";

        /// <summary>
        /// Asks the licence server whether AppKey is valid for AppCode.
        /// </summary>
        protected bool AppKeyValid()
        {
            return LicenceServer.LicenceCheck.IsValid(AppName, AppCode, AppKey);
        }
    }
}
