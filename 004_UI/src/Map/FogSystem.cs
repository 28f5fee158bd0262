/*
 * Finds the root object named "Fog" once the scene has loaded and keeps its MapFogGenerator's open
 * sea area in step with the player's current sea area. UpdateFog runs on SeaAreaChanged events,
 * registered in OnPostInit and unregistered in Destroy. It does nothing until OnSceneLoaded has
 * found the generator.
 */
using System.Threading.Tasks;
using alteria;
using GameCommon.Pool;
using GameEvent;
using GARBEZO;
using UnityEngine.SceneManagement;

namespace Map
{
    public class FogSystem : SceneSystem
    {
        public override void OnPostInit()
        {
            base.OnPostInit();
            EventMgr.I.RegisterEvent(TEventType.SeaAreaChanged, UpdateFog, this);
        }

        public override Task Destroy(bool removeFromDB)
        {
            EventMgr.I.UnregisterEvent(this);
            return base.Destroy(removeFromDB);
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            
            // The pooled list is returned when the method exits.
            using var _ = ListPool<UnityEngine.GameObject>.Get(out var goList);

            string sceneName = GameCommon.Cfg.CGameScenes.I(Scene.SceneConfigID).SceneName;
            UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName).GetRootGameObjects(goList);
            // Only root objects are searched. If the object is absent, an error is logged and
            // mFogGenerator stays null, so fog updates are skipped.
            var fog = goList.Find(go => go.name == "Fog");
            if (fog == null)
            {
                GARBEZO.D.I?.ErrorFormat("Fog not found in scene {0}", sceneName);
                return;
            }

            mFogGenerator = fog.GetComponent<Render.Effect.MapFogGenerator>();
            mFogGenerator.SceneConfig = Scene.SceneConfigData;
            // Applies the fog now instead of waiting for the next sea area change.
            UpdateFog();
        }

        private void UpdateFog()
        {
            if (mFogGenerator == null)
                return;

            // Scene config 1001 opens only the current sea area. Every other scene opens
            // SeaAreaConst.ALL.
            mFogGenerator.openSeaArea = Scene.SceneConfigID == 1001 ? Logic.G.CurSeaArea : GameCommon.Const.SeaAreaConst.ALL;
            mFogGenerator.UpdateFog();
        }

        private Render.Effect.MapFogGenerator mFogGenerator;
    }
}
