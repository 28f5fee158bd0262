namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// One downloaded bundle: its name and content hash.
    /// </summary>
    public class BundleData
    {
        public string bundleName;
        public string bundleHash;
    }
}
