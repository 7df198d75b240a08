namespace NNTCPInterface.Packets
{
    /// <summary>One SMS: who it is for (a profile ref, or "" for a typed number), the number and the text.</summary>
    public class SMSPacket : IDataKey
    {
        public SMSPacket() { }

        public SMSPacket(string profileRef, string phoneNumber, string message)
        {
            ProfileRef = profileRef;
            PhoneNumber = phoneNumber;
            Message = message;
        }

        public string ProfileRef { get; set; }
        public string PhoneNumber { get; set; }
        public string Message { get; set; }
        public string ContactName { get; set; }
    }
}
