using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace NNTCPInterface
{
    /// <summary>
    /// The machines known on the network: those that connected to this machine's listener
    /// (HostNetwork) and those this machine connected to.
    /// </summary>
    public class NetworkList : IEnumerable<NetworkItem>
    {
        readonly List<NetworkItem> _items = new List<NetworkItem>();

        public static NetworkList List { get; } = new NetworkList();

        public static HostListener HostNetwork { get; } = new HostListener();

        /// <summary>Raised, on a network thread, when a machine joins, says who it is, or drops.</summary>
        public event EventHandler<NetworkArg> ChangeStatus;

        public int Count { get { lock (_items) return _items.Count; } }

        /// <summary>Drops every machine; machines that want to stay connect again.</summary>
        public void ClearList()
        {
            NetworkItem[] items;
            lock (_items) { items = _items.ToArray(); _items.Clear(); }
            foreach (var item in items)
                item.Disconnect();
            ChangeStatus?.Invoke(this, new NetworkArg(null, true));
        }

        internal void Add(NetworkItem item)
        {
            item.Changed += OnChanged;
            lock (_items) _items.Add(item);
            ChangeStatus?.Invoke(this, new NetworkArg(item, true));
        }

        void OnChanged(NetworkItem item, bool changed)
        {
            if (!item.ListenerConnected)
                lock (_items) _items.Remove(item);
            ChangeStatus?.Invoke(this, new NetworkArg(item, changed));
        }

        /// <summary>Connects to another machine's listener as a machine of the role given.</summary>
        public NetworkItem Connect(string host, int port, string role = "")
        {
            var tcp = new TcpClient();
            tcp.Connect(host, port);
            var item = new NetworkItem(tcp, role) { Database = HostNetwork.Database };
            Add(item);
            return item;
        }

        public IEnumerator<NetworkItem> GetEnumerator()
        {
            lock (_items) return _items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// This machine's listener. Address and Port come from the settings CALRENO_TCP_ADDRESS and
    /// CALRENO_TCP_PORT (all addresses, port 47100, by default).
    /// </summary>
    public class HostListener
    {
        TcpListener _listener;

        public IPAddress Address { get; set; } = IPAddress.TryParse(Environment.GetEnvironmentVariable("CALRENO_TCP_ADDRESS"), out var a) ? a : IPAddress.Any;

        public int Port { get; set; } = int.TryParse(Environment.GetEnvironmentVariable("CALRENO_TCP_PORT"), out int p) ? p : 47100;

        /// <summary>Called with each text message a machine sends.</summary>
        public Action<string> MessageAction { get; set; }

        /// <summary>The tables this machine gives to machines that ask.</summary>
        public IDatabaseSerializer Database { get; set; }

        public bool IsListening => _listener != null;

        public void ConnectListener()
        {
            if (_listener != null) return;
            _listener = new TcpListener(Address, Port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            var listener = _listener;
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        var tcp = await listener.AcceptTcpClientAsync();
                        var item = new NetworkItem(tcp, "Host") { Database = Database };
                        NetworkList.List.Add(item);
                    }
                }
                catch (Exception) { }
            });
        }

        public void DisconnectListener()
        {
            _listener?.Stop();
            _listener = null;
        }
    }
}
