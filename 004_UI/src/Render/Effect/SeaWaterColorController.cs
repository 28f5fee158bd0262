/*
 * Tints the sea's top and bottom colors and the fog color according to where the viewer looks. The
 * viewer's forward ray is cut with the y=0 plane, and that point is tested against circular areas:
 * inside an area's colorRadius its colors apply outright, while inside only blend radii each
 * area's colors are faded toward the defaults by its curve and then averaged. A new target is not
 * shown at once; each of three BlendInfo records fades from its current color to the target over a
 * time set by the color distance, advanced in LateUpdate and written through a shared
 * MaterialPropertyBlock. OnEnable creates these records, which Start and LateUpdate depend on, and
 * ExecuteAlways makes it run in the editor too.
 */
using System;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;

namespace Render.Effect {
    /// <summary>
    /// <para>
    /// 海水颜色控制器，根据视角变化范围内渐变更改颜色
    /// </para>
    /// </summary>
    [ExecuteAlways]
    [DisallowMultipleComponent]
    public class SeaWaterColorController : MonoBehaviour
    {
        [SerializeField] private Renderer seaRenderer;
        [SerializeField] private Renderer fogRenderer;
        /// <summary>
        /// Fade duration is the squared RGB distance divided by this value; zero or negative makes
        /// every change instant.
        /// </summary>
        [SerializeField] private float bleedSpeed = 0.1f;

        [SerializeField] private Transform viewerTransform;

        [SerializeField] private Color defaultColor;
        [SerializeField] private Color defaultDownColor;
        [SerializeField] private Color defaultFogColor;

        /// <summary>
        /// Checked in array order; the first area whose colorRadius contains the look-at point wins
        /// outright.
        /// </summary>
        [SerializeField] private Area[] areas;

        private void OnEnable()
        {
            // The records are created once and keep their fade state across disable and enable,
            // whereas the property block is recreated on every enable because OnDisable drops it.
            if (mSeaTop == null)
            {
                mSeaTop = new BlendInfo{name = "sea_water_top", renderer = seaRenderer, propertyID = SeaTopColor};
            }

            if (mSeaDown == null)
            {
                mSeaDown = new BlendInfo{name = "sea_water_down", renderer = seaRenderer, propertyID = SeaDownColor};
            }

            if (mFog == null)
            {
                mFog = new BlendInfo{name = "fog", renderer = fogRenderer, propertyID = FogColor};
            }

            if (mMpb == null)
            {
                mMpb = new MaterialPropertyBlock();
            }
        }

        private void OnDisable()
        {
            mMpb.Clear();
            mMpb = null;
        }

        private void Start()
        {
            // Forcing here shows the target colors on the first frame with no fade.
            UpdateColor(true);
        }

        private void LateUpdate()
        {
            // UpdateColor can start new fades, and Blend advances them in the same frame.
            UpdateColor(false);

            var deltaTime = Time.deltaTime;
                
            Blend(mSeaTop, deltaTime);
            Blend(mSeaDown, deltaTime);
            Blend(mFog, deltaTime);
        }

        private void UpdateColor(bool force)
        {
            if (null == viewerTransform)
            {
                D.I?.Error("please assign camera");
                return;
            }

            var viewPos = viewerTransform.position;

            // Only position is compared, so the look-at point is recomputed only when the viewer
            // moves or on a forced call.
            if (!force && mLastViewPos == viewPos)
                return;
            mLastViewPos = viewPos;

            var lookAtPos = CalcLookAtPos(viewPos, viewerTransform.forward);
            // Skips the color work when a move leaves the look-at point unchanged.
            if (!force && mLookAtPos == lookAtPos)
                return;
            mLookAtPos = lookAtPos;

            var (top, down, fog) = CalcColor(lookAtPos);

            UpdateBlendInfo(mSeaTop, top, force);
            UpdateBlendInfo(mSeaDown, down, force);
            UpdateBlendInfo(mFog, fog, force);
        }

        /// <summary>
        /// Returns where the ray meets the plane y=0, or the world origin when Plane.Raycast
        /// reports no hit; origin (0,10,0) looking along normalized (0,-1,1) travels about 14.14
        /// and hits (0,0,10).
        /// </summary>
        private static Vector3 CalcLookAtPos(Vector3 origin, Vector3 direction)
        {
            var plane = new Plane(Vector3.up, Vector3.zero);
            var ray = new Ray(origin, direction);
            if (!plane.Raycast(ray, out var distance))
                return Vector3.zero;

            return ray.GetPoint(distance);
        }

        private (Color, Color, Color) CalcColor(Vector3 pos)
        {
            var color = this.defaultColor;
            var downColor = this.defaultDownColor;
            var fogColor = this.defaultFogColor;

            var found = false;
            // The pooled list is returned to the pool when the using scope ends.
            using var _ = ListPool<int>.Get(out var inCircleIndexList);
            for (var i = 0; i < areas.Length; ++i)
            {
                ref var area = ref areas[i];
                // The distance test is in full 3D, so the center's y counts too.
                if (IsInCircle(area.center, area.blendRadius, pos))
                {
                    inCircleIndexList.Add(i);
                    if (IsInCircle(area.center, area.colorRadius, pos))
                    {
                        color = area.color;
                        downColor = area.downColor;
                        fogColor = area.fogColor;
                        found = true;
                        // Once an area's colorRadius holds the point, later areas are not checked
                        // and found stops the averaging below.
                        break;
                    }
                }
            }

            if (!found && inCircleIndexList.Count > 0)
            {
                var totalR = 0f;
                var totalG = 0f;
                var totalB = 0f;
                var totalA = 0f;

                var down_totalR = 0f;
                var down_totalG = 0f;
                var down_totalB = 0f;
                var down_totalA = 0f;
                
                var fog_totalR = 0f;
                var fog_totalG = 0f;
                var fog_totalB = 0f;
                var fog_totalA = 0f;
                
                foreach (var index in inCircleIndexList)
                {
                    ref var area = ref areas[index];
                    // t is 0 at colorRadius and 1 at blendRadius; colorRadius 10, blendRadius 30
                    // and distance 20 give t 0.5, and the curve maps t to k where 0 keeps the area
                    // color and 1 gives the default.
                    var t = Mathf.Clamp01((Vector3.Distance(area.center, pos) - area.colorRadius) /
                        (area.blendRadius - area.colorRadius));
                    var k = area.curve.Evaluate(t);
                    var c = Color.Lerp(area.color, defaultColor, k);
                    var dc = Color.Lerp(area.downColor, defaultDownColor, k);
                    var fogC = Color.Lerp(area.fogColor, defaultFogColor, k);
                    
                    totalR += c.r;
                    totalG += c.g;
                    totalB += c.b;
                    totalA += c.a;

                    down_totalR += dc.r;
                    down_totalG += dc.g;
                    down_totalB += dc.b;
                    down_totalA += dc.a;
                    
                    fog_totalR += fogC.r;
                    fog_totalG += fogC.g;
                    fog_totalB += fogC.b;
                    fog_totalA += fogC.a;
                }

                // Every containing area weighs the same; one area yielding red (1,0,0,1) and one
                // yielding blue (0,0,1,1) average to (0.5,0,0.5,1).
                var count = inCircleIndexList.Count;
                color = new Color(totalR / count, totalG / count, totalB / count, totalA / count);
                downColor = new Color(down_totalR / count, down_totalG / count, down_totalB / count, down_totalA / count);
                fogColor = new Color(fog_totalR / count, fog_totalG / count, fog_totalB / count, fog_totalA / count);
            }

            return (color, downColor, fogColor);
        }

        /// <summary>
        /// A forced call jumps straight to the color and clears any fade. Otherwise a change of
        /// target restarts the fade from the color now shown; going from (1,0,0) to black gives
        /// distance 1, so with bleedSpeed 0.1 the fade lasts 10 seconds.
        /// </summary>
        private void UpdateBlendInfo(BlendInfo blendInfo, Color color, bool force)
        {
            if (force || blendInfo.sampledColor != color)
            {
                blendInfo.sampledColor = color;

                if (force)
                {
                    blendInfo.fromColor = color;
                    blendInfo.elapsedTime = 0;
                    blendInfo.duration = 0;
                    SetColor(blendInfo, color);
                    return;
                }
                
                // Starting from curColor, not the old fromColor, lets an interrupted fade continue
                // from what is on screen.
                blendInfo.fromColor = blendInfo.curColor;
                var diff = DiffColor(blendInfo.fromColor, color);
                blendInfo.duration = bleedSpeed > 0 ? diff / bleedSpeed : 0;
                blendInfo.elapsedTime = 0;
                if(blendInfo.duration <= 0)
                    SetColor(blendInfo, color);
            }
        }

        /// <summary>
        /// Reading the renderer's block first keeps its other properties, and clearing the shared
        /// block afterwards readies it for the next record, since top and bottom colors use the
        /// same renderer. curColor changes only when a renderer and material exist.
        /// </summary>
        private void SetColor(BlendInfo blendInfo, Color color)
        {
            if (blendInfo.renderer == null)
            {
                D.I?.ErrorFormat("{0}'s renderer is null", blendInfo.name);
                return;
            }
            
            if(blendInfo.renderer.sharedMaterial == null)
            {
                D.I?.ErrorFormat("{0}'s renderer material is null", blendInfo.name);
                return;
            }
            
            blendInfo.curColor = color;

            blendInfo.renderer.GetPropertyBlock(mMpb);
            mMpb.SetColor(blendInfo.propertyID, color);
            blendInfo.renderer.SetPropertyBlock(mMpb);
            mMpb.Clear();
        }

        /// <summary>
        /// Does nothing once elapsedTime reaches duration, including a duration of 0; clamping t
        /// makes the last step land exactly on sampledColor.
        /// </summary>
        private void Blend(BlendInfo blendInfo, float deltaTime)
        {
            if (blendInfo.elapsedTime < blendInfo.duration)
            {
                blendInfo.elapsedTime += deltaTime;
                var t = Mathf.Clamp01(blendInfo.elapsedTime / blendInfo.duration);
                var color = Color.Lerp(blendInfo.fromColor, blendInfo.sampledColor, t);
                SetColor(blendInfo, color);
            }
        }

        private static bool IsInCircle(Vector3 center, float radius, Vector3 pos)
        {
            return (pos - center).sqrMagnitude <= (radius * radius);
        }

        /// <summary>
        /// Squared distance over RGB only, so alpha changes never lengthen a fade; the result lies
        /// between 0 and 3.
        /// </summary>
        private static float DiffColor(Color a, Color b)
        {
            var diff = a - b;
            return diff.r * diff.r + diff.g * diff.g + diff.b * diff.b;
        }

        private static readonly int SeaTopColor = Shader.PropertyToID("_SeaTopColor");
        private static readonly int SeaDownColor = Shader.PropertyToID("_SeaDownColor");
        /// <summary>
        /// The fog color is written to the fog material's _ColorGray property.
        /// </summary>
        private static readonly int FogColor = Shader.PropertyToID("_ColorGray");

        private Vector3 mLastViewPos;
        private Vector3 mLookAtPos;
        
        private BlendInfo mSeaTop;
        private BlendInfo mSeaDown;
        private BlendInfo mFog;
        
        private MaterialPropertyBlock mMpb;

        /// <summary>
        /// Per-property fade state: fromColor is where the fade starts, sampledColor the target and
        /// curColor the value last written to the renderer.
        /// </summary>
        private class BlendInfo
        {
            public string name;
            public Renderer renderer;
            public Color fromColor;
            public Color sampledColor;
            public Color curColor;
            public float elapsedTime;
            public float duration;
            public int propertyID;
        }

        /// <summary>
        /// Circular zone in world space; inside colorRadius its colors apply fully, and between
        /// colorRadius and blendRadius they fade toward the defaults by curve.
        /// </summary>
        [Serializable]
        public struct Area
        {
            public Vector3 center;
            public float colorRadius;
            public float blendRadius;
            public Color color;
            public Color downColor;
            public Color fogColor;
            public AnimationCurve curve;
        }
    }
}
