/*
 * Serializable data for display keys: each H1DisplayPathAsset holds a sorted dictionary from key
 * to path entry. An H1PathAssetList names those assets and carries a total key count, which the
 * loader uses as the dictionary's initial capacity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO
{
    [Serializable]
    public class H1DisplayPath
    {
        public string key;
        public string objPath;

        public override string ToString() => "DisplayPath[key:" + key + ", obj:" + objPath + "]";
    }

    [Serializable]
    public class H1DisplayPathAsset : ScriptableObject
    {
        [Serializable]
        public class PathDictionary : SerializableSortedDictionary<string, H1DisplayPath> { }

        public string type = string.Empty;
        public PathDictionary paths = new PathDictionary();
    }

    [Serializable]
    public class H1PathAssetList : ScriptableObject
    {
        public int displayKeyTotal;
        public List<string> paths = new List<string>();
    }
}
