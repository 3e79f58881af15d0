/*
 * STAND-IN for the maker's licence server, which can't be had here. It always refuses: no key is
 * valid, and nothing passes the check.
 */
namespace Licensing
{
    public static class LicenseServer
    {
        public static bool check(string licenseKey, string licenseBundle, string product)
        {
            return false;
        }
    }
}
