/*
 * Payload for the map unit info panel. dataSource takes one of four enum values, and the class
 * offers a unit summary plus nested classes for ocean-surface data (two teleport callbacks and a
 * position) and intelligence data (task IDs, position and monster details).
 */
using alteria;
using UnityEngine;

namespace UI
{
    public class UIMapUnitInfoData : UIData
    {
        public enum DataSource
        {
            MapUnit = 0,
            OceanSurface = 1,
            Intelligence = 2,
            ExpdUnit = 3,
        }
        public DataSource dataSource;
        public UnitSummary unitData;
        public OceanSurfaceData oceanSurfaceData;
        public IntelligenceData intelligenceData;

        public class OceanSurfaceData
        {
            public System.Action onTeleportCity;
            public System.Action onTeleportShip;
            public Vector3 position;
        }
        
        public class IntelligenceData
        {
            public long taskID;
            public int taskCfgID;
            public Vector3 position;
            public bool isMonster;
            public long monsterUnitID;
        }
    }
}
