/*
 * Kinds of calendar event; EventTypeList turns an empty name into Other.
 */
namespace SelnoNor.Calendar
{
    public enum EventType
    {
        Holiday,
        Sickness,
        Family,
        Appointment,
        JuryDuty,
        Other
    }
}
