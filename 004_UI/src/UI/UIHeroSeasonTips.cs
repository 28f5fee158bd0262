/*
 * Shows a tips window that compares a hero's season attributes in its current state and in its
 * maximum state, as two lists of rows with an icon, a name and a value. RefreshView builds two
 * parallel lists of (affix ID, value) pairs from the fixed IDs in mAffixIDs, then passes their
 * lengths to the two ChildGroupControllers. The row callbacks read the entry at the given index
 * and fill a SeasonAffixInfoUnit. The two research-tech IDs do not come from the hero star tables:
 * their values come from NumericMeta. The three static helpers map these IDs to their own text
 * keys and to positive IDs for value formatting and icons.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using System.Collections.Generic;
using System.Linq;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroSeasonTips.prefab", "Window", UILabel.None)]
    [Identifier(1169440094)]
    public class UIHeroSeasonTips : UIBase<UIHeroSeasonTipsData>
    {
        #region AUTO
        protected UnityEngine.GameObject mGoSeasonAffixInfoUnit = null;
        protected ChildGroupController mChildGroupMax = null;
        protected ChildGroupController mChildGroupCurrent = null;
        protected GameObject mBtnClose = null;

        /// <summary>
        /// 科技属性
        /// 英雄ATK加成万分比
        /// </summary>
        const int ATK_PCT_AFFIX_ID_KVK_TECH_HERO = -220000;
        /// <summary>
        /// 科技属性
        /// 英雄DEF加成万分比
        /// </summary>
        const int DEF_PCT_AFFIX_ID_KVK_TECH_HERO = -220010;

        /// <summary>
        /// Row widget bound to the template node under the current list. OnLoad registers it as the
        /// row type for both the current list and the max list.
        /// </summary>
        [UINodeDescribe(typeof(UIHeroSeasonTips), "Root/Current/List/Root/SeasonAffixInfoUnit")]
        private class SeasonAffixInfoUnit : UIWidget
        {
            GARBEZO.UI.GARBEZOImage mImageAffixIcon;
            GARBEZO.UI.GARBEZOText mTextTitle;
            GARBEZO.UI.GARBEZOText mTextAffixVal;

            public SeasonAffixInfoUnit() { }

            public SeasonAffixInfoUnit(GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZO.UI.GARBEZOImage ImageAffixIcon => mImageAffixIcon;

            public GARBEZO.UI.GARBEZOText TextTitle => mTextTitle;

            public GARBEZO.UI.GARBEZOText TextAffixVal => mTextAffixVal;

        void OnAutoLoad()
            {
                mImageAffixIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("AffixIcon");
                mTextTitle = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Title");
                mTextAffixVal = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("AffixVal");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Fills one row. The three static helpers replace the research-tech IDs with their
            /// display mappings and pass every other ID straight to UIHelper.
            /// </summary>
            public void Refresh(int affixId, long affixVal)
            {
                UIHelper.SetImageWithDisplayKey(mImageAffixIcon, GetAffixIconDisplayKey(affixId), false);
                mTextTitle.text = GetTittle(affixId);
                mTextAffixVal.text = GetAffixShowVal(affixId, affixVal);
            }
        }

        void OnAutoLoad()
        {
            mGoSeasonAffixInfoUnit = this.GameObject.FindByFullPath("Root/Current/List/Root/SeasonAffixInfoUnit");
            mChildGroupMax = this.GameObject.GetComponent<ChildGroupController>("Root/Max/List");
            mChildGroupCurrent = this.GameObject.GetComponent<ChildGroupController>("Root/Current/List");

            UIHelper.AddListener(EventTriggerType.PointerDown,this.GameObject, "Root/Title/CloseBtn", OnBtnCloseTrigger, out mBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Per-row callbacks for the two lists are registered once, at load. Each callback
            // receives an index into mCurrentAffixInfos or mMaxAffixInfos, and RefreshView passes
            // the lengths of those lists to RefreshChildCount.
            mChildGroupCurrent.AddRefreshBarEvent<SeasonAffixInfoUnit>(OnRefreshCurrentAffixInfoUnit);
            mChildGroupMax.AddRefreshBarEvent<SeasonAffixInfoUnit>(OnRefreshMaxAffixInfoUnit);
        }
        #endregion

        /// <summary>
        /// Both lists are rebuilt by RefreshView. An entry's position is the row index the
        /// callbacks receive, so both lists must be complete before RefreshChildCount runs.
        /// </summary>
        private List<(int affixId, long affixVal)> mCurrentAffixInfos = new List<(int affixId, long affixVal)>();
        private List<(int affixId, long affixVal)> mMaxAffixInfos = new List<(int affixId, long affixVal)>();

        //赛季属性和英雄属性公用ID需要加英雄兵种类型区分
        private readonly List<int> mAffixIDs = new List<int>()
        {
            9220000,
            9220010,
            ATK_PCT_AFFIX_ID_KVK_TECH_HERO,
            DEF_PCT_AFFIX_ID_KVK_TECH_HERO,
            911007
        };

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            // Data.heroData is supplied by whoever opens the window. If the config ID is unknown,
            // the method returns before clearing anything, so both lists and rows keep their
            // previous contents.
            var heroCfg = CHero.I(Data.heroData.cfgID);
            if (heroCfg == null) return;

            mCurrentAffixInfos.Clear();
            Dictionary<int, long> currentStarAffixInfo = new();
            // seasonHero is read once and passed to both star lookups. The current and max columns
            // therefore share one season hero value and differ only in their hero data: the actual
            // hero versus HeroUtils.GetMaxHeroData for the same config ID.
            long seasonHero = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetSeasonHeroVal(heroCfg.ID);
            HeroUtils.GetHeroStarAffixInfos(Data.seasonID, Data.heroData, currentStarAffixInfo, seasonHeroVal:seasonHero);     //获得英雄属性

            var maXHeroData = HeroUtils.GetMaxHeroData(Data.heroData.cfgID);
            mMaxAffixInfos.Clear();
            Dictionary<int, long> maxStarAffixInfo = new();
            HeroUtils.GetHeroStarAffixInfos(Data.seasonID, maXHeroData, maxStarAffixInfo, seasonHeroVal:seasonHero);     //获得英雄属性

            int soldierType = Data.heroData.SoldierType;
            foreach (var affixId in mAffixIDs)
            {
                var mAffixID = affixId;
                // A tech value is scaled by 10000 and truncated by the cast, so 0.05 gives 500. It
                // is added only when positive, and the same pair goes into both lists, so the two
                // columns show it identically. With neither tech bonus positive, each list holds
                // three rows.
                if (mAffixID == ATK_PCT_AFFIX_ID_KVK_TECH_HERO) //单独处理科技英雄属性
                {
                    var atkPct = Logic.G.Player.GetMeta<Logic.NumericMeta>().NumericData.GetHeroATKByTargetType(heroCfg.HeroGroup);
                    if (atkPct > 0)
                    {
                        mCurrentAffixInfos.Add((mAffixID, (long)(atkPct * 10000)));
                        mMaxAffixInfos.Add((mAffixID, (long)(atkPct * 10000)));
                    }
                }
                else if (mAffixID == DEF_PCT_AFFIX_ID_KVK_TECH_HERO)    //单独处理科技英雄属性
                {
                    var defPct = Logic.G.Player.GetMeta<Logic.NumericMeta>().NumericData.GetHeroDEFByTargetType(heroCfg.HeroGroup);
                    if (defPct > 0)
                    {
                        mCurrentAffixInfos.Add((mAffixID, (long)(defPct * 10000)));
                        mMaxAffixInfos.Add((mAffixID, (long)(defPct * 10000)));
                    }
                }
                else
                {
                    //特殊处理 该属性科技属性通用
                    if (affixId != 911007)
                        mAffixID = affixId + soldierType;
                    
                    // For example, with soldierType 2, ID 9220000 is looked up as 9220002 in both
                    // dictionaries, while 911007 is looked up unchanged. A missing key gives 0, so
                    // every non-tech ID always yields a row in both lists, even when its value is
                    // zero.
                    mCurrentAffixInfos.Add((mAffixID, currentStarAffixInfo.GetValueOrDefault(mAffixID, 0)));
                    mMaxAffixInfos.Add((mAffixID, maxStarAffixInfo.GetValueOrDefault(mAffixID, 0)));
                }
            }
            // The two counts are always equal, because every branch adds to both lists or to
            // neither.
            mChildGroupCurrent.RefreshChildCount(mCurrentAffixInfos.Count);
            mChildGroupMax.RefreshChildCount(mMaxAffixInfos.Count);
        }

        private void OnRefreshCurrentAffixInfoUnit(int index, SeasonAffixInfoUnit model)
        {
            model.Refresh(mCurrentAffixInfos[index].affixId, mCurrentAffixInfos[index].affixVal);
        }

        private void OnRefreshMaxAffixInfoUnit(int index, SeasonAffixInfoUnit model)
        {
            model.Refresh(mMaxAffixInfos[index].affixId, mMaxAffixInfos[index].affixVal);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// The tech IDs get fixed localization keys. Every other ID gets its name from
        /// UIHelper.GetAffixName, and the result is assigned to the row text as it is.
        /// </summary>
        private static string GetTittle(int affixId)
        {
            return affixId switch
            {
                //科技属性
                DEF_PCT_AFFIX_ID_KVK_TECH_HERO => "Text_KVK_Research_Hero_Prop2",    //本国研究科技增加所有英雄DEF From UIHeroSeasonTips
                ATK_PCT_AFFIX_ID_KVK_TECH_HERO => "Text_KVK_Research_Hero_Prop1",    //本国研究科技增加所有英雄ATK From UIHeroSeasonTips
                _ => UIHelper.GetAffixName(affixId)
            };
        }

        /// <summary>
        /// The tech IDs are negative. For value formatting and for the icon, they are replaced by
        /// the positive IDs 220010 and 220000, so the UIHelper handling of those IDs is reused.
        /// </summary>
        private static string GetAffixShowVal(int affixId, long affixVal)
        {
            return affixId switch
            {
                //科技属性
                DEF_PCT_AFFIX_ID_KVK_TECH_HERO => UIHelper.GetAffixShowVal(220010, affixVal),    //本国研究科技增加所有英雄DEF From UIHeroSeasonTips
                ATK_PCT_AFFIX_ID_KVK_TECH_HERO => UIHelper.GetAffixShowVal(220000, affixVal),    //本国研究科技增加所有英雄ATK From UIHeroSeasonTips
                _ => UIHelper.GetAffixShowVal(affixId, affixVal)
            };
        }

        private static string GetAffixIconDisplayKey(int affixId)
        {
            return affixId switch
            {
                //科技属性
                DEF_PCT_AFFIX_ID_KVK_TECH_HERO => UIHelper.GetAffixIconDisplayKey(220010),    //本国研究科技增加所有英雄DEF From UIHeroSeasonTips
                ATK_PCT_AFFIX_ID_KVK_TECH_HERO => UIHelper.GetAffixIconDisplayKey(220000),    //本国研究科技增加所有英雄ATK From UIHeroSeasonTips
                _ => UIHelper.GetAffixIconDisplayKey(affixId)
            };
        }
    }
}
