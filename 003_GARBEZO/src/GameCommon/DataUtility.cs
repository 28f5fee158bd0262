using System.Text;

namespace GameCommon
{
    /// <summary>
    /// Data objects to and from JSON text (through JsonUtility).
    /// </summary>
    public static class DataUtility
    {
        public static string ToJson(object obj) => JsonUtility.Serialize(obj);

        /// <summary>
        /// The object that UTF-8 JSON bytes hold; default when there are none.
        /// </summary>
        public static T FromJsonBytes<T>(byte[] bytes)
        {
            return bytes == null || bytes.Length == 0 ? default : JsonUtility.Deserialize<T>(Encoding.UTF8.GetString(bytes));
        }
    }
}
