/*
 * Holds per-asset effect durations and categories in a serialized list, and rebuilds an asset-path
 * index from it after each deserialization. Lookups go through that index. A lookup by display key
 * first converts the key to an asset path. A missing path, an absent index or an unknown entry
 * falls back to the default duration and the UNDEFINED category.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Settings;
using UnityEngine;

namespace Services.Effect
{
    [SerializedPath("Assets/Res/Config/EffectDurationConfig.asset")]
    public class EffectDurationConfig : ScriptableObjectSingleton<EffectDurationConfig>, ISerializationCallbackReceiver
    {
        [Serializable]
        private class Entry
        {
            public string guid;
            public string assetPath;
            public float duration;
            public bool loop;
            public bool allowLoop;
            public EffectCategory category;
            public bool manualCategory;
        }

        [SerializeField]
        private float defaultDuration = 2f;

        [SerializeField]
        private List<Entry> entries = new List<Entry>();

        private Dictionary<string, Entry> mLookup;

        public float GetDurationByDisplayKey(string displayKey)
        {
            var assetPath = displayKey.ToDisplayKeyAssetPath();
            // A key that maps to no path returns 0 here, while TryGetProperties would fall back to
            // defaultDuration.
            if (string.IsNullOrEmpty(assetPath))
                return 0;

            TryGetProperties(assetPath, out var duration, out _);
            return duration;
        }

        public bool TryGetProperties(string assetPath, out float duration, out EffectCategory category)
        {
            Entry entry = default;
            if (!string.IsNullOrEmpty(assetPath))
            {
                if (mLookup?.TryGetValue(assetPath, out entry) ?? false)
                {
                    // A looping entry reports -1 only when allowLoop is also set; otherwise its
                    // stored duration is returned even if loop is true.
                    duration = entry.loop && entry.allowLoop ? -1f : entry.duration;
                    category = entry.category;
                    return true;
                }
            }
            duration = defaultDuration;
            category = EffectCategory.UNDEFINED;
            return false;
        }

        #region ISerializationCallbackReceiver

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            mLookup = new Dictionary<string, Entry>(entries.Count);
            foreach (var entry in entries)
                mLookup[entry.assetPath] = entry;
        }

        #endregion
    }
}
