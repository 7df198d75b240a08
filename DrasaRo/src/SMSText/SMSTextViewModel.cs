/*
 * Drives the SMS window. The user picks a contact type, the matching cached contact tree is loaded
 * in the background, and checked contacts receive the message typed into the shared SMS context.
 * Property changes go through NotifyPropertyChanged, which reloads the list when the type changes,
 * copies the selected contact's mobile number into the context and applies the check-all box.
 * SMSContext exists only after the window has loaded, and the send command is re-evaluated on idle
 * once a list is present. Sending hands the collected packets to a modal send view, which calls
 * SendSMS for each one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DatabaseInterface;
using SelnoNor.ClassAllocation;
using SelnoNor.Profile;
using NNViewModel;
using DrasaRo.SMSText.Controls;
using NNSMSControls.UIControls;
using NNSMSControls.Views;
using NNTCPInterface.Packets;

namespace DrasaRo.SMSText
{
    public class SMSTextViewModel : WindowViewModel
    {
        public SMSTextViewModel() : base()
        {
            SendToSelectedCommand = new Command(SendToSelectedCommandExecute, SendToSelectedCommandCanExecute);
        }

        public Command SendToSelectedCommand { get; set; }

        /// <summary>
        /// Enabled only when there is message text, a client that reports itself connected, and at
        /// least one checked top-level node; checked child rows alone do not enable it.
        /// </summary>
        private bool SendToSelectedCommandCanExecute(object parameters)
        {
            if (string.IsNullOrEmpty(SMSContext?.SendMessage)) return false;
            // If the client is null, the lifted negation gives null, and ?? turns that into true,
            // so a missing client disables sending just as a disconnected one does.
            if (!SMSContext.SMSClient?.ClientConnected ?? true) return false;
            return ContactNames?.FirstOrDefault(x => x.IsChecked) != null;
        }

        private void SendToSelectedCommandExecute(object parameters)
        {
            List<SMSPacket> packets = new List<SMSPacket>();
            // A checked root without rows yields its own packet. A root with rows yields one
            // packet per checked row, and the root's own check is not used. Nodes that are not
            // ContactTreeRootNode add nothing.
            foreach (IContactTreeNode item in ContactNames)
            {
                if (item as ContactTreeRootNode is ContactTreeRootNode root &&
                    root.Rows == null && item.IsChecked)
                {
                    packets.Add(item.Packet);
                    continue;
                }

                if (item as ContactTreeRootNode is ContactTreeRootNode group &&
                    group.Rows != null)
                {
                    foreach (IContactTreeNode row in ((ContactTreeRootNode)item).Rows)
                    {
                        if (!row.IsChecked) continue;
                        packets.Add(row.Packet);
                    }
                }
            }

            SendCollectionView sendSmsView = new SendCollectionView()
            {
                Owner = Win
            };

            // SendSMS is passed as the per-packet sender; ShowDialog follows, so this method
            // returns only when the send view closes.
            sendSmsView.SendSMS(SMSContext.SMSClient, packets, SendSMS);

            sendSmsView.ShowDialog();
        }

        /// <summary>
        /// Runs once per packet. It polls every 10 ms, for up to ten seconds, until the client
        /// clears Wait, blocking the calling thread, then passes the reply text to action.
        /// </summary>
        private void SendSMS(SMSPacket packet, Action<string> action)
        {
            // Every packet carries the same text, taken from the context at send time.
            packet.Message = SMSContext.SendMessage;
            SMSContext.SMSClient.SendSMSMessage(packet);
            var waited = System.Diagnostics.Stopwatch.StartNew();
            while (SMSContext.SMSClient.Wait && waited.ElapsedMilliseconds < 10 * 1000)
                Thread.Sleep(10);
            // The reply is passed on as it stands, also when the loop ended on the ten-second
            // limit.
            action?.Invoke(SMSContext.SMSMessageReceived);
        }

        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);
            // The context is created here, so code that reads SMSContext without a null check,
            // such as UpdateView, relies on the window having loaded.
            SMSContext = new SMSInterfaceCtrlModel();
            ContactType = new ObservableCollection<ContactEnum>(Enum.GetValues(typeof(ContactEnum)).Cast<ContactEnum>());
            ContactIndex = 0;
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            // Until a contact list exists there is nothing to send to, so the command state is
            // left alone.
            if (ContactNames == null) return;
            SendToSelectedCommand.RaiseCanExecute();
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (info == nameof(ContactItem))
            {
                // The old list is replaced by an empty one at once, so the view clears while the
                // new list loads.
                ContactNames = new ObservableCollection<IContactTreeNode>();
                UpdateView();
                return;
            }

            if (info == nameof(SelectedItem))
            {
                // Clearing the selection sets the phone number to null.
                SMSContext.PhoneNumber = SelectedItem?.Mobile;
                return;
            }

            // Only the top-level nodes of the current list are set here.
            if (info == nameof(IsCheckedAll))
                foreach (IContactTreeNode item in ContactNames)
                    item.IsChecked = IsCheckedAll;
        }


        public override void UpdateView()
        {
            // The phone number is cleared before the reload. It is set again when SelectedItem
            // receives the first node, because NotifyPropertyChanged maps that node to its mobile
            // number.
            SMSContext.PhoneNumber = string.Empty;
            _ = Task.Run(() =>
            {
                // A ContactItem matching no case leaves ContactNames as it was. Each case copies
                // the cached nodes into a new collection, so the nodes, and their checked state,
                // are shared across reloads.
                switch (ContactItem)
                {
                    case ContactEnum.Teacher:
                        ContactNames = new ObservableCollection<IContactTreeNode>(ContactList.Get<TeacherProfiles>());
                        break;
                    case ContactEnum.Student:
                        ContactNames = new ObservableCollection<IContactTreeNode>(ContactList.Get<StudentProfiles>());
                        break;
                    case ContactEnum.Class:
                        ContactNames = new ObservableCollection<IContactTreeNode>(ContactList.Get<AllocateClasses>());
                        break;
                }

                SelectedItem = ContactNames.FirstOrDefault();
            });
        }

        #region Properties
        public ObservableCollection<ContactEnum> ContactType  { get => GetValue<ObservableCollection<ContactEnum>>(); set => SetValue(value); }

        public ContactEnum ContactItem { get => GetValue<ContactEnum>(); set => SetValue(value); }

        public int ContactIndex { get => GetValue<int>(); set => SetValue(value); }

        public bool IsCheckedAll { get => GetValue<bool>();  set => SetValue(value); }

        public ObservableCollection<IContactTreeNode> ContactNames { get => GetValue<ObservableCollection<IContactTreeNode>>(); set => SetValue(value); }

        public IContactTreeNode SelectedItem { get => GetValue<IContactTreeNode>(); set => SetValue(value); }

        public SMSInterfaceCtrlModel SMSContext { get => GetValue<SMSInterfaceCtrlModel>(); set => SetValue(value); }
        #endregion
    }
}
