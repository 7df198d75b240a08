/*
 * Runs the school network on loopback. Listen re-binds the shared static HostNetwork to a free
 * port. Phone then starts a gateway client against that port and polls NetworkList.List until the
 * new connected machine appears. The tests check join and drop events, an SMS round trip and its
 * refusal for an empty number, one-by-one batch sending, and tables served to another machine from
 * either a hand-built source or the open school database. HostNetwork and NetworkList.List are
 * static, so each test re-binds the listener, and the last one clears the database it set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading;
using NNSMSControls.Views;
using NNTCPInterface;
using NNTCPInterface.Packets;
using Xunit;

namespace Tests
{
    /// <summary>The school network on loopback, with the SMS gateway stand-in as the phone.</summary>
    public class NetworkTests
    {
        /// <summary>
        /// Port 0 asks the operating system for any free port. Port is read back after
        /// ConnectListener to learn which one was bound. Disconnecting first lets a test bind again
        /// after an earlier test.
        /// </summary>
        static int Listen()
        {
            NetworkList.HostNetwork.DisconnectListener();
            NetworkList.HostNetwork.Address = IPAddress.Loopback;
            NetworkList.HostNetwork.Port = 0;
            NetworkList.HostNetwork.ConnectListener();
            return NetworkList.HostNetwork.Port;
        }

        /// <summary>
        /// Polls up to 200 times, 25 ms apart, so about five seconds. It then asserts once more, so
        /// a timeout fails the test and does not fall through.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++) Thread.Sleep(25);
            Assert.True(done());
        }

        /// <summary>Starts the gateway stand-in and returns it with the machine the listener sees for it.</summary>
        static (SmsGateway.Gateway gateway, NetworkItem phone) Phone(int port)
        {
            // The snapshot taken before the gateway starts lets the poll pick out only the machine
            // that joined after it. Machines left over from earlier tests are ignored.
            var before = NetworkList.List.ToList();
            var gateway = new SmsGateway.Gateway("127.0.0.1", port);
            NetworkItem phone = null;
            Until(() => (phone = NetworkList.List.FirstOrDefault(x => x.ClientConnected && !before.Contains(x))) != null);
            return (gateway, phone);
        }

        [Fact]
        public void ListenerSeesAMachineJoinAndDrop()
        {
            int port = Listen();
            var changes = new List<NetworkArg>();
            // The handler and the final assertion both lock the list, because status changes are
            // raised from the network side while the test thread reads.
            EventHandler<NetworkArg> handler = (s, e) => { lock (changes) changes.Add(e); };
            NetworkList.List.ChangeStatus += handler;
            var (gateway, phone) = Phone(port);

            gateway.Link.Disconnect();
            Until(() => !phone.ListenerConnected && !NetworkList.List.Contains(phone));
            NetworkList.List.ChangeStatus -= handler;
            // The recorded changes must include one for this machine with HasChanged set.
            lock (changes) Assert.Contains(changes, x => x.Item == phone && x.HasChanged);
        }

        [Fact]
        public void SmsReachesTheGatewayAndItsReplyComesBack()
        {
            var (gateway, phone) = Phone(Listen());
            string reply = null;
            IDataKey key = null;
            // The callback gets the reply text and the data key sent with the message. The
            // assertions below show the key is the very packet object that was sent.
            phone.ClientSMSAction = (text, data) => { key = data; reply = text; };

            var packet = new SMSPacket("StREF00001", "+447700900123", "School closes early");
            phone.SendSMSMessage(packet);
            Until(() => reply != null);

            Assert.Equal("Sent to +447700900123", reply);
            Assert.Same(packet, key);
            var sent = gateway.Received.Single();
            // The gateway recorded exactly one message, with the number and text of the packet.
            Assert.Equal(("+447700900123", "School closes early"), (sent.PhoneNumber, sent.Message));

            // A phone cannot send to an empty number, and says so.
            reply = null;
            phone.SendSMSMessage(new SMSPacket("StREF00002", "", "School closes early"));
            Until(() => reply != null);
            Assert.StartsWith("Not sent", reply);
            gateway.Link.Disconnect();
        }

        [Fact]
        public void ABatchGoesOneByOneToCheckedContacts()
        {
            var (gateway, phone) = Phone(Listen());
            string last = null;
            phone.ClientSMSAction = (text, data) => last = text;
            var batch = new SendCollectionViewModel
            {
                Client = phone,
                Packets = { new SMSPacket("A", "+441", "Hi"), new SMSPacket("B", "+442", "Hi") },
                Send = (packet, report) => { phone.SendSMSMessage(packet); while (phone.Wait) Thread.Sleep(5); report(last); },
            };
            batch.SendAll();

            Assert.Equal(new[] { "+441", "+442" }, gateway.Received.Select(x => x.PhoneNumber));
            Assert.Equal(new[] { "+441: Sent to +441", "+442: Sent to +442" }, batch.Replies);
            Assert.Equal(2, batch.Sent);
            gateway.Link.Disconnect();
        }

        /// <summary>
        /// Serves a one-row AllocateClasses table and null for every other name. The client's
        /// request for "Missing" therefore comes back null.
        /// </summary>
        class Tables : IDatabaseSerializer
        {
            public DataTable Table(string name)
            {
                var dt = new DataTable(name);
                dt.Columns.Add("ClassRef");
                dt.Columns.Add("Name");
                dt.Rows.Add("ClREF00001", "Class A");
                return name == "AllocateClasses" ? dt : null;
            }
        }

        [Fact]
        public void TablesAskedFromAnotherMachineArriveWithTheirRows()
        {
            int port = Listen();
            NetworkList.HostNetwork.Database = new Tables();
            // A separate NetworkList acts as the other machine and connects to the listener port.
            var client = new NetworkList().Connect("127.0.0.1", port);
            var table = client.GetTable("AllocateClasses");
            Assert.Equal("ClREF00001", table.Rows[0]["ClassRef"]);
            Assert.Equal("Class A", table.Rows[0]["Name"]);
            Assert.Null(client.GetTable("Missing"));
            client.Disconnect();

            // The open school database serves its tables the same way.
            var login = School.Open(School.Local);
            DatabaseInterface.DatabaseFactory.Model<SelnoNor.ClassAllocation.AllocateClasses>().SetItem(new SelnoNor.ClassAllocation.AllocatedClass { ClassRef = "ClREF00009", Name = "Class B" });
            // The same listener now serves tables from the school database, so the class row just
            // saved comes back over the network.
            NetworkList.HostNetwork.Database = new DatabaseInterface.DataTableModel(login);
            client = new NetworkList().Connect("127.0.0.1", port);
            Assert.Equal("Class B", client.GetTable("AllocateClasses").Rows[0]["Name"]);

            // The class list's day shows that person's record of that class and date.
            DatabaseInterface.DatabaseFactory.Model<SelnoNor.Profile.Common.AttendedDetails>().SetItem(new SelnoNor.Profile.Common.AttendedItem { PersonRef = "StREF00001", ClassRef = "ClREF00009", AbsentDate = new DateTime(2025, 1, 6, 9, 0, 0), TypeOfAbsent = SelnoNor.Profile.Common.AttendedType.Late });
            NNServerClientViews.NNDatabase.Set(client);
            // Of matches on the calendar day. The record stored at 9:00 is found when asked with a
            // midnight date of that day, and the next day finds nothing. The result uses the
            // client's own AttendedType, which must carry the value Late across.
            Assert.Equal(NNServerClientViews.ClassList.Control.AttendedType.Late, NNServerClientViews.ClassList.Control.AttendedItem.Of("StREF00001", "ClREF00009", new DateTime(2025, 1, 6)).TypeOfAbsent);
            Assert.Null(NNServerClientViews.ClassList.Control.AttendedItem.Of("StREF00001", "ClREF00009", new DateTime(2025, 1, 7)));
            client.Disconnect();
            // The host is static and shared, so later tests must not find this database still
            // attached.
            NetworkList.HostNetwork.Database = null;
        }
    }
}
