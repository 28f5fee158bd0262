/*
 * A HUD for a building or tower. When no union holds it, it shows a default avatar and the
 * configured name. When a union holds it, it shows that union's flag and a formatted name. It also
 * has a state line and an upgrade progress bar. OnLoad creates the flag widget and the avatar
 * widget that the occupy views switch between, and OnHide hides both of them. ShowUnionInfo gets
 * the union data through a callback, so the occupied view only appears when that callback runs.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    public class UIHUDKVKBuilding : HUDUIElement
    {
        private GameObject mGoUIAllianceSymbolUnit;
        private GameObject mGoUIPlayerAvatar;
        private GameObject mGoState;
        private GameObject mGoLevel;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProName;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProStateText;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProLevelText;
        private GARBEZOSlider mGARBEZOSliderUpgradeProgress;
        private UIAllianceSymbolUnit mSymbolUnit;
        private UIPlayerAvatar mUIPlayerAvatar;

        public UIHUDKVKBuilding()
        {
        }
        
        public UIHUDKVKBuilding(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Root/Name/UIAllianceSymbolUnit");
            mGoUIPlayerAvatar = mGo.FindByFullPath("Root/Name/UIPlayerAvatar");
            mGoState = mGo.FindByFullPath("Root/State");
            mGoLevel = mGo.FindByFullPath("Root/Level");
            mGARBEZOTextMeshProName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
            mGARBEZOTextMeshProStateText = mGo.GetComponent<GARBEZOTextMeshPro>("Root/State/StateText");
            mGARBEZOTextMeshProLevelText = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Level/LevelText");
            mGARBEZOSliderUpgradeProgress = mGo.GetComponent<GARBEZOSlider>("Root/Level/UpgradeProgress");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        /// <summary>
        /// The base hide runs first, and then both child widgets are hidden explicitly.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            mUIPlayerAvatar.Hide();
            mSymbolUnit.Hide();
        }

        public void SetStateVisible(bool visible)
        {
            mGoState.SetActive(visible);
        }

        public void RefreshTimeLabel(string txt)
        {
            mGARBEZOTextMeshProStateText.text = txt;
        }
        
        public void ShowUnionInfo(string buildName, long unionId, int serverId, IUnitConfigBase unitConfig)
        {
            // A union id of 0 or less counts as unoccupied.
            if (unionId <= 0)
            {
                RefreshNoOccupy(unitConfig);
                return;
            }
            UIHelper.ShowUnionBasicCacheInfo(unionId, mGARBEZOTextMeshProName, null, null, string.Empty, (cacheInfo) =>
            {
                // RefreshOccupy gets its server id from the cached union info, not from the
                // serverId argument.
                RefreshOccupy(cacheInfo.flag, cacheInfo.nickName, buildName, unionId, cacheInfo.serverId);
            });
        }

        private void RefreshNoOccupy(IUnitConfigBase unitConfig)
        {
            mSymbolUnit.Hide();
            // When unoccupied, the avatar comes from the unit config's DKHead and the name is the
            // config's Name.
            mUIPlayerAvatar.Show((new UIPlayerAvatar.CustomData(unitConfig.DKHead, 0)));
            mGARBEZOTextMeshProName.text = unitConfig.Name;
        }

        private void RefreshOccupy(int flag, string nickName, string buildName, long unionId, int serverId)
        {
            mUIPlayerAvatar.Hide();
            mSymbolUnit.Show();
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(flag));
            mGARBEZOTextMeshProName.text = UIHelper.FormatBuildingNameWithMap(nickName, unionId,buildName,serverId);
        }

        public void RefreshTowerLevel(long startTime, int level)
        {
            mGARBEZOTextMeshProLevelText.text = LocalizationMgr.Format("Text_Player_Lv", level);
            // At the maximum level the bar is filled without looking up an upgrade time.
            if (level == CKVKTower.Instance.MaxLevel)
            {
                mGARBEZOSliderUpgradeProgress.value = 1;
                return;
            }

            var upgradeTime = CKVKTower.I(level).UpgradeTime;
            // This is the elapsed part of the upgrade time, clamped to the range 0 to 1. The float
            // cast prevents integer division. For example, start 1000, now 1030 and UpgradeTime 60
            // give 0.5. A startTime of 0 or less gives 0.
            var value = startTime > 0 ? Mathf.Clamp01((GameTime.Time - startTime) / (float)upgradeTime) : 0;
            mGARBEZOSliderUpgradeProgress.value =value;
        }

        public void SetTowerLevelVisible(bool visible)
        {
            mGoLevel.SetActive(visible);
        }
    }
}
