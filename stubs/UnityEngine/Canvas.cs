// Stand-in for Unity's UnityEngine.Canvas (the engine is the host and is not rebuilt here; draws nothing; keeps its settings and knows its root).
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static event WillRenderCanvases willRenderCanvases;
        public delegate void WillRenderCanvases();
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public Vector2 renderingDisplaySize => new Vector2(Screen.width, Screen.height);
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null;
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                    if (t.TryGetComponent<Canvas>(out var c)) root = c;
                return root;
            }
        }
    }
}
