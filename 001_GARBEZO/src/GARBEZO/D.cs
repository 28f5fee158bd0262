using System;
using System.Diagnostics;

namespace GARBEZO
{
    /// <summary>
    /// The game's logger. D.I is null while logging is off, so "D.I?.Info(...)" costs nothing then;
    /// messages below the current level are dropped. Everything goes to UnityEngine.Debug.
    /// </summary>
    public static class D
    {
        /// <summary>
        /// Higher numbers are more severe; a message prints when its level is at least
        /// Logger.Level, e.g. with Level 2 an Info (1) is dropped and an Error (3) prints.
        /// </summary>
        public const int LEVEL_DEBUG = 0;
        public const int LEVEL_INFO = 1;
        public const int LEVEL_WARN = 2;
        public const int LEVEL_ERROR = 3;
        public const int LEVEL_FATAL = 4;

        /// <summary>
        /// The one logger behind every call; SetEnable changes its Level in place rather than
        /// making a new one.
        /// </summary>
        static readonly Logger sLogger = new Logger();

        public static Logger I { get; private set; } = sLogger;

        /// <summary>
        /// Turns logging on or off; logLevel is the lowest level that is still printed.
        /// </summary>
        public static void SetEnable(bool enable, int logLevel = LEVEL_DEBUG)
        {
            sLogger.Level = logLevel;
            I = enable ? sLogger : null;
        }

        /// <summary>
        /// The static Error passes false for withStackTrace, so it adds no trace, unlike
        /// Logger.ErrorFormat.
        /// </summary>
        public static void Error(object message) => I?.Error(message, false);
        public static void ErrorFormat(string format, params object[] args) => I?.ErrorFormat(format, args);
        public static void WarnFormat(string format, params object[] args) => I?.WarnFormat(format, args);
        public static void InfoFormat(string format, params object[] args) => I?.InfoFormat(format, args);

        public sealed class Logger
        {
            internal int Level = LEVEL_DEBUG;

            public void Debug(object message, Exception exception = null) => Write(LEVEL_DEBUG, message, exception, false);
            public void DebugFormat(string format, params object[] args) => WriteFormat(LEVEL_DEBUG, format, args, false);
            public void Info(object message, Exception exception = null) => Write(LEVEL_INFO, message, exception, false);
            public void InfoFormat(string format, params object[] args) => WriteFormat(LEVEL_INFO, format, args, false);
            public void Warn(object message, bool withStackTrace = false) => Write(LEVEL_WARN, message, null, withStackTrace);
            public void Warn(object message, Exception exception, bool withStackTrace = false) => Write(LEVEL_WARN, message, exception, withStackTrace);
            public void WarnFormat(string format, params object[] args) => WriteFormat(LEVEL_WARN, format, args, false);
            public void WarnFormatWithoutStackTrace(string format, params object[] args) => WriteFormat(LEVEL_WARN, format, args, false);
            public void Error(object message, bool withStackTrace = false, bool forceLog = false) => Write(LEVEL_ERROR, message, null, withStackTrace, forceLog);
            public void Error(object message, Exception exception, bool withStackTrace = false) => Write(LEVEL_ERROR, message, exception, withStackTrace);
            /// <summary>
            /// ErrorFormat and FatalFormat add a stack trace; the other Format methods here do not.
            /// </summary>
            public void ErrorFormat(string format, params object[] args) => WriteFormat(LEVEL_ERROR, format, args, true);
            public void ErrorFormatWithoutStackTrace(string format, params object[] args) => WriteFormat(LEVEL_ERROR, format, args, false);
            public void Fatal(object message, Exception exception = null) => Write(LEVEL_FATAL, message, exception, true);
            public void FatalFormat(string format, params object[] args) => WriteFormat(LEVEL_FATAL, format, args, true);

            /// <summary>
            /// Logs an error when the condition does not hold.
            /// </summary>
            public void Assert(bool condition, string message = null)
            {
                if (!condition)
                {
                    Write(LEVEL_ERROR, "Assert failed: " + (message ?? string.Empty), null, true);
                }
            }

            void WriteFormat(int level, string format, object[] args, bool withStackTrace)
            {
                // Checked before formatting so that a dropped message never pays for
                // string.Format.
                if (level < Level)
                {
                    return;
                }
                // A format with no arguments is printed as it is, so braces in it do no harm.
                string message;
                try
                {
                    message = args == null || args.Length == 0 ? format : string.Format(format, args);
                }
                catch (FormatException)
                {
                    // On a bad format the raw format and the arguments joined by commas are
                    // printed, e.g. "a {x}" with 1 and 2 gives "a {x} 1, 2".
                    message = format + " " + string.Join(", ", args);
                }
                Write(level, message, null, withStackTrace);
            }

            /// <summary>
            /// forceLog prints the message whatever the current level.
            /// </summary>
            void Write(int level, object message, Exception exception, bool withStackTrace, bool forceLog = false)
            {
                if (level < Level && !forceLog)
                {
                    return;
                }
                // A null message prints as the word "null".
                var text = message?.ToString() ?? "null";
                // An exception's text takes the place of a captured trace; the two are never both
                // appended.
                if (exception != null)
                {
                    text += "\n" + exception;
                }
                else if (withStackTrace)
                {
                    // Skipping two frames leaves out Write and its direct caller; for the Format
                    // methods the trace therefore starts at the public Format method, since
                    // WriteFormat sits between.
                    text += "\n" + new StackTrace(2, false);
                }
                // Debug and Info share Debug.Log; Error, Fatal and any other level go to LogError.
                switch (level)
                {
                    case LEVEL_DEBUG:
                    case LEVEL_INFO:
                        UnityEngine.Debug.Log(text);
                        break;
                    case LEVEL_WARN:
                        UnityEngine.Debug.LogWarning(text);
                        break;
                    default:
                        UnityEngine.Debug.LogError(text);
                        break;
                }
            }
        }
    }
}
