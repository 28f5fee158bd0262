// Stand-in for Unity's UnityEngine.Debug (the engine is the host and is not rebuilt here): the log goes to standard
// output, errors, warnings and exceptions with a level prefix, and each message is handed to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", null);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", null);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", null);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        private static readonly object s_Lock = new object();

        private static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type switch
            {
                LogType.Error => "[Error] ", LogType.Assert => "[Assert] ", LogType.Warning => "[Warning] ", LogType.Exception => "[Exception] ", _ => ""
            };
            lock (s_Lock)
            {
                Console.Out.WriteLine(prefix + message);
                if (stackTrace != null) Console.Out.WriteLine(stackTrace);
                Console.Out.Flush();
            }
            Application.RaiseLog(message, stackTrace ?? "", type);
        }
    }
}
