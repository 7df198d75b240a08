/*
 * Kinds of SMS recipient: teacher, student or class.
 */
namespace DrasaRo.SMSText.Controls
{
    public enum ContactEnum
    {
        Teacher,
        Student,
        Class,
    }
}
