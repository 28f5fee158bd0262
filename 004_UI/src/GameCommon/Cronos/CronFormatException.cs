/*
 * Format error for malformed cron expressions; the internal constructor prefixes the message with
 * the failing CronField, as "field: message".
 */
using System;

namespace GameCommon.Cronos
{
    [Serializable]
    public class CronFormatException : FormatException
    {
        public CronFormatException(string message) : base(message)
        {
        }

        internal CronFormatException(CronField field, string message)
            : this(string.Format("{0}: {1}", field, message))
        {
        }
    }
}
