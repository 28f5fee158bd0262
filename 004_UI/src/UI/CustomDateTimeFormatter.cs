/*
 * Formats a UTC date-time, built from a Unix millisecond timestamp or given directly, for
 * String.Format and ToString calls. The constructors fix UtcDateTime and the culture, then set the
 * default pattern, which SetPattern can replace later. Format handles two named format strings for
 * DateTime arguments. Anything else falls back to the argument's own formatting.
 */
using System;

namespace UI
{
    public class CustomDateTimeFormatter : IFormattable, IFormatProvider, ICustomFormatter
    {
        private System.Globalization.CultureInfo mCultureInfo;
        public System.Globalization.CultureInfo CultureInfo => mCultureInfo ?? (mCultureInfo = System.Globalization.CultureInfo.CurrentCulture);
        
        public readonly DateTime UtcDateTime;

        private string mPattern;
        
        public CustomDateTimeFormatter(long timestamp, System.Globalization.CultureInfo cultureInfo)
        {
            // The timestamp counts milliseconds since the Unix epoch, so 86400000 gives 1970-01-02
            // 00:00:00 UTC.
            UtcDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(timestamp);
            mCultureInfo = cultureInfo ?? System.Globalization.CultureInfo.CurrentCulture;
            DealPattern();
        }
        
        public CustomDateTimeFormatter(DateTime utcDateTime, System.Globalization.CultureInfo cultureInfo)
        {
            UtcDateTime = utcDateTime;
            mCultureInfo = cultureInfo ?? System.Globalization.CultureInfo.CurrentCulture;
            DealPattern();
        }

        private void DealPattern()
        {
            mPattern = "yyyy-MM-dd HH:mm:ss";
        }

        public void SetPattern(string pattern)
        {
            mPattern = pattern;
        }
        
        #region ICustomFormatter

        public object GetFormat(Type formatType)
        {
            // Returning this for ICustomFormatter makes String.Format(provider, ...) route each
            // placeholder into Format.
            if (formatType == typeof(ICustomFormatter) || formatType == typeof(System.Globalization.DateTimeFormatInfo))
            {
                return this;
            }

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // A CultureInfo passed as the provider wins; any other provider, including this object
            // itself, falls back to the instance culture.
            var ci = formatProvider as System.Globalization.CultureInfo ?? CultureInfo;
            if (arg is DateTime dateTime)
            {
                switch (format)
                {
                    case "CustomFormat":
                        return dateTime.ToString(mPattern, ci);
                    case "CustomFormatLongDateShortTime":
                        return dateTime.ToString(ci.DateTimeFormat.LongDatePattern + " " + ci.DateTimeFormat.ShortTimePattern,
                            ci);
                    default: break;
                }
            }

            // Unrecognized formats and non-DateTime arguments are formatted with the instance
            // culture rather than ci.
            return (arg as IFormattable)?.ToString(format, CultureInfo) ?? arg.ToString();
        }

        public string FormatDateTime(DateTime dateTime, string format, System.Globalization.CultureInfo cultureInfo)
        {
            // A new formatter is built here, so the default pattern applies, not any pattern set
            // on this instance with SetPattern.
            return new CustomDateTimeFormatter(dateTime, cultureInfo).Format(format, dateTime, cultureInfo);
        }

        #endregion
        
        #region IFormattable接口的实现用于String.Format()

        public string ToString(string format)
        {
            return Format(format, UtcDateTime, CultureInfo);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return Format(format, UtcDateTime, formatProvider);
        }
        
        #endregion
    }
}
