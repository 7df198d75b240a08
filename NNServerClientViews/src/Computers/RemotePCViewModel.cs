/*
 * Keeps an observable copy of NetworkList.List for the view. It subscribes to ChangeStatus and, on
 * each reported change, rebuilds ComputerList on the dispatcher and raises a property change. In
 * design mode it subscribes to nothing.
 */
using System;
using System.Collections.ObjectModel;
using NNTCPInterface;
using NNViewModel;

namespace NNServerClientViews.Computers
{
    public class RemotePCViewModel : ViewModel
    {
        public RemotePCViewModel()
        {
            if (InDesignMode)
                return;

            NetworkList.List.ChangeStatus += OnComputerListChange;
            // The machines already connected are listed at once.
            OnComputerListChange(null, new NetworkArg(null, true));
        }

        ~RemotePCViewModel()
        {
            NetworkList.List.ChangeStatus -= OnComputerListChange;
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
        }

        void OnComputerListChange(object sender, NetworkArg e)
        {
            // Events that report no change are skipped, but the first call always builds the list
            // because ComputerList is still null.
            if (!e.HasChanged && ComputerList != null) return;

            DispatchService.Invoke(() =>
            {
                try
                {
                    // If this copy throws, the previous ComputerList stays in place.
                    ComputerList = new ObservableCollection<NetworkItem>(NetworkList.List);
                    // Needed because ComputerList is a plain auto-property that raises no change
                    // itself.
                    NotifyPropertyChanged("ComputerList");
                }
                catch (Exception) {}
            });
        }

        /// <summary>
        /// Empties both the view's copy and the shared network list.
        /// </summary>
        public void Clear()
        {
            ComputerList?.Clear();
            NNTCPInterface.NetworkList.List?.ClearList();
        }

        public ObservableCollection<NetworkItem> ComputerList { get; set; }
    }
}
