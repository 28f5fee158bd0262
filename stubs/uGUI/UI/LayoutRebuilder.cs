// Stand-in for Unity's uGUI UnityEngine.UI.LayoutRebuilder (the engine is the host and is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>Runs the layout groups under a RectTransform, now or late in the frame.</summary>
    public static class LayoutRebuilder
    {
        /// <summary>
        /// Gathers each group's children (innermost groups first), then places them horizontally
        /// and vertically (outermost groups first).
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
                return;
            var groups = new List<LayoutGroup>();
            foreach (var group in layoutRoot.GetComponentsInChildren<LayoutGroup>())
            {
                if (group.isActiveAndEnabled)
                    groups.Add(group);
            }
            for (var i = groups.Count - 1; i >= 0; i--)
                groups[i].CalculateLayoutInputHorizontal();
            foreach (var group in groups)
                group.SetLayoutHorizontal();
            for (var i = groups.Count - 1; i >= 0; i--)
                groups[i].CalculateLayoutInputVertical();
            foreach (var group in groups)
                group.SetLayoutVertical();
        }

        /// <summary>Asks for the layout to be rebuilt before the frame ends.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null)
                return;
            CanvasUpdateRegistry.RegisterLayoutForRebuild(rect);
        }
    }
}
