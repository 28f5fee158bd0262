/*
 * Drives the wishing-pool activity window. OnLoad builds six reward slots, six queue-person slots
 * and six winner marquee lines, and wires the stage-reward click. OnShown reads the activity ids,
 * hides the marquees, asks the server for the wish queue and draws the static parts. Everything
 * that depends on the queue arrives later through registered event handlers: the queue list, the
 * draw countdown and, when a draw record is present, the winner marquee. The stage-reward block
 * shows wish progress against the current stage threshold, and a claim request is followed by a
 * refresh when the receive event comes back.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using TMPro;
using alteria;
using GameCommon.Cfg;
using UnityEngine.EventSystems;
using Logic;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// Window bound to the prefab named here; UIActivityData supplies the ActivityId and CfgId that
    /// OnShown copies into fields.
    /// </summary>
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Activity/UIActvWishingPool.prefab", "Window", UILabel.WINDOW)]
    public class UIActvWishingPool : UIBase<UIActivityData>
    {
        /// <summary>
        /// Reward slots, filled by RefreshView in the order the reward group lists its ids.
        /// </summary>
        private List<UIItemTemplate> mRewards = new List<UIItemTemplate>();
        /// <summary>
        /// One slot per queue position; slot i shows mPlayerIds[i], or an empty placeholder when
        /// the queue is shorter.
        /// </summary>
        private List<PersonItem> mPersons = new List<PersonItem>();
        /// <summary>
        /// Winner lines, filled in the order of a draw record's rewards; lines without an entry
        /// stay hidden.
        /// </summary>
        private List<MarqueelightItem> mMarqueelightItems = new List<MarqueelightItem>();

        /// <summary>
        /// Player ids in the current wish queue, replaced wholesale by each server ack; its count
        /// drives the remaining-places text (6 minus count).
        /// </summary>
        private List<long> mPlayerIds = new List<long>();

        private long mActivityId;
        /// <summary>
        /// Config id of the activity entry; CActvOnline maps it to mContentId, which selects the
        /// CActvWishingPool row.
        /// </summary>
        private int mActivityCfgId;
        private int mContentId;
        /// <summary>
        /// Start of the current draw cycle: raw from the server ack, then moved forward to the
        /// latest cycle boundary by HandleUpdateStartTime.
        /// </summary>
        private long mStartTime;

        protected GameObject mGoTime;

        protected GameObject mGoPersonList;

        protected GameObject mGoPerson1;

        protected GameObject mGoReward;

        protected GameObject mGoMarqueelight1;

        protected GameObject mGoFxUiUIActvWishingPool;

        protected GameObject mGoStageClaimBg;

        protected GameObject mGoStageReceived;

        protected GameObject mGoStageReward;

        protected GARBEZOText mGARBEZOTextTxtTitle;

        protected GARBEZOText mGARBEZOTextTxtDesc;

        protected GARBEZOText mGARBEZOTextTxt;

        protected GARBEZOText mGARBEZOTextTxtDesc2;

        protected GARBEZOImage mGARBEZOImageBG;

        protected GARBEZOText mGARBEZOTextNumDesc;

        protected GARBEZOText mGARBEZOTextStageProgressCount;

        protected ItemUnitView mItemUnitViewStageUIItemTemplate;

        protected GARBEZOImage mGARBEZOImagePoolBG;

        protected GameObject mBtnBtnInfo;

        protected GameObject mBtnBtnJoined;

        protected GameObject mBtnBtnRecordsList;

        protected GameObject mBtnBtnRewardList;

        protected GameObject mBtnBtnWish;

        protected GameObject mBtnStageClaimEffect;

        /// <summary>
        /// OnAutoLoad must run first because the loop below reads mGoReward and mGoPersonList,
        /// which it resolves.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // Six passes. Reward nodes are "UIItemTemplate" for the first and "UIItemTemplate1" to
            // "UIItemTemplate5" after it, while person and marquee nodes are numbered 1 to 6.
            for (int i = 0; i < 6; i++)
            {
                var key = i == 0 ? "UIItemTemplate" : $"UIItemTemplate{i}";
                mRewards.Add(new UIItemTemplate(mGoReward.FindByFullPath(key)));
                mPersons.Add(new PersonItem(mGoPersonList.FindByFullPath($"Person{i + 1}")));
                mMarqueelightItems.Add(new MarqueelightItem(this.GameObject.FindByFullPath($"Root/Animation/Page/Marqueelight/Marqueelight{i + 1}")));
            }     
            
            this.mItemUnitViewStageUIItemTemplate.onClick = this.OnClickStageReward;    
        }

        /// <summary>
        /// A negative stage id means there is no current stage, so no tip opens. Otherwise the
        /// bubble shows the clicked reward with a condition line built from the stage's NeedTime.
        /// </summary>
        private void OnClickStageReward(ItemUnitView itemUnitView)
        {
            int wishingPoolStageCfgId = G.Player.GetMeta<ActivityMeta>().GetCurrentWishingPoolStageCfgId(this.Data.ActivityId);
            if (wishingPoolStageCfgId < 0)
            {
                return;
            }
            
            var wishingPoolStageRewardCfg = CActvWishingPoolStageReward.I(wishingPoolStageCfgId);
            var data = UIBubbleTip.GetByRewardID(itemUnitView.originalIDVal.ID, wishingPoolStageRewardCfg.RewardID,ArrowDir.Down, itemUnitView.iconImage.transform as RectTransform);
            data.condition = LocalizationMgr.Format("Text_Actv_Wishing_Reward_Claim_Tip", wishingPoolStageRewardCfg.NeedTime);
            WndMgr.Show<UIBubbleTip>(data);
        }

        /// <summary>
        /// The ids must be set before any refresh or event handler runs, because all of them read
        /// these fields.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            this.mActivityId = this.Data.ActivityId;
            this.mActivityCfgId = this.Data.CfgId;
            this.mContentId = CActvOnline.I(this.mActivityCfgId).ContentID;

            var meta = G.Player.GetMeta<ActivityMeta>();
            // With no activity data the window stops here, so no queue request is sent and nothing
            // is refreshed.
            if (meta.GetActivityData(this.mActivityId) == null)
            {
                return;
            }
            
            // Marquees stay hidden until a queue ack with a draw record fills them.
            foreach (var item in this.mMarqueelightItems) {
                item.Hide();
            }
            
            // The reply comes back through OnPullActivityWishingPoolWishQueue, so the player list
            // and countdown are filled only at that point, not here.
            meta.ReqPullActivityWishingPoolWishQueueReq(this.mActivityId);
            this.RefreshView();
            this.RefreshWishStageReward();
        }

        /// <summary>
        /// Stopping the timer keeps its completion callback, HandleUpdateStartTime, from
        /// rescheduling while the window is hidden; the effect switched on by a draw record is
        /// turned off again.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(this.mGARBEZOTextTxtDesc2);
            mGoFxUiUIActvWishingPool.SetActive(false);
        }

        /// <summary>
        /// All three handlers are registered with this window as owner, which lets UnregisterEvent
        /// remove them with a single call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<PullActivityWishingPoolWishQueueAck>(TEventType.PullActivityWishingPoolWishQueue, OnPullActivityWishingPoolWishQueue, this);
            EventMgr.I.RegisterEvent<ActivityWishingPoolDrawAck>(TEventType.OnActivityWishingPoolDrawUpdate, OnActivityWishingPoolDrawUpdate, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnReceiveWishingPoolCountReward, OnReceiveWishingPoolCountReward, this);
            
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The reward event can belong to another activity, so only matching ids refresh the stage
        /// block.
        /// </summary>
        private void OnReceiveWishingPoolCountReward(long activityId, int wishCount)
        {
            if (activityId != this.mActivityId)
            {
                return;
            }
            
            this.RefreshWishStageReward();   
        }

        /// <summary>
        /// Missing activity or pool data counts as not queued, which shows the wish button and
        /// hides the joined one.
        /// </summary>
        private void RefreshButton()
        {
            bool inQueue = G.Player.GetMeta<ActivityMeta>().GetActivityData(this.mActivityId)?.wishingPoolData?.inQueue ?? false;
            this.mBtnBtnWish.SetActive(!inQueue);
            this.mBtnBtnJoined.SetActive(inQueue);
        }

        /// <summary>
        /// A missing pool config or reward group stops early, leaving the reward slots and pool
        /// background as they were. Each reward is shown as an item of type 1 with the configured
        /// id and count.
        /// </summary>
        private void RefreshView()
        {
            UIHelper.SetActivityBaseInfo(this.mActivityId, this.mGARBEZOTextTxtTitle, this.mGARBEZOTextTxtDesc, this.mGARBEZOTextTxt, this.mGARBEZOImageBG, null, null, this.mGoTime, null, null, null, null, null);
            var cfg = CActvWishingPool.I(this.mContentId);
            if (cfg == null) {
                return;
            }
            if (!CActvWishingPoolReward.Instance.Group2IDs.TryGetValue(cfg.RewardGroup, out var msg)) {
                return;
            }
            
            var index = 0;
            foreach (var rewardId in msg.Vals) {
                var rewardItemCfg = CActvWishingPoolReward.I(rewardId);
                this.mRewards[index++].Refresh(new EndowItemData() {
                    itemType = 1,
                    itemID = rewardItemCfg.ItemID,
                    num = rewardItemCfg.ItemNum,
                });
            }
            
            // The pool background is hidden when the config gives no image key and is only
            // assigned when there is one.
            this.mGARBEZOImagePoolBG.gameObject.SetActive(!string.IsNullOrEmpty(cfg.DKPoolImg));
            if (!string.IsNullOrEmpty(cfg.DKPoolImg))
            {
                UIHelper.SetImageWithDisplayKey(this.mGARBEZOImagePoolBG, cfg.DKPoolImg);
            }
        }

        /// <summary>
        /// contains tells each slot whether the local player is already queued. An empty slot uses
        /// it to choose between the joined tip and opening the wish pack.
        /// </summary>
        private void UpdatePlayerInfos() {
            var contains = this.mPlayerIds.Contains(G.PlayerID);
            for (int i = 0; i < 6; i++)
            {
                // Positions past the queue length get id 0, which PersonItem treats as empty; with
                // 2 players, slots 3 to 6 receive 0.
                this.mPersons[i].BindData(this.mPlayerIds.Count > i ? this.mPlayerIds[i] : 0, this.mActivityId, contains);
            }

            // The remaining-places count is 6 minus the queue size; for example, 4 queued players
            // gives 2.
            this.mGARBEZOTextNumDesc.text = LocalizationMgr.Format("Text_Actv_WishingPool_Tips1", 6 - this.mPlayerIds.Count);
            this.RefreshButton();
        }

        /// <summary>
        /// Rebuilds the queue and restarts the countdown from the ack. Only when a draw record is
        /// present does it show the pool effect and list winners, each reward pairing a player id
        /// (Key) with the item won (Value).
        /// </summary>
        private void OnPullActivityWishingPoolWishQueue(PullActivityWishingPoolWishQueueAck ack)
        {
            this.mPlayerIds.Clear();
            this.mPlayerIds.AddRange(ack.playerIds);
            this.UpdatePlayerInfos();
            
            this.mStartTime = ack.startTime;
            this.HandleUpdateStartTime();
            
            
            // Without a draw record the effect and marquees keep their current state, which after
            // OnShown means hidden.
            if (ack.drawRecord == null)
            {
                return;
            }
            
            this.mGoFxUiUIActvWishingPool.SetActive(true);

            foreach (var marquee in this.mMarqueelightItems) {
                marquee.Hide();
            }

            var idx = 0;
            // Winners fill the marquee lines in order, and the method returns once all six are
            // used, so further rewards are not shown.
            foreach (var item in ack.drawRecord.rewards)
            {
                if (idx >= this.mMarqueelightItems.Count)
                {
                    return;
                }
                
                this.mMarqueelightItems[idx++].BindData(item.Key, item.Value);
            }
        }

        
        /// <summary>
        /// Applies the same queue and countdown update as the pull ack and also refreshes the stage
        /// block, because a draw can change the wish count. When a draw record is present it
        /// requests the queue again, and the marquee is drawn from that reply.
        /// </summary>
        private void OnActivityWishingPoolDrawUpdate(ActivityWishingPoolDrawAck ack)
        {
            this.mPlayerIds.Clear();
            this.mPlayerIds.AddRange(ack.playerIds);
            this.UpdatePlayerInfos();

            this.mStartTime = ack.startTime;
            this.HandleUpdateStartTime();
            
            this.RefreshWishStageReward();
            
            if (ack.drawRecord != null) {
                G.Player.GetMeta<ActivityMeta>().ReqPullActivityWishingPoolWishQueueReq(this.mActivityId);
                return;
            }
        }

        /// <summary>
        /// Moves mStartTime forward by whole cycles of cfg.Time using integer division, in the same
        /// unit as GameTime.Time. For example, with start 1000, cycle 300 and now 1750: 750/300 =
        /// 2, so the start becomes 1600 and the countdown ends at 1900. Passing itself as the
        /// completion callback recomputes the next boundary each time the countdown ends. cfg.Time
        /// must be non-zero, or the division throws.
        /// </summary>
        private void HandleUpdateStartTime()
        {
            var cfg = CActvWishingPool.I(this.mContentId);
            this.mStartTime = (GameTime.Time - this.mStartTime) / cfg.Time * cfg.Time + this.mStartTime;
            UIHelper.StartTiming(this.mGARBEZOTextTxtDesc2, this.mStartTime + cfg.Time, "Text_Actv_WishingPool_Tips2", null,true, this.HandleUpdateStartTime);
        }

        /// <summary>
        /// A negative stage id hides the whole block. Otherwise the block shows the stage reward,
        /// the "wishCount/NeedTime" progress and the received badge. Claim visuals appear only when
        /// the threshold is met and the reward is not yet received; for example, wishCount 5 with
        /// NeedTime 5 shows them until received becomes true.
        /// </summary>
        private void RefreshWishStageReward()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            
            var wishingPoolStageCfgId = meta.GetCurrentWishingPoolStageCfgId(this.Data.ActivityId);
            if (wishingPoolStageCfgId < 0)
            {
                this.mGoStageReward.SetActive(false);
                return;
            }
            
            var wishingPoolStageRewardCfg = CActvWishingPoolStageReward.I(wishingPoolStageCfgId);
            
            this.mGoStageReward.SetActive(true);
            
            this.mItemUnitViewStageUIItemTemplate.Refresh(wishingPoolStageRewardCfg.RewardID);

            // Missing activity or pool data counts as zero wishes.
            var wishCount = G.Player.GetMeta<ActivityMeta>().GetActivityData(this.mActivityId)?.wishingPoolData?.wishCount ?? 0;
            this.mGARBEZOTextStageProgressCount.text = LocalizationMgr.Format("Text_Actv_Wishing_Counts", wishCount, wishingPoolStageRewardCfg.NeedTime);

            var received = meta.WishingPoolStageIsReceive(this.Data.ActivityId, wishingPoolStageCfgId);
            this.mGoStageReceived.SetActive(received);
            
            var claim = wishCount >= wishingPoolStageRewardCfg.NeedTime;
            this.mGoStageClaimBg.SetActive(claim && !received);
            this.mBtnStageClaimEffect.SetActive(claim && !received);
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(this.mActivityCfgId);
        }

        /// <summary>
        /// Opens the wishing pack for this activity, the same window an empty person slot opens.
        /// </summary>
        private void OnBtnBtnWishTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvWishingPack>(new UIActvWishingPackData()
            {
                ActivityId = this.mActivityId,
            });
        }

        private void OnBtnBtnJoinedTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.PopTips("Text_Actv_WishingPool_Joined");
        }

        private void OnBtnBtnRecordsListTrigger(GameObject go, PointerEventData data)
        {
            // The records and winner windows both receive the same activity data this window was
            // shown with.
            WndMgr.Show<UIActvWinRecord>(this.Data);
        }

        private void OnBtnBtnRewardListTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvWinnerList>(this.Data);
        }

        /// <summary>
        /// Reads the current stage id again at click time rather than caching it. The request
        /// result goes to CheckErrorCode, and the visuals update only when
        /// OnReceiveWishingPoolCountReward later fires.
        /// </summary>
        private void OnBtnStageClaimEffectTrigger(GameObject arg0, PointerEventData arg1)
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            
            var wishingPoolStageCfgId = meta.GetCurrentWishingPoolStageCfgId(this.Data.ActivityId);
            if (wishingPoolStageCfgId < 0)
            {
                return;
            }
 
            UIHelper.CheckErrorCode(meta.ReceiveWishingPoolCountRewardReq(this.mActivityId, wishingPoolStageCfgId));
        }
        
        /// <summary>
        /// Resolves every node by its path under the window root. The button GameObjects come back
        /// through the out parameters so RefreshButton and RefreshWishStageReward can toggle them.
        /// </summary>
        private void OnAutoLoad()
        {
            this.mGoTime = this.GameObject.FindByFullPath("Root/Animation/Top/Time");
            this.mGoPersonList = this.GameObject.FindByFullPath("Root/Animation/Page/List/PersonList");
            this.mGoPerson1 = this.GameObject.FindByFullPath("Root/Animation/Page/List/PersonList/Person1");
            this.mGoReward = this.GameObject.FindByFullPath("Root/Animation/Page/Reward");
            this.mGoMarqueelight1 = this.GameObject.FindByFullPath("Root/Animation/Page/Marqueelight/Marqueelight1");
            this.mGoFxUiUIActvWishingPool = this.GameObject.FindByFullPath("Root/Animation/Page/Reward/BG/Fx_Ui_UIActvWishingPool");
            this.mGoStageClaimBg = this.GameObject.FindByFullPath("Root/Animation/Page/StageReward/StageClaimBg");
            this.mGoStageReceived = this.GameObject.FindByFullPath("Root/Animation/Page/StageReward/StageReceived");
            this.mGoStageReward = this.GameObject.FindByFullPath("Root/Animation/Page/StageReward");
            this.mGARBEZOTextTxtTitle = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            this.mGARBEZOTextTxtDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            this.mGARBEZOTextTxt = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            this.mGARBEZOTextTxtDesc2 = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Btn/txt_desc_2");
            this.mGARBEZOImageBG = this.GameObject.GetComponent<GARBEZOImage>("Root/BG");
            this.mGARBEZOTextNumDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/List/txt_desc");
            this.mGARBEZOTextStageProgressCount = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/StageReward/StageProgressCount");
            this.mItemUnitViewStageUIItemTemplate = this.GameObject.GetComponent<ItemUnitView>("Root/Animation/Page/StageReward/StageUIItemTemplate");
            this.mGARBEZOImagePoolBG = this.GameObject.GetComponent<GARBEZOImage>("Root/Animation/Page/Reward/BG");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Top/btn_info", this.OnBtnBtnInfoTrigger, out this.mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Page/Btn/BtnJoined", this.OnBtnBtnJoinedTrigger, out this.mBtnBtnJoined);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Page/Btn/BtnRecordsList", this.OnBtnBtnRecordsListTrigger, out this.mBtnBtnRecordsList);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Page/Btn/BtnRewardList", this.OnBtnBtnRewardListTrigger, out this.mBtnBtnRewardList);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Page/Btn/BtnWish", this.OnBtnBtnWishTrigger, out this.mBtnBtnWish);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Page/StageReward/StageClaimEffect", this.OnBtnStageClaimEffectTrigger, out this.mBtnStageClaimEffect);
        }

        /// <summary>
        /// One winner line. Its load-time position is restored before each replay so the marquee
        /// tween always starts from the same place.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UIActvWishingPool), "Root/Animation/Page/Marqueelight/Marqueelight1")]
        private class MarqueelightItem : UIWidget
        {
            private float mStartX;
            private float mStartY;
            private float mStartZ;

            private UIAnimation mUIAnimationMarqueelight;

            private DOTweenAnimation mDOTweenAnimationMarqueelight;

            private GARBEZOText mGARBEZOTextTxtTitle1;

            protected override void OnLoad()
            {
                this.OnAutoLoad();

                // Captured once at load, before any tween has moved the node.
                this.mStartX = this.mGo.transform.localPosition.x;
                this.mStartY = this.mGo.transform.localPosition.y;
                this.mStartZ = this.mGo.transform.localPosition.z;
            }

            /// <summary>
            /// Shows the line if hidden, then fills the text. In the callback, the text already
            /// written by ShowPlayerBasicCacheInfo is combined with the item name and the
            /// comma-grouped count; if the item config is missing, that text is left as it is.
            /// </summary>
            public void BindData(long playerId, EndowItemData endowItemData)
            {
                if (!this.IsActive) {
                    this.Show();
                }
                
                UIHelper.ShowPlayerBasicCacheInfo(playerId, this.mGARBEZOTextTxtTitle1, null, null, null, "", true, cache =>
                {
                    var cfg = CItem.I(endowItemData.itemID);
                    if (cfg != null) {
                        var itemName = LocalizationMgr.Get( cfg.Name);
                        this.mGARBEZOTextTxtTitle1.text = LocalizationMgr.Format("Text_Actv_WishingPool_RewardList", this.mGARBEZOTextTxtTitle1.text, itemName, UIHelper.ThreeDigitsCommaSeparated(endowItemData.num));
                    }
                });

                // The position is reset before the tween is rebuilt, so a line reused
                // mid-animation does not start from where the last run stopped.
                this.mGo.transform.localPosition = new Vector3(this.mStartX, this.mStartY, this.mStartZ);

                // CreateTween rebuilds the tween from the current state, and DORestart plays it
                // from the beginning.
                this.mDOTweenAnimationMarqueelight.CreateTween();
                this.mDOTweenAnimationMarqueelight.DORestart();
            }

            public MarqueelightItem()
            {

            }

            public MarqueelightItem(GameObject go)
            {
                this.GameObject = go;
            }

            public UIAnimation UIAnimationMarqueelight
            {
                get { return this.mUIAnimationMarqueelight; }
            }

            public DOTweenAnimation DOTweenAnimationMarqueelight
            {
                get { return this.mDOTweenAnimationMarqueelight; }
            }

            public GARBEZOText GARBEZOTextTxtTitle1
            {
                get { return this.mGARBEZOTextTxtTitle1; }
            }

            /// <summary>
            /// An empty path fetches components on the line's own node; the title text is a child.
            /// </summary>
            private void OnAutoLoad()
            {
                this.mUIAnimationMarqueelight = this.mGo.GetComponent<UIAnimation>("");
                this.mDOTweenAnimationMarqueelight = this.mGo.GetComponent<DOTweenAnimation>("");
                this.mGARBEZOTextTxtTitle1 = this.mGo.GetComponent<GARBEZOText>("txt_title (1)");
            }
        }

        /// <summary>
        /// One queue slot: it shows an avatar and name when occupied, or a clickable "Person"
        /// placeholder when empty.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UIActvWishingPool), "Root/Animation/Page/List/PersonList/Person1")]
        private class PersonItem : UIWidget
        {

            protected UIPlayerAvatar mPlayerAvatar;

            private long mActivityId;
            private bool mInQueue;

            private GameObject mGoUIPlayerAvatar;

            private GameObject mGoPerson;

            private GARBEZOText mGARBEZOText;

            private GameObject mBtnPerson;

            protected override void OnLoad()
            {
                this.OnAutoLoad();

                // The avatar widget is created once at load on its node and only shown or hidden
                // afterwards.
                this.mPlayerAvatar = (UIPlayerAvatar) this.WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatar);
            }

            /// <summary>
            /// Stores the activity id and the local player's queued flag for the click handler. An
            /// id of zero or less marks an empty slot, which shows the placeholder and hides the
            /// avatar without touching the name text.
            /// </summary>
            public void BindData(long playerId, long activityId, bool inQueue)
            {
                this.mActivityId = activityId;
                this.mInQueue = inQueue;
                if (!this.IsActive) {
                    this.Show();
                }
                
                this.mGoPerson.SetActive(playerId <= 0);
                if (playerId <= 0)
                {
                    this.mPlayerAvatar.Hide();
                    return;
                }
                
                this.mPlayerAvatar.Show();

                UIHelper.ShowPlayerBasicCacheInfo(playerId, this.mGARBEZOText, this.mPlayerAvatar);
            }

            /// <summary>
            /// A click on the empty placeholder shows the joined tip if the local player is already
            /// queued, and otherwise opens the wishing pack.
            /// </summary>
            private void OnBtnPersonTrigger(GameObject go, PointerEventData data)
            {
                if (this.mInQueue)
                {
                    UIHelper.PopTips("Text_Actv_WishingPool_Joined");
                    return;
                }
                WndMgr.Show<UIActvWishingPack>(new UIActvWishingPackData()
                {
                    ActivityId = this.mActivityId,
                });
            }

            public PersonItem()
            {

            }

            public PersonItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoUIPlayerAvatar
            {
                get { return this.mGoUIPlayerAvatar; }
            }

            public GameObject GoPerson
            {
                get { return this.mGoPerson; }
            }

            public GARBEZOText GARBEZOText
            {
                get { return this.mGARBEZOText; }
            }

            public GameObject BtnPerson
            {
                get { return this.mBtnPerson; }
            }

            /// <summary>
            /// mGoPerson and mBtnPerson point to the same "Person" node, so the click target exists
            /// only while the slot is empty.
            /// </summary>
            private void OnAutoLoad()
            {
                this.mGoUIPlayerAvatar = this.mGo.FindByFullPath("UIPlayerAvatar");
                this.mGoPerson = this.mGo.FindByFullPath("Person");
                this.mGARBEZOText = this.mGo.GetComponent<GARBEZOText>("txt");
                this.mBtnPerson = this.mGo.FindByFullPath("Person");
                UIHelper.AddListener(EventTriggerType.PointerClick, this.mBtnPerson, this.OnBtnPersonTrigger);
            }
        }
    }
}
