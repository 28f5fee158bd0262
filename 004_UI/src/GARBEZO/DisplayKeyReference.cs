/*
 * Maps display keys to asset object paths through a dictionary that is built lazily on the first
 * lookup. GetDisplayKeys loads the main group's path list first and then every other runtime
 * group, and FetchDisplayKeys copies each valid entry into one shared dictionary.
 * ToDisplayKeyAssetPath and DisplayKeyRef.AssetPath answer their lookups from that dictionary.
 */
using System.Collections.Generic;
using GARBEZO.Settings;
using UnityEngine;

namespace GARBEZO
{
    public static class DisplayKeyExtension
    {
        /// <summary>
        /// Stays null until the first access through DisplayKeyAsset, which fills it.
        /// </summary>
        private static Dictionary<string, H1DisplayPath> sDisplayKeyAsset = null;

        private static Dictionary<string, H1DisplayPath> DisplayKeyAsset
        {
            get
            {
                if (sDisplayKeyAsset == null)
                {
                    sDisplayKeyAsset = GetDisplayKeys();
                }
                return sDisplayKeyAsset;
            }
        }

        /// <summary>
        /// Entries are stored through the indexer, so a key in a later group overwrites the same
        /// key from an earlier one. The main group is loaded first and skipped in the loop, so it
        /// is not loaded twice. The setting singleton is unloaded once all groups are read.
        /// </summary>
        private static Dictionary<string, H1DisplayPath> GetDisplayKeys()
        {
            var result = (Dictionary<string, H1DisplayPath>)null;
            FetchDisplayKeys("main", ref result);
            var relGroups = DisplayKeySetting.Instance.GetRuntimeGroups();
            D.I?.DebugFormat("get display key group: {0}", string.Join(',', relGroups));

            foreach (var relGroup in relGroups)
            {
                if (relGroup == "main")
                {
                    continue;
                }
                FetchDisplayKeys(relGroup, ref result);
            }
            DisplayKeySetting.Destroy();
            return result;
        }

        /// <summary>
        /// The dictionary is passed by ref, so the first group whose list loads creates it, sized
        /// from that list's displayKeyTotal. A group whose list is missing logs an error and adds
        /// nothing. Each path asset is unloaded right after its entries are copied, and the list
        /// asset is unloaded last.
        /// </summary>
        static
        private void FetchDisplayKeys(string group, ref Dictionary<string, H1DisplayPath> dict)
        {
            var paths = DisplayKeySetting.Instance.GetRuntimePathAssetListPath(group);
            var list = ResourceMgr.LoadScriptableObject<H1PathAssetList>(paths);
            if (list == null)
            {
                D.I?.ErrorFormat("not found display key path asset list for group: {0}", group);
                return;
            }

            if (dict == null)
            {
                dict = new Dictionary<string, H1DisplayPath>(list.displayKeyTotal);
            }

            foreach (var path in list.paths)
            {
                var pathAsset = ResourceMgr.LoadScriptableObject<H1DisplayPathAsset>(path);
                if (pathAsset == null)
                {
                    D.I?.ErrorFormat("not found display key path asset: {0}", path);
                    continue;
                }

                foreach (var (key, value) in pathAsset.paths)
                {
                    // Entries without an object path are logged and left out, so lookups never
                    // return an empty path for a stored key.
                    if (string.IsNullOrEmpty(value.objPath))
                    {
                        D.I?.ErrorFormat("display key path asset {0} has empty objPath for key: {1}", path, key);
                        continue;
                    }

                    dict[key] = value;
                }

                ResourceMgr.Unload(path);
            }

            ResourceMgr.Unload(paths);
        }

        /// <summary>
        /// Returns an empty string and logs an error for a null or empty key, or for a key missing
        /// from the dictionary. The first call triggers the full load of every group.
        /// </summary>
        static
        public string ToDisplayKeyAssetPath(this string displayKey)
        {
            if (string.IsNullOrEmpty(displayKey))
            {
                D.I?.Error("displayKey is null or empty!");
                return string.Empty;
            }

            if (DisplayKeyAsset.TryGetValue(displayKey, out var value))
            {
                return value.objPath;
            }

            D.I?.ErrorFormat("displayKey {0} not found!", displayKey);
            return string.Empty;
        }
    }

    [System.Serializable]
    public class DisplayKeyRef
    {
        [SerializeField]
        private string displayKey;
        public string DisplayKey
        {
            get => displayKey;
            set => displayKey = value;
        }
        /// <summary>
        /// Resolved again on every get. An empty key returns an empty string without touching the
        /// dictionary or logging.
        /// </summary>
        public string AssetPath
        {
            get
            {
                if (!string.IsNullOrEmpty(DisplayKey))
                {
                    return DisplayKey.ToDisplayKeyAssetPath();
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }
}
