/*
 * Drives an activity window that lists a run of daily login rewards, marks each day as received,
 * claimable or missed, and lets the player claim the selected day or pay gems to make up an
 * unfinished one. OnLoad attaches child widgets to the prefab nodes that OnAutoLoad finds; OnShown
 * reads the activity's current stage, selects the matching sub-activity and calls RefreshUI.
 * RefreshUI builds one UISubActivityData per sub-activity in ShowSignInfo, binds all but the last
 * to ItemGroup entries and the last to the Day7 slot, then ShowSubActivityInfo sets the claim,
 * received or gem control for the selection. Clicking an item fires ResignSubActivityIdChanged,
 * which the window handles by changing the selection and rebuilding, and OnRefreshSubActivityUI
 * triggers the same rebuild for this activity.
 */
using GameCommon.Cfg;
using GameEvent;
using GameCommon;
using Logic;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//BEGIN MANUAL
using System.Collections.Generic;
using GARBEZO;

//END MANUAL

namespace UI
{
    // MANUAL CODE BEGIN

    // MANUAL CODE END

    [Identifier(344667606)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvResignLogin.prefab", "Window", UILabel.Activity)]
    public class UIActvResignLogin : UIBase<UIActivityData>
    {
        /// <summary>
        /// Widget for one day entry; the same class drives both the ItemGroup entries and the Day7
        /// slot. It only shows what BindData gives it and reports clicks through events, so
        /// selection state lives in the window.
        /// </summary>
        [UINodeDescribe(typeof(UIActvResignLogin), "Root/Animation/DayItem")]
        private class UIActvResignLoginItem : UIWidget
        {
            /// <summary>
            /// Reward ids copied from the bound data and passed to the tips popup on an icon click;
            /// set only by BindData.
            /// </summary>
            private List<int> mRewards;
            private UISubActivityData mData;

            private GameObject mGoEffectRoot;
            private GameObject mGoBgBP;
            private GameObject mGoResign;
            private GameObject mGoBgSelect;
            private GameObject mGoReceived;
            private GameObject mGoTabDesc;
            private GARBEZOText mGARBEZOTextTxtDay;
            private GARBEZOImage mGARBEZOImageIcon;
            private GARBEZOText mGARBEZOTextTxtNum;
            private GARBEZOText mGARBEZOTextTxtName;
            private GARBEZOImage mGARBEZOImageBg;
            private GARBEZOText mGARBEZOTextTxt;
            private GARBEZOText mGARBEZOTextTxtMinidesc;
            private GameObject mBtnIcon;

            public GameObject GoEffectRoot => mGoEffectRoot;
            public GameObject GoBgBP => mGoBgBP;
            public GameObject GoResign => mGoResign;
            public GameObject GoBgSelect => mGoBgSelect;
            public GameObject GoReceived => mGoReceived;
            public GameObject GoTabDesc => mGoTabDesc;
            public GARBEZOText GARBEZOTextTxtDay => mGARBEZOTextTxtDay;
            public GARBEZOImage GARBEZOImageIcon => mGARBEZOImageIcon;
            public GARBEZOText GARBEZOTextTxtNum => mGARBEZOTextTxtNum;
            public GARBEZOText GARBEZOTextTxtName => mGARBEZOTextTxtName;
            public GARBEZOImage GARBEZOImageBg => mGARBEZOImageBg;
            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;
            public GARBEZOText GARBEZOTextTxtMinidesc => mGARBEZOTextTxtMinidesc;
            public GameObject BtnIcon => mBtnIcon;

            // MANUAL CODE BEGIN

            // MANUAL CODE END

            public UIActvResignLoginItem() {}

            public UIActvResignLoginItem(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Node lookups run once when the widget loads, so the item prefab must keep these
            /// child paths.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnAutoLoad()
            {
                mGoEffectRoot = GameObjectExtensions.FindByFullPath(mGo, "bg/EffectRoot");
                mGoBgBP = GameObjectExtensions.FindByFullPath(mGo, "bg/bg_BP");
                mGoResign = GameObjectExtensions.FindByFullPath(mGo, "Resign");
                mGoBgSelect = GameObjectExtensions.FindByFullPath(mGo, "bg_Select");
                mGoReceived = GameObjectExtensions.FindByFullPath(mGo, "Received");
                mGoTabDesc = GameObjectExtensions.FindByFullPath(mGo, "TabDesc");
                mGARBEZOTextTxtDay = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_day");
                mGARBEZOImageIcon = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Icon");
                mGARBEZOTextTxtNum = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_num");
                mGARBEZOTextTxtName = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_name");
                mGARBEZOImageBg = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "bg");
                mGARBEZOTextTxt = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "bg/bg_BP/Tier/txt");
                mGARBEZOTextTxtMinidesc = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "TabDesc/txt_minidesc");
                // The listener sits on the item's root, so a click anywhere on the entry selects
                // it; the icon gets its own listener below.
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, OnBtnDayItemTrigger, false);
                mBtnIcon = GameObjectExtensions.FindByFullPath(mGo, "Icon");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnIcon, OnBtnIconTrigger, false);
            }
            
            /// <summary>
            /// Shows the widget if it was hidden, then fills text, icon, tier, selection and
            /// received state through the UIHelper setters from the given data.
            /// </summary>
            public void BindData(UISubActivityData data)
            {
                if (!IsActive)
                    Show();

                mData = data;
                mRewards = data.Rewards;

                UIHelper.SetServerLoginBasicInfo(data, mGARBEZOTextTxtDay, mGARBEZOTextTxtName, mGoEffectRoot, mGARBEZOImageBg);
                UIHelper.SetServerLoginRewardInfo(data, mGARBEZOImageIcon, mGARBEZOTextTxtNum, mGoBgBP, mGARBEZOTextTxt, mGoTabDesc,
                    mGARBEZOTextTxtMinidesc);
                UIHelper.SetServerLoginState(data, mGoBgSelect, mGoReceived);
                // The resign marker follows the Resign flag that ShowSignInfo sets only for
                // unfinished days from an earlier stage.
                mGoResign.SetActive(data.Resign);
            }

            void OnBtnDayItemTrigger(GameObject go, PointerEventData data)
            {
                // The selection is not changed here; the window's OnResignSubActivityIdChanged
                // handler, matching on ActivityId, updates mSubActivityId and rebuilds every item.
                EventMgr.I.FireEvent(TEventType.ResignSubActivityIdChanged, mData.ActivityId, mData.SubActivityId);
            }
            
            void OnBtnIconTrigger(GameObject go, PointerEventData data)
            {
                // Shows the reward tips anchored to the clicked icon and then also selects the
                // day, so one icon tap does both.
                UIHelper.ShowEndowItemTips(mRewards, go.transform as RectTransform);
                EventMgr.I.FireEvent(TEventType.ResignSubActivityIdChanged, mData.ActivityId, mData.SubActivityId);
            }
        }

        /// <summary>
        /// Runtime activity id taken from Data, used for every ActivityMeta query and to filter
        /// incoming events; the config id below is used only for the rule popup.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        
        /// <summary>
        /// Selected sub-activity; starts as the one for the current stage in OnShown and changes
        /// when an item fires ResignSubActivityIdChanged.
        /// </summary>
        private int mSubActivityId;
        /// <summary>
        /// Rebuilt by each ShowSignInfo in the order of the configured ids; the last entry goes to
        /// the Day7 slot and the rest to ItemGroup entries by index.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas;
        
        // MANUAL CODE BEGIN
        
        private UIActvResignLoginItem mSevenSlot1Item;
        /// <summary>
        /// Gem button used to pay ReSignCost for an unfinished day; hidden at the start of every
        /// ShowSubActivityInfo and when the window hides.
        /// </summary>
        private UIBtnGemUnlock mGemBtn;
        
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;

        // MANUAL CODE END

        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGemUnlock;
        protected GameObject mGoTxtReveived;
        protected GameObject mGoDayItem;
        protected GameObject mGoDay7;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoTabDesc;
        protected GameObject mGoDailyGift;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected ChildGroupController mChildGroupControllerItemGroup;
        protected GARBEZOText mGARBEZOTextTxtMinidesc;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnBtnClaim;
        protected GameObject mBtnBtnClose;

        /// <summary>
        /// Looks up fixed prefab paths, which must match the window prefab. The info, claim and
        /// close buttons get their click handlers here and hand back their objects through out
        /// parameters.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/Time");
            mGoUIBtnGemUnlock = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/UIBtnGemUnlock");
            mGoTxtReveived = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Txt_Reveived");
            mGoDayItem = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/DayItem");
            mGoDay7 = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Day7");
            mGoUIBtnGift = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnProperty");
            mGoTabDesc = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Day7/TabDesc");
            mGoDailyGift = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/DailyGift");
            mEffectDisplayRole = GameObjectExtensions.GetComponent<Utils.EffectDisplay>(GameObject, "Root/Role");
            mGARBEZOImageBG = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/BG");
            mGARBEZOTextTxtTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/txt_desc");
            mGARBEZOTextTime = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/Time/txt");
            mChildGroupControllerItemGroup = GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "Root/Animation/ItemGroup");
            mGARBEZOTextTxtMinidesc = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Day7/TabDesc/txt_minidesc");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn_Claim", OnBtnBtnClaimTrigger, out mBtnBtnClaim);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        /// <summary>
        /// OnAutoLoad must run first because the widgets below are attached to the nodes it found.
        /// The ItemGroup bind callback is registered once here and later driven by
        /// RefreshChildCount in ShowSignInfo.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // MANUAL CODE BEGIN
            
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mChildGroupControllerItemGroup.AddRefreshBarEvent<UIActvResignLoginItem>(BindItemData);
            // The Day7 node reuses the item widget type but is bound separately, always from the
            // last sub-activity.
            mSevenSlot1Item = WidgetContainer.AddSingle<UIActvResignLoginItem>(mGoDay7);
            mGemBtn = WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGemUnlock);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            
            // MANUAL CODE END
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // MANUAL CODE BEGIN
            
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Without player data for this activity the window closes only if it was opened with a
            // close button; otherwise it stays up without refreshed content.
            if (actvMeta.GetActivityData(mActivityId) == null)
            {
                if (Data.ShowCloseBtn)
                    CloseSelf();
                return;
            }
            
            mDailyGift.Show(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId);
            
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnBtnInfo, null, mGoTime, null, mEffectDisplayRole);

            var actvLevelUpContentId = actvMeta.GetContentId(mActivityId);
            // The content id maps to the ordered sub-activity list; without an entry nothing is
            // drawn and the close button's state is left as it was.
            if (!CActvLogin.Instance.ContentIndexIds.TryGetValue(actvLevelUpContentId, out var actvLevelUps))
                return;
            var actvStage = actvMeta.GetActivityStage(mActivityId);
            // Default selection: ContentStageId2ID lists sub-activity ids by stage, so indexing
            // with the current stage picks that stage's day; for example, stage 2 selects Vals[2].
            mSubActivityId = CActvLogin.Instance.ContentStageId2ID[actvLevelUpContentId].Vals[actvStage];
            
            RefreshUI();

            // The same ShowCloseBtn flag gates every CloseSelf call in this window, so the button
            // and the auto-close behaviour stay in step.
            mBtnBtnClose.SetActive(Data.ShowCloseBtn);
            // END MANUAL CODE BEGIN
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            
            // Stops timing on the countdown label while the window is hidden.
            UIHelper.StopTiming(mGARBEZOTextTime);
            
            // MANUAL CODE BEGIN
            
            mGemBtn.Hide();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mSevenSlot1Item.Hide();
            
            // END MANUAL CODE BEGIN
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // MANUAL CODE BEGIN
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            // Both handlers compare the activity id first, so events raised for another activity
            // are ignored.
            EventMgr.I.RegisterEvent<long, int>(TEventType.ResignSubActivityIdChanged, OnResignSubActivityIdChanged,this);
            // END MANUAL CODE BEGIN
        }

        /// <summary>
        /// Unregisters by owner, matching the this passed when both events were registered.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            // MANUAL CODE BEGIN
            EventMgr.I.UnregisterEvent(this);
            // END MANUAL CODE BEGIN
        }

        // MANUAL CODE BEGIN
        
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
                return;
            
            RefreshUI();
        }

        /// <summary>
        /// Looks up the ordered sub-activity ids for the activity's content and passes them to
        /// ShowSignInfo; if the content id has no entry, the current display is left unchanged.
        /// </summary>
        private void RefreshUI()
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var actvLevelUpContentId = actvMeta.GetContentId(mActivityId);
            if (!CActvLogin.Instance.ContentIndexIds.TryGetValue(actvLevelUpContentId, out var actvLevelUps))
                return;
            
            ShowSignInfo(actvLevelUps.Vals);
        }

        /// <summary>
        /// A new selection needs a full rebuild because each UISubActivityData carries its own
        /// Selected flag.
        /// </summary>
        private void OnResignSubActivityIdChanged(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
                return;
            
            mSubActivityId = subActivityId;
            RefreshUI();
        }

        private void BindItemData(int index, UIActvResignLoginItem unit)
        {
            // Index Count - 1 is excluded because the last sub-activity is shown in the Day7 slot;
            // with 7 entries the group holds 6 items bound to indices 0 to 5.
            if (index < 0 || index >= mSubActivityDatas.Count - 1)
                return;
            
            unit.BindData(mSubActivityDatas[index]);
        }
        
        /// <summary>
        /// Builds display state for each sub-activity id in list order. At least one id is needed,
        /// since the last entry is read with ^1 for the Day7 slot.
        /// </summary>
        private void ShowSignInfo(IReadOnlyList<int> subActivityIds)
        {
            // Replaced before the null check below, so an early return leaves the list empty and
            // BindItemData then binds nothing.
            mSubActivityDatas = new List<UISubActivityData>();
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            if (actvMeta.GetActivityData(mActivityId) == null)
                return;
            var actvStage = actvMeta.GetActivityStage(mActivityId);
            
            foreach (var subActivityId in subActivityIds)
            {
                var finished = actvMeta.CheckSubActivityFinished(mActivityId, subActivityId);
                var received = false;
                var resign = false;
                
                var actvCfg = CActvLogin.I(subActivityId);
                if (finished)
                {
                    received = actvMeta.CheckSubActivityReceived(mActivityId, subActivityId);
                }
                else
                {
                    // A day counts as missed, and shows the resign marker, only when it isn't
                    // finished and its StageID is below the current stage; at stage 3 an
                    // unfinished day with StageID 1 is marked, one with StageID 3 is not.
                    resign = actvStage > actvCfg.StageID;
                }
                
                // Rewards wraps the single configured Reward, and Selected is true only for the
                // entry matching mSubActivityId.
                mSubActivityDatas.Add(new UISubActivityData()
                {
                    ActivityId = mActivityId,
                    SubActivityId = subActivityId,
                    Finished = finished,
                    Received = received,
                    Rewards = new(){actvCfg.Reward},
                    Selected = subActivityId == mSubActivityId,
                    Resign = resign,
                });
            }
            
            // Sets the group to Count - 1 entries for the callback registered in OnLoad to bind,
            // then binds the last entry to the Day7 slot.
            mChildGroupControllerItemGroup.RefreshChildCount(mSubActivityDatas.Count-1);
            mSevenSlot1Item.BindData(mSubActivityDatas[^1]);
            ShowSubActivityInfo();
        }

        /// <summary>
        /// Hides the claim button, received text and gem button, then shows at most one of them for
        /// the selected day. A day whose StageID is above the current stage shows none (stage 2
        /// with StageID 4), a finished day shows received or claim, and an unfinished day at or
        /// before the current stage shows the gem button with its ReSignCost.
        /// </summary>
        private void ShowSubActivityInfo()
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var finished = actvMeta.CheckSubActivityFinished(mActivityId, mSubActivityId);
            mBtnBtnClaim.SetActive(false);
            mGoTxtReveived.SetActive(false);
            
            mGemBtn.Hide();
            
            var actvStage = actvMeta.GetActivityStage(mActivityId);
            var actvCfg = CActvLogin.I(mSubActivityId);
            if (actvStage < actvCfg.StageID)
                return;
            
            if (finished)
            {
                if (actvMeta.CheckSubActivityReceived(mActivityId, mSubActivityId))
                {
                    mGoTxtReveived.SetActive(true);
                }
                else
                {
                    mBtnBtnClaim.SetActive(true);
                }
            }
            else
            {
                mGemBtn.ShowGem(actvCfg.ReSignCost, OnResign, null, true);
            }
        }

        /// <summary>
        /// Called by the gem button; only a failure code is handled here, with an error popup.
        /// </summary>
        private void OnResign()
        {
            var ret = G.Player.GetMeta<ActivityMeta>().ReqActivityResign(mActivityId, mSubActivityId);
            if(ret != ErrCodeCommon.ErrCodeSuccess)
                UIHelper.PopErrCodeTips(ret);
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // The rule popup is keyed by the config id, not the runtime activity id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            // On failure the error is shown and the window stays; on success it closes only when
            // it was opened with a close button.
            var ret = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mActivityId, mSubActivityId);
            if(ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);                
                return;
            }
            
            if(Data.ShowCloseBtn)
                CloseSelf(); 
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            // Guarded by the same flag that makes this button visible in OnShown.
            if(Data.ShowCloseBtn)
                CloseSelf();
        }
        
        // MANUAL CODE END
    }
}
