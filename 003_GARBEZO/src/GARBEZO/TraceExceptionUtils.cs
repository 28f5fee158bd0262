using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GARBEZO
{
    /// <summary>
    /// Reports an unexpected state or exception as an application trace event (through
    /// SdkManager), with the stack where it was seen.
    /// </summary>
    public static class TraceExceptionUtils
    {
        /// <summary>
        /// Sends the event with the caller's stack, at most maxFrames frames, with file and line
        /// when needFileInfo is set.
        /// </summary>
        public static void TraceWithCaptureStacktrace(string eventName, bool needFileInfo, int maxFrames, Dictionary<string, string> parameters = null)
        {
            var frames = new StackTrace(1, needFileInfo).GetFrames();
            var lines = new List<string>();
            for (int i = 0; i < frames.Length && i < maxFrames; i++)
            {
                var method = frames[i].GetMethod();
                var line = $"{method?.DeclaringType?.FullName}.{method?.Name}";
                if (needFileInfo && frames[i].GetFileName() != null)
                {
                    line += $" ({frames[i].GetFileName()}:{frames[i].GetFileLineNumber()})";
                }
                lines.Add(line);
            }
            Send(eventName, string.Join("\n", lines), parameters);
        }

        public static void TraceWithException(string eventName, Exception exception, Dictionary<string, string> parameters = null)
        {
            Send(eventName, exception?.ToString(), parameters);
        }

        private static void Send(string eventName, string stacktrace, Dictionary<string, string> parameters)
        {
            var attrs = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>();
            attrs["stacktrace"] = stacktrace ?? string.Empty;
            Singleton<SdkManager>.Instance.TraceApplicationLog(eventName, attrs);
        }
    }
}
