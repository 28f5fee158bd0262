namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Naming of the bundle folders on the CDN.
    /// </summary>
    public static class BundleUtility
    {
        /// <summary>
        /// The CDN folder of this platform's bundles.
        /// </summary>
        public static string GetPlatformName() => PlatformUtil.GetPlatformName();
    }
}
