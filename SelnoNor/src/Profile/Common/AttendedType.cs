/*
 * Attendance outcomes; None comes first, so it is the default value.
 */
namespace SelnoNor.Profile.Common
{
    public enum AttendedType
    {
        None,
        Punctual,
        Late,
        Absent,
        Sick,
        Holiday,
        AuthorizeLeave,
        EarlyPickUp,
    }
}
