using System;
using System.IO;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Free space where the app keeps its downloads.
    /// </summary>
    public static class AppStorageUtility
    {
        /// <summary>
        /// Free bytes on the drive of persistentDataPath, or -1 when unknown.
        /// </summary>
        public static long GetAppAvailableSpace()
        {
            try
            {
                var root = Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath));
                return new DriveInfo(root).AvailableFreeSpace;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Bytes as "512.00KB", "1.50MB" or "2.25GB".
        /// </summary>
        public static string FormatSpace(long bytes)
        {
            if (bytes >= 1L << 30) return $"{bytes / (float)(1L << 30):F2}GB";
            if (bytes >= 1L << 20) return $"{bytes / (float)(1L << 20):F2}MB";
            return $"{bytes / 1024f:F2}KB";
        }
    }
}
