/*
 * Drives the SMS window: it watches the shared network list for a connected client, shows its host
 * and address, and routes that client's replies into ReceivedMessage. Messages go either to the
 * typed PhoneNumber or to every checked member of the recipient tree built from the database. Each
 * send blocks in WaitForResponse, pumping UI events until a reply arrives or ten seconds pass, and
 * the running stopwatch disables further sends meanwhile. OnIdle clears the client and its details
 * once it disconnects, so the next list change can attach another.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using NNServerClientViews.SMS.Controls;
using NNTCPInterface;
using NNTCPInterface.Packets;
using NNViewModel;
using ViewModel = NNViewModel.ViewModel;

namespace NNServerClientViews.SMS
{
	public class SMSViewModel : WindowViewModel
	{
		private NetworkItem _smsClient;
		private ProfileClassList _profileClassList;

		#region << Constructors >>
		public SMSViewModel()
		{
			ConnectCommand = new Command(ConnectExecute, ConnectCanExecute);
			DisconnectCommand = new Command(DisconnectExecute, DisconnectCanExecute);
			SendMessageCommand = new Command(SendMessageExecute, SendMessageCanExecute);
			RefreshCommand = new Command(RefreshExecute, RefreshCanExecute);
			SendToSelectedCommand = new Command(SendToSelectedExecute, SendToSelectedCanExecute);
			SelectAllCommand = new Command(SelectAllExecute, SelectAllCanExecute);

			// Commands are created before this check so bindings work in the designer; the list
			// subscription and initial client lookup happen only at run time.
			if (InDesignMode) return;

			NetworkList.List.ChangeStatus += OnComputerListChanged;
			// With null arguments the HasChanged test does not stop the handler, so a client
			// connected before this view opened is picked up.
			OnComputerListChanged(null, null);
		}

		public SMSViewModel(IDatabaseSerializer db) : this()
		{
			_profileClassList = new ProfileClassList(db);
			ClassItemList = new ObservableCollection<IProfileClassTreeNode>(_profileClassList);
			// Starting then stopping the stopwatch leaves it existing and not running, which the
			// send CanExecute checks require.
			_timePerParse = Stopwatch.StartNew();
			_timePerParse.Stop();
		}
		#endregion

		protected override void OnIdle(object sender, EventArgs e)
		{
			base.OnIdle(sender, e);
			// Dropping the reference lets OnComputerListChanged attach a new client on the next
			// change.
			if (_smsClient?.ClientConnected != true)
			{
				HostName = (IPAddress = string.Empty);
				_smsClient = null;
				PhoneNumber = string.Empty;
			}
		}

		protected override void NotifyPropertyChanged(string info)
		{
			base.NotifyPropertyChanged(info);
		}

		#region << Methods >>
		private void OnComputerListChanged(object sender, NetworkArg e)
		{
			// Keeps the current client while its listener is connected, and ignores events that
			// report no change.
			if ((_smsClient?.ListenerConnected ?? false) || e?.HasChanged == false) return;
			_smsClient = NetworkList.List.FirstOrDefault(x => x?.ClientConnected ?? false);
			if (_smsClient == null) return;
			HostName = _smsClient.Name;
			IPAddress = _smsClient.IPAddress;
			// Replies from this client are appended to ReceivedMessage through Message.
			_smsClient.ClientSMSAction = Message;
		}
      #endregion

      #region << Public properties >>
      public ObservableCollection<IProfileClassTreeNode> ClassItemList
	    {
		    get { return GetValue<ObservableCollection<IProfileClassTreeNode>>(); }
		    set { SetValue(value); }
	    }

      public NetworkItem ComboSelection
      {
         get { return GetValue<NetworkItem>(); }
         set { SetValue(value); }
      }

      public string NetworkName
      {
         get { return GetValue<string>(); }
         set { SetValue(value); }
      }

      public string ReceivedMessage
      {
         get { return GetValue<string>(); }
         set { SetValue(value); }
      }

      public string HostName
      {
	      get { return GetValue<string>(); }
	      set { SetValue(value); }
      }
      public string IPAddress
      {
	      get { return GetValue<string>(); }
	      set { SetValue(value); }
      }
      public string PhoneNumber
      {
	      get { return GetValue<string>(); }
	      set { SetValue(value); }
      }
      public string SendMessage
      {
	      get { return GetValue<string>(); }
	      set { SetValue(value); }
      }
      #endregion

      #region << Public Commands >>
      public ICommand ConnectCommand { get; set; }

      protected virtual bool ConnectCanExecute(object parameter)
      {
	      return _smsClient?.ClientConnected != true;
      }

      protected virtual void ConnectExecute(object parameter)
      {
      }

      public ICommand DisconnectCommand { get; set; }

      protected virtual bool DisconnectCanExecute(object parameter)
      {
	      return _smsClient?.ClientConnected == true;
      }

      protected virtual void DisconnectExecute(object parameter)
      {
      }

      public ICommand SendMessageCommand { get; set; }
      protected virtual bool SendMessageCanExecute(object parameter)
      {
	      return (_smsClient?.ClientConnected ?? false) && !string.IsNullOrEmpty(PhoneNumber) && _timePerParse.IsRunning == false;
      }
      protected virtual void SendMessageExecute(object parameter)
      {
	      _smsClient.SendSMSMessage("", PhoneNumber, SendMessage);
		  WaitForResponse();
      }

      public ICommand SendToSelectedCommand { get; set; }

      protected virtual bool SendToSelectedCanExecute(object parameter)
      {
	      var items = _profileClassList?.GetSelectedItems();
	      return (_smsClient?.ClientConnected ?? false) && items != null &&
	             (items.Count() > 0) && _timePerParse.IsRunning == false;
	  }

      /// <summary>
      /// Sends one message per checked member and waits up to ten seconds for each reply, so five
      /// members can take up to fifty seconds; the loop stops if the listener drops.
      /// </summary>
      protected virtual void SendToSelectedExecute(object parameter)
      {
	      foreach (var item in _profileClassList.GetSelectedItems())
	      {
		      if (_smsClient?.ListenerConnected != true) return;
		      _smsClient.SendSMSMessage(item.ProfileRef, item.Mobile, SendMessage);
		      WaitForResponse();
	      }
	  }

      public ICommand RefreshCommand { get; set; }
      private bool RefreshCanExecute(object parameter)
      {
	      return NetworkList.List.Count > 0;
      }
      private void RefreshExecute(object parameter)
      {
	      NetworkList.List.ClearList();
      }

      public ICommand SelectAllCommand { get; set; }
      private bool SelectAllCanExecute(object parameter)
      {
	      return (_profileClassList?.Count > 0);
      }
      private void SelectAllExecute(object parameter)
      {
	      // The parameter must be the SMSView, whose select-all checkbox gives the value; each
	      // root's setter then checks or clears all its members.
	      var view = parameter as SMSView;
		  foreach (var node in _profileClassList)
		  {
			  node.IsChecked = view._selectAll.IsChecked == true;
		  }
      }
      #endregion

      public override void UpdateView<T>(T node)
      {
	      if (_smsClient?.ClientConnected ?? false)
	      {
		      // A class node yields its first member's number, a member node its last profile's
		      // number, and a leaf its own number.
		      PhoneNumber = (node as IProfileClassTreeNode).Mobile;
	      }
      }

      public static bool IsPhoneNumber(string number)
      {
	      // Accepts only a plus sign followed by exactly nine digits: "+123456789" matches, while
	      // "+1234567890" and "123456789" do not.
	      return Regex.Match(number, @"^(\+[0-9]{9})$").Success;
      }

      private bool _messageReceived;
      private Stopwatch _timePerParse;

      /// <summary>
      /// Set as the client's SMS callback; raising the flag ends any WaitForResponse loop in
      /// progress.
      /// </summary>
      private void Message(string msg, IDataKey data)
      {
	      _messageReceived = true;
	      if (string.IsNullOrEmpty(ReceivedMessage))
		      ReceivedMessage = msg;
	      else
		      ReceivedMessage += msg;
	      DispatchService.DoEvents();
      }

      private void WaitForResponse()
      {
	      _messageReceived = false;
	      _timePerParse.Reset();
	      _timePerParse.Start();
	      // Busy-waits while pumping UI events so replies and rendering still get through; the
	      // limit is 10 * 1000 ms, ten seconds.
	      while (_messageReceived == false && _timePerParse.ElapsedMilliseconds < 10 * 1000)
	      {
		      DispatchService.DoEvents();
	      }
	      _timePerParse.Stop();
      }
   }
}
