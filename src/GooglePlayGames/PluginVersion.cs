/*
 * Holds constant version data for the Play Games plugin: a minimum services version code, a
 * dependency constraint, numeric and dotted plugin versions, and a series of version keys.
 */
namespace GooglePlayGames
{
	public class PluginVersion
	{
        /// <summary>
        /// The expression works out to 8487000, since (8400 + 87) * 1000 = 8487000.
        /// </summary>
        public const int MinGmsCoreVersionCode = (8400 + 87) * 1000; // GPG 8.4.87

		public const string PlayServicesVersionConstraint = "9+";

		public const string VersionKeyCPP = "00911";

		public const string VersionKeyU5 = "00915";

        public const string VersionKey27Patch = "00927a";

	    public const string VersionKeyJarResolver = "00928";

	    public const string VersionKeyNativeCRM = "00930";

	    public const string VersionKeyJNIStats = "00934";

	    public const string VersionKeyJarResolverDLL = "00935";

	    public const int VersionInt = 2358;

        public const string VersionString = "0.9.36";

        public const string VersionKey = "00936";
	}
}
