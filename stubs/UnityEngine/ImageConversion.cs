// Stand-in for Unity's UnityEngine.ImageConversion (the engine is the host and is not rebuilt here; no image codec is here: loading keeps the texture as it was, encoding gives no bytes).
using System;

namespace UnityEngine
{
    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => data != null && data.Length > 0;
        public static byte[] EncodeToJPG(this Texture2D tex) => EncodeToJPG(tex, 75);
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) => new byte[0];
    }
}
