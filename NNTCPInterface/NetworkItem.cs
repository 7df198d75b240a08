using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using NNTCPInterface.Packets;

namespace NNTCPInterface
{
    /// <summary>
    /// Another machine on the network, joined by one TCP connection that carries JSON lines:
    /// Hello (name and role), Text, SMS with its SMSReply, and TableRequest with its Table.
    /// </summary>
    public class NetworkItem
    {
        public const string SMSRole = "SMS";

        readonly TcpClient _tcp;
        readonly StreamWriter _writer;
        readonly ConcurrentDictionary<int, TaskCompletionSource<Packet>> _pending = new ConcurrentDictionary<int, TaskCompletionSource<Packet>>();
        readonly ConcurrentDictionary<int, SMSPacket> _sms = new ConcurrentDictionary<int, SMSPacket>();
        int _nextId;

        internal NetworkItem(TcpClient tcp, string role)
        {
            _tcp = tcp;
            var stream = tcp.GetStream();
            _writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
            IPAddress = (tcp.Client.RemoteEndPoint as System.Net.IPEndPoint)?.Address.ToString();
            Name = IPAddress;
            ListenerConnected = true;
            Send(new Packet { Type = "Hello", Name = Environment.MachineName, Role = role });
            Task.Run(() => Read(new StreamReader(stream)));
        }

        public string Name { get; private set; }
        public string IPAddress { get; }
        public string Role { get; private set; }

        /// <summary>The link to the machine is up.</summary>
        public bool ListenerConnected { get; private set; }

        /// <summary>The machine is up and is an SMS client (a phone that sends texts).</summary>
        public bool ClientConnected => ListenerConnected && Role == SMSRole;

        /// <summary>True from an SMS request until its reply arrives or the link drops.</summary>
        public bool Wait { get; private set; }

        public Action<string, IDataKey> ClientSMSAction { get; set; }

        /// <summary>Called with each SMS request, on the SMS client's side; it returns the reply.</summary>
        public Func<SMSPacket, string> SMSRequest { get; set; }

        /// <summary>The tables this machine shows to the other one.</summary>
        public IDatabaseSerializer Database { get; set; }

        internal event Action<NetworkItem, bool> Changed;

        public void SendSMSMessage(string profileRef, string phoneNumber, string message)
        {
            SendSMSMessage(new SMSPacket(profileRef, phoneNumber, message));
        }

        public void SendSMSMessage(SMSPacket packet)
        {
            int id = Interlocked.Increment(ref _nextId);
            _sms[id] = packet;
            Wait = true;
            if (!Send(new Packet { Type = "SMS", Id = id, ProfileRef = packet.ProfileRef, PhoneNumber = packet.PhoneNumber, Message = packet.Message }))
                Wait = false;
        }

        public void SendText(string message)
        {
            Send(new Packet { Type = "Text", Message = message });
        }

        /// <summary>Asks the machine for a table; null when it has none or does not answer in time.</summary>
        public DataTable GetTable(string table, int timeoutMs = 10000)
        {
            int id = Interlocked.Increment(ref _nextId);
            var reply = new TaskCompletionSource<Packet>();
            _pending[id] = reply;
            if (!Send(new Packet { Type = "TableRequest", Id = id, Table = table }) || !reply.Task.Wait(timeoutMs) || string.IsNullOrEmpty(reply.Task.Result.Message))
                return null;
            var dt = new DataTable();
            dt.ReadXml(new StringReader(reply.Task.Result.Message));
            return dt;
        }

        public void Disconnect()
        {
            _tcp.Close();
        }

        bool Send(Packet packet)
        {
            try
            {
                lock (_writer) _writer.WriteLine(JsonSerializer.Serialize(packet));
                return true;
            }
            catch (Exception) { return false; }
        }

        void Read(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    Handle(JsonSerializer.Deserialize<Packet>(line));
            }
            catch (Exception) { }
            ListenerConnected = false;
            Wait = false;
            foreach (var item in _pending.Values) item.TrySetCanceled();
            Changed?.Invoke(this, true);
        }

        void Handle(Packet packet)
        {
            switch (packet.Type)
            {
                case "Hello":
                    Name = packet.Name;
                    Role = packet.Role;
                    Changed?.Invoke(this, true);
                    break;
                case "Text":
                    NetworkList.HostNetwork.MessageAction?.Invoke(packet.Message);
                    break;
                case "SMS":
                    var request = new SMSPacket(packet.ProfileRef, packet.PhoneNumber, packet.Message);
                    Send(new Packet { Type = "SMSReply", Id = packet.Id, Message = SMSRequest?.Invoke(request) ?? "No SMS service" });
                    break;
                case "SMSReply":
                    // The reply is handed on before Wait clears, so a caller polling Wait finds it.
                    _sms.TryRemove(packet.Id, out SMSPacket sent);
                    ClientSMSAction?.Invoke(packet.Message, sent);
                    Wait = false;
                    break;
                case "TableRequest":
                    var sw = new StringWriter();
                    var table = Database?.Table(packet.Table);
                    if (table != null)
                    {
                        table.TableName = packet.Table;
                        table.WriteXml(sw, XmlWriteMode.WriteSchema);
                    }
                    Send(new Packet { Type = "Table", Id = packet.Id, Message = table == null ? null : sw.ToString() });
                    break;
                case "Table":
                    if (_pending.TryRemove(packet.Id, out var reply))
                        reply.TrySetResult(packet);
                    break;
            }
        }
    }
}
