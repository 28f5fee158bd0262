using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace GARBEZO
{
    /// <summary>
    /// Reports a problem to the SDK's application log under a key, with a stack trace and the
    /// caller's extra data as attributes.
    /// </summary>
    public static class TraceExceptionUtils
    {
        /// <summary>
        /// Traces the caller's stack, at most maxFrames frames; logError also writes the key to
        /// the error log.
        /// </summary>
        public static void TraceWithCaptureStacktrace(string key, bool logError = true, int maxFrames = 10, Dictionary<string, string> extraDatas = null)
        {
            var frames = new StackTrace(1, true).GetFrames();
            var sb = new StringBuilder();
            for (int i = 0; i < frames.Length && i < maxFrames; i++)
            {
                sb.AppendLine(frames[i].ToString().TrimEnd());
            }
            TraceWithStacktrace(key, sb.ToString(), extraDatas);
            if (logError)
            {
                D.I?.Error(key);
            }
        }

        public static void TraceWithException(string key, Exception exception, Dictionary<string, string> extraDatas = null)
        {
            TraceWithStacktrace(key, exception?.ToString() ?? string.Empty, extraDatas);
        }

        public static void TraceWithStacktrace(string key, string stacktrace, Dictionary<string, string> tags = null)
        {
            var attrs = tags == null ? new Dictionary<string, string>() : new Dictionary<string, string>(tags);
            attrs["stacktrace"] = stacktrace;
            Singleton<SdkManager>.Instance.TraceApplicationLog(key, attrs);
        }
    }
}
