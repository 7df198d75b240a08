using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NNTCPInterface;
using NNTCPInterface.Packets;
using NNViewModel;

namespace NNSMSControls.Views
{
    /// <summary>Sends a batch of SMS one by one, keeping each reply and the progress.</summary>
    public class SendCollectionViewModel : ViewModel
    {
        public SendCollectionViewModel()
        {
            Replies = new ObservableCollection<string>();
        }

        public NetworkItem Client { get; set; }

        public List<SMSPacket> Packets { get; set; } = new List<SMSPacket>();

        public Action<SMSPacket, Action<string>> Send { get; set; }

        public ObservableCollection<string> Replies { get; }

        public int Sent { get => GetValue<int>(); set => SetValue(value); }

        public int Total => Packets.Count;

        /// <summary>Each packet goes through Send, which reports the reply before the next one goes.</summary>
        public void SendAll()
        {
            foreach (var packet in Packets)
            {
                if (Client?.ClientConnected != true)
                    break;
                Send(packet, reply => DispatchService.Invoke(() => Replies.Add(packet.PhoneNumber + ": " + reply)));
                Sent++;
            }
        }
    }
}
