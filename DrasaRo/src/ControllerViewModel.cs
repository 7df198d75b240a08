/*
 * Abstract view model that keeps exactly one view in MainView and switches it from a login control
 * to a month control. OpenDatabase shows the login control with the toolbar hidden. It also
 * connects the host network listener and hands it TCPMessage as the message handler. When the
 * login model's Close callback runs, the ViewModel overload of SelectControl shows the toolbar and
 * replaces MainView with a new MonthCtrl. The finalizer disconnects the listener, so that call is
 * tied to garbage collection of this object.
 */
using DatabaseInterface;
using DatabaseInterface.UIControls;
using SelnoNor;
using DrasaRo.Calendar;
using NNTCPInterface;
using NNViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo
{
    public abstract class ControllerViewModel : ViewModel
    {
        public ControllerViewModel()
        {
        }
        protected void OpenDatabase()
        {
            SelectControl(new UserLoginCtrl());
            NetworkList.HostNetwork.ConnectListener();
            NetworkList.HostNetwork.MessageAction = new Action<string>(TCPMessage);
        }

        ~ControllerViewModel()
        {
            NetworkList.HostNetwork.DisconnectListener();
        }

        public void TCPMessage(string messageReceived)
        {
        }

        /// <summary>
        /// Requires MainView to hold at least one item, a FrameworkElement whose DataContext is a
        /// ViewModel; First throws on an empty collection.
        /// </summary>
        public void ResetView()
        {
            //main page will be the first in the collection. It should refresh the view
            ((MainView.First() as FrameworkElement).DataContext as ViewModel).UpdateView();
        }

        public IDatabaseContext ActiveContext
        {
            get { return DatabaseFactory.ActiveContext; }
        }

        public virtual Visibility IsToolBarVisible
        {
            get { return GetValue<Visibility>(); }
            set { SetValue(value); }
        }

        public ObservableCollection<object> MainView
        {
            get { return GetValue<ObservableCollection<object>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Types are matched by simple name. Only the login control gets a new UserLoginCtrlModel,
        /// whose AppCodes lists the UserTypes enum names and whose Close callback routes back into
        /// the ViewModel overload below; any other control just replaces MainView.
        /// </summary>
        void SelectControl(FrameworkElement sender)
        {
            //Hide menus while the user login control is shown
            if (sender.GetType().Name == typeof(UserLoginCtrl).Name)
            {
                IsToolBarVisible = Visibility.Hidden;
                {
                    sender.DataContext = new UserLoginCtrlModel()
                    {
                        Close = x => SelectControl(x as ViewModel),
                        AppCodes = new ObservableCollection<string>(Enum.GetNames(typeof(UserTypes)))
                    };
                }
            }
            // Assigning a whole new collection, instead of editing the old one, leaves exactly one
            // view and raises a change for MainView.
            MainView = new ObservableCollection<object> { sender };
        }
        /// <summary>
        /// Only a UserLoginCtrlModel has any effect here: it shows the toolbar and passes a
        /// MonthCtrl to the FrameworkElement overload; other view models are ignored.
        /// </summary>
        void SelectControl(ViewModel sender)
        {
            //Show menus once the user has logged in
            if (sender.GetType().Name == typeof(UserLoginCtrlModel).Name)
            {
                IsToolBarVisible = Visibility.Visible;
                //update detail
                SelectControl(new MonthCtrl());
            }
        }
    }
}
