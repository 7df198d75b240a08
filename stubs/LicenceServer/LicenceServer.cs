// Stand-in for the maker's licence server, which issues and checks the application keys.
// It cannot be had here, so it refuses every key and issues none: the licence check stays in force.
namespace LicenceServer
{
    public static class LicenceCheck
    {
        /// <summary>Always false: no key is ever valid against this stand-in.</summary>
        public static bool IsValid(string appName, string appCode, string appKey)
        {
            return false;
        }

        /// <summary>Always null: this stand-in issues no key.</summary>
        public static string Issue(string appName, string appCode)
        {
            return null;
        }
    }
}
