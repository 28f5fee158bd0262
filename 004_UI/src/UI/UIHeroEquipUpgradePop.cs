/*
 * Shows a popup for upgrading one owned hero equipment item, looked up by Data.equipId. It shows
 * the attribute changes, either the current and next level or a max-level text, and the materials
 * needed for the next level. The upgrade button only sends a request. The view updates when a
 * HeroEquipUpgrade event for this id arrives, which refreshes everything and plays an effect.
 * Storage changes refresh only the materials part. Each refresh fetches the item again from
 * HeroMeta, so the view always reflects its latest state.
 */
using alteria;
using GameCommon;
using GARBEZO;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Red;
using System.Collections.Generic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroEquipUpgradePop.prefab","Window")]
    public class UIHeroEquipUpgradePop : UIBase<UIHeroEquipUpgradePopData>
    {
        protected GameObject mGoUIHeroEquipAttribute = default;// public UIHeroEquipAttribute UIHeroEquipAttribute
        protected GameObject mGoLevelMax = default;// public LevelMax LevelMax
        protected GameObject mGoLevelChange = default;// public LevelChange 
        protected GameObject mGoUpgradeMeterial = default;// public UpgradeMeterial UpgradeMeterial
        protected GameObject mGoHeroEquipTemplate = default;// public HeroEquipTemplate HeroEquipTemplate
        protected ChildGroupController mChildGroupControllerUpgradeMeterial = default;// public UpgradeMeterial UpgradeMeterial
        protected GARBEZOText mGARBEZOTextLevelMax = default;// public LevelMax LevelMax
        protected GARBEZOText mGARBEZOTextLevelCur = default;// public LevelCur LevelCur
        protected GARBEZOText mGARBEZOTextLevelNext = default;// public LevelNext LevelNext
        protected GameObject mBtnBtnUpgrade = default;// public BtnUpgrade BtnUpgrade
        protected GameObject mBtnBtnClose = default;// public BtnClose BtnClose
        //对应变量
        #region field

        UIHeroEquipAttribute mUIHeroEquipAttribute;
        HeroEquipTemplate mHeroEquipTemplate;

        #endregion

        #region Lifecycle methods

        //自动化绑定OnLoad
        private void OnAutoLoad()
        {
            mGoUIHeroEquipAttribute = base.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/UIHeroEquipAttribute");//宣告脚本的路径
            mGoLevelMax = base.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelMax");//宣告脚本的路径
            // The trailing space in "LevelChange " is part of the node name, and the two child
            // paths below include it as well.
            mGoLevelChange = base.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelChange ");//宣告脚本的路径
            mGoUpgradeMeterial = base.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/UpgradeMeterial");//宣告脚本的路径
            mGoHeroEquipTemplate = base.GameObject.FindByFullPath("Root/InstalledSlot/UpgradeModel/HeroEquipTemplate");//宣告脚本的路径
            mChildGroupControllerUpgradeMeterial = base.GameObject.GetComponent<ChildGroupController>("Root/InstalledSlot/UpgradeModel/UpgradeMeterial/UpgradeMeterial");//宣告脚本的路径
            mGARBEZOTextLevelMax = base.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelMax");//宣告脚本的路径
            mGARBEZOTextLevelCur = base.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelChange /LevelCur");//宣告脚本的路径
            mGARBEZOTextLevelNext = base.GameObject.GetComponent<GARBEZOText>("Root/InstalledSlot/UpgradeModel/UpgradePreview/LevelChange /LevelNext");//宣告脚本的路径
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/InstalledSlot/UpgradeModel/BtnUpgrade", OnBtnBtnUpgradeTrigger,out mBtnBtnUpgrade);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/InstalledSlot/UpgradeModel/UITitle/BtnClose", OnBtnBtnCloseTrigger,out mBtnBtnClose);
        }

        //View 生命周期
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIHeroEquipAttribute = new UIHeroEquipAttribute(mGoUIHeroEquipAttribute);
            // A per-child callback is registered for the material list, but the handler does
            // nothing.
            mChildGroupControllerUpgradeMeterial.AddRefreshBarEvent<UIItemFastBuy>(OnRefreshUpgradeMeterial);
            mHeroEquipTemplate = new HeroEquipTemplate(mGoHeroEquipTemplate);
        }

        //View 生命周期
        protected override void OnShown()
        {
            base.OnShown();
            RefreshAll();
        }

        //View 生命周期
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIHeroEquipAttribute.Clear();
        }

        #endregion
        #region View Exposed Property


        #endregion

        #region Event handler

        /// <summary>
        /// Attributes are refreshed first, then the materials and the upgrade button.
        /// </summary>
        void RefreshAll()
        {
            RefreshAttribute();
            RefreshUpgradeInfo();
        }

        void RefreshAttribute()
        {
            // If the id is no longer found, the method returns and the widgets keep their previous
            // content.
            var heroEquipData = G.Player.GetMeta<HeroMeta>().GetEquipData(Data.equipId);
            if (heroEquipData == null)
            {
                return;
            }
            mHeroEquipTemplate.Refresh(heroEquipData, true, false);
            mHeroEquipTemplate.ResetVisible(true, true);
            var isMaxLevel = heroEquipData.IsMaxLevel();
            // The second argument is false at max level, since there is no next level to compare
            // against.
            mUIHeroEquipAttribute.RefreshNormalUpgrade(heroEquipData, !isMaxLevel);
            if (isMaxLevel)
            {
                mGoLevelMax.SetActive(true);
                mGoLevelChange.SetActive(false);
                // At max level only the max-level text is shown and the method stops, so the
                // current and next level texts are left unchanged.
                mGARBEZOTextLevelMax.text = LocalizationMgr.Format("Text_HeroEquipUpgradePop_LevelMax", heroEquipData.normalLevel);
                return;
            }
            mGoLevelMax.SetActive(false);
            mGoLevelChange.SetActive(true);
            // RefreshAll calls RefreshUpgradeInfo again right after this, so on this path it runs
            // twice.
            RefreshUpgradeInfo();
            mGARBEZOTextLevelCur.text = LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", heroEquipData.normalLevel);
            // Example: at level 4 this shows 4 as the current level and 5 as the next.
            mGARBEZOTextLevelNext.text = LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", heroEquipData.normalLevel + 1);
        }

        void RefreshUpgradeInfo()
        {
            var heroEquipData = G.Player.GetMeta<HeroMeta>().GetEquipData(Data.equipId);
            // With no data or at max level, both the materials list and the upgrade button are
            // hidden.
            if (heroEquipData == null || heroEquipData.IsMaxLevel())
            {
                mGoUpgradeMeterial.SetActive(false);
                mBtnBtnUpgrade.SetActive(false);
                return;
            }
            mGoUpgradeMeterial.SetActive(true);
            mBtnBtnUpgrade.SetActive(true);
            // The cost entry is the one for the next level. At level 4 it looks up the config id
            // for level 5. If that entry is missing, the area is hidden as it is at max level.
            var cfg = CHeroEquipLevel.I(HeroUtils.GetEquipUpCfgId(heroEquipData.cfgId, heroEquipData.normalLevel + 1));
            if (cfg == null)
            {
                mGoUpgradeMeterial.SetActive(false);
                mBtnBtnUpgrade.SetActive(false);
                return;
            }
            // The red point is keyed by this item's equipId.
            mBtnBtnUpgrade.AddRedPoint(RedPointType.HeroEquipUpgrade, heroEquipData.equipId, Red.RedPointMode.Point, true);
            // The child count is set to the number of cost entries before any index is read, so
            // every index used below exists.
            mChildGroupControllerUpgradeMeterial.RefreshChildCount(cfg.CostItems.Count);
            int index = 0;
            foreach (var item in cfg.CostItems)
            {
                // index follows the order of the foreach, so child i shows the i-th cost entry's
                // Key and Value.
                mChildGroupControllerUpgradeMeterial.GetChildBindObject<UIItemFastBuy>(index).Refresh(item.Key, item.Value, true);
                index++;
            }
        }

        private void OnRefreshUpgradeMeterial(int index, UIItemFastBuy unit)
        {
        }

        /// <summary>
        /// Upgrade events for other items are ignored.
        /// </summary>
        private void OnEquipUpgrade(long equipId)
        {
            if (equipId != Data.equipId)
            {
                return;
            }
            RefreshAll();
            mUIHeroEquipAttribute.PlayUpgradeEffect();
        }

        /// <summary>
        /// Both arguments are ignored. Item counts affect only the material display, so only that
        /// part is refreshed.
        /// </summary>
        void OnStorageDetailChanged(Dictionary<long, ItemData> arg1, UpdateItemOpType arg2)
        {
            RefreshUpgradeInfo();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both handlers are registered with this window as owner, which lets the single
            // owner-based call in UnregisterEvent remove them.
            EventMgr.I.RegisterEvent<long>(TEventType.HeroEquipUpgrade, OnEquipUpgrade, this);
            EventMgr.I.RegisterEvent<Dictionary<long, ItemData>, UpdateItemOpType>(TEventType.OnStorageDetailChanged, OnStorageDetailChanged, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        #region Event callback
        void OnBtnBtnUpgradeTrigger(GameObject go,PointerEventData data)
        {
            // The screen is not refreshed here. It updates only when the HeroEquipUpgrade event
            // for this id reaches OnEquipUpgrade.
            UIHelper.CheckErrorCode(G.Player.GetMeta<HeroMeta>().ReqUpgradeHeroEquip(Data.equipId), true);
        }

        void OnBtnBtnCloseTrigger(GameObject go,PointerEventData data)
        {
            CloseSelf();
        }
        #endregion
    }
}
