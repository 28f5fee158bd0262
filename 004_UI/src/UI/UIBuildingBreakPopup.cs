/*
 * Fills a popup for upgrading building 1426001. Each time it is shown, it reads the building,
 * world-trend and resource metas to set the description, both cost texts, the upgrade button and
 * the material list. It refreshes again when gold, gem or one of the next level's cost materials
 * changes. OnLoad wires the upgrade button and the loop scroll, whose row callback reads the same
 * next-level config that RefreshUI used for the row count. The upgrade button asks BuildingMeta to
 * start a level upgrade and closes the popup only if that call returns true; the close button
 * simply closes it.
 */
#region Using

using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UGUI = UnityEngine.UI;

#endregion

namespace UI
{
    using Logic;
    using UnityEngine.UI;
    using GameCommon;
    using GameEvent;

    [Identifier(-534659376)]
    [UIDescribe("Assets/Res/UI/Prefab/Building/UIBuildingBreakPopup.prefab", "Window")]
    public class UIBuildingBreakPopup : UIBase
    {
        /// <summary>
        /// Wraps the upgrade button object. It is built in OnLoad and given the needed time and
        /// queue idle time in RefreshUI, and its onClick is the path to StartUpgradeBuilding.
        /// </summary>
        BtnUpgrade mBtnUpgrade;

        #region AutoGen

        [AutoField("Root/Animation/BtnsRoot/BtnUpgrade")]
        protected GameObject mGoBtnUpgrade;
        [AutoField("Root/Animation/MaterialList/Viewport/MaterialItem")]
        protected GameObject mGoMaterialItem;
        [AutoField("Root/Animation/BuildingDesc")]
        protected GARBEZOText mTextBuildingDesc;
        [AutoField("Root/Animation/InitialValue/TextOriginalCost")]
        protected GARBEZOText mTextOriginalCost;
        [AutoField("Root/Animation/BreakValue/TextBreakCost")]
        protected GARBEZOText mTextBreakCost;
        [AutoField("Root/Animation/MaterialList")]
        protected LoopVerticalScrollRect mLoopScrollMaterialList;
        /// <summary>
        /// Not an AutoField; it is filled through the out parameter of UIHelper.AddListener in
        /// OnAutoLoad.
        /// </summary>
        protected GameObject mBtnClose;
        
        protected override void OnLoad()
        {
            // Must run first: the BtnUpgrade wrapper and the loop scroll below are built from the
            // objects it looks up, so moving it later would hand them unset fields.
            OnAutoLoad();
            mBtnUpgrade = new BtnUpgrade(mGoBtnUpgrade);
            mBtnUpgrade.onClick += OnBtnUpgradeClick;
            // The loop scroll calls ProvideMaterialItemData with each row's index; the row count
            // itself is only set later, in RefreshUI.
            LoopScrollFactory.Create<MaterialItem>(mLoopScrollMaterialList, mGoMaterialItem, ProvideMaterialItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Data is read on every show rather than once on load, so levels and costs reflect the
            // player state at that moment.
            RefreshUI();
        }

        private void RefreshUI()
        {
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            var buildingLevel = buildingMeta.GetBuildingLevel(1426001);
            var worldTrendMeta = G.Player.GetMeta<WorldTrendMeta>();
            // Math.Pow returns a double that is truncated to int before the multiply. Example:
            // level 11, PlayerLvLimit 10, power series 2 and multiples 3 give (int)Math.Pow(2, 2)
            // = 4, then 4 * 3 = 12.
            var freeLvAdd = (int)Math.Pow(buildingLevel + 1 - worldTrendMeta.PlayerLvLimit, GameCommon.Cfg.CConstCfg.Instance.TavernBreakPowerSeries) * GameCommon.Cfg.CConstCfg.Instance.TavernBreakPerLvMultiples;
            mTextBuildingDesc.text = LocalizationMgr.Format("Text_Btn_Building_Break_desc", freeLvAdd);
            var originalCost = buildingMeta.GetBuildingUpgradeGoldCost(1426001, GameCommon.Const.BuildingConst.BuildingUpgradeType.Level);
            // Integer division of the long cost by the multiplier: a cost of 1200 with freeLvAdd
            // 12 shows 100.
            var initialValue = originalCost / (long)freeLvAdd;
            mTextOriginalCost.text = UIHelper.ExchangeValue(initialValue);
            var resMeta = G.Player.GetMeta<ResMeta>();
            var goldCount = resMeta.GetRes(GameCommon.Const.ResID.GOLD);
            // The key depends only on whether the gold held covers the full cost; both keys are
            // formatted with gold held first and cost second.
            var key = goldCount >= originalCost ? "Text_Btn_Building_Break_value": "Text_Btn_Building_Break_value_1";
            mTextBreakCost.text = LocalizationMgr.Format(key, UIHelper.ExchangeValue(goldCount), UIHelper.ExchangeValue(originalCost));
            var buildingCfg = buildingMeta.GetBuildingNextLevelCfg(1426001);
            var needTime = buildingCfg.UpgradeTime;
            var nextQueueIdleTime = buildingMeta.GetBuildingUpgradeTime(1426001, GameCommon.Const.BuildingConst.BuildingUpgradeType.Level);
            mBtnUpgrade.Refresh(needTime, nextQueueIdleTime);
            // CostMaterial is a flat list of id, count pairs, so Count / 2 gives the pair rows,
            // and the extra row at index 0 holds the special item. Example: Count 4 gives 3 rows;
            // an odd trailing entry is dropped by the integer division.
            mLoopScrollMaterialList.totalCount = buildingCfg.CostMaterial.Count / 2 + 1;
            mLoopScrollMaterialList.RefreshCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both handlers pass this as owner, which is what the owner-based call in
            // UnregisterEvent uses to remove them.
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        private void OnResChanged(int resID, long resCount, string reason)
        {
            // Gold and gem changes refresh without checking the material list; any other resource
            // refreshes only if its id sits in an id slot of CostMaterial.
            if (resID == GameCommon.Const.ResID.GOLD || resID == GameCommon.Const.ResID.GEM)
            {
                RefreshUI();
                return;
            }
            
            var buildingCfg = G.Player.GetMeta<BuildingMeta>().GetBuildingNextLevelCfg(1426001);
            if (buildingCfg == null)
            {
                return;
            }
            
            // Steps by 2 to visit only the id slots; the odd indices hold counts and are not
            // compared with ids.
            for (var i = 0; i < buildingCfg.CostMaterial.Count; i += 2)
            {
                if (resID == buildingCfg.CostMaterial[i])
                {
                    RefreshUI();
                    return;
                }
            }
        }

        private void OnStorageChanged(HashSet<int> itemCfgIDs)
        {
            var buildingCfg = G.Player.GetMeta<BuildingMeta>().GetBuildingNextLevelCfg(1426001);
            if (buildingCfg == null)
            {
                return;
            }
            
            // The same even-index scan as OnResChanged, but each id is tested against the whole
            // set of changed item ids, so there is at most one refresh per event.
            for (var i = 0; i < buildingCfg.CostMaterial.Count; i += 2)
            {
                if (itemCfgIDs.Contains(buildingCfg.CostMaterial[i]))
                {
                    RefreshUI();
                    return;
                }
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnUpgradeClick()
        {
            // On a false result the popup stays open.
            if (G.Player.GetMeta<BuildingMeta>().StartUpgradeBuilding(1426001, false, GameCommon.Const.BuildingConst.BuildingUpgradeType.Level))
            {
                CloseSelf();
            }
        }

        private void ProvideMaterialItemData(MaterialItem item, int index)
        {
            item.OwnerName = nameof(UIBuildingBreakPopup);
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            // Row 0 is reserved for the special item cost from BuildingMeta, which is why
            // RefreshUI adds 1 to the row count.
            if (index == 0)
            {
                var specialItem = buildingMeta.GetTavernBreakSpecialItemCost();
                item.RefreshUI(specialItem.Item1, specialItem.Item2);
                return;
            }
            
            // Shifts past the special row so that row 1 maps to pair 0. Row 2, for example, reads
            // CostMaterial[2] as id and CostMaterial[3] as count.
            index -= 1;
            var buildingCfg = buildingMeta.GetBuildingNextLevelCfg(1426001);
            item.RefreshUI(buildingCfg.CostMaterial[index * 2], buildingCfg.CostMaterial[index * 2 + 1]);
        }
        
        private void OnAutoLoad()
        {
            mGoBtnUpgrade = mGo.FindByFullPath("Root/Animation/BtnsRoot/BtnUpgrade");
            mGoMaterialItem = mGo.FindByFullPath("Root/Animation/MaterialList/Viewport/MaterialItem");
            mTextBuildingDesc = mGo.GetComponent<GARBEZOText>("Root/Animation/BuildingDesc");
            mTextOriginalCost = mGo.GetComponent<GARBEZOText>("Root/Animation/InitialValue/TextOriginalCost");
            mTextBreakCost = mGo.GetComponent<GARBEZOText>("Root/Animation/BreakValue/TextBreakCost");
            mLoopScrollMaterialList = mGo.GetComponent<LoopVerticalScrollRect>("Root/Animation/MaterialList");
            // Registers OnBtnCloseTrigger for pointer clicks on the close button and returns that
            // object through mBtnClose.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }
        #endregion
    }
}
