/*
 * Ties the compose panel to one connected SMS client. The constructor and every network status
 * change call FindClient, which keeps the current client while it stays connected, otherwise takes
 * the first connected machine, and routes its replies into SMSMessageReceived. SendCommand sends
 * PhoneNumber and SendMessage to that client, and each idle pass re-checks whether it can run.
 */
using System.Linq;
using NNTCPInterface;
using NNViewModel;

namespace NNSMSControls.UIControls
{
    /// <summary>
    /// The SMS compose panel: the message, the number, the SMS client machine (the first one
    /// connected) and the last reply it gave.
    /// </summary>
    public class SMSInterfaceCtrlModel : ViewModel
    {
        public SMSInterfaceCtrlModel()
        {
            // The empty profile ref is the value SMSPacket uses for a typed number.
            SendCommand = new Command(x => SMSClient.SendSMSMessage("", PhoneNumber, SendMessage),
                x => SMSClient?.ClientConnected == true && !string.IsNullOrEmpty(PhoneNumber) && !string.IsNullOrEmpty(SendMessage));
            // ChangeStatus is raised on a network thread, so FindClient and the SMSClient setter
            // run there too.
            NetworkList.List.ChangeStatus += (s, e) => FindClient();
            FindClient();
        }

        void FindClient()
        {
            if (SMSClient?.ClientConnected == true)
                return;
            SMSClient = NetworkList.List.FirstOrDefault(x => x.ClientConnected);
            if (SMSClient != null)
                SMSClient.ClientSMSAction = (reply, key) => SMSMessageReceived = reply;
        }

        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);
            SendCommand.RaiseCanExecute();
        }

        public Command SendCommand { get; }

        public NetworkItem SMSClient
        {
            get => GetValue<NetworkItem>();
            private set => SetValue(value);
        }

        public string PhoneNumber { get => Getstring(); set => SetValue(value); }

        public string SendMessage { get => Getstring(); set => SetValue(value); }

        /// <summary>The last reply of the SMS client.</summary>
        public string SMSMessageReceived { get => Getstring(); set => SetValue(value); }
    }
}
