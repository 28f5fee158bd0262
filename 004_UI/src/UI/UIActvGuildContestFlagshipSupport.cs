/*
 * Shows a guild-contest flagship's current level, the level it is heading to, the upgrade
 * condition and a scrollable list of buff values. Opening the window draws from cached activity
 * data at once, then asks the server for fresh flagship info. The pull event then redraws the
 * view, and a matching GvGInfoChanged event triggers another pull. RefreshView rebuilds mBuffList
 * from the current and next level configs, and the loop scroll list reads that list through
 * BindItemData to fill each recycled BuffItem.
 */
using UnityEngine;
using System.Collections.Generic;
using GARBEZO.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Logic;
using GameEvent;
using alteria;
using GARBEZO;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO.Localization;

namespace UI
{
    [GameCommon.Identifier(1082988452)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildContestFlagshipSupport.prefab", "Window")]
    public class UIActvGuildContestFlagshipSupport : UIBase<UIActivityData>
    {
        #region 控件绑定变量声明，自动生成请勿手改

        protected GameObject mGoBuff;
        protected GameObject mGoTxtMaxLevel;
        protected GameObject mGoToImage;
        protected LoopVerticalScrollRect mLoopScrollBuff;
        protected GARBEZOText mTextFlagshipLevel;
        protected GARBEZOText mTextNextFlagshipLevel;
        protected GARBEZOText mTextUpCond;
        protected GARBEZOText mTextBuffTitle;
        protected GameObject mBtnReturn;
        protected GameObject mBtnGoTo;
        protected GameObject mBtnRoot;
        protected GameObject mBtnDonorList;
        #endregion

        /// <summary>
        /// OnAutoLoad must run before the scroll factory is created, because the factory needs
        /// mLoopScrollBuff and the mGoBuff template that OnAutoLoad looks up.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // 滑动列表添加对应的滑动逻辑
            LoopScrollFactory.Create<BuffItem>(mLoopScrollBuff, mGoBuff, BindItemData);
        }

        /// <summary>
        /// Draws from cached data first so the window is not blank, then requests an update; the
        /// reply arrives as OnPullGvGFlagshipInfo, which draws again.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
            G.Player.GetMeta<ActivityMeta>().ReqPullGvGFlagshipInfo(this.Data.ActivityId);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnPullGvGFlagshipInfo, OnPullGvGFlagshipInfo, this);
            EventMgr.I.RegisterEvent<long>(TEventType.GvGInfoChanged, OnGvGInfoChanged, this);
        }

        /// <summary>
        /// One call removes every handler that was registered with this window as owner, so both
        /// events from RegisterEvent are dropped together.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        void OnPullGvGFlagshipInfo()
        {
            RefreshView();
        }

        /// <summary>
        /// Events for other activities are ignored; for this activity, a new pull is requested
        /// instead of redrawing at once, so the redraw waits for fresh data.
        /// </summary>
        void OnGvGInfoChanged(long activityId)
        {
            if (activityId != this.Data.ActivityId) return;
            G.Player.GetMeta<ActivityMeta>().ReqPullGvGFlagshipInfo(this.Data.ActivityId);
        }

        /// <summary>
        /// Rebuilds all labels and the buff list from the activity's flagship level, where 0 means
        /// the flagship is not yet summoned and MaxLevel or above means no further upgrade.
        /// </summary>
        void RefreshView()
        {
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);
            // Before any server data arrives, gvgData may be missing; an empty one is stored back
            // on the shared activity data so the level reads as 0 from then on.
            activityData.gvgData = activityData.gvgData ?? new ActivityGvGData();
            ActivityGvGData gvgData = activityData.gvgData;
            bool flagshipIsMax = gvgData.flagshipLevel >= CGvGFlagShipLevel.Instance.MaxLevel;
            mBtnGoTo.SetActive(!flagshipIsMax);
            mGoTxtMaxLevel.SetActive(flagshipIsMax);
            mTextUpCond.gameObject.SetActive(!flagshipIsMax);
            // The arrow and next-level label appear only between levels 1 and MaxLevel-1; at level
            // 0 the screen shows summoning instead of an upgrade.
            mGoToImage.gameObject.SetActive(!flagshipIsMax && gvgData.flagshipLevel != 0);
            mTextNextFlagshipLevel.gameObject.SetActive(!flagshipIsMax && gvgData.flagshipLevel != 0);
            mTextFlagshipLevel.gameObject.SetActive(gvgData.flagshipLevel > 0);
            mTextFlagshipLevel.text = LocalizationMgr.Format("Text_GvG_Level", gvgData.flagshipLevel);
            mTextBuffTitle.text = gvgData.flagshipLevel == 0 ? "Text_GvG_SummonFlagship" : "Text_GvG_LevelDesc";
            // The list is cleared and built again from scratch on every refresh, so cells never
            // keep entries from an earlier level.
            mBuffList.Clear();
            var cfg = CGvGFlagShipLevel.I(gvgData.flagshipLevel);
            if (cfg != null)
            {
                // Items found by BuffID are skipped, so if a key repeats, the first value wins.
                foreach (var affixInfo in cfg.AffixInfos)
                {
                    GvGFlagshipBuffItemData itemData = mBuffList.Find(x => x.BuffID == affixInfo.Key);
                    if (itemData == null)
                    {
                        itemData = new GvGFlagshipBuffItemData()
                        {
                            BuffID = affixInfo.Key,
                            BuffVal = affixInfo.Value,
                        };
                        mBuffList.Add(itemData);
                    }
                }
            }
            // Merges the next level's affixes into the list. Example: level 2 has {A:10} and level
            // 3 has {A:15, B:5}. A becomes 10→15, and B is added with BuffVal 0 and NextBuffVal 5.
            if (!flagshipIsMax)
            {
                int nextLevel = gvgData.flagshipLevel + 1;
                var nextCfg = CGvGFlagShipLevel.I(nextLevel);
                if (nextCfg != null)
                {
                    foreach (var affixInfo in nextCfg.AffixInfos)
                    {
                        GvGFlagshipBuffItemData itemData = mBuffList.Find(x => x.BuffID == affixInfo.Key);
                        if (itemData == null)
                        {
                            itemData = new GvGFlagshipBuffItemData()
                            {
                                BuffID = affixInfo.Key,
                                NextBuffVal = affixInfo.Value,
                            };
                            // At level 0 the next level's value is shown as the current value with
                            // NextBuffVal 0, so BuffItem hides the arrow and lists what summoning
                            // grants.
                            if (gvgData.flagshipLevel == 0)
                            {
                                itemData.BuffVal = affixInfo.Value;
                                itemData.NextBuffVal = 0;
                            }
                            mBuffList.Add(itemData);
                        }
                        else
                        {
                            itemData.NextBuffVal = affixInfo.Value;
                        }
                    }
                    // The condition text depends on the next level's config, so it is set only
                    // when that config exists.
                    var echoCondLessKey = gvgData.flagshipLevel == 0 ? "Text_GvG_SummonCondition" : "Text_GvG_UpdateCondition";
                    mTextUpCond.text = LocalizationMgr.Format(echoCondLessKey, nextCfg.UpdateCondition, gvgData.totalLotteryCount, nextCfg.UpdateCondition);
                }
                // This label is also set at level 0, even though it is hidden there by the earlier
                // SetActive call.
                mTextNextFlagshipLevel.text = LocalizationMgr.Format("Text_GvG_Level", nextLevel);
            }
            // totalCount must match mBuffList.Count before RefreshCells, because BindItemData
            // indexes mBuffList directly.
            mLoopScrollBuff.totalCount = mBuffList.Count;
            mLoopScrollBuff.RefreshCells();
        }

        void BindItemData(BuffItem model, int index)
        {
            model.SetData(mBuffList[index]);
        }

        /// <summary>
        /// Passes the same activity data to the lucky wheel window and closes this one.
        /// </summary>
        void OnBtnGoToTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildLuckyWheel>(this.Data);
            CloseSelf();
        }

        void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
        }

        void OnBtnDonorListTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityGvGLotteryRank(this.Data.ActivityId);
        }

        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Every path is relative to the prefab root and must match its hierarchy; lookups run once
        /// per load.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBuff = GameObject.FindByFullPath("Root/Animation/ShipUpdate/BuffList/Viewport/Buff");
            mGoTxtMaxLevel = GameObject.FindByFullPath("Root/Animation/BtnsRoot/TxtMaxLevel");
            mGoToImage = GameObject.FindByFullPath("Root/Animation/ShipUpdate/Content/ToImage");
            mLoopScrollBuff = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/ShipUpdate/BuffList");
            mTextFlagshipLevel = GameObject.GetComponent<GARBEZOText>("Root/Animation/ShipUpdate/Content/TxtNowLevel");
            mTextNextFlagshipLevel = GameObject.GetComponent<GARBEZOText>("Root/Animation/ShipUpdate/Content/TxtNextLevel");
            mTextUpCond = GameObject.GetComponent<GARBEZOText>("Root/Animation/BtnsRoot/TxtCond");
            mTextBuffTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/ShipUpdate/TxTDesc");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BG/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnsRoot/BtnGoTo", OnBtnGoToTrigger, out mBtnGoTo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnsRoot/BtnGoTo", OnBtnRootTrigger, out mBtnRoot);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnDonorList", OnBtnDonorListTrigger, out mBtnDonorList);
        }

        /// <summary>
        /// Shared between RefreshView, which fills it, and BindItemData, which reads it by cell
        /// index.
        /// </summary>
        private List<GvGFlagshipBuffItemData> mBuffList = new List<GvGFlagshipBuffItemData>();

        [UINodeDescribe(typeof(UIActvGuildContestFlagshipSupport), "Root/Animation/ShipUpdate/BuffList/Viewport/Buff")]
        private class BuffItem : UIWidget
        {
            private GvGFlagshipBuffItemData mBuffItemData;
            private GameObject mGoBuffToImage;
            private GARBEZOText mTextBuffTitle;
            private GARBEZOImage mImageBuffIcon;
            private GARBEZOText mTextBuffVal;
            private GARBEZOText mTextNextBuffVal;

            protected override void OnLoad()
            {
                OnAutoLoad();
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

            /// <summary>
            /// Recycled cells can be inactive, so the widget is shown before it is filled.
            /// </summary>
            public void SetData(GvGFlagshipBuffItemData buff)
            {
                if (!IsActive)
                    Show();

                mBuffItemData = buff;
                Refresh();
            }

            /// <summary>
            /// Icon, name and current value always come from BuffID; the next value and arrow
            /// appear only when NextBuffVal is non-zero.
            /// </summary>
            private void Refresh()
            {

                UIHelper.SetImageWithDisplayKey(mImageBuffIcon, UIHelper.GetAffixIconDisplayKey(mBuffItemData.BuffID));
                mTextBuffTitle.text = UIHelper.GetAffixName(mBuffItemData.BuffID);
                mTextBuffVal.text = UIHelper.GetAffixShowVal(mBuffItemData.BuffID, mBuffItemData.BuffVal);
                // A NextBuffVal of 0 means there is no upgrade to show, which is the case at max
                // level, at level 0, and for buffs missing from the next level.
                if (mBuffItemData.NextBuffVal != 0)
                {
                    mTextNextBuffVal.gameObject.SetActive(true);
                    mTextNextBuffVal.text = UIHelper.GetAffixShowVal(mBuffItemData.BuffID, mBuffItemData.NextBuffVal);
                    mGoBuffToImage.SetActive(true);
                }
                else
                {
                    mTextNextBuffVal.gameObject.SetActive(false);
                    mGoBuffToImage.SetActive(false);
                }
            }

            public BuffItem() : base() { }
            /// <summary>
            /// Wraps an existing row object; the parameterless constructor leaves GameObject unset.
            /// </summary>
            public BuffItem(GameObject go) : base() { GameObject = go; }
            
            public GameObject GoBuffToImage { get { return mGoBuffToImage; } }
            public GARBEZOText TextBuffTitle { get { return mTextBuffTitle; } }
            public GARBEZOImage ImageBuffIcon { get { return mImageBuffIcon; } }
            public GARBEZOText TextBuffVal { get { return mTextBuffVal; } }
            public GARBEZOText TextNextBuffVal { get { return mTextNextBuffVal; } }

            /// <summary>
            /// Paths are relative to this row's own object, not the window root.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoBuffToImage = mGo.FindByFullPath("BuffContent/ToImage");
                mTextBuffTitle = mGo.GetComponent<GARBEZOText>("TxtBuff");
                mImageBuffIcon = mGo.GetComponent<GARBEZOImage>("TxtBuff/AtkBuffImg");
                mTextBuffVal = mGo.GetComponent<GARBEZOText>("BuffContent/TxtNowBuff");
                mTextNextBuffVal = mGo.GetComponent<GARBEZOText>("BuffContent/TxtNextBuff");

            }
        }

        /// <summary>
        /// BuffVal is the value shown now; NextBuffVal is the next-level value, and 0 there hides
        /// the upgrade display.
        /// </summary>
        public class GvGFlagshipBuffItemData
        {
            public int BuffID;
            public int BuffVal;
            public int NextBuffVal;
        }

    }
}
