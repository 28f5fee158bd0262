/*
 * Lets a type prefix all of its log lines by implementing only LogPrefix. Each default method puts
 * the prefix and a space in front of the message or format string and forwards the call to the
 * matching method on D.I. When D.I is null the call does nothing.
 */
using System;

namespace GameCommon
{
    /// <summary>
    /// These are default interface members, so they can be called only through an
    /// ILoggerDecorator-typed reference, not directly on the implementing class unless it
    /// redeclares them.
    /// </summary>
    public interface ILoggerDecorator
    {                           
        public void Debug(object message)
        {
            GARBEZO.D.I?.Debug(DecorateMsg(message));
        }

        public void Debug(object message, Exception exception)
        {
            GARBEZO.D.I?.Debug(DecorateMsg(message), exception);
        }

        public void DebugFormat(string format, params object[] args)
        {
            // In the Format variants the prefix is joined into the format string itself before the
            // arguments are applied.
            GARBEZO.D.I?.DebugFormat(DecorateMsg(format), args);
        }

        public void Info(object message)
        {
            GARBEZO.D.I?.Info(DecorateMsg(message));
        }

        public void Info(object message, Exception exception)
        {
            GARBEZO.D.I?.Info(DecorateMsg(message), exception);
        }

        public void InfoFormat(string format, params object[] args)
        {
            GARBEZO.D.I?.InfoFormat(DecorateMsg(format),args);
            
        }
        
        public void Warn(object message, bool printStackTrace = false)
        {
            GARBEZO.D.I?.Warn(DecorateMsg(message), printStackTrace);
        }

        public void Warn(object message, Exception exception, bool printStackTrace = false)
        {
            GARBEZO.D.I?.Warn(DecorateMsg(message), exception, printStackTrace);
        }

        public void WarnFormat(string format, params object?[] args)
        {
            GARBEZO.D.I?.WarnFormat(DecorateMsg(format),args);
        }

        public void WarnFormatWithoutStackTrace(string format, params object?[] args)
        {
            GARBEZO.D.I?.WarnFormatWithoutStackTrace(DecorateMsg(format),args);
        }
        
        /// <summary>
        /// Error methods default to printing a stack trace; Warn methods default to leaving it out.
        /// </summary>
        public void Error(object message, bool printStackTrace = true)
        {
            GARBEZO.D.I?.Error(DecorateMsg(message), printStackTrace);
        }

        public void Error(object message, Exception exception, bool printStackTrace = true)
        {
            GARBEZO.D.I?.Error(DecorateMsg(message), exception, printStackTrace);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            GARBEZO.D.I?.ErrorFormat(DecorateMsg(format),args);
        }

        public void ErrorFormatWithoutStackTrace(string format, params object[] args)
        {
            GARBEZO.D.I?.ErrorFormatWithoutStackTrace(DecorateMsg(format), args);
        }

        public void Fatal(object message)
        {
            GARBEZO.D.I?.Fatal(DecorateMsg(message));
        }

        public void Fatal(object message, Exception exception)
        {
            GARBEZO.D.I?.Fatal(DecorateMsg(message), exception);
        }

        public void FatalFormat(string format, params object[] args)
        {
            GARBEZO.D.I?.FatalFormat(DecorateMsg(format), args);
        }

        private string DecorateMsg(object msg)
        {
            // A null prefix becomes empty, leaving a leading space; the prefix "[Room 3]" and the
            // message "ready" give "[Room 3] ready".
            return string.Format("{0} {1}",LogPrefix ?? string.Empty,msg);
        }

        /// <summary>
        /// The only member an implementer must supply; it has no modifier and so is public.
        /// </summary>
        string LogPrefix { get; }
    }
}
