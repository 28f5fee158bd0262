// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Foundation, the SDK's device ids and device facts. The
// UDID is computed from this machine's and user's names; the iOS ids are empty off iOS; the other facts are this
// machine's (no location here: 0).
using System;
using System.Security.Cryptography;
using System.Text;

namespace TGS
{
    public static class Foundation
    {
        public static string GetUDID()
        {
            var bytes = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            return Convert.ToHexString(bytes, 0, 16).ToLowerInvariant();
        }

        public static string IOSAdvertisingID() => string.Empty;

        public static string IOSVendorID() => string.Empty;

        public enum CheckEmulatorResult
        {
            NOT_CHECK,
            NOT_EMULATOR,
            IS_EMULATOR,
        }

        /// <summary>The emulator check is Android's; this machine is no emulator.</summary>
        public static void CheckEmulatorAsync(Action<CheckEmulatorResult> callback)
        {
            callback?.Invoke(CheckEmulatorResult.NOT_EMULATOR);
        }

        public static string OSVersion() => Environment.OSVersion.VersionString;

        public static string DeviceInfo() => Environment.MachineName;

        public static string LocaleCountryCode() => System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;

        public static double Latitude() => 0;

        public static double Longitude() => 0;

        public static double Altitude() => 0;

        public static string CurrentNetworkName() => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? "wifi" : "none";

        /// <summary>The machine's memory in MB.</summary>
        public static float GetMemorySize() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024f * 1024f);
    }
}
