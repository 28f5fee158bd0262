/*
 * Tweens the color of every material on a set of mesh renderers, blending the whole color (all
 * four channels) between from and to. Renderers come from the serialized array or, when it is
 * empty, from this object and its children. They are cached until Reset clears them. The two
 * context-menu methods copy the first renderer's current color into from or to.
 */
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Changes the material color between the two specified values.
    /// </summary>
    public class TweenMaterialAlpha : UITweener
    {
        public Color from, to;

        [SerializeField] private MeshRenderer[] mMeshRenderers;

        /// <summary>
        /// A null or empty serialized array is replaced by GetComponentsInChildren, and the result
        /// is stored back so later calls reuse it.
        /// </summary>
        public MeshRenderer [] MeshRenderers => mMeshRenderers is { Length: > 0 } ? mMeshRenderers : (mMeshRenderers = GetComponentsInChildren<MeshRenderer>());

        protected override void OnUpdate (float factor, bool isFinished)
        {
            if (MeshRenderers is null)
            {
                return;
            }

            // Color.Lerp clamps factor to 0..1. For example, from (0,0,0,1) to (1,1,1,0) at factor
            // 0.5 gives (0.5,0.5,0.5,0.5).
            var color = Color.Lerp(from, to, factor);
            
            foreach (var renderers in MeshRenderers)
            {
                // Renderer.materials returns per-renderer instances, so materials shared with
                // other objects keep their color.
                foreach (var material in renderers.materials)
                {
                    material.color = color;
                }
            }
        }

        [ContextMenu("Quick Set Current In From")]
        public override void SetCurrentValueToStart()
        {
            var firstRenderer = MeshRenderers;

            if (firstRenderer is null || firstRenderer.Length == 0)
            {
                return;
            }
            
            // Only the first renderer's first material is sampled.
            from = firstRenderer[0].material.color;
        }

        [ContextMenu("Quick Set Current In To")]
        public override void SetCurrentValueToEnd()
        {
            var firstRenderer = MeshRenderers;

            if (firstRenderer is null || firstRenderer.Length == 0)
            {
                return;
            }
            
            to = firstRenderer[0].material.color;
        }

        public void Reset()
        {
            // Clearing the cache makes the next MeshRenderers access collect the child renderers
            // again.
            mMeshRenderers = null;
        }
    }
}
