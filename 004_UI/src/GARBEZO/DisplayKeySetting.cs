/*
 * A serialized settings asset that holds separate edit-time and runtime configuration for display
 * keys. The runtime part supplies the group names and builds the path of each group's list asset,
 * which DisplayKeyExtension then loads.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Settings;
using UnityEngine;

namespace GARBEZO
{
    [SerializedPath("Assets/Res/Config/DisplayKey/DisplayKeySetting.asset")]
    public class DisplayKeySetting : ScriptableObjectSingleton<DisplayKeySetting>
    {
        [Serializable]
        public class Edit
        {
            public string configPath;
            public List<string> groups = new List<string>();
        }

        [Serializable]
        public class Runtime
        {
            public string configPath;
            public string manifestName;
            public List<string> groups = new List<string>();
        }

        [SerializeField]
        private Edit edit = new Edit();
        [SerializeField]
        private Runtime runtime = new Runtime();

        public string RuntimeConfigPath => runtime.configPath;
        public IReadOnlyList<string> GetRuntimeGroups() => runtime.groups;

        /// <summary>
        /// The main group's list sits directly under configPath, while every other group gets its
        /// own subfolder. For example, with configPath "Cfg" and manifestName "List", main gives
        /// "Cfg/List.asset" and group "ui" gives "Cfg/ui/List.asset".
        /// </summary>
        public string GetRuntimePathAssetListPath(string group)
        {
            using var _ = StringBuilderCache.Acquire(out var sb);
            sb.Append(runtime.configPath).Append('/');
            if (group != "main")
            {
                sb.Append(group).Append('/');
            }
            sb.Append(runtime.manifestName).Append(".asset");
            return sb.ToString();
        }

        public IReadOnlyList<string> GetEditGroups() => edit.groups;

        /// <summary>
        /// Hands the singleton instance to SerializedUtils to be unloaded.
        /// </summary>
        public static void Destroy() => SerializedUtils.Unload(ScriptableObjectSingleton<DisplayKeySetting>.Instance);
    }
}
