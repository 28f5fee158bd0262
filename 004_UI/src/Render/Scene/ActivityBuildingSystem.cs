/*
 * Keeps a unit of type 12 in the scene for the expedition season's tavern building. It is rebuilt
 * on scene load and whenever activity type 30 changes state. RefreshExpdBuilding deletes the
 * tracked unit, then reads the player's expedition meta and the season template. It creates a new
 * unit with display and activity components only if the guide manager supplies a display key and
 * parent for this scene. Destroying the system removes every type 12 unit.
 */
using System.Collections.Generic;
using GameCommon.Pool;

namespace Render.Scene
{
    public class ActivityBuildingSystem : SceneSystem
    {
        /// <summary>
        /// ID of the unit built by RefreshExpdBuilding; 0 means none is tracked.
        /// </summary>
        private long mExpdBuildingUnitID;

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            
            GetSystem<EventSystem>().RegisterEvent<HashSet<int>>(
                GameEvent.TEventType.ActivityTypeStateChanged, OnActivityTypeStateChanged, this);

            RefreshExpdBuilding();
        }
        
        public override void OnDestroy()
        {
            GetSystem<EventSystem>().UnregisterEvent(this);
            GetSystem<UnitSystem>().DeleteUnitsByType(12);
            
            base.OnDestroy();
        }

        private void OnActivityTypeStateChanged(HashSet<int> actvTypes)
        {
            // Only activity type 30 triggers a rebuild; sets without it are ignored.
            if (actvTypes.Contains(30))
            {
                RefreshExpdBuilding();
            }
        }

        private void RefreshExpdBuilding()
        {
            // Deleting first means a refresh never leaves two tracked buildings, and resetting to
            // 0 means a failed creation below leaves nothing tracked.
            if (mExpdBuildingUnitID > 0)
            {
                GetSystem<UnitSystem>().DeleteUnit(mExpdBuildingUnitID);
                mExpdBuildingUnitID = 0;
            }
            
            var expdMeta = Logic.G.Player.GetMeta<Logic.ExpdMeta>();
            int cfgID = expdMeta.ExpdSeasonCfgID;
            // A non-positive season config ID or a missing template leaves the scene without the
            // building after the deletion above.
            if (cfgID > 0)
            {
                var kvkTemplateCfg = GameCommon.Cfg.CKvkTemplate.I(cfgID);
                if (kvkTemplateCfg != null)
                {
                    CreateBuilding(kvkTemplateCfg.TavernBuilding, expdMeta.ExpdActivityID, ref mExpdBuildingUnitID);
                }
            }
        }
        
        private void CreateBuilding(int guideTargetCfgID, long activityID, ref long unitID)
        {
            // Without guide info for this scene and target, it returns and unitID keeps the 0 set
            // by the caller.
            if (!UI.Guide.UIGuideMgr.TryGetCreateGuideUnitInfo(Scene.Name, guideTargetCfgID, out var dispKey, out var parent))
            {
                return;
            }
            
            using var _ = ListPool<UnitComp>.Get(out var components);
            
            components.Add(new DisplayComp
            {
                DisplayKey = dispKey,
                Parent = parent,
            });
            components.Add(new ActivityBuildingComp
            {
                ActivityID = activityID,
            });

            // CreateUnit returns null when the scene is destroyed or the ID is taken, and unitID
            // is then left unchanged.
            var unit = GetSystem<UnitSystem>().CreateUnit(12, components);
            if (unit != null)
            {
                unitID = unit.ID;
            }
        }
    }
}
