using System;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// One named set of bundles at one version.
    /// </summary>
    [Serializable]
    public class BundleSource
    {
        public string name;
        public string version;
        public UpdateType update_type;
    }
}
