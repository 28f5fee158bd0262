// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Utils.LogUtil, the switch for the SDK's own log lines.
namespace TGS.Utils
{
    public static class LogUtil
    {
        public static bool InternalLogEnabled { get; private set; }

        public static void SetInternalLogEnable(bool enable)
        {
            InternalLogEnabled = enable;
        }

        internal static void Log(string message)
        {
            if (InternalLogEnabled)
            {
                UnityEngine.Debug.Log("[TGS] " + message);
            }
        }
    }
}
