// Stand-in for Unity's uGUI UnityEngine.UI.CanvasUpdateRegistry (the engine is the host and is not rebuilt here).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    /// <summary>
    /// Collects the graphics and layouts marked dirty during a frame and rebuilds them once, late
    /// in the frame, as the canvas does before it renders.
    /// </summary>
    internal static class CanvasUpdateRegistry
    {
        private static readonly List<RectTransform> s_LayoutQueue = new List<RectTransform>();
        private static readonly List<Graphic> s_GraphicQueue = new List<Graphic>();
        private static bool s_Registered;
        private static bool s_Updating;

        private static void EnsureRegistered()
        {
            if (s_Registered)
                return;
            s_Registered = true;
            Engine.AddPhaseCallback(FramePhase.PostLateUpdate, PerformUpdate);
        }

        public static void RegisterLayoutForRebuild(RectTransform rect)
        {
            EnsureRegistered();
            if (rect != null && !s_LayoutQueue.Contains(rect))
                s_LayoutQueue.Add(rect);
        }

        public static void RegisterGraphicForRebuild(Graphic graphic)
        {
            EnsureRegistered();
            if (graphic != null && !s_GraphicQueue.Contains(graphic))
                s_GraphicQueue.Add(graphic);
        }

        public static void UnRegisterGraphicForRebuild(Graphic graphic)
        {
            if (!s_Updating)
                s_GraphicQueue.Remove(graphic);
        }

        private static void PerformUpdate()
        {
            s_Updating = true;
            // Layouts run in queue order through ForceRebuildLayoutImmediate; uGUI instead sorts
            // its layout queue by hierarchy depth and runs the Prelayout to PostLayout stages.
            var layouts = s_LayoutQueue.ToArray();
            s_LayoutQueue.Clear();
            foreach (var rect in layouts)
            {
                if (rect != null)
                    Run(() => LayoutRebuilder.ForceRebuildLayoutImmediate(rect));
            }

            var graphics = s_GraphicQueue.ToArray();
            s_GraphicQueue.Clear();
            for (var update = CanvasUpdate.PreRender; update < CanvasUpdate.MaxUpdateValue; update++)
            {
                foreach (var graphic in graphics)
                {
                    if (graphic != null && graphic.IsActive())
                        Run(() => graphic.Rebuild(update));
                }
            }
            s_Updating = false;
        }

        private static void Run(System.Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
