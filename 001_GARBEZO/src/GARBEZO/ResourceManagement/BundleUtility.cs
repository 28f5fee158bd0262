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

        /// <summary>
        /// The CDN address of a bundle.
        /// </summary>
        public static string GetBundleUrl(string bundleName) =>
            ResourceMgr.RootPath.TrimEnd('/') + "/" + GetPlatformName() + "/" + bundleName;

        /// <summary>
        /// The file of a bundle that ships inside the app.
        /// </summary>
        public static string GetInternalPath(string bundleName) =>
            System.IO.Path.Combine(UnityEngine.Application.dataPath, "StreamingAssets", GetPlatformName(), bundleName);
    }
}
