/*
 * Lists every record of a hero-skill sale activity in a recycled vertical scroll and lets the
 * player claim the record reward. OnShown resolves config and content ids through ActivityMeta.
 * RefreshView rebuilds the shared record list, names and reward preview, then resizes the scroll.
 * The scroll calls ProvideData for each visible cell, which passes a record and the shared values
 * to a RecordItem. Each RecordItem draws its time and claim state at once and loads the player
 * name asynchronously.
 */
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using GameCommon.Endow;
using Logic;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Carries only the activity id. The popup derives the other ids from ActivityMeta.
    /// </summary>
    public class UIActvHeroSkillSellPopData : UIData
    {
        public long activityId;
    }

    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSkillSellPop.prefab", "Window", UILabel.Invalid)]
    public class UIActvHeroSkillSellPop : UIBase<UIActvHeroSkillSellPopData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;

        //data
        private string mHeroSkillName;
        private string mMonsterName;
        private EndowItemData mEndowItemData;
        /// <summary>
        /// Backing list for the loop scroll, rebuilt by each RefreshView and indexed by
        /// ProvideData.
        /// </summary>
        private List<HeroSkillRecord> mHeroSkillRecords = new List<HeroSkillRecord>();

        //nodes
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GameObject mBtnClaim;
        protected GameObject mBtnClose;

        /// <summary>
        /// Widget bound to the scroll item template. The scroll reuses instances, so SetData can
        /// run many times on the same item.
        /// </summary>
        [UINodeDescribe(typeof(UIActvHeroSkillSellPop), "Animation/Content/Loop Vertical Scroll Rect/Viewport/Content/Item")]
        private class RecordItem : UIWidget
        {
            private HeroSkillRecord mHeroSkillRecord;
            private long mActivityId;
            private string mHeroSkillName;
            private string mMonsterName;
            private EndowItemData mEndowItemData;
            private CancellationToken mCancellationToken;
            /// <summary>
            /// Incremented at each content refresh, so a slower earlier player lookup cannot
            /// overwrite the text from a later one.
            /// </summary>
            private int mRecordVersion;

            //nodes
            private GameObject mGoEffectReward;
            private GARBEZOText mTextTime;
            private GARBEZOText mTextDesc;
            private ItemUnitView mItemUnitView;

            public RecordItem()
            {
            }

            public RecordItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoEffectReward
            {
                get { return mGoEffectReward; }
            }

            public GARBEZOText TextTime
            {
                get { return mTextTime; }
            }

            public GARBEZOText TextDesc
            {
                get { return mTextDesc; }
            }

            public ItemUnitView ItemUnitView
            {
                get { return mItemUnitView; }
            }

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
            /// Stores the record and shared display values, then redraws. ProvideData calls this
            /// whenever the scroll binds the item to an index.
            /// </summary>
            public void SetData(HeroSkillRecord heroSkillRecord, long activityId, string heroSkillName, string monsterName, EndowItemData endowItemData, CancellationToken cancellationToken = default)
            {
                mHeroSkillRecord = heroSkillRecord;
                mActivityId = activityId;
                mHeroSkillName = heroSkillName;
                mMonsterName = monsterName;
                mEndowItemData = endowItemData;
                mCancellationToken = cancellationToken;

                RefreshView();
            }

            private void RefreshView()
            {
                mTextTime.text = UIHelper.GetFormatDateTime(mHeroSkillRecord.time);

                mItemUnitView.Refresh(mEndowItemData);

                ActivityItem activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activity?.heroSkillSellData != null)
                {
                    // A record counts as claimed when the last claim time is at or after its time.
                    // With claimTime 150, a record at 100 is claimed and one at 200 is not. The
                    // effect shows only for unclaimed records.
                    bool isClaimed = activity.heroSkillSellData.claimTime >= mHeroSkillRecord.time;
                    mItemUnitView.SetReceived(isClaimed);
                    mGoEffectReward.SetActive(!isClaimed);
                }

                RefreshRecordContent().Forget();
            }

            private async UniTask RefreshRecordContent()
            {
                // Example: two SetData calls produce versions 1 and 2. If the first lookup
                // finishes last, 1 differs from 2 and its result is dropped.
                int version = ++mRecordVersion;
                PlayerCacheInfoNew cache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(mHeroSkillRecord.playerID, cancellationToken: mCancellationToken);
                if (version != mRecordVersion)
                {
                    return;
                }
                mTextDesc.text = LocalizationMgr.Format("Text_Actv_Hero_Skill_Sell_Info", cache.playerName, mHeroSkillName, mMonsterName);
            }

            private void OnAutoLoad()
            {
                // These paths are relative to the item, not to the popup root.
                mGoEffectReward = mGo.FindByFullPath("Effect");
                mTextTime = mGo.GetComponent<GARBEZOText>("Time");
                mTextDesc = mGo.GetComponent<GARBEZOText>("Desc");
                mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            }
        }

        /// <summary>
        /// Nodes must be resolved first, because the scroll factory takes the item template and
        /// uses ProvideData to fill each cell.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            LoopScrollFactory.Create<RecordItem>(mLoopScrollContent, mGoItem, ProvideData);
        }

        /// <summary>
        /// Config and content ids come from ActivityMeta rather than from the window data.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            mActivityId = Data.activityId;
            mActivityCfgId = activityMeta.GetActivityCfgID(mActivityId);
            mContentID = activityMeta.GetContentId(mActivityId);

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Only record updates and record-reward claims refresh the popup, and each handler is
        /// filtered by activity id.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnUpdateHeroSkillRecords, OnUpdateHeroSkillRecords, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnClaimHeroSkillRecordReward, OnClaimHeroSkillRecordReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #region Event

        private void OnUpdateHeroSkillRecords(long activityID)
        {
            if (activityID != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void OnClaimHeroSkillRecordReward(long activityID)
        {
            if (activityID != mActivityId)
            {
                return;
            }
            RefreshView();
        }
        #endregion

        #region Refresh

        /// <summary>
        /// Clears the list first, then recomputes names and the reward preview, copies the
        /// activity's records, toggles the claim button and resizes the scroll.
        /// </summary>
        private void RefreshView()
        {
            mHeroSkillRecords.Clear();
            ActivityItem activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if(activity == null)
            {
                return; 
            }
            CActvHeroSkillSellCfg actvHeroSkillSellCfg = CActvHeroSkillSell.I(mContentID);
            if (actvHeroSkillSellCfg == null)
            {
                return;
            }
            CUnitConfigMonsterCfg unitConfigMonsterCfg = CUnitConfigMonster.I(actvHeroSkillSellCfg.MonsterID);
            if (unitConfigMonsterCfg != null)
            {
                mMonsterName = LocalizationMgr.Get(unitConfigMonsterCfg.Name);
            }

            // Record rewards preview ServerReward, unlike the main window, which uses Reward. Only
            // the first item is kept, and it is null when the list is empty.
            IReadOnlyList<EndowItemData> itemDatas = EndowHelper.GetPreviewEndowItems(actvHeroSkillSellCfg.ServerReward);
            mEndowItemData = itemDatas.FirstOrDefault();
            CHeroSkinCfg heroSkinCfg = CHeroSkin.I(actvHeroSkillSellCfg.HeroID);
            if (heroSkinCfg != null)
            {
                // Uses the same skill choice as the main window: the first skill of the hero skin.
                CHeroSkillInfoCfg heroSkillInfoCfg = CHeroSkillInfo.I(heroSkinCfg.SkillList.FirstOrDefault());
                if (heroSkillInfoCfg != null)
                {
                    mHeroSkillName = LocalizationMgr.Get(heroSkillInfoCfg.Name);
                }
            }

            if (activity.heroSkillSellData?.heroSkillRecords.Count > 0)
            {
                mHeroSkillRecords.AddRange(activity.heroSkillSellData.heroSkillRecords);
            }
            ErrorCode error = G.Player.GetMeta<ActivityMeta>().CheckCanClaimHeroSkillRecordReward(mActivityId);
            // ErrorCode converts to bool, so the claim button shows only while the record reward
            // check passes.
            mBtnClaim.SetActive(error);
            // The total count is set before RefreshCells, which receives the index of the last
            // record.
            mLoopScrollContent.totalCount = mHeroSkillRecords.Count;
            mLoopScrollContent.RefreshCells(mHeroSkillRecords.Count - 1);
        }

        /// <summary>
        /// Each bind passes the hide cancellation token, so pending player lookups are tied to the
        /// popup's visibility.
        /// </summary>
        private void ProvideData(RecordItem model, int index)
        {
            model.SetData(mHeroSkillRecords[index], mActivityId, mHeroSkillName, mMonsterName, mEndowItemData, GetCancellationTokenOnHide());
        }

        #endregion

        #region Event

        /// <summary>
        /// Uses the id from the window data, the same value OnShown copied into mActivityId. Only a
        /// failed request shows a tip.
        /// </summary>
        private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode error = G.Player.GetMeta<ActivityMeta>().ReqClaimHeroSkillRecordReward(Data.activityId);
            if (!error)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion

        /// <summary>
        /// Paths must match the popup prefab named in the UIDescribe attribute.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Animation/Content/Loop Vertical Scroll Rect/Viewport/Content/Item");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Content/Loop Vertical Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/Content/UIBtnCommon", OnBtnClaimTrigger, out mBtnClaim);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
