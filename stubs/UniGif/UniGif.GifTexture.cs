// Stand-in for the UniGif plug-in's UniGif.GifTexture: one decoded frame and how long it shows.
using UnityEngine;

public static partial class UniGif
{
    public class GifTexture
    {
        public GifTexture(Texture2D texture2d, float delaySec)
        {
            Texture2d = texture2d;
            DelaySec = delaySec;
        }

        public Texture2D Texture2d { get; }

        // Seconds.
        public float DelaySec { get; }
    }
}
