/*
 * Roles a user can hold; Administrator comes first, so it is the default.
 */
namespace SelnoNor
{
    public enum UserTypes
    {
        Administrator,
        Teacher,
        Student,
        Examiner,
        Reception,
        Accounts
    }
}
