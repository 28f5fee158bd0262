/*
 * Bulk-decompose window that filters the player's stored hero equipment by quality. Quality
 * toggles edit mQualitySelectList, and each change runs RefreshSelectChange. That call rebuilds
 * the filtered, sorted equip list, recomputes the combined decompose rewards for it and refreshes
 * the vertical equip loop. The decompose button sends the ids from that list and closes the window
 * when the request's error code passes. Each show resets the selection to the first entry of
 * StorageConst.ALL_QUALITY_TYPES.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Hero;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroEquipDecomposeSizerPop.prefab", "Window", default(UILabel))]
    [Identifier(523485379)]
    public class UIHeroEquipDecomposeSizerPop : UIBase
    {
        protected GameObject mGoEmptyTXT;
        protected GameObject mGoHeroEquipTemplate;
        protected ChildGroupController mChildGroupControllerEffectSizer;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectItemList;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoop;
        protected GameObject mBtnReturn;
        protected GameObject mBtnUIDecompose;

        private void OnAutoLoad()
        {
            mGoEmptyTXT = GameObject.FindByFullPath("Root/WareHouseArea/EmptyTXT");
            mGoHeroEquipTemplate =
                GameObject.FindByFullPath("Root/WareHouseArea/Loop/View/HeroEquipTemplate");
            mChildGroupControllerEffectSizer =
                GameObject.GetComponent<ChildGroupController>("Root/SizerArea/EffectSizer");
            mLoopHorizontalScrollRectItemList =
                GameObject.GetComponent<LoopHorizontalScrollRect>("Root/WareHouseArea/ItemList");
            mLoopVerticalScrollRectLoop =
                GameObject.GetComponent<LoopVerticalScrollRect>("Root/WareHouseArea/Loop");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject,
                "Root/BG/BgTitle/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UIDecompose",
                OnBtnUIDecomposeTrigger, out mBtnUIDecompose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnRefreshQuality fills each filter cell and OnRefreshEquipList fills each equip cell
            // when their containers refresh.
            mChildGroupControllerEffectSizer.AddRefreshBarEvent<UIShipEquipFilterUnit>(OnRefreshQuality);
            LoopScrollFactory.Create<HeroEquipTemplate>(mLoopVerticalScrollRectLoop,
                mGoHeroEquipTemplate, OnRefreshEquipList);
        }


        protected override void OnShown()
        {
            base.OnShown();
            // The selection is reset on each show rather than kept from the last opening.
            mQualitySelectList.Clear();
            mQualitySelectList.Add(StorageConst.ALL_QUALITY_TYPES[0]);

            // Filter cells are drawn first so they reflect the reset selection; then the equip
            // list and rewards are rebuilt.
            RefreshQualityList();
            RefreshSelectChange();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private void RefreshQualityList()
        {
            var list = StorageConst.ALL_QUALITY_TYPES;
            // Child index i maps to ALL_QUALITY_TYPES[i], which OnRefreshQuality relies on.
            mChildGroupControllerEffectSizer.RefreshChildCount(list.Count);
        }

        private void OnRefreshQuality(int index, UIShipEquipFilterUnit unit)
        {
            var type = StorageConst.ALL_QUALITY_TYPES[index];
            unit.RefreshDesc(type, UIHelper.GetQualityName(type));
            unit.SetSelect(mQualitySelectList.Contains(type));
            // The click handler is assigned again on every refresh of the cell.
            unit.clickEvent = OnClickQuality;
        }

        private void RefreshSelectChange()
        {
            // Order matters: both the reward preview and the loop read mEquipList, so it is
            // rebuilt first.
            ResetEquipListData();
            RefreshDecomposeList();
            RefreshEquipList();
        }

        private void ResetEquipListData()
        {
            mEquipList.Clear();
            var dic = G.Player.GetMeta<HeroMeta>().StorageEquips;
            foreach (var kv in dic)
            {
                var data = kv.Value;
                var cfg = CHeroEquip.I(data.cfgId);
                // Skips equips with no cfg, locked equips and equips worn by a hero (heroId > 0).
                if (cfg == null || data.locked || data.heroId > 0)
                {
                    continue;
                }

                // An empty selection leaves the list empty, which shows the empty text and no
                // rewards.
                if (mQualitySelectList.Contains(cfg.Quality))
                {
                    mEquipList.Add(data);
                }
            }

            // Sorts with the comparer from UIHeroEquipWareHousePop.
            mEquipList.Sort(UIHeroEquipWareHousePop.CompareByHeroEquipData);
        }

        private void RefreshDecomposeList()
        {
            // mDecompose is reused, so it is cleared before HeroUtils adds to it.
            mDecompose.Clear();
            HeroUtils.GetEquipDecomposeItems(mEquipList, mDecompose);
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectItemList.gameObject, mDecompose);
        }

        private void RefreshEquipList()
        {
            mGoEmptyTXT.SetActive(mEquipList.Count == 0);
            // totalCount is set before RefreshCells so the loop sizes itself to the new list.
            mLoopVerticalScrollRectLoop.totalCount = mEquipList.Count;
            mLoopVerticalScrollRectLoop.RefreshCells();
        }

        private void OnRefreshEquipList(HeroEquipTemplate unit, int index)
        {
            unit.Refresh(mEquipList[index], showEquipBase: true);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Besides the base cleanup, also unregisters this window from GameEvent.EventMgr.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private readonly List<int> mQualitySelectList = new();
        private readonly List<HeroEquipData> mEquipList = new();

        /// <summary>
        /// Toggles one quality: a selected quality is removed and an unselected one added, then the
        /// cell and all lists refresh. Example: with only quality A selected, clicking A empties
        /// the selection and the list.
        /// </summary>
        private void OnClickQuality(UIShipEquipFilterUnit unit)
        {
            var quality = unit.ID;
            if (mQualitySelectList.Contains(quality))
            {
                mQualitySelectList.Remove(quality);
            }
            else
            {
                mQualitySelectList.Add(quality);
            }

            unit.SetSelect(mQualitySelectList.Contains(quality));
            RefreshSelectChange();
        }

        private readonly Dictionary<int, int> mDecompose = new();

        private void OnBtnUIDecomposeTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            var toDecomposeEquips = new List<long>();
            foreach (var heroEquipData in mEquipList)
            {
                // Repeats the locked and equipped check from ResetEquipListData at click time.
                if (heroEquipData.locked || heroEquipData.heroId > 0)
                {
                    continue;
                }

                toDecomposeEquips.Add(heroEquipData.equipId);
            }

            // If the error-code check fails, the window stays open.
            if (UIHelper.CheckErrorCode(G.Player.GetMeta<HeroMeta>().DecomposeHeroEquipReq(toDecomposeEquips)))
            {
                CloseSelf();
            }
        }
    }
}
