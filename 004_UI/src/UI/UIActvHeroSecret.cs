/*
 * Shows a hero-secret activity window: the player picks a hero, sees which of that hero's secrets
 * are unlocked in a recycled scroll list, and tracks point progress toward a fixed row of
 * milestone rewards and a final hero reward. OnShown picks the hero, then RefreshView reads the
 * config tables and binds the secret cells and the reward widgets, and RefreshViewProgress fills
 * the bar. The window and both nested widgets listen to activity events on their own and redraw
 * when the event concerns their hero. Choosing a hero in the list window, or opening a pending
 * question for another hero, changes mHeroCfgId and rebuilds the view.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO.Localization;
using Red;

namespace UI
{
    [Identifier(-1810560851)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSecret.prefab", "Window", UILabel.FullScreen)]
    public class UIActvHeroSecret : UIBase<UIActivityData>
    {
        /// <summary>
        /// Secret ids for the current hero's group; the loop scroll reads them by index through
        /// BindSecretData, so it is refilled before totalCount is set.
        /// </summary>
        private List<int> mSecretIds = new List<int>();
        /// <summary>
        /// Exactly REWARD_ITEM_NUM widgets, created once in OnLoad and reused for every hero;
        /// RefreshView indexes them by position in the reward group.
        /// </summary>
        private List<RewardItem> mRewardItems = new List<RewardItem>();
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content id of the activity config, the key into CHeroSecretActv for the main hero and
        /// the reward group.
        /// </summary>
        private int mContentID;
        private int mHeroCfgId;
        private int mGroupId;
        /// <summary>
        /// Number of milestone reward nodes looked up under RewardItems in OnLoad.
        /// </summary>
        private const int REWARD_ITEM_NUM = 4;

        /// <summary>
        /// One milestone reward node: its item icon, the point value needed, a received mark, a red
        /// point and a click that claims it or explains it.
        /// </summary>
        [UINodeDescribe(typeof(UIActvHeroSecret), "Root/OtherReward/Detailed/RewardItems/Item")]
        class RewardItem : UIWidget
        {
            private int mRewardId;
            private long mActivityId;
            private GameObject mGoReceive;
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GARBEZOText mGARBEZOTextNum;

            public RewardItem()
            {
            }

            public RewardItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoReceive => mGoReceive;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
            public GARBEZOText GARBEZOTextNum => mGARBEZOTextNum;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<int>(TEventType.OnActivityHeroSecretRewardStatusUpdate, OnActivityHeroSecretRewardStatusUpdate, this);
            }
            
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }
            
            /// <summary>
            /// Shows the widget again if needed, because the window's OnHidden hides every reward
            /// item, then attaches the red point keyed by activity and reward id and draws the
            /// icon, point value and received mark.
            /// </summary>
            public void BindData(long activityId, int rewardId)
            {
                if (!IsActive)
                {
                    Show();
                }
                mActivityId = activityId;
                mRewardId = rewardId;
                var rewardStatus = G.Player.GetMeta<ActivityMeta>().GetHeroSecretRewardStatus();
                RedPointComponentHelper.AddRedPoint(mGo, RedPointType.ActivityHeroSecret, mActivityId, mRewardId, RedPointMode.Point, true);

                var cfg = CHeroSecretActvReward.I(mRewardId);
                ItemUnitViewUIItemTemplate.Refresh(cfg.Reward);
                GARBEZOTextNum.text = cfg.Point.ToString();
                RefreshView(rewardStatus);
            }

            /// <summary>
            /// The reward status is a bit mask; the mark shows when this reward's Sign bit is set,
            /// e.g. Sign 4 with status 5 gives 4 &amp; 5 = 4, so it shows, while status 3 gives 0
            /// and hides it.
            /// </summary>
            private void RefreshView(int rewardStatus)
            {
                var cfg = CHeroSecretActvReward.I(mRewardId);
                mGoReceive.SetActive((cfg.Sign & rewardStatus) > 0);
            }
            
            private void OnActivityHeroSecretRewardStatusUpdate(int rewardStatus)
            {
                RefreshView(rewardStatus);
            }
            
            /// <summary>
            /// Sends the claim request only if ActivityMeta's check returns success; any other code
            /// shows a tip with the reward's contents, anchored above the item icon.
            /// </summary>
            private void OnBtnItemTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                var actvMeta = G.Player.GetMeta<ActivityMeta>();
                if (actvMeta.CheckCanGetHeroSecretRewardReq(mActivityId, mRewardId) == ErrCodeCommon.ErrCodeSuccess)
                {
                    actvMeta.ReqGetHeroSecretRewardReq(mActivityId, mRewardId);
                    return;
                }

                var cfg = CHeroSecretActvReward.I(mRewardId);
                var rt = ItemUnitViewUIItemTemplate.iconImage.transform as RectTransform;
                WndMgr.Show<UIBubbleTip>(new BubbleTipData { title = "", arrowDir = ArrowDir.Down, rectTransform = rt, rewardID = cfg.Reward });
            }

            private void OnAutoLoad()
            {
                mGoReceive = mGo.FindByFullPath("Receive");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mGARBEZOTextNum = mGo.GetComponent<GARBEZOText>("Num");
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnItemTrigger, false);
            }
        }

        /// <summary>
        /// One cell of the recycled secret list, drawn as locked or unlocked for its hero and
        /// secret id.
        /// </summary>
        [UINodeDescribe(typeof(UIActvHeroSecret), "Root/Content/Viewport/Secret")]
        class SecretItem : UIWidget
        {
            private int mHeroCfgId;
            private int mSecretId;

            private GameObject mGoSecretUnknown;
            private GameObject mGoSecretKnown;
            private GameObject mGoImgIcon;
            private GARBEZOText mGARBEZOTextSecretKnown;

            public SecretItem()
            {
            }

            public SecretItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoSecretUnknown => mGoSecretUnknown;
            public GameObject GoSecretKnown => mGoSecretKnown;
            public GameObject GoImgIcon => mGoImgIcon;
            public GARBEZOText GARBEZOTextSecretKnown => mGARBEZOTextSecretKnown;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<int>(TEventType.OnActivityHeroSecretUpdate, OnActivityHeroSecretUpdate, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            public void BindData(int heroCfgId, int secretId)
            {
                mHeroCfgId = heroCfgId;
                mSecretId = secretId;
                RefreshView();
            }

            /// <summary>
            /// If either the hero or the secret config is missing, the cell's objects are left as
            /// they were. Otherwise the unknown panel and the icon show while locked, and the
            /// description text is written only once the secret is known.
            /// </summary>
            private void RefreshView()
            {
                var hasSecret = G.Player.GetMeta<ActivityMeta>().CheckHeroSecretHeroHasSecret(mHeroCfgId, mSecretId);
                var cfg = CHero.I(mHeroCfgId);
                var secretCfg = CHeroSecret.I(mSecretId);
                if (cfg == null || secretCfg == null)
                {
                    return;
                }
                
                mGoSecretUnknown.SetActive(!hasSecret);
                mGoSecretKnown.SetActive(hasSecret);
                mGoImgIcon.SetActive(!hasSecret);

                if (hasSecret)
                {
                    GARBEZOTextSecretKnown.text = secretCfg.Desc;
                }
            }

            /// <summary>
            /// Events for other heroes are ignored, so only the cells of the displayed hero redraw.
            /// </summary>
            private void OnActivityHeroSecretUpdate(int heroCfgId)
            {
                if (heroCfgId != mHeroCfgId)
                {
                    return;
                }

                RefreshView();
            }

            private void OnAutoLoad()
            {
                mGoSecretUnknown = mGo.FindByFullPath("SecretUnknown");
                mGoSecretKnown = mGo.FindByFullPath("SecretKnown");
                mGoImgIcon = mGo.FindByFullPath("Img_icon");
                mGARBEZOTextSecretKnown = mGo.GetComponent<GARBEZOText>("SecretKnown");
            }
        }

        protected GameObject mGoInfo;
        protected GameObject mGoTime;
        protected GameObject mGoSecret;
        protected GameObject mGoItem;
        protected GameObject mGoDetailed;
        protected GameObject mGoRewardItems;
        protected GameObject mGoItemFX21;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxt;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTimer;
        protected GARBEZOText mGARBEZOTextFinalTxt;
        protected GARBEZOText mGARBEZOTextTxtNum;
        protected Slider mSliderSlider;
        protected GARBEZOText mGARBEZOTextDes;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectContent;
        protected GARBEZOText mGARBEZOTextTxtFavor;
        protected GARBEZOText mGARBEZOTextTxtPoint;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected GameObject mBtnInfo;
        protected GameObject mBtnQuestion;
        protected GameObject mBtnChangeHero;
        protected GameObject mBtnDailyGift;


        /// <summary>
        /// Registers the loop scroll with BindSecretData as its cell binder, then wraps the four
        /// reward nodes: index 0 is named "Item" and the others "Item (1)" to "Item (3)".
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<SecretItem>(mLoopVerticalScrollRectContent, mGoSecret, BindSecretData, this.WidgetContainer);
            for (int i = 0; i < REWARD_ITEM_NUM; i++)
            {
                var path = $"Item ({i})";
                if (i == 0)
                {
                    path = "Item";
                }
                var go = mGoRewardItems.FindByFullPath(path);
                mRewardItems.Add(new RewardItem(go));
            }
        }


        /// <summary>
        /// The hero comes from the pending question if there is one, otherwise from the content
        /// config's MainHero. When neither gives a positive id, the method returns before adding
        /// the red point and before RefreshView.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            var meta = G.Player.GetMeta<ActivityMeta>();
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextDes, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo, null, mGoTime);

            // The timer counts down toward NextDayUpdateUtcTs and is stopped again in OnHidden.
            UIHelper.StartTiming(mGARBEZOTextTimer, G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs, null, null, true);
            mHeroCfgId = meta.GetHeroSecretQuestionHeroCfgId();
            // A pending question opens its window immediately, for the hero the question belongs
            // to.
            if (meta.GetHeroSecretQuestionId() > 0)
            {
                WndMgr.Show<UIActvHeroSecretQuestion>(
                    new UIActvHeroSecretQuestionData { heroCfgId = mHeroCfgId, activityId = mActivityId });
            }
            
            if (mHeroCfgId <= 0)
            {
                mHeroCfgId = CHeroSecretActv.I(mContentID).MainHero;
            }
            
            if (mHeroCfgId <= 0)
            {
                return;
            }
            
            RedPointComponentHelper.AddRedPoint(mBtnQuestion, RedPointType.ActivityHeroSecretQuestion, mActivityId, RedPointMode.Point, true);
            
            // Only when the data marks the first show does it ask ActivityMeta to pop the
            // added-secret tips for the hero.
            if (Data.FirstStatus)
            {
                meta.PopAddHeroSecretTips(mHeroCfgId);
            }

            RefreshView();
        }
        
        /// <summary>
        /// Besides stopping the timer, hides the reward widgets and closes any open question
        /// window, which OnShown or the question button may have opened.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(mGARBEZOTextTimer);
            foreach (var rewardItem in mRewardItems)
            {
                rewardItem.Hide();
            }
            WndMgr.Hide<UIActvHeroSecretQuestion>();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnActivityHeroSecretProgressUpdate, OnActivityHeroSecretProgressUpdate, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnActivityHeroSecretUpdate, OnActivityHeroSecretUpdate, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnActivityHeroSecretFinalUpdate, OnActivityHeroSecretFinalUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Builds the view in steps: the hero's first CHeroSecretActv entry gives the secret group
        /// and final reward, the group gives the secret list, and the content's reward group gives
        /// the milestones. A missing table entry at any step returns early, leaving later parts as
        /// drawn before. The favor and point texts come from the first secret's config.
        /// </summary>
        private void RefreshView()
        {
            CHeroSecretActv.Instance.Hero2Id.TryGetValue(mHeroCfgId, out var cfgIds);
            if (cfgIds == null)
            {
                return;
            }

            var cfg = CHeroSecretActv.I(cfgIds.Vals[0]);
            if (cfg == null)
            {
                return;
            }
            mGroupId = cfg.Group;
            CHeroSecret.Instance.Group2Ids.TryGetValue(mGroupId, out var secretIds);
            if (secretIds == null)
            {
                return;
            }
            mSecretIds.Clear();
            mSecretIds.AddRange(secretIds.Vals);

            mLoopVerticalScrollRectContent.totalCount = mSecretIds.Count;
            mLoopVerticalScrollRectContent.RefreshCells();
            
            var secretCfg = CHeroSecret.I(mSecretIds[0]);
            var heroCfg = CHero.I(mHeroCfgId);
            mGARBEZOTextTxtFavor.text = LocalizationMgr.Format("Text_HeroSecret_FavorReward", LocalizationMgr.Get(heroCfg.Name), secretCfg.FavorReward);
            mGARBEZOTextTxtPoint.text = LocalizationMgr.Format("Text_HeroSecret_PointReward", secretCfg.PointReward);
            
            mEffectDisplayRole.DisplayKey = heroCfg.DKSpine;
            var heroName = LocalizationMgr.Get(heroCfg.Name);
            mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_HeroSecret_Title", heroName);
            mItemUnitViewUIItemTemplate.Refresh(cfg.FinalReward);
            
            
            var rewardGroup = CHeroSecretActv.I(mContentID).RewardGroup;
            CHeroSecretActvReward.Instance.Group2Ids.TryGetValue(rewardGroup, out var rewardCfg);
            if (rewardCfg == null)
            {
                return;
            }

            // Positions and nodes are collected in the same order so UpdateChildrenPosX can place
            // each node along the bar by its point value against MaxPoint.
            var localPosList = new List<long>();
            var rewardItemList = new List<GameObject>();
            
            for (int i = 0; i < rewardCfg.Ids.Count; i++)
            {
                var point = CHeroSecretActvReward.I(rewardCfg.Ids[i]).Point;
                
                mRewardItems[i].BindData(mActivityId, rewardCfg.Ids[i]);
                localPosList.Add(point);
                rewardItemList.Add(mRewardItems[i].GameObject);
            }

            // The FX on the final reward shows according to CheckHeroSecretHasFinalReward for this
            // hero.
            mGoItemFX21.SetActive(G.Player.GetMeta<ActivityMeta>().CheckHeroSecretHasFinalReward(mHeroCfgId));
            UIHelper.UpdateChildrenPosX(mGoRewardItems.transform, rewardCfg.MaxPoint, localPosList, rewardItemList);
            mGARBEZOTextFinalTxt.text = LocalizationMgr.Format("Text_HeroSecret_FinalReward", heroName, heroName);
            RefreshViewProgress();
        }
        
        /// <summary>
        /// Progress is capped at MaxPoint before drawing, e.g. progress 130 with MaxPoint 100 gives
        /// 100 and 100 in the text and a slider value of 1.0. Progress 40 gives 0.4.
        /// </summary>
        private void RefreshViewProgress()
        {
            var rewardGroup = CHeroSecretActv.I(mContentID).RewardGroup;
            CHeroSecretActvReward.Instance.Group2Ids.TryGetValue(rewardGroup, out var rewardCfg);
            if (rewardCfg == null)
            {
                return;
            }
            var progress = G.Player.GetMeta<ActivityMeta>().GetHeroSecretProgress();
            var maxPoint = rewardCfg.MaxPoint;
            progress = System.Math.Min(progress, maxPoint);
            mGARBEZOTextTxtNum.text = LocalizationMgr.Format("Text_x/y", progress, maxPoint);
            mSliderSlider.value = progress * 1.0f / maxPoint;
        }

        /// <summary>
        /// Called by the loop scroll for each visible cell; indexes outside mSecretIds are ignored.
        /// </summary>
        private void BindSecretData(SecretItem secret, int index)
        {
            if (index < 0 || index >= mSecretIds.Count)
            {
                return;
            }
                
            secret.BindData(mHeroCfgId, mSecretIds[index]);
        }
        
        /// <summary>
        /// Handed to the hero list window as its selectAction, so a pick there rebuilds this window
        /// for the new hero.
        /// </summary>
        private void SelectHero(int heroCfgId)
        {
            mHeroCfgId = heroCfgId;
            RefreshView();
        }
        
        private void OnActivityHeroSecretProgressUpdate(long progress)
        {
            RefreshViewProgress();
        }

        /// <summary>
        /// Secret and final-reward events for another hero are ignored; for the shown hero the
        /// whole view is rebuilt.
        /// </summary>
        private void OnActivityHeroSecretUpdate(int heroCfgId)
        {
            if (heroCfgId != mHeroCfgId)
            {
                return;
            }
            
            RefreshView();
        }

        private void OnActivityHeroSecretFinalUpdate(int heroCfgId)
        {
            if (heroCfgId != mHeroCfgId)
            {
                return;
            }
            
            RefreshView();
        }

        private void OnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        /// <summary>
        /// If a question is pending for a different hero, the view first switches to that hero so
        /// the question window and this window show the same hero.
        /// </summary>
        private void OnBtnQuestionTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            var questionId = meta.GetHeroSecretQuestionId();
            var questionHeroCfgId = meta.GetHeroSecretQuestionHeroCfgId();
            if (questionId > 0 && questionHeroCfgId != mHeroCfgId)
            {
                mHeroCfgId = questionHeroCfgId;
                RefreshView();
            }
            WndMgr.Show<UIActvHeroSecretQuestion>(
                new UIActvHeroSecretQuestionData { heroCfgId = mHeroCfgId, activityId = mActivityId });
        }
        
        private void OnBtnChangeHeroTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIActvHeroSecretList>(new UIActvHeroSecretListData { cfgId = mActivityCfgId, selectAction = SelectHero });
        }
        
        /// <summary>
        /// Asks ActivityMeta to claim the hero's final reward and shows a tip for any code other
        /// than success.
        /// </summary>
        private void OnBtnDailyGiftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var code = G.Player.GetMeta<ActivityMeta>().ReqGetHeroFinalRewardReq(mActivityId, mHeroCfgId);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
            }
        }
        
        private void OnAutoLoad()
        {
            mGoInfo = GameObject.FindByFullPath("Root/Top/Info");
            mGoTime = GameObject.FindByFullPath("Root/Top/Time");
            mGoSecret = GameObject.FindByFullPath("Root/Content/Viewport/Secret");
            mGoItem = GameObject.FindByFullPath("Root/OtherReward/Detailed/RewardItems/Item");
            mGoDetailed = GameObject.FindByFullPath("Root/OtherReward/Detailed");
            mGoRewardItems = GameObject.FindByFullPath("Root/OtherReward/Detailed/RewardItems");
            mGoItemFX21 = GameObject.FindByFullPath("Root/FinalReward/DailyGift/Item_FX_21");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/Txt");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_title");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt");
            mGARBEZOTextTimer = GameObject.GetComponent<GARBEZOText>("Root/Question/Timer");
            mGARBEZOTextFinalTxt = GameObject.GetComponent<GARBEZOText>("Root/FinalReward/Txt (1)");
            mGARBEZOTextTxtNum = GameObject.GetComponent<GARBEZOText>("Root/OtherReward/txt _num");
            mSliderSlider = GameObject.GetComponent<Slider>("Root/OtherReward/Detailed/Slider");
            mGARBEZOTextDes = GameObject.GetComponent<GARBEZOText>("Root/Top/Des");
            mLoopVerticalScrollRectContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content");
            mGARBEZOTextTxtFavor = GameObject.GetComponent<GARBEZOText>("Root/Top/RewardContent/TxtFavor");
            mGARBEZOTextTxtPoint = GameObject.GetComponent<GARBEZOText>("Root/Top/RewardContent/TxtPoint");
            mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("Root/FinalReward/UIItemTemplate");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Question", OnBtnQuestionTrigger, out mBtnQuestion);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/ChangeHero", OnBtnChangeHeroTrigger, out mBtnChangeHero);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/FinalReward/DailyGift", OnBtnDailyGiftTrigger, out mBtnDailyGift);
        }
    }
}
