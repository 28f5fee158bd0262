// Stand-in for Unity's UnityEngine.Canvas (the engine is the host and is not rebuilt here): draws nothing; keeps its
// settings, knows its root, and a root canvas on the screen sizes its RectTransform to the screen, as the engine does.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private static readonly List<Canvas> s_Canvases = new List<Canvas>();
        private RenderMode m_RenderMode;
        private float m_ScaleFactor = 1f;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; Drive(); } }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = value; Drive(); } }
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

        internal override void OnAttached()
        {
            if (s_Canvases.Count == 0) Engine.AddPhaseCallback(FramePhase.PreLateUpdate, DriveAll);
            s_Canvases.Add(this);
            Drive();
        }

        private static void DriveAll()
        {
            s_Canvases.RemoveAll(c => c.m_Destroyed);
            foreach (var c in s_Canvases.ToArray()) c.Drive();
        }

        // A root screen-space canvas covers the screen: its rect is the screen in canvas units (pixels / scaleFactor),
        // in front of its camera (ScreenSpaceCamera) or centred on the screen's pixels (overlay).
        private void Drive()
        {
            if (m_GameObject == null || m_Destroyed || m_RenderMode == RenderMode.WorldSpace || !(transform is RectTransform rt) || !isRootCanvas) return;
            float s = m_ScaleFactor > 0f ? m_ScaleFactor : 1f;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
            var cam = worldCamera;
            if (m_RenderMode == RenderMode.ScreenSpaceCamera && cam != null)
            {
                float visibleHeight = cam.orthographic ? 2f * cam.orthographicSize : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2f);
                float worldScale = visibleHeight * s / Mathf.Max(1, cam.pixelHeight);
                rt.rotation = cam.transform.rotation;
                rt.position = cam.transform.position + cam.transform.forward * planeDistance;
                rt.localScale = new Vector3(worldScale, worldScale, worldScale);
            }
            else
            {
                rt.localScale = new Vector3(s, s, s);
                rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                rt.localRotation = Quaternion.identity;
            }
        }
    }
}
