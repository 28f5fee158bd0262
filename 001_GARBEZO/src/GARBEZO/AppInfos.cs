using System;
using GameBootInstall;
using GARBEZO.Settings;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// What the app knows about its own build: ids, versions and the server environment. The
    /// environment comes from the boot config unless a trick config saved by SaveTrickConfig
    /// names another one; that takes effect on the next launch.
    /// </summary>
    public static class AppInfos
    {
        const string TRICK_CONFIG_ENV_KEY = "TRICK_CONFIG_ENV";

        static GameBootConfig Config => ScriptableObjectSingleton<GameBootConfig>.Instance;

        public static string GameID => Config.GameID;
        public static string Version => Application.version;
        public static string BuildVersion => Config.BuildVersion;
        public static string BundleID => Application.identifier;
        public static string GitCommitID => Config.GitCommitID;
        public static string GitBranch => Config.GitBranch;
        public static bool IsDebug => Config.IsDebug;

        /// <summary>
        /// The code patch version in use; the boot replaces it with the cached patch's version.
        /// </summary>
        public static string PatchVersion { get; set; } = string.Empty;

        static EnvironmentType? sEnvType;
        public static EnvironmentType EnvType
        {
            get
            {
                if (sEnvType == null)
                {
                    var trick = PlayerPrefs.GetString(TRICK_CONFIG_ENV_KEY, string.Empty);
                    sEnvType = Enum.TryParse<EnvironmentType>(trick, true, out var env) ? env : Config.Env;
                }
                return sEnvType.Value;
            }
        }

        /// <summary>
        /// Saves the environment ("dev", "beta" or "gold") that the next launch runs in.
        /// </summary>
        public static void SaveTrickConfig(string env)
        {
            PlayerPrefs.SetString(TRICK_CONFIG_ENV_KEY, env);
            PlayerPrefs.Save();
        }
    }
}
