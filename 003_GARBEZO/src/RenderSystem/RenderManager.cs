using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace RenderSystem
{
    /// <summary>
    /// Keeps the renderers that the render pipeline draws specially: the outlined units of each
    /// camp and the dithered (see-through) objects with their visibility. The pipeline passes that
    /// read these lists belong to the engine's renderer, which the stand-in engine does not rebuild.
    /// </summary>
    public class RenderManager : Singleton<RenderManager>
    {
        private readonly Dictionary<CampType, Dictionary<long, List<MeshRenderer>>> mOutlineUnits = new();
        private readonly Dictionary<MeshRenderer, bool> mDitherObjects = new();

        public IReadOnlyDictionary<MeshRenderer, bool> DitherObjects => mDitherObjects;

        /// <summary>
        /// Outlines the unit's renderers in the camp's colour; registering the unit again replaces
        /// its renderers.
        /// </summary>
        public void RegisterOutlineUnit(long unitId, List<MeshRenderer> renderers, CampType camp)
        {
            if (!mOutlineUnits.TryGetValue(camp, out var units))
            {
                units = new Dictionary<long, List<MeshRenderer>>();
                mOutlineUnits[camp] = units;
            }
            units[unitId] = renderers;
        }

        public void UnRegisterOutlineUnit(long unitId, CampType camp)
        {
            if (mOutlineUnits.TryGetValue(camp, out var units))
            {
                units.Remove(unitId);
            }
        }

        public IReadOnlyDictionary<long, List<MeshRenderer>> GetOutlineUnits(CampType camp)
        {
            return mOutlineUnits.GetValueOrDefault(camp);
        }

        public void RegisterDitherObjects(MeshRenderer renderer, bool visible)
        {
            if (renderer != null)
            {
                mDitherObjects[renderer] = visible;
            }
        }

        public void Clear()
        {
            mOutlineUnits.Clear();
            mDitherObjects.Clear();
        }
    }
}
