// Stand-in for the SMS gateway: a phone on the school's network that sends the texts. It joins the
// network protocol as an SMS client, records each request (number and text) and answers as the
// phone would. Usage: SmsGateway HOST PORT
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using NNTCPInterface;
using NNTCPInterface.Packets;

namespace SmsGateway
{
    public class Gateway
    {
        readonly List<SMSPacket> _received = new List<SMSPacket>();

        /// <summary>Connects to the program's listener as the SMS phone.</summary>
        public Gateway(string host, int port)
        {
            Link = new NetworkList().Connect(host, port, NetworkItem.SMSRole);
            Link.SMSRequest = Receive;
        }

        public NetworkItem Link { get; }

        /// <summary>The texts asked for so far.</summary>
        public IReadOnlyList<SMSPacket> Received { get { lock (_received) return _received.ToArray(); } }

        string Receive(SMSPacket packet)
        {
            lock (_received) _received.Add(packet);
            Console.WriteLine(packet.PhoneNumber + "\t" + packet.Message);
            // A phone sends only to a number of digits, with an optional leading + and spaces.
            if (!Regex.IsMatch(packet.PhoneNumber ?? string.Empty, @"^\+?[\d ]*\d[\d ]*$"))
                return "Not sent: no valid number '" + packet.PhoneNumber + "'";
            return "Sent to " + packet.PhoneNumber;
        }

        public static void Main(string[] args)
        {
            var gateway = new Gateway(args.Length > 0 ? args[0] : "127.0.0.1", args.Length > 1 ? int.Parse(args[1]) : 47100);
            while (gateway.Link.ListenerConnected)
                Thread.Sleep(500);
        }
    }
}
