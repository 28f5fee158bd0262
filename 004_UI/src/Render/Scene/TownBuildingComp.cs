/*
 * Links a town building's scene config to the player's building state. On entering the scene it
 * listens for taps on the config's object, shows the BuildingInfo HUD widget, switches between the
 * locked and unlocked models, and subscribes to BuildingUnlocked only while the building is
 * locked. A tap finishes a completed upgrade, opens the building popup, or opens the unlock
 * window, depending on that state. Exiting removes the listener, hides the HUD and drops the event
 * subscriptions. BuildingConfig must be set before the unit enters the scene.
 */
using Logic;
using GARBEZO;
using UI;
using UnityEngine;

namespace Render.Scene
{
    /// <summary>
    /// 主城建筑
    /// </summary>
    public class TownBuildingComp : UnitComp
    {
        public TownBuildingConfig BuildingConfig { get; set; }

        public override void OnEnterScene()
        {
            UIHelper.AddListener(EventTriggerType.Down, BuildingConfig.gameObject, OnBuildingTapped, false);
            UIHUDMapWidgets.ShowUnit<LocalUnitHandle>(Master.ID, HudTypes.BuildingInfo, (LocalUnitHandle)Master);
            
            var isUnlocked = G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(BuildingConfig.buildingID);
            SetUnlockVisible(isUnlocked);
            if (!isUnlocked)
            {
                // The event is registered with this component as owner, so UnregisterEvent(this)
                // in OnExitScene removes it.
                GetSystem<EventSystem>().RegisterEvent<int>(GameEvent.TEventType.BuildingUnlocked, OnBuildingUnlocked, this);
            }
        }

        public override void OnExitScene()
        {
            UIHelper.RemoveListener(EventTriggerType.Down, BuildingConfig.gameObject);
            UIHUDMapWidgets.HideUnit(Master.ID);
            GetSystem<EventSystem>().UnregisterEvent(this);
        }

        public void TapBuilding()
        {
            var buildingID = BuildingConfig.buildingID;
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            if (buildingMeta.IsBuildingUnlocked(buildingID))
            {
                // A progress of 1 or more means the upgrade time is over. In that case the tap
                // only completes the upgrade and no popup opens.
                if (buildingMeta.IsBuildingUpgrading(buildingID) 
                    && buildingMeta.GetBuildingUpgradeProgress(buildingID) >= 1f)
                {
                    buildingMeta.FinishUpgradeBuilding(buildingID, false);
                    return;
                }

                // An unlocked building that is not ready to finish an upgrade opens the building
                // popup, with CanSwitchUpgrade set.
                WndMgr.Show<UIBuildingPopup>(new UIBuildingData()
                {
                    BuildingID = buildingID,
                    CanSwitchUpgrade = true
                });
            }
            else
            {
                WndMgr.Show<UIBuildingUnlock>(new UIBuildingData
                {
                    BuildingID = buildingID,
                });
            }
        }

        private void OnBuildingUnlocked(int buildingID)
        {
            // The event fires for any building that unlocks, so it is filtered by this building's
            // ID.
            if (buildingID == BuildingConfig.buildingID)
            {
                // There is only a path to the unlocked look here; nothing switches back to locked
                // while the unit is in the scene.
                SetUnlockVisible(true);
            }
        }

        private void SetUnlockVisible(bool unlocked)
        {
            // A missing model is logged with its hierarchy path, and the other model is still
            // switched.
            if (BuildingConfig.unlockedModel != null)
            {
                BuildingConfig.unlockedModel.SetActive(unlocked);
            }
            else
            {
                D.I?.ErrorFormat("{0}[{1}:{2}] {3} is null", nameof(TownBuildingConfig), BuildingConfig.buildingID, BuildingConfig.transform.GetHierarchyPath(), nameof(TownBuildingConfig.unlockedModel));
            }

            if (BuildingConfig.lockedModel != null)
            {
                BuildingConfig.lockedModel.SetActive(!unlocked);
            }
            else
            {
                D.I?.ErrorFormat("{0}[{1}:{2}] {3} is null", nameof(TownBuildingConfig), BuildingConfig.buildingID, BuildingConfig.transform.GetHierarchyPath(), nameof(TownBuildingConfig.lockedModel));
            }
        }

        private void OnBuildingTapped(GameObject go, UnityEngine.EventSystems.PointerEventData pointerEventData)
        {
            TapBuilding();
        }
    }
}
