/*
 * Holds plugin version identifiers as compile-time constants, in key, string and integer forms,
 * plus a minimum GMS core version code.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const string VersionKeyCPP = "00911";
        public const string VersionKeyU5 = "00915";
        public const int VersionInt = 2337;
        public const string VersionString = "0.9.21";
        public const string VersionKey = "00921";
        public const int MinGmsCoreVersionCode = 0;
    }
}
