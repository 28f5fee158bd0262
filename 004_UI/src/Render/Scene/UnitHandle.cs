/*
 * Value handles to a scene or unit that store only IDs and resolve the live object on each access
 * through LocalSceneModule. A handle held after its scene or unit is gone therefore yields null
 * instead of a stale object. Implicit conversions work in both directions, and a null scene or
 * unit converts to the default handle.
 */
using System.Runtime.CompilerServices;
using Logic;

namespace Render.Scene
{
    public readonly struct LocalSceneHandle
    {
        public readonly long SceneID;
        
        public LocalSceneHandle(long sceneID)
        {
            SceneID = sceneID;
        }

        /// <summary>
        /// The lookup is repeated on every access, including the ones made by IsValid and
        /// GetSystem.
        /// </summary>
        public Scene Scene => GameApp.I?.GetModule<LocalSceneModule>()?.GetScene(SceneID);
        
        public bool IsValid => Scene != null;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T GetSystem<T>() where T : SceneSystem
        {
            return Scene?.GetSystem<T>();
        }

        public static implicit operator LocalSceneHandle(Scene scene)
        {
            // The default handle has SceneID 0.
            return scene != null ? new LocalSceneHandle(scene.ID) : default;
        }
        
        public static implicit operator Scene(LocalSceneHandle sceneHandle)
        {
            return sceneHandle.Scene;
        }
    }
    
    
    public readonly struct LocalUnitHandle
    {
        public readonly long SceneID;
        public readonly long UnitID;

        public Unit Unit
        {
            get
            {
                var scene = GameApp.I?.GetModule<LocalSceneModule>()?.GetScene(SceneID);
                // This is null when the app, module or scene is missing or the unit has been
                // deleted.
                return scene?.GetSystem<UnitSystem>().GetUnit(UnitID);
            }
        }
        
        public bool IsValid => Unit != null;
        public bool IsInvalid => Unit == null;
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T GetComponent<T>() where T : UnitComp
        {
            return Unit?.GetComponent<T>();
        }

        public LocalUnitHandle(long sceneID, long unitID)
        {
            SceneID = sceneID;
            UnitID = unitID;
        }
        
        public static implicit operator LocalUnitHandle(Unit unit)
        {
            // The scene ID comes from BelongScene, which UnitSystem.CreateUnit sets.
            return unit != null ? new LocalUnitHandle(unit.BelongScene.ID, unit.ID) : default;
        }
        
        public static implicit operator Unit(LocalUnitHandle unitHandle)
        {
            return unitHandle.Unit;
        }
    }
}
