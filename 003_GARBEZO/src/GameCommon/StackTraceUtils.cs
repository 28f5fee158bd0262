/*
 * Produces a shortened stack trace string: the first overload captures the current frames and
 * passes them to the second, which renders the trace and keeps only its leading lines.
 */
using System.Diagnostics;
using System.Linq;

namespace GameCommon
{
    public static class StackTraceUtils
    {
        public static string GetShortStacktrace(bool fNeedFileInfo = false, int shortLine = 10)
        {
            // Skipping one frame leaves this method out, so the trace begins at its caller.
            var stackTrace = new StackTrace(1, fNeedFileInfo);
            return GetShortStacktrace(stackTrace, shortLine);
        }

        public static string GetShortStacktrace(StackTrace stackTrace, int shortLine = 10)
        {
            var stacktrace = stackTrace?.ToString();
            if (string.IsNullOrEmpty(stacktrace)) return string.Empty;
            var lines = stacktrace.Split('\n');
            return string.Join("\n", lines.Take(shortLine));
        }
    }
}
