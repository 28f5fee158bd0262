/*
 * Shows timed HUD widgets for units on the scene's HUD layer and hides them when their time runs
 * out. Each unit ID maps to one HUdBindData entry. ShowHUD replaces an earlier widget for that ID.
 * LateUpdate, at most once per UpdateIntervalTime, hides and removes expired entries, and Destroy
 * hides all that remain.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using MapCommon;
using UI;
using UnityEngine;

namespace Map
{
    public class HUDSystem : SceneSystem
    {
        public void ShowHUD<TData>(long id, UI.HudType<TData> type, TData data, long showDuration)
        {
            LayerMask hudLayer = SceneLayerUtils.GetHudLayer(Scene.SceneMode);
            //先隐藏原来的HUD
            if (mBindData.TryGetValue(id, out var binData))
            {
                UI.UIHUDMapWidgets.HideUnit(binData.onlyShowID, hudLayer);
                mBindData.Remove(id);
            }   
            //显示新的HUD
            long newOnlyShow = Singleton<IdGenerater>.Instance.GenerateId();
            mBindData[id] = new HUdBindData()
            {
                unitID = id, onlyShowID = newOnlyShow, showEndTime = GameTime.Time + showDuration
            };

            UI.UIHUDMapWidgets.ShowUnit(newOnlyShow, type, data, hudLayer);
        }
        
        public Dictionary<long, HUdBindData> mBindData = new();
        
        public override void LateUpdate(float deltaTime)
        {
            // The timer counts down each frame. With no entries it is not reset, so the first
            // entry added later is checked on the next frame.
            mUpdateTimer -= deltaTime;
            if (mUpdateTimer > 0f)
                return;
            if(mBindData.Count==0)
                return;
            
            mUpdateTimer = UpdateIntervalTime;

            LayerMask hudLayer = SceneLayerUtils.GetHudLayer(Scene.SceneMode);
            
            long curTime = GameTime.Time;
            // Expired keys are removed after the loop, because the dictionary cannot change while
            // it is being enumerated.
            List<long> disposeKeys = new();
            foreach (HUdBindData data in mBindData.Values)
            {
                if (data.showEndTime <= curTime)
                {
                    UI.UIHUDMapWidgets.HideUnit(data.onlyShowID, hudLayer);
                    // unitID equals the dictionary key set in ShowHUD.
                    disposeKeys.Add(data.unitID);
                }
            }

            foreach (long key in disposeKeys)
            {
                mBindData.Remove(key);
            }
        }
        
        public override Task Destroy(bool removeFromDB)
        {
            LayerMask hudLayer = SceneLayerUtils.GetHudLayer(Scene.SceneMode);
            foreach (HUdBindData data in mBindData.Values)
            {
                // Widgets are hidden before the map is cleared, since their display IDs live only
                // in mBindData.
                UI.UIHUDMapWidgets.HideUnit(data.onlyShowID, hudLayer);
            }
            
            mBindData.Clear();
            return base.Destroy(removeFromDB);
        }

        public class HUdBindData
        {
            public long unitID;
            public long onlyShowID;
            public long showEndTime;
        }

        /// <summary>
        /// Starts at zero, so the first LateUpdate with entries checks at once.
        /// </summary>
        private float mUpdateTimer;
        private const float UpdateIntervalTime = 1f;
    }
}
