/*
 * Shows a map widget and moves its GameObject to the centre of an expedition tile, looking the
 * tile up by ID in the scene's ExpdSystem tile config.
 */
using Extend;
using GameEvent;
using Map;
using GARBEZO;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/MapExpedition/UIExpedMapMistRewardIcon.prefab")]
    public class UIExpedMapMistRewardIcon : UIWidget
    {
        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        public void Show(MapSceneHandle sceneHandle, int tileID, int lod = MapCommon.MapLod.LOD_MEDIUM)
        {
            base.Show();
            StaticExpdTile tile;
            sceneHandle.GetSystem<ExpdSystem>().ExpdTileConfig.TryGetTile(tileID, out tile);
            // The tile's Center is copied straight into world position, so the icon sits on that
            // tile.
            mGo.transform.position = tile.Center;
        }

        public UIExpedMapMistRewardIcon()
        {
        }

        public UIExpedMapMistRewardIcon(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
        }
    }
}
