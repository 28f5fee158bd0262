/*
 * Shows a donation activity window: a header, a progress bar and label comparing the activity's
 * progress score with the last score in its server reward group, a horizontally looping list of
 * server reward tiers, and a grid of donatable items. OnLoad finds the nodes, registers the two
 * cell binders and creates the header widgets. OnShown caches the activity id, config id and
 * content id, fills the header and widgets, and calls RefreshView. RefreshView rebuilds the two
 * config-id lists that the binders index into. The window and each cell listen to game events so
 * that progress, item counts and claim states are redrawn while the window is open.
 */
using System.Collections.Generic;
using System.Linq;
using EventTriggerType = GARBEZO.EventTriggerType;
using System;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using UnityEngine.EventSystems;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Cfg = GameCommon.Cfg;
using Activity = GameCommon.Activity;
using alteria;
using Utils;

namespace UI
{
    /// <summary>
    /// Payload for UIActvDonatePopup, built in ItemTempUI.OnBtnTempTrigger from the cell's bound
    /// activity id and donate item config id.
    /// </summary>
    public class UIActvDonatePopupData : UIData
    {
        public long activityId;
        public int donateItemCfgId;
    }
    
    // auto generate by UI glue, don't edit it.
    [Identifier(-1559243438), UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvDonate.prefab", "Window", UILabel.Window)]
	public class UIActvDonate : UIBase<UIActivityData>
	{
		private long mActivityId;
		private int mActivityCfgId;
		/// <summary>
		/// Content id from ActivityMeta.GetContentId, used as the key into Cfg.CActvDonate by
		/// RefreshView and UpdateActivityProgressScore.
		/// </summary>
		private int mContentID;
		/// <summary>
		/// Server reward config ids rebuilt by RefreshView; the reward scroll's totalCount equals
		/// its Count, and BindRewardItemData reads from it by cell index.
		/// </summary>
		private List<int> mServerRewardCfgIds = new List<int>();
		/// <summary>
		/// Donate item config ids rebuilt by RefreshView; the item group's child count equals its
		/// Count, and BindItemTempData reads from it by child index.
		/// </summary>
		private List<int> mDonateItemCfgIds = new List<int>();
		/// <summary>
		/// RankID of the activity's online config; OnBtnBtnRankTrigger opens the rank view only
		/// when this is positive.
		/// </summary>
		private int mRankType;
		
		/// <summary>
		/// Header widgets created once in OnLoad through WidgetContainer, then given the activity
		/// id on each OnShown.
		/// </summary>
		private UIBtnGift mUIBtnGift;
		private UIBtnProperty mUIBtnProperty;
		private DailyGift mDailyGift;
		private ActvRank mActvRank;
		/// <summary>
		/// 路径:Root/Animation/Top/UIBtnGift
		/// </summary>
		protected UnityEngine.GameObject mGoUIBtnGift;
		
		/// <summary>
		/// 路径:Root/Animation/Top/UIBtnProperty
		/// </summary>
		protected UnityEngine.GameObject mGoUIBtnProperty;
		
		/// <summary>
		/// 路径:Root/Animation/Top/DailyGift
		/// </summary>
		protected UnityEngine.GameObject mGoDailyGift;
		
		/// <summary>
		/// 路径:Root/Animation/Progress/Reward/View/Content/1
		/// </summary>
		protected UnityEngine.GameObject mGoRewardItem;
		
		/// <summary>
		/// 路径:Root/Mask/Role
		/// </summary>
		protected UnityEngine.GameObject mGoRole;
		
		/// <summary>
		/// 路径:Root/Animation/Top/Info
		/// </summary>
		protected UnityEngine.GameObject mGoInfo;
		
		/// <summary>
		/// 路径:Root/Animation/Top/Time
		/// </summary>
		protected UnityEngine.GameObject mGoTime;
		
		/// <summary>
		/// 路径:Root/Animation/ItemGroup/Temp
		/// </summary>
		protected UnityEngine.GameObject mGoTemp;
		
		/// <summary>
		/// 路径:Root/Animation/Top/ActvRank
		/// </summary>
		protected UnityEngine.GameObject mGoActvRank;
		
		/// <summary>
		/// 路径:Root/Animation/Progress/Slider
		/// </summary>
		protected UnityEngine.UI.Slider mSliderSlider;
		
		/// <summary>
		/// 路径:Root/Animation/Progress/txt _num
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtNum;
		
		/// <summary>
		/// 路径:Root/Animation/ItemGroup
		/// </summary>
		protected ChildGroupController mChildGroupControllerItemGroup;
		
		/// <summary>
		/// 路径:Root/Animation/Top/txt_title
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
		
		/// <summary>
		/// 路径:Root/Animation/Top/txt_desc
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
		
		/// <summary>
		/// 路径:Root/BG
		/// </summary>
		protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
		
		/// <summary>
		/// 路径:Root/Mask/Role
		/// </summary>
		protected Utils.EffectDisplay mEffectDisplayRole;
		
		/// <summary>
		/// 路径:Root/Animation/Top/Time/txt
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTimeTextTxt;
		
		/// <summary>
		/// 路径:Root/Animation/Progress/Reward
		/// </summary>
		protected UnityEngine.UI.LoopHorizontalScrollRect mLoopHorizontalScrollRectReward;
		
		/// <summary>
		/// 路径:Root/Animation/Bottom/BtnTask
		/// </summary>
		protected UnityEngine.GameObject mBtnBtnTask;
		
		/// <summary>
		/// 路径:Root/Animation/Bottom/BtnRequest
		/// </summary>
		protected UnityEngine.GameObject mBtnBtnRequest;
		
		/// <summary>
		/// 路径:Root/Animation/Top/Info
		/// </summary>
		protected UnityEngine.GameObject mBtnInfo;
		
		/// <summary>
		/// Runs once when the prefab loads; OnAutoLoad must come first because every later line
		/// uses the fields it fills.
		/// </summary>
		protected override void OnLoad()
        {
			OnAutoLoad();
			
			// Only registers the per-child binder here; the child count is set later, in
			// RefreshView.
			mChildGroupControllerItemGroup.AddRefreshBarEvent<ItemTempUI>(BindItemTempData);
            // The reward list clones mGoRewardItem as its cell template and fills each cell
            // through BindRewardItemData.
            LoopScrollFactory.Create<RewardItemUI>(mLoopHorizontalScrollRectReward, mGoRewardItem, BindRewardItemData, WidgetContainer);
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mActvRank = (ActvRank)WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
        }

        protected override void OnShown()
        {
            base.OnShown();	
            
            // The ids are cached first because every later call, and the progress event handler,
            // filter on mActivityId.
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var meta = G.Player.GetMeta<ActivityMeta>();
            mContentID = meta.GetContentId(mActivityId);
            mRankType = Cfg.CActvOnline.I(mActivityCfgId).RankID;
            var activityItem = meta.GetActivityData(mActivityId);
            
            // The header is filled before the activity-data check, so title, description, time and
            // background appear even when no activity data exists.
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTimeTextTxt,
                mGARBEZOImageBG, mGoInfo, null, mGoTime, null,
                mEffectDisplayRole, null, null, null);
            
            // Without activity data the buttons, progress, widgets, lists and red points below are
            // not updated.
            if (activityItem == null)
            {
                return;
            }

            // While the activity is in its end-show phase, the task and request buttons are
            // hidden.
            var showMask = G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(mActivityId);
            mBtnBtnTask.SetActive(!showMask);
            mBtnBtnRequest.SetActive(!showMask);
            
            // Shows the locally cached progress at once; the third argument is ignored by the
            // handler.
            UpdateActivityProgressScore(mActivityId,activityItem.progressScore,0);
            
            // Asks ActivityMeta to pull the total donation score for this activity.
            meta.ReqPullActivityDonateTotalScore(mActivityId);

            mDailyGift.Show(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.XAxis);
            mActvRank.ShowRank(mActivityId);
            // RefreshView rebuilds both lists and writes the progress label and slider a second
            // time.
            RefreshView();
            
            // 红点
            RedPointComponentHelper.AddRedPoint(mBtnBtnTask, Red.RedPointType.ActivityProgress, mActivityId, redPointMode: Red.RedPointMode.Point);
            // Both red points are keyed by the activity id, so each window instance tracks its own
            // activity.
            RedPointComponentHelper.AddRedPoint(mBtnBtnRequest, Red.RedPointType.ActivityDonateRequest, mActivityId, redPointMode: Red.RedPointMode.Point);
        }

        protected override void OnHidden()
        {
            base.OnHidden();

            // Stops timing on the time label that was passed to SetActivityBaseInfo in OnShown.
            UIHelper.StopTiming(mGARBEZOTimeTextTxt);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // The event carries three longs, matching UpdateActivityProgressScore; events for
            // other activities are filtered out inside the handler.
            GameEvent.EventMgr.I.RegisterEvent<long, long, long>(GameEvent.TEventType.OnUpdateActivityProgressScore, UpdateActivityProgressScore, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            // Removes every handler registered with this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Rebuilds both id lists from the donate config of mContentID, then redraws the progress.
        /// </summary>
        private void RefreshView()
        {
            var cfgActvC = Cfg.CActvDonate.I(mContentID);
            // With no donate config the lists are not cleared, so they keep their earlier
            // contents.
            if (cfgActvC == null)
            {
                return;
            }

            // Both lists are cleared before refilling so that showing the window again does not
            // add duplicate entries.
            mServerRewardCfgIds.Clear();
            mDonateItemCfgIds.Clear();
            
            // When the server reward group is missing from Group2IDs, the list stays empty and the
            // scroll shows zero cells.
            if (Cfg.CActvDonateServerReward.Instance.Group2IDs.TryGetValue(cfgActvC.ServerReward, out var serverRewardIds))
            {
                mServerRewardCfgIds.AddRange(serverRewardIds.Vals);
            }
            mLoopHorizontalScrollRectReward.totalCount = mServerRewardCfgIds.Count;
            // totalCount is set first so that RefreshCells rebinds cells against the new count.
            mLoopHorizontalScrollRectReward.RefreshCells();

            if (Cfg.CActvDonateItem.Instance.Group2IDs.TryGetValue(cfgActvC.ItemGroup, out var donateItemIds))
            {
                mDonateItemCfgIds.AddRange(donateItemIds.Vals);
            }
            // Changing the child count runs BindItemTempData for each index from 0 to Count − 1.
            mChildGroupControllerItemGroup.RefreshChildCount(mDonateItemCfgIds.Count);

            // Reads the activity data again and pushes its current progress through the same path
            // as the event.
            var activityItem = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            UpdateActivityProgressScore(activityItem.activityId, activityItem.progressScore, 0);
        }

        /// <summary>
        /// Writes "current/target" and fills the slider, taking the target as the last entry of the
        /// score list for the donate config's server reward group. For example, scores [1000, 5000,
        /// 20000] and progress 7500 give the label "7,500/20,000" and a slider value of 0.375.
        /// Nothing is written when the config or the score group is missing.
        /// </summary>
        private void UpdateActivityProgressScore(long activityId, long newProgress, long a)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            var cfgActvC = Cfg.CActvDonate.I(mContentID);
            if (cfgActvC != null && Cfg.CActvDonateServerReward.Instance.Group2Scores.TryGetValue(cfgActvC.ServerReward, out var ruleScore))
            {
                mGARBEZOTextTxtNum.text = UIHelper.ThreeDigitsCommaSeparated(newProgress) + "/" + UIHelper.ThreeDigitsCommaSeparated(ruleScore.Vals[ruleScore.Vals.Count - 1]);
                // The float cast keeps the division from being done as long integer division,
                // which would give 0 for any progress below the target.
                mSliderSlider.value = newProgress / (float)ruleScore.Vals[ruleScore.Vals.Count - 1];
            }
        }

        private void BindItemTempData(int index, ItemTempUI itemTempUI)
        {
            // Indexes outside the current list are ignored, so the cell is left as it was.
            if (index < 0 || index >= mDonateItemCfgIds.Count)
            {
                return;
            }
            itemTempUI.BindData(mDonateItemCfgIds[index], mActivityId);
        }

        private void BindRewardItemData(RewardItemUI rewardItemUI, int index)
        {
            // Same range guard as the item binder, applied against the reward id list.
            if (index < 0 || index >= mServerRewardCfgIds.Count)
            {
                return;
            }
            rewardItemUI.BindData(mServerRewardCfgIds[index], mActivityId);
        } 

        private void OnBtnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            // The task window gets the same UIActivityData this window was opened with.
            WndMgr.Show<UIActvDonateTask>(Data);
            
        }

        private void OnBtnBtnRequestTrigger(GameObject go, PointerEventData data)
        {
            // Asking for donations requires union membership; without it a tip is shown and no
            // window opens.
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                UIHelper.PopTips("Text_union_not_joined_union");
                return;
            }
            WndMgr.Show<UIActvDonateRequestList>(Data);
        }

        private void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            // With a RankID of zero or less the click does nothing.
            if (mRankType > 0)
            {
                UIHelper.ShowActivityRank(mActivityId);
            }
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // The rule info is looked up by the activity config id, not by the runtime activity
            // id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

		/// <summary>
		/// 自动生成。加载路径中的组件以提高IDE在组件赋值中不受路径拼写影响。
		/// </summary>
		private void OnAutoLoad()
		{
			// All paths are relative to the window root. Root/Mask/Role is looked up both as
			// mGoRole and as mEffectDisplayRole, and Root/Animation/Top/Info both as mGoInfo and
			// as mBtnInfo.
			mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
			mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
			mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
			mGoRewardItem = GameObject.FindByFullPath("Root/Animation/Progress/Reward/View/Content/1");
			mGoRole = GameObject.FindByFullPath("Root/Mask/Role");
			mGoInfo = GameObject.FindByFullPath("Root/Animation/Top/Info");
			mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
			mGoTemp = GameObject.FindByFullPath("Root/Animation/ItemGroup/Temp");
			mGoActvRank = GameObject.FindByFullPath("Root/Animation/Top/ActvRank");
			mSliderSlider = GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Progress/Slider");
			mGARBEZOTextTxtNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Progress/txt _num");
			mChildGroupControllerItemGroup = GameObject.GetComponent<ChildGroupController>("Root/Animation/ItemGroup");
			mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
			mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
			mGARBEZOImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
			mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Mask/Role");
			mGARBEZOTimeTextTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
			mLoopHorizontalScrollRectReward = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/Animation/Progress/Reward");
			// AddListener binds the click handler and also returns the node it found through the
			// out parameter.
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnTask", OnBtnBtnTaskTrigger, out mBtnBtnTask);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnRequest", OnBtnBtnRequestTrigger, out mBtnBtnRequest);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
		}

		/// <summary>
        /// <para>路径:Temp</para>
		/// </summary>
		[UINodeDescribe(typeof(UIActvDonate), "Root/Animation/ItemGroup/Temp")]
		private class ItemTempUI : UIWidget
		{
			/// <summary>
			/// ItemTempUI is one donatable item cell. BindData resolves the item, icon, score and
			/// day tab; the count text is refreshed again on resource or storage events.
			/// </summary>
			protected override void OnLoad()
            {
			    OnAutoLoad();

            }
            
            protected override void RegisterEvent()
            {
	            base.RegisterEvent();
	            // Both events only trigger a count refresh when they concern this cell's mItemId.
	            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
	            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
            }

            protected override void UnregisterEvent()
            {
	            // Handlers owned by this cell are removed before the base class unregisters.
	            GameEvent.EventMgr.I.UnregisterEvent(this);
	            base.UnregisterEvent();
            }

            private void OnResChanged(int resID, long count, string reason)
            {
	            if (mItemId==resID)
	            {
		            RefreshItemView();
	            }
            }

            private void OnStorageChanged(HashSet<int> itemIDs)
            {
	            if (itemIDs.Contains(mItemId))
	            {
		            RefreshItemView();
	            }
            }

            private long mActivityId;
            private int mDonateItemCfgId;
            private int mItemId;
            private UnityEngine.GameObject mGoTab;
            private GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
            private GARBEZO.UI.GARBEZOText mGARBEZOTempTextTxt;
            private GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon1;
            private GARBEZO.UI.GARBEZOText mGARBEZOScoreTextTxt;

            /// <summary>
            /// The ids are stored before the early returns, so a click still opens the popup with
            /// the correct ids even when the rest of the binding is skipped.
            /// </summary>
            public void BindData(int donateItemCfgId, long activityId)
            {
	            mActivityId = activityId;
	            mDonateItemCfgId = donateItemCfgId;
	            
	            var actvMeta = G.Player.GetMeta<ActivityMeta>();
	            var activityItem = actvMeta.GetActivityData(activityId);
	            if (activityItem == null)
	            {
		            return;
	            }
	            
	            // The content id comes from the activity's own config; when the online config is
	            // missing it falls back to content id 0.
	            var cfgActvC = Cfg.CActvDonate.I(Cfg.CActvOnline.I(activityItem.cfgID)?.ContentID ?? 0);
	            if (cfgActvC == null)
	            {
		            return;
	            }

	            // The item shown and counted is the ItemID of the donate item config; it is also
	            // the id matched against resource and storage events.
	            mItemId = Cfg.CActvDonateItem.I(donateItemCfgId).ItemID;
	            UIHelper.SetImageWithDisplayKey(GARBEZOImageIcon, UIHelper.GetItemCfgByID(mItemId)?.DKIcon);
	            
	            // Whether the Tab node is shown depends on the item group, the activity start time
	            // and the item.
	            bool needShowImg = Activity.ActivityUtils.CheckActivityDonateNeedDay(cfgActvC.ItemGroup, activityItem.startTime, mItemId);
	            // The per-item score depends on the start time, the donate item config, the
	            // player's ActvDonateScoreAdd numeric value and the activity's content id.
	            long scoreNum = Activity.ActivityUtils.GetActivityDonateItemScore(activityItem.startTime, mDonateItemCfgId,
		            G.Player.GetMeta<NumericMeta>().NumericData.ActvDonateScoreAdd, actvMeta.GetContentId(mActivityId));
	            // The red point is keyed by both the activity id and the donate item config id, so
	            // each cell has its own.
	            RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.ActivityDonateNeedDay, mActivityId, mDonateItemCfgId, redPointMode: Red.RedPointMode.Point);

	            GARBEZOScoreTextTxt.text = LocalizationMgr.Format("Text_worker_attribute_info", UIHelper.ThreeDigitsCommaSeparated(scoreNum));
	            GoTab.SetActive(needShowImg);
	            RefreshItemView();
            }

            private void RefreshItemView()
            {
	            // The count comes from StorageMeta for mItemId and is formatted into a localized
	            // string.
	            GARBEZOTempTextTxt.text = LocalizationMgr.Format("Text_Rcruited_Soldier_Num",
		            G.Player.GetMeta<StorageMeta>().GetItemNumByID(mItemId));
            }

            private void OnBtnTempTrigger(GameObject go, PointerEventData data)
            {
                // Opens the donation popup for this cell's item within this cell's activity.
                WndMgr.Show<UIActvDonatePopup>(new UIActvDonatePopupData()
                {
                    activityId = this.mActivityId,
                    donateItemCfgId =  this.mDonateItemCfgId,
                });
            }

            public ItemTempUI()
            {
            }

            /// <summary>
            /// Creates the widget around an existing node.
            /// </summary>
            public ItemTempUI(GameObject go)
            {
	            GameObject = go;
            }

            public UnityEngine.GameObject GoTab
            {
	            get { return mGoTab; }
            }

            public GARBEZO.UI.GARBEZOImage GARBEZOImageIcon
            {
	            get { return mGARBEZOImageIcon; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTempTextTxt
            {
	            get { return mGARBEZOTempTextTxt; }
            }

            public GARBEZO.UI.GARBEZOImage GARBEZOImageIcon1
            {
	            get { return mGARBEZOImageIcon1; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOScoreTextTxt
            {
	            get { return mGARBEZOScoreTextTxt; }
            }

            /// <summary>
            /// Paths are relative to the cell root; the whole cell is clickable and opens the
            /// donation popup.
            /// </summary>
            private void OnAutoLoad()
            {
	            mGoTab = mGo.FindByFullPath("Tab");
	            mGARBEZOImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("icon");
	            mGARBEZOTempTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Counts/txt");
	            mGARBEZOImageIcon1 = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Score/icon");
	            mGARBEZOScoreTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Score/txt");
	            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnTempTrigger, false);
            }
		}

		/// <summary>
        /// <para>路径:1</para>
		/// </summary>
		[UINodeDescribe(typeof(UIActvDonate), "Root/Animation/Progress/Reward/View/Content/1")]
		private class RewardItemUI : UIWidget
		{
			/// <summary>
			/// RewardItemUI is one server reward tier. It shows the score condition and a lock, a
			/// claim button with effect, or a received mark, and it refreshes on sub-activity
			/// events.
			/// </summary>
			protected override void OnLoad()
            {
			    OnAutoLoad();

            }
            
            protected override void RegisterEvent()
            {
	            base.RegisterEvent();

	            // The payload is the activity id and the sub-activity id, matched against this
	            // cell's bound ids.
	            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
	            GameEvent.EventMgr.I.UnregisterEvent(this);
	            base.UnregisterEvent();
            }


            private void OnRefreshSubActivityUI(long activityId, int subActivityId)
            {
	            // The refresh is skipped only when both ids differ, so a match on either the
	            // activity or the reward id redraws the cell.
	            if (activityId != mActivityId && subActivityId != mRewardId)
	            {
		            return;
	            }

	            RefreshView();
            }
            
            private int mRewardId;
            private long mActivityId;
            private UnityEngine.GameObject mGoEffect;
            private UnityEngine.GameObject mGoLock;
            private UnityEngine.GameObject mGoReceive;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtCondition;
            private UnityEngine.GameObject mBtnBtnReceive;
            private UnityEngine.GameObject mBtnImgIcon;

            public void BindData(int rewardId, long activityId)
            {
	            mActivityId = activityId;
	            mRewardId = rewardId;
	            RefreshView();
            }

            /// <summary>
            /// Redraws the state from the finishSubItems entry for mRewardId; a missing entry
            /// counts as neither finished nor received.
            /// </summary>
            public void RefreshView()
            {
	            var cfgActvDonateS = Cfg.CActvDonateServerReward.I(mRewardId);
	            if (cfgActvDonateS == null)
	            {
		            return;
	            }

	            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
	            if (activityItem == null)
	            {
		            return;
	            }
	            
	            // The label shows the tier's server score condition with thousands separators.
	            mGARBEZOTextTxtCondition.text = UIHelper.ThreeDigitsCommaSeparated(cfgActvDonateS.ScoreCondition);
	            var canReceive = activityItem.finishSubItems.GetValueOrDefault(mRewardId,null)?.finished ?? false;
	            var alreadyReceived = activityItem.finishSubItems.GetValueOrDefault(mRewardId,null)?.received ?? false;
	            // Not finished and not received shows the lock; finished and not received shows
	            // the button and effect; finished and received shows the received mark; received
	            // without finished hides all four.
	            GoLock.SetActive(!canReceive && !alreadyReceived);
	            BtnBtnReceive.SetActive(canReceive && !alreadyReceived);
	            GoEffect.SetActive(canReceive && !alreadyReceived);
	            mGoReceive.SetActive(canReceive && alreadyReceived);
            }

            private void OnBtnImgIconTrigger(GameObject go, PointerEventData data)
            {
	            var cfgActvDonateS = Cfg.CActvDonateServerReward.I(mRewardId);
	            if (cfgActvDonateS == null)
	            {
		            return;
	            }
	            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
	            if (activityItem == null)
	            {
		            return;
	            }
	            
	            // The tip is anchored to the clicked icon and lists the tier's reward. The
	            // condition text pairs PersonalConditon with the activity's donateData totalScore,
	            // which is 0 when donateData is null.
	            var tipData = new BubbleTipData();
	            {
		            tipData.title = "";
		            tipData.arrowDir = ArrowDir.YAxis;
		            tipData.rectTransform = go.transform as RectTransform;
		            tipData.rewardID = cfgActvDonateS.Reward;
		            tipData.condition = LocalizationMgr.Format("Text_Actv_Donate_Claim_Condition",UIHelper.ThreeDigitsCommaSeparated(cfgActvDonateS.PersonalConditon),
			            UIHelper.ThreeDigitsCommaSeparated(activityItem.donateData?.totalScore ?? 0));
	            }

	            WndMgr.Show<UIBubbleTip>(tipData);
            }

            private void OnBtnBtnReceiveTrigger(GameObject go, PointerEventData data)
            {
	            // Only the returned error code is handled here; on failure a tip is shown, and the
	            // cell is redrawn only through BindData or OnRefreshSubActivityUI.
	            var errCode = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mActivityId, mRewardId);
	            if (errCode != ErrCodeCommon.ErrCodeSuccess)
	            {
		            UIHelper.PopErrCodeTips(errCode);
	            }
            }

            public RewardItemUI()
            {
            }

            /// <summary>
            /// Creates the widget around an existing node.
            /// </summary>
            public RewardItemUI(GameObject go)
            {
	            GameObject = go;
            }

            public UnityEngine.GameObject GoEffect
            {
	            get { return mGoEffect; }
            }

            public UnityEngine.GameObject GoLock
            {
	            get { return mGoLock; }
            }

            public UnityEngine.GameObject GoReceive
            {
	            get { return mGoReceive; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxtCondition
            {
	            get { return mGARBEZOTextTxtCondition; }
            }

            public UnityEngine.GameObject BtnBtnReceive
            {
	            get { return mBtnBtnReceive; }
            }

            public UnityEngine.GameObject BtnImgIcon
            {
	            get { return mBtnImgIcon; }
            }

            /// <summary>
            /// Paths are relative to the reward cell; Btn_receive claims the reward and Img_icon
            /// opens the reward bubble tip.
            /// </summary>
            private void OnAutoLoad()
            {
	            mGoEffect = mGo.FindByFullPath("Effect");
	            mGoLock = mGo.FindByFullPath("Lock");
	            mGoReceive = mGo.FindByFullPath("Receive");
	            mGARBEZOTextTxtCondition = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_condition");
	            mBtnBtnReceive = mGo.FindByFullPath("Btn_receive");
	            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnReceive, OnBtnBtnReceiveTrigger, false);
	            mBtnImgIcon = mGo.FindByFullPath("Img_icon");
	            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnImgIcon, OnBtnImgIconTrigger, false);
            }
		}
	}
}
