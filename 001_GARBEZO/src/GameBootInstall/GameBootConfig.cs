using GARBEZO;
using GARBEZO.Settings;

namespace GameBootInstall
{
    /// <summary>
    /// The boot's settings: the app's ids and environment, and how often the boot tries again.
    /// Loaded from Assets/Res/Config/GameBootConfig.asset (JSON of these fields) when it exists.
    /// </summary>
    public class GameBootConfig : ScriptableObjectSingleton<GameBootConfig>
    {
        public string GameID = "x3";
        public string BuildVersion = string.Empty;
        public string GitCommitID = string.Empty;
        public string GitBranch = string.Empty;
        public EnvironmentType Env = EnvironmentType.Dev;
        public bool IsDebug = true;
        public int BootTryTimes = 3;
        public float BootTryDelay = 2f;
    }
}
