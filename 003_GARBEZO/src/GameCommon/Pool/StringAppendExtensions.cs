using Cysharp.Text;

namespace GameCommon.Pool
{
    public static class StringAppendExtensions
    {
        /// <summary>
        /// The text followed by the value, built without boxing the value.
        /// </summary>
        public static string Append<T>(this string text, T value)
        {
            return ZString.Concat(text, value);
        }
    }
}
