/*
 * Contract for an SMS contact tree node: selection state, name, mobile number and its outgoing SMS
 * packet.
 */
using NNTCPInterface.Packets;

namespace DrasaRo.SMSText.Controls
{
    public interface IContactTreeNode
    {
        bool IsChecked { get; set; }
        string Name { get; set; }
        string Mobile { get; }
        SMSPacket Packet { get; }
    }
}
