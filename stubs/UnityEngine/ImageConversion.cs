// Stand-in for Unity's UnityEngine.ImageConversion (the engine is the host and is not rebuilt here; no image decoder is here: the data is kept unread and the texture stays as it was).
using System;

namespace UnityEngine
{
    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        public static bool LoadImage(Texture2D tex, byte[] data, bool markNonReadable) => data != null && data.Length > 0;
    }
}
