/*
 * Refers to a unit by scene id and unit id and finds it through that scene's UnitSystem on every
 * access, so Unit is null once the app, module or scene is gone. A null unit converts to the
 * default handle.
 */
using Logic;

namespace Map
{
    public readonly struct MapUnitHandle
    {
        public readonly long SceneID;
        public readonly long UnitID;

        public MapUnitHandle(long sceneID, long unitID)
        {
            SceneID = sceneID;
            UnitID = unitID;
        }

        public Unit Unit
        {
            // No unit is cached; each call repeats the module, scene and unit lookups.
            get { return GameApp.I?.GetModule<MapSceneModule>()?.GetScene(SceneID, false)?.GetSystem<UnitSystem>().GetUnit(UnitID); }
        }

        public bool IsValid => Unit != null;

        public static implicit operator MapUnitHandle(Unit unit)
        {
            return unit != null
                ? new MapUnitHandle(unit.BelongScene.ID, unit.ID)
                : default;
        }

        public static implicit operator Unit(MapUnitHandle unitHandle)
        {
            return unitHandle.Unit;
        }
    }
}
