/*
 * Resolves named Unity layers once into static fields and combines them into bit masks. Each field
 * holds the layer index returned by LayerMask.NameToLayer rather than a mask, which is why GetMask
 * shifts by the stored value.
 */
using UnityEngine;

namespace Global
{
    public static class UnityLayers
    {
        /// <summary>
        /// Combines layer indices into one bitmask, where index n sets bit n: indices 0 and 4 give
        /// 1 | 16 = 17. Layers that resolved to -1 are skipped, and an empty argument list gives 0.
        /// </summary>
        public static int GetMask(params LayerMask[] layerMasks)
        {
            int mask = 0;
            foreach (var layerMask in layerMasks)
            {
                if (layerMask.value != -1)
                {
                    mask |= 1 << layerMask.value;
                }
            }

            return mask;
        }

        /// <summary>
        /// Looked up once when the class is initialized. A name absent from the project's layer
        /// settings yields -1, which GetMask ignores.
        /// </summary>
        public static readonly LayerMask Default = LayerMask.NameToLayer("Default");
        public static readonly LayerMask Terrain = LayerMask.NameToLayer("Terrain");
        public static readonly LayerMask Water = LayerMask.NameToLayer("Water");
        public static readonly LayerMask UI = LayerMask.NameToLayer("UI");
        public static readonly LayerMask UIHidden = LayerMask.NameToLayer("UIHidden");
        public static readonly LayerMask SeaMonster = LayerMask.NameToLayer("SeaMonster");
        public static readonly LayerMask Furniture = LayerMask.NameToLayer("Furniture");
        public static readonly LayerMask Wall = LayerMask.NameToLayer("Wall");
        public static readonly LayerMask Road = LayerMask.NameToLayer("Road");
        public static readonly LayerMask Entrance = LayerMask.NameToLayer("Entrance");

        public static readonly LayerMask WorldMapDefault = LayerMask.NameToLayer("WorldMap_Default");
        public static readonly LayerMask WorldMapSurface = LayerMask.NameToLayer("WorldMap_Surface");
        public static readonly LayerMask WorldMapSky = LayerMask.NameToLayer("WorldMap_Sky");
        public static readonly LayerMask WorldMapEffect = LayerMask.NameToLayer("WorldMap_Effect");
        public static readonly LayerMask WorldMapReserve1 = LayerMask.NameToLayer("WorldMap_1");
        public static readonly LayerMask WorldMapReserve2 = LayerMask.NameToLayer("WorldMap_2");

        public static readonly LayerMask ExpdMapDefault = LayerMask.NameToLayer("ExpdMap_Default");
        public static readonly LayerMask ExpdMapSurface = LayerMask.NameToLayer("ExpdMap_Surface");
        public static readonly LayerMask ExpdMapSky = LayerMask.NameToLayer("ExpdMap_Sky");
        public static readonly LayerMask ExpdMapEffect = LayerMask.NameToLayer("ExpdMap_Effect");
        public static readonly LayerMask ExpdMapReserve1 = LayerMask.NameToLayer("ExpdMap_1");
        public static readonly LayerMask ExpdMapReserve2 = LayerMask.NameToLayer("ExpdMap_2");

        public static readonly LayerMask Reserve1 = LayerMask.NameToLayer("Reserve_1");
        public static readonly LayerMask Reserve2 = LayerMask.NameToLayer("Reserve_2");
    }
}
