/*
 * Maps a SceneMode to the Unity layers its objects and cameras use. Map and Expd each have their
 * own default, surface, sky, effect and reserve layers, and any other mode falls back to the
 * Default layer. The layer getters return LayerMask values, while GetCameraCullingMask combines a
 * mode's layers into one int mask through Global.UnityLayers.GetMask.
 */
using alteria;

namespace MapCommon
{
    public static class SceneLayerUtils
    {
        /// <summary>
        /// An extension method, so it can be called as sceneMode.GetDefaultLayer().
        /// </summary>
        public static UnityEngine.LayerMask GetDefaultLayer(this SceneMode sceneMode)
        {
            switch (sceneMode)
            {
                case SceneMode.Map:
                    return Global.UnityLayers.WorldMapDefault;
                case SceneMode.Expd:
                    return Global.UnityLayers.ExpdMapDefault;
                default:
                    return Global.UnityLayers.Default;
            }
        }

        /// <summary>
        /// Declared without this, so unlike the default, effect and HUD getters it must be called
        /// as SceneLayerUtils.GetSurfaceLayer(mode).
        /// </summary>
        public static UnityEngine.LayerMask GetSurfaceLayer(SceneMode sceneMode)
        {
            switch (sceneMode)
            {
                case SceneMode.Map:
                    return Global.UnityLayers.WorldMapSurface;
                case SceneMode.Expd:
                    return Global.UnityLayers.ExpdMapSurface;
                default:
                    return Global.UnityLayers.Default;
            }
        }

        /// <summary>
        /// Also a plain static method rather than an extension, like GetSurfaceLayer.
        /// </summary>
        public static UnityEngine.LayerMask GetSkyLayer(SceneMode sceneMode)
        {
            switch (sceneMode)
            {
                case SceneMode.Map:
                    return Global.UnityLayers.WorldMapSky;
                case SceneMode.Expd:
                    return Global.UnityLayers.ExpdMapSky;
                default:
                    return Global.UnityLayers.Default;
            }
        }

        public static UnityEngine.LayerMask GetEffectLayer(this SceneMode sceneMode)
        {
            switch (sceneMode)
            {
                case SceneMode.Map:
                    return Global.UnityLayers.WorldMapEffect;
                case SceneMode.Expd:
                    return Global.UnityLayers.ExpdMapEffect;
                default:
                    return Global.UnityLayers.Default;
            }
        }

        /// <summary>
        /// HUD content uses each map's first reserve layer.
        /// </summary>
        public static UnityEngine.LayerMask GetHudLayer(this SceneMode sceneMode)
        {
            switch (sceneMode)
            {
                case SceneMode.Map:
                    return Global.UnityLayers.WorldMapReserve1;
                case SceneMode.Expd:
                    return Global.UnityLayers.ExpdMapReserve1;
                default:
                    return Global.UnityLayers.Default;
            }
        }

        /// <summary>
        /// The expedition mask covers Water and all six Expd layers but leaves out Default and
        /// SeaMonster. The world map mask adds Default and SeaMonster to Water and its six WorldMap
        /// layers. Any other mode renders Default only.
        /// </summary>
        public static int GetCameraCullingMask(SceneMode sceneMode)
        {
            if (sceneMode ==  SceneMode.Expd)
            {
                return Global.UnityLayers.GetMask(
                    Global.UnityLayers.Water,
                    Global.UnityLayers.ExpdMapDefault,
                    Global.UnityLayers.ExpdMapSurface,
                    Global.UnityLayers.ExpdMapSky,
                    Global.UnityLayers.ExpdMapEffect,
                    Global.UnityLayers.ExpdMapReserve1,
                    Global.UnityLayers.ExpdMapReserve2
                );
            }
            else if (sceneMode ==  SceneMode.Map)
            {
                return Global.UnityLayers.GetMask(
                    Global.UnityLayers.Default,
                    Global.UnityLayers.Water,
                    Global.UnityLayers.SeaMonster,
                    Global.UnityLayers.WorldMapDefault,
                    Global.UnityLayers.WorldMapSurface,
                    Global.UnityLayers.WorldMapSky,
                    Global.UnityLayers.WorldMapEffect,
                    Global.UnityLayers.WorldMapReserve1,
                    Global.UnityLayers.WorldMapReserve2
                );
            }
            else
            {
                return Global.UnityLayers.GetMask(Global.UnityLayers.Default);
            }
        }
    }
}
