// Stand-in for Unity's uGUI UnityEngine.UI.DefaultControls (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Creates ready-made UI objects.</summary>
    public static class DefaultControls
    {
        /// <summary>The sprites the controls are made with.</summary>
        public struct Resources
        {
            public Sprite standard;
        }

        private static readonly Vector2 s_ImageElementSize = new Vector2(100f, 100f);

        /// <summary>A new "Image" object: a RectTransform of 100x100 with an Image.</summary>
        public static GameObject CreateImage(Resources resources)
        {
            var go = new GameObject("Image", typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = s_ImageElementSize;
            go.AddComponent<Image>();
            return go;
        }
    }
}
