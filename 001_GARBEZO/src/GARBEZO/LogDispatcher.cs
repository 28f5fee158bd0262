using System;
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Copies the game's log into a file of this session under persistentDataPath/Logs, which
    /// the support tools upload; old session files are cleaned up.
    /// </summary>
    public static class LogDispatcher
    {
        static StreamWriter sWriter;

        public static string LogDirectory => Path.Combine(Application.persistentDataPath, "Logs");

        /// <summary>
        /// The file of this session; empty until TryCreate has run.
        /// </summary>
        public static string LogFilePath { get; private set; } = string.Empty;

        /// <summary>
        /// Starts writing the log to its file, once.
        /// </summary>
        public static bool TryCreate()
        {
            if (sWriter != null)
            {
                return true;
            }
            try
            {
                Directory.CreateDirectory(LogDirectory);
                LogFilePath = Path.Combine(LogDirectory, $"log_{DateTime.Now:yyyyMMdd_HHmmss}.txt");
                sWriter = new StreamWriter(LogFilePath, true) { AutoFlush = true };
                Application.logMessageReceived += OnLogMessageReceived;
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning($"LogDispatcher: cannot create log file: {e.Message}");
                sWriter = null;
                return false;
            }
        }

        static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            sWriter?.WriteLine($"{DateTime.Now:HH:mm:ss.fff} [{type}] {condition}");
        }

        /// <summary>
        /// Deletes log files older than maxAge, except the one of this session.
        /// </summary>
        public static async UniTask CleanHistoryLogFilesAsync(TimeSpan maxAge)
        {
            await UniTask.Yield();
            if (!Directory.Exists(LogDirectory))
            {
                return;
            }
            foreach (var file in Directory.GetFiles(LogDirectory, "log_*.txt"))
            {
                if (file != LogFilePath && DateTime.Now - File.GetLastWriteTime(file) > maxAge)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }
    }
}
