// Stand-in for Unity's UnityEngine.Diagnostics.Utils (the engine is the host and is not rebuilt here; ForceCrash ends the process, as the player's crash would).
using System;

namespace UnityEngine.Diagnostics
{
    public static class Utils
    {
        public static void ForceCrash(ForcedCrashCategory crashCategory) => Environment.FailFast("ForceCrash: " + crashCategory);
    }
}
