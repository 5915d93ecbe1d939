using System;

namespace GooglePlayGames
{
    /// <summary>
    /// Defines useful constants for the Google Play Game Services plugin version.
    /// </summary>
    public class PluginVersion
    {

        /// <summary>
        /// 0.9.11 string key.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// 0.9.15 version string key with 5.x flag.
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// Older version keys stay beside VersionKey; each is a zero-padded five-digit form, with a
        /// letter suffix for a patch.
        /// </summary>
        public const string VersionKey27Patch = "00927a";

        public const string VersionKeyJarResolver = "00928";

        public const string VersionKeyNativeCRM = "00930";
        public const string VersionKeyJNIStats = "00934";
        public const string VersionKeyJarResolverDLL = "00935";

        /// <summary> Integer codified version of this code. </summary>
        public const int VersionInt = 2358;

        /// <summary> String version of this code. </summary>
        public const string VersionString = "0.9.36";

        /// <summary> A key used to verify the version of the plugin matches the 
        /// version expected in a prefab. </summary>
        public const string VersionKey = "00936";
        /// <summary>
        /// Minimum Play services version as an integer version code, followed by the dependency
        /// constraint that goes with it.
        /// </summary>
        public const int MinGmsCoreVersionCode = 8487000;
        public const string PlayServicesVersionConstraint = "9+";
    }
}
