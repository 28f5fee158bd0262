/*
 * Lets the player pick heroes into a fixed set of slots in mSelectedIDs, where 0 marks an empty
 * slot and a filled slot holds an owned hero's ID or, for try-out heroes, a hero config ID.
 * Whenever the slots are set or changed, mCanSelectIDs is rebuilt in three sections: recommended
 * group partners of the chosen heroes, then the other owned heroes filtered and sorted, then
 * optional try-out heroes. The loop scroll view pulls each visible card from mCanSelectIDs by
 * index through ProvideData. A card click fills an empty slot, rebuilds the list, reports the
 * slots through OnSelectHeroEvent and closes the window once no slot is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace UI
{
    [Identifier(-372049426)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapSelectHero.prefab", "Window", UILabel.None)]
    public class UIMapSelectHero : UIBase<UIMapSelectHeroData>
    {
        /// <summary>
        /// 可选列表数据
        /// </summary>
        private List<long> mCanSelectIDs = new List<long>();
        /// <summary>
        /// 已选列表数据
        /// </summary>
        private List<long> mSelectedIDs = new List<long>();

        /// <summary>
        /// IDs added by the group-talent pass; they are kept out of the plain owned-hero section so
        /// no hero is listed twice, and cards whose ID is here show the recommended mark.
        /// </summary>
        private HashSet<long> mRecommendIds = new HashSet<long>();

        /// <summary>
        /// 自动获取组件引用
        /// </summary>
        private void OnAutoLoad()
        {
            mGoNoHero = GameObject.FindByFullPath("Root/Animation/NoItem");
            mGoUIHeroTemplate = GameObject.FindByFullPath("Root/Animation/HeroPage/Viewport/UIHeroTemplate");
            mGoTips = GameObject.FindByFullPath("Root/Animation/Tips");
            mLoopVerticalScrollRectHeroPage = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/HeroPage");
            mGARBEZOTextNoItem = GameObject.GetComponent<GARBEZOText>("Root/Animation/NoItem");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close",
                OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The view calls ProvideData with each cell and its index into mCanSelectIDs, so
            // totalCount must match that list's length, which RefreshList keeps in step.
            LoopScrollFactory.Create<UIHeroCardUnit>(mLoopVerticalScrollRectHeroPage, mGoUIHeroTemplate, ProvideData);
        }

        #region 系统函数
        /// <summary>
        /// Copy of Data set on show and replaced by RefreshData; most reads in the window go
        /// through it.
        /// </summary>
        private UIMapSelectHeroData mData;

        protected override void OnShown()
        {
            base.OnShown();
            mData = Data;

            // The slot values are copied into the window's own list, so clicks change mSelectedIDs
            // rather than the caller's collection, which only sees the result through
            // OnSelectHeroEvent.
            mSelectedIDs.Clear();
            if (mData.alreadySelectedHeroIDs != null)
            {
                mSelectedIDs.AddRange(mData.alreadySelectedHeroIDs);
            }
            // The candidates must be rebuilt before RefreshList, because RefreshList sizes the
            // scroll view from mCanSelectIDs.Count.
            RefreshCanSelectIDs();
            RefreshList();
            mGoTips.SetActive(mData.includeCanTryOutHero);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void RegisterEvent()
        {
            // Registered with this window as owner, so the single UnregisterEvent(this) call
            // removes it again.
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.HeroHurtChanged, OnHeroHurtChanged, this);
            base.RegisterEvent();
        }

        private void OnHeroHurtChanged(long heroId)
        {
            // Only redraws the cells, passing false, without rebuilding or re-sorting the
            // candidate list.
            RefreshList(false);
        }


        /// <summary>
        /// 刷新配置
        /// </summary>
        public void RefreshData(UIMapSelectHeroData data)
        {
            mData = data;
            // Unlike OnShown, this keeps a reference to the caller's list instead of copying it,
            // so later clicks write straight into alreadySelectedHeroIDs.
            mSelectedIDs = mData.alreadySelectedHeroIDs;
            RefreshCanSelectIDs();
            RefreshList();
        }
        #endregion

        /// <summary>
        /// 刷新可选列表
        /// </summary>
        private void RefreshCanSelectIDs()
        {
            // Clearing first matters because the rebuild only appends to mCanSelectIDs.
            mCanSelectIDs.Clear();
            RefreshSelectHeroIDs();
        }
        /// <summary>
        /// //先添加有天赋点的英雄
        /// </summary>
        private void AddSelectHeroIdsWithTalent(List<long> selectIDs, HashSet<long> recommendIds, out bool selectedIncludeTryOutHero)
        {
            // For each filled slot, walks the config IDs listed for that hero's HeroGroup in
            // CHero.Instance.MarchHeroIds and adds qualifying members, in that list's order, to
            // both selectIDs and recommendIds. A member qualifies when it is neither in a troop
            // nor in a slot; if the slotted hero's config has talents and the hero has unlocked
            // some, the member must match one of those talents, otherwise the member needs
            // unlocked talents of its own. The out flag reports whether a slot holds a hero the
            // player does not own.
            var heroMeta = G.Player.GetMeta<HeroMeta>();

            // Once the flag turns true, later checks skip it, so one unowned slot is enough to
            // keep it set.
            selectedIncludeTryOutHero = false;
            foreach (var id in mSelectedIDs)
            {
                if (id == 0)
                {
                    continue;
                }
                var curInfo = heroMeta.GetHeroWithID(id);
                // An ID with no owned hero is read as a try-out config ID and is only followed
                // when try-outs are allowed.
                if (curInfo == null && !mData.includeCanTryOutHero)
                {//没有这个英雄 并且不可以试用
                    continue;
                }
                if (mData.includeCanTryOutHero && !selectedIncludeTryOutHero)
                {
                    selectedIncludeTryOutHero = curInfo == null;
                }
                // For an unowned slot curInfo is still null here, so heroGroup falls back to 0 and
                // the group list is looked up under key 0.
                var curCfg = CHero.I(curInfo?.cfgID ?? 0);
                var heroGroup = curCfg?.HeroGroup ?? 0;
                if (curInfo == null)
                {
                    // The slot value is cast to int as a config ID to build hero data for the
                    // talent checks below.
                    curInfo = HeroUtils.GetMaxHeroData((int)id, mData.includeCanTryOutHero);
                }
                //按照heroGroup中的顺序，加入对应的英雄
                var cheekCfgIds = CHero.Instance.MarchHeroIds.GetValueOrDefault(heroGroup);
                var readOnlyList = cheekCfgIds?.Vals;
                // A group with no listed members gives no recommendations for this slot.
                if (readOnlyList == null || readOnlyList.Count == 0)
                {
                    continue;
                }
                foreach (var cfgId in readOnlyList)
                {
                    var checkHero = heroMeta.GetHeroWithCfgID(cfgId);
                    // Unowned members are only considered when try-outs are allowed, using
                    // generated hero data in place of an owned record.
                    if (checkHero == null && !mData.includeCanTryOutHero)
                    {
                        continue;
                    }
                    if (checkHero == null) 
                    {
                        checkHero = HeroUtils.GetMaxHeroData(cfgId,mData.includeCanTryOutHero);
                    }

                    if (mData.includeCanTryOutHero && !selectedIncludeTryOutHero)
                    {
                        selectedIncludeTryOutHero = checkHero == null;
                    }
                    // Heroes already in a troop or already in a slot are never recommended.
                    if (mData.HeroIsInTroop(checkHero.id))
                    {
                        continue;
                    }
                    if (mSelectedIDs.Contains(checkHero.id))
                    {
                        continue;
                    }
                    //如果这个cfg中有英雄 要求是这个英雄之前已经有天赋点加进来了为准
                    if (CHero.I(curInfo.cfgID).HeroTalent.Count > 0 && curInfo.unlockTalentIDs.Count > 0)
                    {
                        //一个个简历天赋与选中英雄的关系
                        //满足了条件 再加上
                        foreach (var checkTalentID in curInfo.unlockTalentIDs)
                        {
                            // The first matching unlocked talent decides; the break stops further
                            // checks, and the Contains guard keeps a member from being added twice
                            // when several slots share a group.
                            if (heroMeta.CheckCanMatchHeroTalent(curInfo.id, checkTalentID, checkHero.id))
                            {
                                if (selectIDs.Contains(checkHero.id))
                                {
                                    break;
                                }
                                selectIDs.Add(checkHero.id);
                                recommendIds.Add(checkHero.id);

                                break;
                            }
                        }
                    }
                    else
                    {
                        // Used when the slotted hero's config has no talents or the hero has
                        // unlocked none.
                        if (checkHero.unlockTalentIDs.Count > 0
                            && !selectIDs.Contains(checkHero.id))
                        {
                            selectIDs.Add(checkHero.id);
                            recommendIds.Add(checkHero.id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 刷新可选的英雄列表的ID 从未选中里找出可选中英雄的列表
        /// </summary>
        private void RefreshSelectHeroIDs()
        {
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            // Recommendations are rebuilt from scratch each call, so a hero that leaves its slot
            // stops driving recommendations.
            mRecommendIds.Clear();
            AddSelectHeroIdsWithTalent(mCanSelectIDs, mRecommendIds, out var selectedIncludeTryOutHero);
            
            // The pooled list and dictionaries go back to their pools when these using
            // declarations end at method exit.
            using var selectHeroListPoolObj = ListPool<long>.Get(out var selectHeroList);
            using var _ = DictionaryPool<long, bool>.Get(out var inTroopDic);
            using var _1 = DictionaryPool<long, bool>.Get(out var isInjuredDic);
            foreach (var id in heroMeta.EnumerateHeroIDs())
            {
                // Owned heroes already slotted or already placed in the recommended section are
                // skipped.
                if (mSelectedIDs.Contains(id))
                {
                    continue;
                }
                if (mRecommendIds.Contains(id))
                {
                    continue;
                }

                // A positive limitHeroSoldierType keeps only heroes of that soldier type; 0 or
                // less applies no filter.
                if(Data.limitHeroSoldierType > 0) 
                {
                    var data = heroMeta.GetHeroWithID(id);
                    if(data == null ||data.SoldierType != Data.limitHeroSoldierType)
                    {
                        continue;
                    }
                }

                // Troop flags are only recorded when cheekIncludeInTroop is set; otherwise every
                // hero reads as not in a troop in the sort.
                if (mData.cheekIncludeInTroop)
                {
                    inTroopDic[id] = mData.HeroIsInTroop(id);
                }
                isInjuredDic[id] = heroMeta.IsInjured(id);
                if (!selectHeroList.Contains(id))
                {
                    selectHeroList.Add(id);
                }
            }

            // Ascending order puts heroes not in a troop first, then uninjured before injured,
            // then HeroUtils.CompareHero with firstIndexHeroSoldierType. For example, if A is in a
            // troop and B is not, the comparer returns 1 for (A, B), so B is listed first.
            selectHeroList.Sort((long a, long b) =>
            {
                var heroA = heroMeta.GetHeroWithID(a);
                var heroB = heroMeta.GetHeroWithID(b);
                // A missing record makes the pair compare as equal.
                if (heroA == null || heroB == null)
                {
                    return 0;
                }
                var aInTroop = inTroopDic.GetValueOrDefault(a);
                var bInTroop = inTroopDic.GetValueOrDefault(b);
                if (aInTroop != bInTroop)
                {
                    return aInTroop ? 1 : -1;
                }
                var aInjured = isInjuredDic.GetValueOrDefault(a);
                var bInjured = isInjuredDic.GetValueOrDefault(b);
                if (aInjured!=bInjured)
                {
                    return aInjured? 1 : -1;
                }

                return HeroUtils.CompareHero(heroA, heroB,mData.firstIndexHeroSoldierType);
            });
            //如果已经有选中的试用英雄了  以完成试用为主
            if (mData.includeCanTryOutHero && !selectedIncludeTryOutHero)
            {
                // Try-out candidates follow all owned heroes and are added only while no slot
                // holds an unowned hero; each is a config ID with no owned hero that is not
                // already slotted, recommended or listed.
                foreach (var cfgId in heroMeta.GetNotHaveHeroCfgIDs())
                {
                    if (heroMeta.GetHeroWithCfgID(cfgId) == null
                        && mSelectedIDs.Contains(cfgId) == false
                        && mRecommendIds.Contains(cfgId) == false
                        && selectHeroList.Contains(cfgId) == false)
                    {
                        selectHeroList.Add(cfgId);
                    }
                }
            }
            // Final order of mCanSelectIDs: recommended partners, then sorted owned heroes, then
            // try-out config IDs.
            mCanSelectIDs.AddRange(selectHeroList);

            mGARBEZOTextTitle.text = "Text_Explore_Choose_Hero_Title";
            mGARBEZOTextNoItem.text="Text_Explore_Have_Not_Hero";
        }

        /// <summary>
        /// 刷新英雄列表
        /// </summary>
        private void RefreshList(bool refillCells = true)
        {
            // totalCount is set before RefreshCells so the view asks ProvideData only for indexes
            // inside mCanSelectIDs.
            int cardCount = mCanSelectIDs.Count;
            mLoopVerticalScrollRectHeroPage.totalCount = cardCount;
            // OnShown and RefreshData use the default true; selection changes and injury events
            // pass false.
            mLoopVerticalScrollRectHeroPage.RefreshCells(refillCells);

            mGoNoHero.SetActive(cardCount == 0);
        }

        /// <summary>
        /// 数据提供
        /// </summary>
        private void ProvideData(UIHeroCardUnit unit, int index)
        {
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            // Either an owned hero ID or, in the try-out section, a config ID.
            var id = mCanSelectIDs[index];
            var hero = heroMeta.GetHeroWithID(id);
            // Without try-outs, an ID with no owned hero leaves the cell untouched and sets no
            // click handler.
            if (hero == null && !mData.includeCanTryOutHero)
            {
                return;
            }

            var isTryOut = hero == null ;

            if (hero == null)
            {
                hero = HeroUtils.GetMaxHeroData((int)id, mData.includeCanTryOutHero);
            }

            // A card is marked recommended if its config has a recommended skill for
            // heroRecommendSceneType, or if the group-talent pass added it.
            var isRecommend = heroMeta.IsContainRecommendSceneSkill(hero.cfgID, (int)mData.heroRecommendSceneType)
                            || mRecommendIds.Contains(id);
            var isInTroop = mData.HeroIsInTroop(id);
            // The card is keyed by config ID; OnClickUnit gets that same value back through
            // HeroCfgID and maps it to an owned hero again.
            unit.Refresh(hero.cfgID, false, false, isRecommend, isTryOut, false, !mData.includeInInjured, isInTroop);
            unit.onClick = OnClickUnit;
        }


        #region 按钮事件


        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
        /// <summary>
        /// 是否全部选中
        /// </summary>
        private bool IsAllSelect()
        {
            // An empty slot list also counts as fully selected, because All is true when there are
            // no elements.
            return mSelectedIDs.All(id => id != 0);
        }

        private void OnSelectChange()
        {
            // Rebuilding drops the newly slotted hero from the list and can bring in its group
            // partners as recommendations before the caller gets the slots.
            RefreshCanSelectIDs();
            RefreshList(false);
            mData.OnSelectHeroEvent?.Invoke(mSelectedIDs);
        }

        /// <summary>
        /// 单元点击
        /// </summary>
        private void OnClickUnit(UIHeroCardUnit obj)
        {
            bool isRefresh = false;
            var heroMeta = G.Player?.GetMeta<HeroMeta>();
            if(heroMeta == null) 
            {
                return;
            }
            // A null result means the clicked card is a try-out hero.
            var selectedPlayerHero = heroMeta.GetHeroWithCfgID(obj.HeroCfgID);
            if (selectedPlayerHero != null)
            {
                // Owned heroes are refused with a tip when injured heroes are not allowed, or when
                // they are in a troop and troop checks are on.
                if (!mData.includeInInjured && heroMeta.IsInjured(selectedPlayerHero.id))
                {
                    UIHelper.PopErrCodeTips(ErrCode.ActivityHeroUpRouteIsInjured);
                    return;
                }

                if (mData.cheekIncludeInTroop)
                {
                    if (Data.HeroIsInTroop(selectedPlayerHero.id))
                    {
                        UIHelper.PopTips("Text_Hero_Go_To_Battle");
                        return;
                    }
                }
            }
            
            // A valid clickIndex pointing at an empty slot fills exactly that slot; otherwise the
            // first empty slot among the first maxCount is filled. For example, slots [5, 0, 0]
            // with clickIndex 2 fill index 2, while clickIndex -1 fills index 1.
            if (mData.clickIndex != -1 && mData.clickIndex < mSelectedIDs.Count
                && mSelectedIDs[mData.clickIndex] == 0)
            {
                
                if (selectedPlayerHero != null)
                {
                    mSelectedIDs[mData.clickIndex] = selectedPlayerHero.id;
                }
                else if(mData.includeCanTryOutHero)
                {
                    // Try-out heroes are stored by config ID, which ProvideData and the next
                    // rebuild treat as unowned.
                    mSelectedIDs[mData.clickIndex] = obj.HeroCfgID;

                }

                isRefresh = true;
            }
            else
            {
                for (int i = 0; i < mData.maxCount; i++)
                {
                    if (mSelectedIDs[i] == 0)
                    {
                        if (selectedPlayerHero != null)
                        {
                            mSelectedIDs[i] = selectedPlayerHero.id;
                        }
                        else if (mData.includeCanTryOutHero)
                        {
                            mSelectedIDs[i] = obj.HeroCfgID;


                        }

                        isRefresh = true;

                        break;
                    }
                }
            }

            // With no empty slot found, isRefresh stays false and the rebuild and event are
            // skipped.
            if (isRefresh)
            {
                OnSelectChange();
            }
            if (IsAllSelect())
            {
                CloseSelf();
            }
        }
        #region 脚本工具生成的代码
        protected GameObject mGoNoHero;
        protected GameObject mGoUIHeroTemplate;
        protected GameObject mGoTips;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectHeroPage;
        protected GARBEZOText mGARBEZOTextNoItem;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GameObject mBtnBtnClose;
        #endregion
    }
}
