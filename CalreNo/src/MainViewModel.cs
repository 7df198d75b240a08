/*
 * The main window's view model: its constructor wires the ribbon menu, the ribbon tabs and the
 * login model so that each reports back through UpdateView<T>. UpdateView<T> moves its work onto
 * the window's dispatcher and shows any window it is given as a modal dialog owned by the main
 * window. When it is handed the login model, it sets the selected user, logs into the database,
 * builds the class status view model, lays out the ribbon for the user's app code, enables the
 * tabs and starts the network listener. Each completed pass ends by refreshing and making the
 * calendar visible. Until a pass completes the calendar stays collapsed, and until a login pass
 * the tabs stay disabled.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using DatabaseInterface;
using DatabaseInterface.UIControls;
using DrasaRo.ClassStatus;
using DrasaRo.Calendar;
using DrasaRo.Profile;
using SelnoNor;
using SelnoNor.RibbonMenu;
using System.Windows.Automation.Peers;
using System.Windows.Media.Animation;
using SelnoNor.RibbonMenu.RibbonTabs;
using MessageBox = System.Windows.MessageBox;
using SyreRex.NNRibbon;
using NNViewModel;


namespace CalreNo
{
    public class MainViewModel : NNViewModel.WindowViewModel
    {
        /// <summary>
        /// The last login model handed to UpdateView; its SelectedUser and DatabaseLogin feed the
        /// database factories.
        /// </summary>
        UserLoginCtrlModel _userLoginModel;

        public MainViewModel()
        {
            ExitCommand = new Command(ExitCommandExecute);
            RibbonImageCommand = new Command(RibbonImageCommandExecute);
            CalenderContext = new CalenderCtrlModel();
            TabEnabled = false;
            // The ribbon's buttons open their screens through the controller, which hands each
            // one back to UpdateView; logging in also ends in UpdateView.
            RibbonTabController.Context.UpdateView = UpdateView;
            // The ribbon menu and the login model are both offered the names of UserTypes as their
            // app codes.
            RibbonMenu = new RibbonApplicationMenu(UpdateView, Enum.GetNames(typeof(UserTypes)));
            RibbonTabItems = new RibbonTab(RibbonTabController.Context.RibbonTabAction);
            // The login model's Close is UpdateView, so the login model can pass itself back here.
            LoginDataModel = new UserLoginCtrlModel { Close = UpdateView, AppCodes = new ObservableCollection<string>(Enum.GetNames(typeof(UserTypes))) };
            // Stays collapsed until a pass of UpdateView<T> gets past its dialog step.
            ShowCalender = Visibility.Collapsed;
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
        }

        public Command ExitCommand { get; set; }
        void ExitCommandExecute(object parameter)
        {
            Win.Close();
        }

        public Command RibbonImageCommand { get; set; }
        void RibbonImageCommandExecute(object parameter)
        {
            Refresh();
        }

        /// <summary>
        /// The method returns without waiting: Task.Run queues the work, and Dispatcher.Invoke runs
        /// the body on the window's thread, where the controls can be touched.
        /// </summary>
        public override void UpdateView<T>(T item)
        {
            if (item == null)
                return;
            Task.Run(() =>
            {
                 Win.Dispatcher.Invoke(() =>
                 {
                     // A Window item blocks here in ShowDialog until it is closed; an exception
                     // while opening it ends the pass, so the login steps, the refresh and the
                     // calendar are all skipped.
                     try
                     {
                         Window window = item as Window;
                         if (window != null)
                         {
                             window.Owner = Application.Current.MainWindow;
                             window.ShowDialog();
                         }
                     }
                     catch (Exception) { return; }

                     // SelectedUser is set before UpdateRibbonLayout because that method reads its
                     // AppCode.
                     if (item is UserLoginCtrlModel)
                     {
                         _userLoginModel = item as UserLoginCtrlModel;
                         DatabaseFactory.SelectedUser = _userLoginModel.SelectedUser;
                         MadresahDatabaseFactory.Login(_userLoginModel.DatabaseLogin);
                         ClassDataContext = new ClassStatusCtrlViewModel();
                         UpdateRibbonLayout();
                         TabEnabled = true;
                         // Other machines on the network read this database's tables.
                         NNTCPInterface.NetworkList.HostNetwork.Database = new DataTableModel(_userLoginModel.DatabaseLogin);
                         NNTCPInterface.NetworkList.HostNetwork.ConnectListener();
                     }
                     Refresh();
                     ShowCalender = Visibility.Visible;
                 });
            });
        }

        public void UpdateRibbonLayout()
        {
            // A user whose AppCode is null or "" gets the Administrator layout, the same as an
            // AppCode of "Administrator".
            string appCode = DatabaseFactory.SelectedUser.AppCode;
            if (string.IsNullOrEmpty(appCode))
                appCode = UserTypes.Administrator.ToString();

            (RibbonMenu as RibbonApplicationMenu).Show(appCode);
            RibbonTabIndex = (RibbonTabItems as RibbonTab).Show(appCode);
        }

        /// <summary>The calendar shows the periods as they are stored now.</summary>
        public override void UpdateView() => CalenderContext.UpdateView();

        /// <summary>
        /// Runs after every UpdateView&lt;T&gt; pass and for the ribbon image button, in this
        /// order: DoEvents, the database refresh against the main window, then the calendar's
        /// UpdateView.
        /// </summary>
        void Refresh()
        {
            NNViewModel.DispatchService.DoEvents();
            DatabaseFactory.Refresh(Application.Current.MainWindow);
            UpdateView();
        }

        #region Properties
        public UserLoginCtrlModel LoginDataModel
        {
            set { SetValue(value); }
            get { return GetValue<UserLoginCtrlModel>(); }
        }

        public ClassStatusCtrlViewModel ClassDataContext
        {
            set { SetValue(value); }
            get { return GetValue<ClassStatusCtrlViewModel>(); }
        }
        
        public CalenderCtrlModel CalenderContext
        {
            set { SetValue(value); }
            get { return GetValue<CalenderCtrlModel>(); }
        }
               
        /// <summary>
        /// new hides the base class's TabEnabled, so code holding a WindowViewModel reference reads
        /// the base member, not this one.
        /// </summary>
        public new bool TabEnabled
        {
            set { SetValue(value); }
            get { return GetValue<bool>(); }
        }

        public Visibility ShowCalender
        {
            set { SetValue(value); }
            get { return GetValue<Visibility>(); }
        }

        /// <summary>
        /// The private setter keeps the constructor as the only place that assigns it, which the
        /// cast in UpdateRibbonLayout depends on.
        /// </summary>
        public ObservableCollection<RibbonApplicationMenuModel> RibbonMenu
        {
            private set { SetValue(value); }
            get { return GetValue<ObservableCollection<RibbonApplicationMenuModel>>(); }
        }

        public ObservableCollection<IRibbonTabModel> RibbonTabItems
        {
            private set { SetValue(value); }
            get { return GetValue<ObservableCollection<IRibbonTabModel>>(); }
        }

        public int RibbonTabIndex
        {
            set { SetValue(value); }
            get { return GetValue<int>(); }
        }

        public virtual Visibility IsToolBarVisible
        {
            set { SetValue(value); }
            get { return GetValue<Visibility>(); }
        }
        #endregion
    }
}
