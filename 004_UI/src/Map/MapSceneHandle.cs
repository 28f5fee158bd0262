/*
 * Refers to a scene by id and resolves the live Scene through MapSceneModule on every access, so
 * it yields null once that scene is gone. ServerID is looked up once when the handle is built and
 * does not change afterwards. Conversions to and from Scene make the handle usable where a Scene
 * is expected.
 */
using System.Runtime.CompilerServices;
using Logic;

namespace Map
{
    public readonly struct MapSceneHandle
    {
        public readonly long SceneID;
        public readonly int ServerID;

        public alteria.SceneMode SceneMode => Scene?.SceneMode ?? alteria.SceneMode.Unknown;

        public MapSceneHandle(long sceneID)
        {
            SceneID = sceneID;
            // 0 when the app, the module or the scene is missing at construction time.
            ServerID = GameApp.I?.GetModule<MapSceneModule>()?.GetScene(sceneID, false)?.ServerID ?? 0;
        }

        /// <summary>
        /// Hash depends only on SceneID, so handles for the same scene hash alike whatever their
        /// ServerID.
        /// </summary>
        public override int GetHashCode()
        {
            return SceneID.GetHashCode();
        }

        public Scene Scene
        {
            get { return GameApp.I?.GetModule<MapSceneModule>()?.GetScene(SceneID, false); }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T GetSystem<T>() where T : SceneSystem
        {
            return Scene?.GetSystem<T>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Unit GetUnit(long unitID)
        {
            return GetSystem<UnitSystem>()?.GetUnit(unitID);
        }

        public bool IsValid => Scene != null;

        public static implicit operator MapSceneHandle(Scene scene)
        {
            // A null scene converts to the default handle, with SceneID 0 and IsValid false unless
            // a scene with ID 0 exists.
            return scene != null
                ? new MapSceneHandle(scene.ID)
                : default;
        }

        public static implicit operator Scene(MapSceneHandle sceneHandle)
        {
            return sceneHandle.Scene;
        }
    }
}
