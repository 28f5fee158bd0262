using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Platform facts and the app's quit and restart.
    /// </summary>
    public static class PlatformUtil
    {
        public static bool IsPC => Application.platform == RuntimePlatform.WindowsPlayer ||
                                   Application.platform == RuntimePlatform.OSXPlayer ||
                                   Application.platform == RuntimePlatform.LinuxPlayer ||
                                   Application.isEditor;

        public static void QuitGame()
        {
            D.I?.Info("QuitGame");
            Application.Quit();
        }

        /// <summary>
        /// A player cannot start itself again: the app quits and the next start runs the boot anew.
        /// </summary>
        public static void RestartGame()
        {
            D.I?.Info("RestartGame: the app quits, the next start boots again");
            PlayerPrefs.Save();
            Application.Quit();
        }

        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return "android";
                case RuntimePlatform.IPhonePlayer: return "ios";
                case RuntimePlatform.WindowsPlayer: return "windows";
                case RuntimePlatform.OSXPlayer: return "osx";
                default: return "linux";
            }
        }

        /// <summary>
        /// The store the app was published through; 0 is the default channel.
        /// </summary>
        public static int GetPublishChannelCode() => 0;

        /// <summary>
        /// 0 for a device in its normal state (no root or jailbreak found).
        /// </summary>
        public static int GetDeviceState() => 0;
    }
}
