/*
 * Runs the alliance gift window: a scrolling list of gifts for the selected tab (rally or buy), a
 * gift level bar drawn over heart images, and a reward chest with its progress slider. Each redraw
 * reads player state from UnionMeta and goes through RefreshGiftUI, and the events registered in
 * RegisterEvent lead back to that same redraw. A claim starts at a slot's button, which sends a
 * UnionMeta request; on success the slot hands its on-screen positions to the window. The window
 * keeps those positions by gift ID until the reward event arrives, then flies score and items from
 * them. OnLoad binds the nodes, tabs, scroll list and heart images that every later redraw relies
 * on.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;
using DG.Tweening;

using GameCommon;
using GameCommon.Endow;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;

namespace UI
{        
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceGift.prefab", "Window", UILabel.Window)]
    [Identifier(1748242291)]
    public class UIAllianceGift : UIBase
    {
        /// <summary>
        /// Gift type of the selected tab: OnClickTab sets Rally for tab 0 and Buy for tab 1.
        /// ShowGiftInfo lists only this type, and OnRefreshUnionGiftUI ignores events for other
        /// types.
        /// </summary>
        private alteria.UnionGiftType mGiftType;
        /// <summary>
        /// Item and reward IDs of the chest currently shown. ShowChestInfo sets them, and
        /// OnBtnBoxTrigger reads them for the reward tip when the chest is not ready.
        /// </summary>
        private int mChestItemID;
        private int mChestRewardID;

        /// <summary>
        /// Gifts of mGiftType in display order. The scroll list's totalCount follows its Count, and
        /// ProviderData binds cell index i to entry i.
        /// </summary>
        private List<alteria.UnionPlayerGiftInfo> mGiftInfos = new List<alteria.UnionPlayerGiftInfo>();

        /// <summary>
        /// One image per chest level, found as Img1 to ImgN under Background in OnLoad; image i is
        /// lit once the gift level is above i.
        /// </summary>
        private List<Image> mHeartRedImages = new List<Image>();

        /// <summary>
        /// Colour put back on hearts not yet reached. OnLoad overwrites it on each pass, so it ends
        /// as the colour of the last heart image.
        /// </summary>
        private Color mOriginalHeartRedColor;
        
        /// <summary>
        /// Fly target for score: the heart of the next level, set in ShowGiftLevelInfo.
        /// </summary>
        private UIResourceFly.FlyPositionData mGiftScorePosition;
        /// <summary>
        /// Fly target for chest score: the left end of the chest slider, set in ShowChestInfo.
        /// </summary>
        private UIResourceFly.FlyPositionData mChestScorePosition;
        /// <summary>
        /// Start points for fly animations, keyed by gift ID. OnClaimGift records them after a
        /// claim request passes, and OnGetUnionGiftReward uses them up.
        /// </summary>
        private Dictionary<long, Vector3> mScoreStartPositions = new Dictionary<long, Vector3>();
        private Dictionary<long, Vector3> mGiftStartPositions = new Dictionary<long, Vector3>();

        protected GameObject mGoSliderItem;
        protected GameObject mGoLevelInfo;
        protected GameObject mGoTemplate;
        protected GameObject mGoEmpty;
        protected GameObject mGoToggle;
        protected GameObject mGoNormal;
        protected GameObject mGoAdvance;
        protected GameObject mGoChestReceived;
        protected GameObject mGoBackground;
        protected GARBEZOText mGARBEZOTextChestName;
        protected GARBEZOImage mGARBEZOImageBox;
        protected DOTweenAnimation mDOTweenAnimationBox;
        protected Slider mSliderChestProgress;
        protected GARBEZOText mGARBEZOTextChestCount;
        protected Slider mSliderGiftSliderItem;
        protected GARBEZOText mGARBEZOTextLevelTitle;
        protected Slider mSliderLevelSlider;
        protected TabGroupController mTabGroupControllerTabs;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;
        protected GARBEZOText mGARBEZOTextTextLimit;
        protected GARBEZOImage mGARBEZOImageBtnClaimAll;
        protected Toggle mToggleToggle;
        protected GARBEZOImage mGARBEZOImageBoxBg;
        protected GARBEZOText mGARBEZOTextLevelNum;
        protected GARBEZOText mGARBEZOJumpTxt;
        protected GameObject mBtnBox;
        protected GameObject mBtnRuleInfo;
        protected GameObject mBtnJump;
        protected GameObject mBtnClose;
        protected GameObject mBtnClaimAll;
        protected GameObject mBtnExp;

        /// <summary>
        /// One list cell. It shows a gift's reward, exp, source line and countdown, and sends the
        /// claim request for that gift. Through OnClaim it tells the owning window where its exp
        /// label and reward item sit on screen.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceGift), "Root/Animation/Content1/ScrollView/Viewport/Template")]
        class UIAllianceGiftSlotItem : UIWidget
        {
            /// <summary>
            /// Arguments are the gift ID, the exp label position and the reward item position, all
            /// taken from transform.position. ProviderData sets this on every bind and OnHide
            /// clears it.
            /// </summary>
            public Action<long, Vector3, Vector3> OnClaim;
            private alteria.UnionGiftType mGiftType;
            private alteria.UnionPlayerGiftInfo mGiftInfo;

            private GameObject mGoUIItemTemplate;
            private GameObject mGoTxtReceived;
            private GameObject mGoExp;
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GARBEZOText mGARBEZOTextTxtName;
            private GARBEZOText mGARBEZOTextTxtSource;
            private GARBEZOText mGARBEZOTextTxtTime;
            private GARBEZOText mGARBEZOTextTextNum;
            private GameObject mBtnClaim;

            public UIAllianceGiftSlotItem()
            {
            }

            public UIAllianceGiftSlotItem(GameObject go)
            {
                base.GameObject = go;
            }

            public GameObject GoUIItemTemplate => mGoUIItemTemplate;
            public GameObject GoTxtReceived => mGoTxtReceived;
            public GameObject GoExp => mGoExp;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
            public GARBEZOText GARBEZOTextTxtName => mGARBEZOTextTxtName;
            public GARBEZOText GARBEZOTextTxtSource => mGARBEZOTextTxtSource;
            public GARBEZOText GARBEZOTextTxtTime => mGARBEZOTextTxtTime;
            public GARBEZOText GARBEZOTextTextNum => mGARBEZOTextTextNum;
            public GameObject BtnClaim => mBtnClaim;

            protected override void OnLoad()
            {
                OnAutoLoad();
                mGoUIItemTemplate.SetActive(true);
            }

            /// <summary>
            /// Cells are reused by the loop scroll list, so whenever a cell hides, the countdown on
            /// its time text is stopped and its link back to the window is dropped.
            /// </summary>
            protected override void OnHide()
            {
                UIHelper.StopTiming(mGARBEZOTextTxtTime);
                OnClaim = null;
                base.OnHide();
            }

            /// <summary>
            /// Rebinds a possibly recycled cell. The old countdown is stopped first because the
            /// time text may still be counting for the previous gift. The claim button and the
            /// received label show opposite states of giftInfo.received, and exp and reward come
            /// from the gift config found by giftCfgID.
            /// </summary>
            public void BindData(alteria.UnionGiftType giftType, alteria.UnionPlayerGiftInfo giftInfo)
            {
                UIHelper.StopTiming(mGARBEZOTextTxtTime);
                mGiftType = giftType;
                mGiftInfo = giftInfo;
                this.mBtnClaim.gameObject.SetActive(!giftInfo.received);
                mGoTxtReceived.SetActive(giftInfo.received);
                CUnionGiftCfgCfg cfg = CUnionGiftCfg.I(giftInfo.giftCfgID);
                mGARBEZOTextTextNum.text = UIHelper.ThreeDigitsCommaSeparated(cfg.GetExp);
                this.mItemUnitViewUIItemTemplate.Refresh(cfg.Reward);
                // 直接绑定服务器传送的UI数据
                if (this.mGiftType == alteria.UnionGiftType.Rally) {
                    if (string.IsNullOrEmpty(giftInfo.playerName))
                    {
                        mGARBEZOTextTxtSource.text = "Text_Guild_gift_source_rally_anonymity"; // 匿名
                    }
                    else
                    {
                        mGARBEZOTextTxtSource.text = LocalizationMgr.Format("Text_Guild_gift_source_rally", giftInfo.playerName);
                    }
                } else if (this.mGiftType == alteria.UnionGiftType.Buy) {
                    // Buy gifts take the pack name from the pack config by sourceCfgID. If that is
                    // missing or empty, the server's name for the current language is used, else
                    // an empty string. The result is then passed through LocalizationMgr.Get, and
                    // the anonymous key is used when playerName is empty.
                    string name = CPack.I(giftInfo.sourceCfgID)?.Name ?? "";
                    if (string.IsNullOrEmpty(name))
                    {
                        string language = LocalizationMgr.CurrentLanguage;
                        name = giftInfo.giftNames.GetValueOrDefault(language, "");
                    }
                    name = LocalizationMgr.Get(name);
                    if (string.IsNullOrEmpty(giftInfo.playerName))
                    {
                        mGARBEZOTextTxtSource.text = LocalizationMgr.Format("Text_Guild_gift_source_pay_anonymity", name); // 匿名
                    }
                    else
                    {
                        mGARBEZOTextTxtSource.text = LocalizationMgr.Format("Text_Guild_gift_source_pay", giftInfo.playerName, name);
                    }
                }
                
                // 倒计时
                UIHelper.StartTiming(this.mGARBEZOTextTxtTime, giftInfo.endTime, 
                    "Text_Guild_gift_time_tip",
                    onEnd: () => {
                        EventMgr.I.FireEvent(TEventType.OnRefreshUnionGiftUI, this.mGiftType);
                    });
            }
            
            /// <summary>
            /// The request's error code is checked first, and the positions go to the window only
            /// on success, so a failed claim records no fly start points.
            /// </summary>
            private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                var errorCode = meta.ReqGetUnionGiftReward(mGiftInfo.giftID);
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                    return;
                }
                
                OnClaim?.Invoke(mGiftInfo.giftID, mGoExp.transform.position, mGoUIItemTemplate.transform.position);
            }

            /// <summary>
            /// Paths are relative to the cell root. The click listener is added once here, not on
            /// each bind, and it reads mGiftInfo at click time, so it claims the gift from the
            /// latest bind.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("UIItemTemplate");
                mGoTxtReceived = mGo.FindByFullPath("TxtReceived");
                mGoExp = mGo.FindByFullPath("Exp");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("txtName");
                mGARBEZOTextTxtSource = mGo.GetComponent<GARBEZOText>("txtsource");
                mGARBEZOTextTxtTime = mGo.GetComponent<GARBEZOText>("txttime");
                mGARBEZOTextTextNum = mGo.GetComponent<GARBEZOText>("Exp/text_num");
                mBtnClaim = mGo.FindByFullPath("Btn_Claim");
                UIHelper.AddListener(EventTriggerType.Click, mBtnClaim, OnBtnClaimTrigger, false);
            }

        }

        #region 模板方法

        /// <summary>
        /// Scroll cells are created from mGoTemplate and filled through ProviderData. The heart
        /// loop looks up images by name under Background; for example, MaxLevel 5 finds Img1 to
        /// Img5 at list indices 0 to 4.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            this.mTabGroupControllerTabs.AddInitItemEvent(InitTagBarFunc);
            this.mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);

            LoopScrollFactory.Create<UIAllianceGiftSlotItem>(mLoopVerticalScrollRectScrollView, this.mGoTemplate, ProviderData, this.WidgetContainer);
            
            mToggleToggle.onValueChanged.AddListener(OnToggleToggleTrigger);

            for (int i = 0; i < CUnionChestCfg.Instance.MaxLevel; i++)
            {
                string path = $"Img{i+1}";
                var img = mGoBackground.FindByFullPath(path).GetComponent<Image>();
                mHeartRedImages.Add(img);
                mOriginalHeartRedColor = img.color;
            }
        }

        /// <summary>
        /// Requests current gifts from the server, then draws at once from what UnionMeta holds
        /// now. The OnGetUnionGift event handler redraws again when it fires.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            G.Player.GetMeta<UnionMeta>().ReqGetUnionGift();

            // Tab 0 is the rally tab; see OnClickTab.
            this.mTabGroupControllerTabs.SwitchTab(0, true);
            this.RefreshGiftUI(false);
            
            // 奖励宝箱红点
            RedPointComponentHelper.AddRedPoint(this.mBtnBox, Red.RedPointType.UnionGiftChest, redPointMode: Red.RedPointMode.Point);
        }

        /// <summary>
        /// Adds count red points to each tab's Red child: tab 0 counts rally gifts and tab 1 counts
        /// buy gifts. A tab without a Red child gets none.
        /// </summary>
        void InitTagBarFunc(int index, GameObject obj)
        {
            if (index == 0)
            {
                GameObject goRed = obj.FindByFullPath("Red");
                if (goRed == null) return;
                RedPointComponentHelper.AddRedPoint(goRed, Red.RedPointType.UnionGift,  alteria.UnionGiftType.Rally, redPointMode: Red.RedPointMode.Count);
            }
            else if (index == 1)
            {
                GameObject goRed = obj.FindByFullPath("Red");
                if (goRed == null) return;
                RedPointComponentHelper.AddRedPoint(goRed, Red.RedPointType.UnionGift,  alteria.UnionGiftType.Buy, redPointMode: Red.RedPointMode.Count);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
        
        /// <summary>
        /// Every handler is registered with this window as owner, so UnregisterEvent removes them
        /// all with one owner-based call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnGetUnionGift, OnGetUnionGift, this);
            EventMgr.I.RegisterEvent<long, int, List<alteria.EndowItemData>>(TEventType.OnGetUnionGiftReward, OnGetUnionGiftReward, this);
            EventMgr.I.RegisterEvent<alteria.UnionGiftType>(TEventType.OnGetUnionAllGiftReward, OnGetUnionAllGiftReward, this);
            EventMgr.I.RegisterEvent<alteria.UnionGiftType>(TEventType.OnRefreshUnionGiftUI, OnRefreshUnionGiftUI, this);
            EventMgr.I.RegisterEvent(TEventType.OnUnionGiftChestChanged, OnUnionGiftChestChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region 主要行为 事件响应

        /// <summary>
        /// The toggle shows the inverse of ShowBuyPlayerName, so the request sends !isOn. For
        /// example, switching it on sends false.
        /// </summary>
        private void OnToggleToggleTrigger(bool isOn)
        {
            G.Player.GetMeta<UnionMeta>().ReqChangeUnionShowBuyPlayerName(!isOn);
        }
        
        /// <summary>
        /// Only indices 0 and 1 change the type and the jump text; any other index keeps the
        /// previous type but still redraws. This path passes true, which reaches RefreshCells,
        /// unlike the event-driven redraws.
        /// </summary>
        void OnClickTab(int tabIndex)
        {
            switch (tabIndex)
            {
                case 0:
                    this.mGiftType = alteria.UnionGiftType.Rally;
                    this.mGARBEZOJumpTxt.text = "Text_Guild_gift_jump_tips1";
                    break;
                case 1:
                    this.mGiftType = alteria.UnionGiftType.Buy;
                    this.mGARBEZOJumpTxt.text = "Text_Guild_gift_jump_tips2";
                    break;
            }

            this.RefreshGiftUI(true);
        }

        void ProviderData(UIAllianceGiftSlotItem item, int index)
        {
            // An out-of-range index leaves the cell unbound.
            if (index >= this.mGiftInfos.Count || index < 0)
                return;

            item.BindData(this.mGiftType, this.mGiftInfos[index]);
            // Reassigned on every bind, because OnHide clears it when a cell is recycled.
            item.OnClaim = OnClaimGift;
        }

        void OnGetUnionGift()
        {
            this.RefreshGiftUI();
        }

        void OnRefreshUnionGiftUI(alteria.UnionGiftType giftType)
        {
            // Countdown ends from cells of another type are ignored, since the list holds only
            // mGiftType gifts.
            if (this.mGiftType != giftType)
                return;
            this.RefreshGiftUI();
        }
        
        /// <summary>
        /// Looks up the start points that OnClaimGift stored for this gift ID. A score hit flies
        /// the added score twice, once to the next-level heart and once to the chest slider. An
        /// item hit flies each reward item. Each hit then clears that whole map, not just this ID.
        /// With no stored point, for example a reward not claimed from a cell here, nothing flies
        /// and only the redraw runs.
        /// </summary>
        void OnGetUnionGiftReward(long giftID, int addScore, List<alteria.EndowItemData> endowItemDatas)
        {
            if (this.mScoreStartPositions.TryGetValue(giftID, out Vector3 pos1))
            {
                var posData = new UIResourceFly.FlyPositionData() { pos = pos1, isWorldSpace = false };
                UIResourceFly.FlyDailyTaskScore(addScore, posData, this.mGiftScorePosition);
                UIResourceFly.FlyDailyTaskScore(addScore, posData, this.mChestScorePosition);
                this.mScoreStartPositions.Clear();
            }

            if (this.mGiftStartPositions.TryGetValue(giftID, out Vector3 pos2))
            {
                var posData = new UIResourceFly.FlyPositionData() { pos = pos2, isWorldSpace = false };
                foreach (var endowItemData in endowItemDatas)
                {
                    UIResourceFly.Fly(endowItemData.itemID, endowItemData.num, posData);
                }
                this.mGiftStartPositions.Clear();
            }
            
            this.RefreshGiftUI();
        }

        void OnGetUnionAllGiftReward(alteria.UnionGiftType giftType)
        {
            this.RefreshGiftUI();
        }
        
        void OnUnionGiftChestChanged()
        {
            this.ShowChestInfo();
        }

        void OnClaimGift(long giftID, Vector3 scorePosition, Vector3 giftPosition)
        {
            // A repeated claim for the same gift ID overwrites the earlier start points.
            this.mGiftStartPositions[giftID] = giftPosition;
            this.mScoreStartPositions[giftID] = scorePosition;
        }

        /// <summary>
        /// Redraws the list, the level bar and the chest; bRefill affects only the list.
        /// </summary>
        void RefreshGiftUI(bool bRefill = false)
        {
            this.ShowGiftInfo(bRefill);
            this.ShowGiftLevelInfo();
            this.ShowChestInfo();
        }
        
        void ShowGiftInfo(bool bRefill = false)
        {
            // The list is rebuilt from scratch on every call, so entries never carry over between
            // types or refreshes.
            this.mGiftInfos.Clear();
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            this.mGiftInfos.AddRange(unionMeta.GetUnionPlayerGiftInfos(this.mGiftType));
            // Unclaimed gifts come first, then within each group the latest endTime comes first.
            // For example, unclaimed gifts ending at 200 and 100 plus one claimed gift give the
            // order 200, 100, then the claimed one.
            this.mGiftInfos.Sort((a, b) =>
            {
                if (a.received && !b.received)
                {
                    return 1;
                }
                else if (!a.received && b.received)
                {
                    return -1;
                }
                return b.endTime.CompareTo(a.endTime);
            });
            // Assigning isOn raises onValueChanged when the value changes, which sends
            // ShowBuyPlayerName back unchanged through OnToggleToggleTrigger.
            this.mToggleToggle.isOn = !unionMeta.ShowBuyPlayerName;
            // totalCount is set before RefreshCells so the list knows how many cells ProviderData
            // can fill.
            this.mLoopVerticalScrollRectScrollView.totalCount = this.mGiftInfos.Count;
            this.mLoopVerticalScrollRectScrollView.RefreshCells(bRefill);
            this.mGoEmpty.SetActive(this.mGiftInfos.Count == 0);

            // 每日接收次数上限
            if (this.mGiftType == alteria.UnionGiftType.Rally)
            {
                // Daily claim count against the configured maximum; for example, 3 claimed of 10
                // shows 3/10 in the limit text.
                int cur = unionMeta.DailyReceiveGiftCount;
                int total = CConstCfg.Instance.GuildGiftMaxClaimCount;
                var strNum = UIHelper.ThreeDigitsCommaSeparated(cur)+"/"+UIHelper.ThreeDigitsCommaSeparated(total);
                this.mGARBEZOTextTextLimit.text = LocalizationMgr.Format("Text_Guild_gift_claim_tips", strNum);
                this.mBtnClaimAll.gameObject.SetActive(true);
                // Greyed when UnionMeta reports that claiming all is not possible for this type.
                // The button is shown only on the rally tab.
                UIHelper.SetGray(this.mGARBEZOImageBtnClaimAll, !unionMeta.CheckCanGetUnionAllGiftReward(this.mGiftType));
            }
            else
            {
                this.mGARBEZOTextTextLimit.text = "";
                this.mBtnClaimAll.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The level text and both sliders show score over the LevelupExp of the config found by
        /// UnionGiftCfgID.
        /// </summary>
        void ShowGiftLevelInfo()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();

            int curLevel = unionMeta.UnionGiftLevel;
            int curScore = unionMeta.UnionGiftScore;
            int maxLevel = CUnionChestCfg.Instance.MaxLevel;
            var cfg = CUnionChestCfg.I(unionMeta.UnionGiftCfgID);
            
            mGARBEZOTextLevelTitle.text = LocalizationMgr.Format("Text_Guild_gift_level", curLevel);
            // A LevelupExp of zero shows both sliders full with no number, which also avoids
            // dividing by zero.
            if (cfg.LevelupExp == 0)
            {
                mGARBEZOTextLevelNum.text = "";
                mSliderGiftSliderItem.value = 1f;
                this.mSliderLevelSlider.value = 1f;
            }
            else
            {
                var strNum = UIHelper.ThreeDigitsCommaSeparated(curScore)+"/"+UIHelper.ThreeDigitsCommaSeparated(cfg.LevelupExp);
                mGARBEZOTextLevelNum.text = strNum;
                // For example, a score of 250 out of 1000 sets both sliders to 0.25.
                this.mSliderGiftSliderItem.value = 1f * curScore / cfg.LevelupExp;
                this.mSliderLevelSlider.value = 1f * curScore / cfg.LevelupExp;
            }
            
            // Hearts below curLevel turn white. At the heart for curLevel, the slider item moves
            // under it on x and it becomes the score fly target. The rest keep the original
            // colour. For example, at curLevel 2 of 5, Img1 and Img2 are white and the slider sits
            // at Img3. Once curLevel reaches maxLevel no heart matches, so the slider stays put
            // and mGiftScorePosition keeps its previous value.
            for (int i = 0; i < maxLevel; i++)
            {
                if (i < curLevel)
                {
                    this.mHeartRedImages[i].color = Color.white;
                }
                else
                {
                    if (i == curLevel)
                    {
                        float x = mHeartRedImages[i].transform.localPosition.x;
                        var pos = this.mGoSliderItem.gameObject.transform.localPosition;
                        this.mGoSliderItem.gameObject.transform.localPosition = new Vector3(x, pos.y, pos.z);

                        mGiftScorePosition = new UIResourceFly.FlyPositionData
                        {
                            pos = mHeartRedImages[i].transform.position,
                            isWorldSpace = false
                        };
                    }
                    this.mHeartRedImages[i].color = this.mOriginalHeartRedColor;
                }
            }
        }

        void ShowChestInfo()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The chest shows a ready state when GiftChestID is above zero, and progress toward
            // OpenExp otherwise.
            var cfg = CUnionChestCfg.I(unionMeta.GiftChestCfgID);
            var curScore = unionMeta.GiftChestScore;
            
            this.mGoChestReceived.SetActive(unionMeta.GiftChestID > 0);
            if (unionMeta.GiftChestID > 0)
            {
                // Ready chest: the slider is full, and the count shows OpenExp over OpenExp
                // whatever score is stored. The box tween is rebuilt and played.
                this.mSliderChestProgress.value= 1f;
                curScore = cfg.OpenExp;
                
                // 领取动画
                this.mDOTweenAnimationBox.enabled = true;
                this.mDOTweenAnimationBox.CreateTween();
                this.mDOTweenAnimationBox.DOPlay();
            }
            else
            {
                // For example, a score of 30 toward an OpenExp of 60 gives 0.5. The tween is
                // paused and rewound so the box rests at its start state.
                this.mSliderChestProgress.value= 1f * unionMeta.GiftChestScore / cfg.OpenExp;

                this.mDOTweenAnimationBox.enabled = false;
                this.mDOTweenAnimationBox.DOPause();
                this.mDOTweenAnimationBox.DORewind();
            }
            string strNum = UIHelper.ThreeDigitsCommaSeparated(curScore)+"/"+UIHelper.ThreeDigitsCommaSeparated(cfg.OpenExp);
            this.mGARBEZOTextChestCount.text = strNum;

            // Chest fly target: the slider's position with x moved to its minimum x bound, so
            // score flies to the slider's left end.
            RectTransform sliderTran = this.mSliderChestProgress.GetComponent<RectTransform>();
            this.mChestScorePosition = new UIResourceFly.FlyPositionData
            {
                pos = sliderTran.position,
                isWorldSpace = false
            };
            sliderTran.GetXBounds(out float minX, out float maxX);
            this.mChestScorePosition.pos.x = minX;
            
            // The first preview item of the chest reward gives the icon, the name and the IDs used
            // by the reward tip, so the reward must yield at least one preview item.
            var itemData = EndowHelper.GetPreviewEndowItems(cfg.Reward)[0];
            var itemID = ItemUtils.GetItemCfgID(itemData.itemID);
            this.mChestItemID = itemID;
            this.mChestRewardID = cfg.Reward;
            UIHelper.SetEndowItemBasicInfo(itemData, this.mGARBEZOImageBox, this.mGARBEZOTextChestName);
        }

        #endregion

        #region 事件监听

        /// <summary>
        /// Clicking the box claims the chest when one is ready. Otherwise it shows a bubble tip of
        /// the chest reward with a left arrow at the box icon.
        /// </summary>
        private void OnBtnBoxTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (unionMeta.GiftChestID > 0)
            {
                var errorCode = unionMeta.ReqGetUnionGiftChestReward();
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
            else
            {
                var goIcon = this.mGARBEZOImageBox.rectTransform;
                UIBubbleTip.ShowRewardItemTips(this.mChestItemID, this.mChestRewardID, ArrowDir.Left, goIcon);
            }
        }
        
        void OnBtnExpTrigger(GameObject go, PointerEventData data)
        {
            // Clicking the level bar shows or hides the level detail panel.
            this.mGoLevelInfo.SetActive(!this.mGoLevelInfo.activeSelf);
        }

        private void OnBtnRuleInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(5003);
        }

        private void OnBtnJumpTrigger(GameObject go, PointerEventData data)
        {
        
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        private void OnBtnClaimAllTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Claims all gifts of the current type. The button is visible only on the rally tab,
            // and a refused request shows its error code tip.
            var errorCode = unionMeta.ReqGetUnionAllGiftReward(this.mGiftType);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
        #endregion

        #region 节点绑定

        /// <summary>
        /// Finds nodes by full path from the window root. The Template path matches the one named
        /// on UIAllianceGiftSlotItem, and the Box node carries the image, the tween and the click
        /// listener together.
        /// </summary>
        private void OnAutoLoad()
        {
            var root = this.GameObject;
            mGoSliderItem = root.FindByFullPath("Root/Animation/Top/Exp/Background/SliderItem");
            mGoLevelInfo = root.FindByFullPath("Root/Animation/Top/Exp/LevelInfo");
            mGoTemplate = root.FindByFullPath("Root/Animation/Content1/ScrollView/Viewport/Template");
            mGoEmpty = root.FindByFullPath("Root/Animation/Content2");
            mGoToggle = root.FindByFullPath("Root/Animation/Toggle");
            mGoNormal = root.FindByFullPath("Root/Animation/Tabs/tabs/Normal");
            mGoAdvance = root.FindByFullPath("Root/Animation/Tabs/tabs/Advance");
            mGoChestReceived = root.FindByFullPath("Root/Animation/Top/Box/Item_FX_21");
            mGoBackground = root.FindByFullPath("Root/Animation/Top/Exp/Background");
            mGARBEZOTextChestName = root.GetComponent<GARBEZOText>("Root/Animation/Top/Box/Txttitle");
            mGARBEZOImageBox = root.GetComponent<GARBEZOImage>("Root/Animation/Top/Box/Box");
            mDOTweenAnimationBox = root.GetComponent<DOTweenAnimation>("Root/Animation/Top/Box/Box");
            mSliderChestProgress = root.GetComponent<Slider>("Root/Animation/Top/Box/SliderProgress");
            mGARBEZOTextChestCount = root.GetComponent<GARBEZOText>("Root/Animation/Top/Box/SliderProgress/txtCount");
            mSliderGiftSliderItem = root.GetComponent<Slider>("Root/Animation/Top/Exp/Background/SliderItem");
            mGARBEZOTextLevelTitle = root.GetComponent<GARBEZOText>("Root/Animation/Top/Exp/LevelInfo/Title");
            mSliderLevelSlider = root.GetComponent<Slider>("Root/Animation/Top/Exp/LevelInfo/Slider");
            mTabGroupControllerTabs = root.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopVerticalScrollRectScrollView = root.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content1/ScrollView");
            mGARBEZOTextTextLimit = root.GetComponent<GARBEZOText>("Root/Animation/TextLimit");
            mGARBEZOImageBtnClaimAll = root.GetComponent<GARBEZOImage>("Root/Animation/BtnClaimAll");
            mToggleToggle = root.GetComponent<Toggle>("Root/Animation/Toggle");
            mGARBEZOImageBoxBg = root.GetComponent<GARBEZOImage>("Root/Animation/Top/Box/bg");
            mGARBEZOTextLevelNum = root.GetComponent<GARBEZOText>("Root/Animation/Top/Exp/LevelInfo/Num");
            mGARBEZOJumpTxt = root.GetComponent<GARBEZOText>("Root/Animation/BtnJump/Txt");
            UIHelper.AddListener(EventTriggerType.Click, root, "Root/Animation/Top/Box/Box", OnBtnBoxTrigger, out mBtnBox);
            UIHelper.AddListener(EventTriggerType.Click, root, "Root/Animation/Top/BtnInfo", OnBtnRuleInfoTrigger, out mBtnRuleInfo);
            UIHelper.AddListener(EventTriggerType.Click, root, "Root/Animation/BtnJump", OnBtnJumpTrigger, out mBtnJump);
            UIHelper.AddListener(EventTriggerType.Click, root, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.Click, root, "Root/Animation/BtnClaimAll", OnBtnClaimAllTrigger, out mBtnClaimAll);
            UIHelper.AddListener(EventTriggerType.Click, root, "Root/Animation/Top/Exp", OnBtnExpTrigger, out mBtnExp);
        }

        #endregion
        
    }
}
