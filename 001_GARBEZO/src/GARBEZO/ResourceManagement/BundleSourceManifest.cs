using System;
using System.Collections.Generic;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// The bundle sources of one side: the remote one from the entrance, or the cached one on
    /// this device.
    /// </summary>
    [Serializable]
    public class BundleSourceManifest
    {
        public List<BundleSource> sources = new();

        public BundleSource Get(string name) => sources.Find(s => s.name == name);

        public void FindAll(UpdateType updateType, List<BundleSource> result)
        {
            result.AddRange(sources.FindAll(s => s.update_type == updateType));
        }
    }
}
