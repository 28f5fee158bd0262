// Stand-in for Unity's uGUI UnityEngine.UI.GraphicRaycaster (the engine is the host and is not rebuilt here).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Finds the raycast-target graphics of its Canvas whose rect holds the pointer; later
    /// siblings (drawn on top) come first.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        [SerializeField] protected LayerMask m_BlockingMask = -1;

        private Canvas m_Canvas;

        protected GraphicRaycaster()
        {
        }

        private Canvas canvas
        {
            get
            {
                if (m_Canvas == null)
                    m_Canvas = GetComponent<Canvas>();
                return m_Canvas;
            }
        }

        /// <summary>The layers whose 3D and 2D objects block the UI behind them (no physics here, so the value is kept).</summary>
        public LayerMask blockingMask
        {
            get => m_BlockingMask;
            set => m_BlockingMask = value;
        }

        public override int sortOrderPriority => canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority;

        public override Camera eventCamera
        {
            get
            {
                var c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay)
                    return null;
                return c.worldCamera;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var c = canvas;
            if (c == null)
                return;
            var cam = eventCamera;
            var hits = new List<Graphic>();
            foreach (var graphic in Graphic.activeGraphics)
            {
                if (graphic == null || !graphic.raycastTarget || !graphic.isActiveAndEnabled)
                    continue;
                if (graphic.GetComponentInParent<Canvas>() != c)
                    continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, eventData.position, cam))
                    continue;
                if (graphic.Raycast(eventData.position, cam))
                    hits.Add(graphic);
            }
            // Drawn last is hit first: the later of two graphics in hierarchy order is on top.
            hits.Sort((a, b) => ComparePaths(DrawPath(b), DrawPath(a)));
            for (var i = 0; i < hits.Count; i++)
            {
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = hits[i].gameObject,
                    module = this,
                    distance = 0,
                    screenPosition = eventData.position,
                    index = resultAppendList.Count,
                    depth = hits.Count - i,
                    sortingLayer = c.sortingLayerID,
                    sortingOrder = c.sortingOrder
                });
            }
        }

        /// <summary>The sibling indices from the canvas down to the graphic.</summary>
        private List<int> DrawPath(Graphic graphic)
        {
            var path = new List<int>();
            for (var t = graphic.transform; t != null && t != canvas.transform; t = t.parent)
                path.Insert(0, t.GetSiblingIndex());
            return path;
        }

        /// <summary>Orders paths as the canvas draws them: a parent before its children, earlier siblings first.</summary>
        private static int ComparePaths(List<int> a, List<int> b)
        {
            for (var i = 0; i < a.Count && i < b.Count; i++)
            {
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            }
            return a.Count.CompareTo(b.Count);
        }
    }
}
