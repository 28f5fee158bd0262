/*
 * Drives the main in-game HUD window, switching which sub-parts, button sets, background music and
 * map picking are active for each main status (Shop, FurnitureEdit, WordMap, ExpdMap or None).
 * OnLoad resolves the prefab's child objects, registers lazy and immediate parts, and builds the
 * list of button sources; OnShown then restores the saved status from Data and replays it through
 * OnChangeMainStatus. Status changes arrive later as OnChangeMainStatus events, and each Show*
 * method writes mUIMainStatus before showing its parts so that SetButtons and the invite banner
 * check see the new status. Invasion and KvK banners run self-rescheduling countdowns: each timer
 * calls its own refresh method when it ends. All event subscriptions are owned by this window and
 * are removed together on unregister.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using alteria;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using THelper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using Map;
using Const = GameCommon.Const;

namespace UI
{
    [Identifier(384461667)]
    [UIDescribe("Assets/Res/UI/Prefab/UIMain.prefab", "Window", UILabel.Window)]
    public class UIMain : UIBase<UIMainData>, IUIMainButton
    {
        protected GameObject mGoLeft_list;
        protected GameObject mGoMenuRoot;
        protected GameObject mGoRightList;
        protected GameObject mGoUIActvInvasionTime;
        protected GameObject mGoUIActvKvkStage;
        protected GameObject mGoUIMainAllianceInviteJoinMsg;
        protected GameObject mGoPing;
        protected GameObject mGoLeftDownList;
        protected GameObject mGoExpdMainRoot;
        protected GameObject mGoFurnitureEditRoot;
        protected GameObject mGoUIMapCoordinateRoot;
        protected GameObject mGoUIHUDCityLocationRoot;
        protected GameObject mGoUIQuestQueueRoot;
        protected GameObject mGoUIManufactureQueueRoot;
        protected GameObject mGoTroopsRoot;
        protected GameObject mGoUIActvExpdWonderStageRoot;
        protected GameObject mGoUIMainChangeTipsRoot;
        protected GameObject mGoUIChatSimplyPanelRoot;
        protected GameObject mGoUIPirateInvasionWarning;
        protected GARBEZOText mGARBEZOTextInvadeTxt;
        protected GARBEZOText mGARBEZOTextTxtInvasionScore;
        protected GARBEZOText mGARBEZOTextKvkTitle;
        protected GARBEZOText mGARBEZOTextKvkTime;
        protected GARBEZOText mGARBEZOPingText;
        protected GameObject mBtnRechargeBtn;
        protected GameObject mBtnToDoList;
        protected GameObject mBtnBtnRank;
        protected GameObject mBtnInvasionScore;
        protected GameObject mBtnKvkActv;
        protected GameObject mBtnKvkTask;
        protected GameObject mBtnInvasionReturn;

        /// <summary>
        /// Looks up every child object, text component and click button by its full path under
        /// "content"; each path must match the prefab or the field stays unset. The out parameters
        /// of AddListener store the button objects, which OnLoad later uses for red points and the
        /// button dictionary.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoLeft_list = GameObject.FindByFullPath("content/Left_list");
            mGoMenuRoot = GameObject.FindByFullPath("content/MenuRoot");
            mGoRightList = GameObject.FindByFullPath("content/Right_list");
            mGoUIActvInvasionTime = GameObject.FindByFullPath("content/UIActvInvasionTime");
            mGoUIActvKvkStage = GameObject.FindByFullPath("content/UIActvKvkStage");
            mGoUIMainAllianceInviteJoinMsg = GameObject.FindByFullPath("content/UIMainAllianceInviteJoinMsg");
            mGoPing = GameObject.FindByFullPath("content/Ping");
            mGoLeftDownList = GameObject.FindByFullPath("content/Left_down_list");
            mGoExpdMainRoot = GameObject.FindByFullPath("content/ExpdMain_Root");
            mGoFurnitureEditRoot = GameObject.FindByFullPath("content/FurnitureEdit_Root");
            mGoUIMapCoordinateRoot = GameObject.FindByFullPath("content/UIMapCoordinate_Root");
            mGoUIHUDCityLocationRoot = GameObject.FindByFullPath("content/UIHUDCityLocation_Root");
            mGoUIQuestQueueRoot = GameObject.FindByFullPath("content/Right_Down/UIQuestQueue_Root");
            mGoUIManufactureQueueRoot = GameObject.FindByFullPath("content/Right_Down/UIManufactureQueue_Root");
            mGoTroopsRoot = GameObject.FindByFullPath("content/Troops_Root");
            mGoUIActvExpdWonderStageRoot = GameObject.FindByFullPath("content/UIActvExpdWonderStage_Root");
            mGoUIMainChangeTipsRoot = GameObject.FindByFullPath("content/UIMainChangeTips_Root");
            mGoUIChatSimplyPanelRoot = GameObject.FindByFullPath("content/UIChatSimplyPanel_Root");
            mGoUIPirateInvasionWarning = GameObject.FindByFullPath("content/UIPirateInvasionWarning");
            mGARBEZOTextInvadeTxt = GameObject.GetComponent<GARBEZOText>("content/UIActvInvasionTime/Root/Txt");
            mGARBEZOTextTxtInvasionScore = GameObject.GetComponent<GARBEZOText>("content/UIActvInvasionTime/Root/Txt_score");
            mGARBEZOTextKvkTitle = GameObject.GetComponent<GARBEZOText>("content/UIActvKvkStage/Root/Txt_title");
            mGARBEZOTextKvkTime = GameObject.GetComponent<GARBEZOText>("content/UIActvKvkStage/Root/Txt_time");
            mGARBEZOPingText = GameObject.GetComponent<GARBEZOText>("content/Ping/Text");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/RechargeBtn", OnBtnRechargeBtnTrigger, out mBtnRechargeBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/ToDoList/BtnOpen", OnBtnToDoListTrigger, out mBtnToDoList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/UIActvInvasionTime/BtnRank", OnBtnBtnRankTrigger, out mBtnBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/UIActvInvasionTime/Root/Txt_score/Btn", OnBtnInvasionScoreTrigger, out mBtnInvasionScore);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/UIActvKvkStage/BtnActv", OnBtnKvkActvTrigger, out mBtnKvkActv);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/UIActvKvkStage/BtnTask", OnBtnKvkTaskTrigger, out mBtnKvkTask);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/UIActvInvasionTime/BtnReturn", OnBtnInvasionReturnTrigger, out mBtnInvasionReturn);
        }
        /// <summary>
        /// Current main status. It starts as None so the first OnChangeMainStatus from
        /// ShowAllMainUI always runs a full show, and it is written back to Data.status so OnShown
        /// can restore it.
        /// </summary>
        private UIMainStatus mUIMainStatus = UIMainStatus.None;
        /// <summary>
        /// Activity ID passed in through Data. It is consumed once by the left part and then reset
        /// to 0, so later status switches do not reopen the same activity.
        /// </summary>
        private long mActivityID = 0;
        /// <summary>
        /// Activity ID of the invasion found by the last OnInvadeStateChanged. It is stored even
        /// when no invasion is running, and the rank button, recall button and score updates key
        /// off it.
        /// </summary>
        private long mInvadeActivityID = 0;
        private UIMainButtonConfig mButtonConfig;
        private Dictionary<UIMainButtonType, GameObject> mButtons;
        public UIMainStatus Status => mUIMainStatus;
        private UIMainAllianceInviteJoinMsg mUnionInviteJoinMsg;
        private UIPirateInvasionWarning mPirateInvasionWarning;
        private SeaSurfacePicker mSeaSurfacePicker = new SeaSurfacePicker();
        /// <summary>
        /// Button sources that SetButtons and GetButtonPosition walk in insertion order: this
        /// window first, then the bottom menu, the right list and the left-down list.
        /// </summary>
        private List<IUIMainButton> mUIMainButtonList = new List<IUIMainButton>();

        /// <summary>
        /// OnAutoLoad must run first, because every later step reads the fields it fills. Lazy
        /// parts are only registered here, while the four immediate parts are created at once so
        /// they can be added to mUIMainButtonList as button sources.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mButtonConfig = GameObject.GetComponent<UIMainButtonConfig>();
            mUnionInviteJoinMsg = (UIMainAllianceInviteJoinMsg)WidgetContainer.AddSingle<UIMainAllianceInviteJoinMsg>(mGoUIMainAllianceInviteJoinMsg);

            mPirateInvasionWarning = (UIPirateInvasionWarning)WidgetContainer.AddSingle<UIPirateInvasionWarning>(mGoUIPirateInvasionWarning);


            // Only the recharge and to-do buttons belong to this window's own button set. The
            // dictionary uses the enum-specific comparer rather than the default one.
            mButtons = new Dictionary<UIMainButtonType, GameObject>(UIMainButtonTypeEqualityComparer.Instance)
            {
                {UIMainButtonType.Recharge, mBtnRechargeBtn},
                {UIMainButtonType.ToDoList, mBtnToDoList}
            };
            mBtnRechargeBtn.AddRedPoint(RedPointType.Recharge, redPointMode: RedPointMode.Point);
            mBtnToDoList.AddRedPoint(RedPointType.ToDoList, redPointMode: RedPointMode.Point);
            mUIMainButtonList.Add(this);

            AddPartLazy<UIManufactureQueue>(mGoUIManufactureQueueRoot.transform);
            AddPartLazy<UIQuestQueue>(mGoUIQuestQueueRoot.transform);
            AddPartLazy<UIMainChangeTips>(mGoUIMainChangeTipsRoot.transform);
            AddPartLazy<UIMainTroops>(mGoTroopsRoot.transform);
            // Hands the pirate invasion warning widget to the troops part, so the troops part can
            // drive that warning.
            GetPart<UIMainTroops>().SetPirateInvasionRoot(mPirateInvasionWarning);
            
            AddPartLazy<UIMainMapCoordinate>(mGoUIMapCoordinateRoot.transform);
            AddPartLazy<FurnitureEdit>(mGoFurnitureEditRoot.transform);
            AddPartLazy<UIChatSimplyPanel>(mGoUIChatSimplyPanelRoot.transform);
            AddPartLazy<UIHUDCityLocation>(mGoUIHUDCityLocationRoot.transform);
            AddPartLazy<UIMainExpdRoot>(mGoExpdMainRoot.transform);
            AddPartLazy<UIActvExpdWonderStage>(mGoUIActvExpdWonderStageRoot.transform);

            
            AddPartImmediately<UIMainLeftPart>(mGoLeft_list);
            AddPartImmediately<UIMainBottomMenu>(mGoMenuRoot);
            mUIMainButtonList.Add(GetPart<UIMainBottomMenu>());
            AddPartImmediately<UIMainRightListPart>(mGoRightList);
            mUIMainButtonList.Add(GetPart<UIMainRightListPart>());
            AddPartImmediately<UIMainLeftDownListPart>(mGoLeftDownList);
            mUIMainButtonList.Add(GetPart<UIMainLeftDownListPart>());
        }
        
        

        /// <summary>
        /// Copies status and activity ID from Data before ShowAllMainUI, because ShowAllMainUI
        /// replays mUIMainStatus. The calls after it bring banners, buttons and invites up to date
        /// with the current game state.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mUIMainStatus = Data.status;
            mActivityID = Data.activityID;
            if (PanelTabRecord.TabIndex.ShowGM)
                WndMgr.Show<UIGMButton>();
            mGoPing.SetActive(AppInfos.IsDebug);
            UIHelper.StopTiming(mGARBEZOPingText);
            if (AppInfos.IsDebug)
            {
                //调试模式下才显示Ping值
                var remainTime = GameTime.Time + 31536000000L;
                // The formatter ignores the remaining time and returns the current ping text, so
                // the timer only serves to refresh the label repeatedly. The end time is placed
                // far beyond GameTime.Time.
                UIHelper.StartTiming(mGARBEZOPingText, remainTime, null, null, true, null, t => Singleton<PingHelper>.Instance.GetShowPingVale(), false, 0.1f, null, 1L);
            }

            ShowAllMainUI();

            // Function ID 0 matches none of the special IDs in OnFunctionStateChange, so this call
            // only reapplies the button visibility for the current status.
            OnFunctionStateChange(0, true);
            OnInvadeStateChanged();
            OnKvKStateChanged();
            OnUpdatePlayerInviteUnion();
            // Special invites are pushed one at a time through the same handler that the
            // OnPayInviteUnion event uses. Each push reports whether the banner may show, based on
            // the status just restored.
            Dictionary<int, InviteUnionInfo> specialInviteUnionInfos = G.Player.GetMeta<UnionMeta>().SpecialInviteUnionInfos;
            if (specialInviteUnionInfos != null && specialInviteUnionInfos.Count > 0)
            {
                foreach (var inviteInfo in specialInviteUnionInfos.Values)
                {
                    OnPayInviteUnion(inviteInfo);
                }
            }

            if (CheckShowUnionInviteJoinMsg())
            {
                mUnionInviteJoinMsg.ShowNextData();
            }
            
            Singleton<InviteDataManager>.Instance.CheckShowInviteData();
        }

        /// <summary>
        /// Stops all three label timers so no countdown keeps firing while hidden. It also disables
        /// sea-surface picking and closes the alliance invite message window.
        /// </summary>
        protected override void OnHidden()
        {
            UIHelper.StopTiming(mGARBEZOPingText);
            UIHelper.StopTiming(mGARBEZOTextInvadeTxt);
            UIHelper.StopTiming(mGARBEZOTextKvkTime);
            mSeaSurfacePicker.Disable();
            WndMgr.Hide<UIMainAllianceInviteMsg>();
            base.OnHidden();
        }

        /// <summary>
        /// Sea-surface picking is active only on the world map, so losing and regaining focus
        /// toggles it only in that status.
        /// </summary>
        protected override void OnLostFocus()
        {
            base.OnLostFocus();
            if (mUIMainStatus == UIMainStatus.WordMap)
            {
                mSeaSurfacePicker.Disable();
            }
        }

        protected override void OnGetFocus()
        {
            base.OnGetFocus();
            if (mUIMainStatus == UIMainStatus.WordMap)
            {
                mSeaSurfacePicker.Enable();
            }
        }

        /// <summary>
        /// New mail, read flags and received attachments all ask both the Mail and the Ledger red
        /// points to recount.
        /// </summary>
        private void OnRefreshRedPointMail()
        {
            GameEvent.EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Mail);
            GameEvent.EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Ledger);
        }

        private void OnGetMailAttachmentNtf(List<long> mailIds)
        {
            OnRefreshRedPointMail();
        }
        /// <summary>
        /// Central handler for status changes. Picking is disabled first for any status other than
        /// WordMap, then the matching Show method runs; a value without a case changes nothing. The
        /// status is then saved to Data, and the invite banner is shown or hidden according to the
        /// new status.
        /// </summary>
        private void OnChangeMainStatus(UIMainStatus uiMainStatus)
        {
            D.I?.InfoFormat("UIMain.OnChangeMainStatus:{0}", uiMainStatus.ToString());
            if (uiMainStatus != UIMainStatus.WordMap)
            {
                mSeaSurfacePicker.Disable();
            }
            switch (uiMainStatus)
            {
                case UIMainStatus.None:
                    HideAllMainUI();
                    break;
                // Each Show method sets mUIMainStatus itself, so Data.status below receives the
                // resolved status. For example, after ShowAllMainUI falls back from FurnitureEdit
                // to Shop, Data.status becomes Shop.
                case UIMainStatus.Shop:
                    ShowShop();
                    break;
                case UIMainStatus.FurnitureEdit:
                    ShowFurnitureEdit();
                    break;
                case UIMainStatus.WordMap:
                    ShowWorld();
                    break;
                case UIMainStatus.ExpdMap:
                    ShowExpd();
                    break;
            }
            
            if (Data != null)
            {
                Data.status = mUIMainStatus;
            }
            if (CheckShowUnionInviteJoinMsg())
            {
                mUnionInviteJoinMsg.ShowNextData();
            }
            else
            {
                mUnionInviteJoinMsg.Hide();
            }
        }
        
        /// <summary>
        /// Home-scene layout. The left part receives mActivityID, which is then cleared. The right
        /// list is enabled and anchored with the home offset, and the daily-news check runs last.
        /// </summary>
        private void ShowShop()
        {
            mUIMainStatus = UIMainStatus.Shop;
            Utils.GameAudio.PlayBgm(100003);
            using (var scope = BeginShowPartsScope())
            {
                ShowPart<UIManufactureQueue>();
                ShowPart<UIMainChangeTips>();
                ShowPart<UIMainTroops>(new UIMainRankListData
                {
                    status = mUIMainStatus,
                    sceneHandle = Data.sceneHandle,
                    sceneMode = SceneMode.Map,
                });
                ShowPart<UIMainLeftPart>(new UIMainLeftPartData
                {
                    status = mUIMainStatus,
                    activityID = mActivityID,
                });
                mActivityID = 0;
                ShowPart<UIMainBottomMenu>();
                ShowPart<UIChatSimplyPanel>(new UIChatSimplyPanelData());
                ShowPart<UIMainRightListPart>();
                ShowPart<UIActvExpdWonderStage>();
            }
            mGoRightList.SetActive(true);
            SetRightListAnchor(mButtonConfig.rightListOffsetYInHome);
            SetButtons(mUIMainStatus);
            // 每日新闻满足指定条件下才显示
            G.Player.GetMeta<DailyNewsMeta>().CheckShowUI(true);

        }

        /// <summary>
        /// Returns early if the status is already FurnitureEdit. ShowAllMainUI resets the status to
        /// None before replaying it, so this guard does not block the first show.
        /// </summary>
        private void ShowFurnitureEdit()
        {
            if (mUIMainStatus == UIMainStatus.FurnitureEdit)
            {
                return;
            }

            mUIMainStatus = UIMainStatus.FurnitureEdit;
            Utils.GameAudio.PlayBgm(100003);
            // The right list is hidden here, and only the FurnitureEdit part is shown inside the
            // scope.
            mGoRightList.SetActive(false);
            using (var scope = BeginShowPartsScope())
            {
                ShowPart<FurnitureEdit>();
            }
            SetButtons(mUIMainStatus);
        }

        /// <summary>
        /// World-map layout. It uses the world offset for the right list and enables sea-surface
        /// picking, the one status where picking is turned on.
        /// </summary>
        private void ShowWorld()
        {
            mUIMainStatus = UIMainStatus.WordMap;
            Utils.GameAudio.PlayBgm(100006);


            using (var scope = BeginShowPartsScope())
            {
                ShowPart<UIMainTroops>(new UIMainRankListData
                {
                    status = mUIMainStatus,
                    sceneHandle = Data.sceneHandle,
                    sceneMode = SceneMode.Map,
                });
                ShowPart<UIMainMapCoordinate>(new UIMainMapCoordinateData() { showCollectBtn = true, sceneHandle = Data.sceneHandle });
                ShowPart<UIMainLeftPart>(new UIMainLeftPartData
                {
                    status = mUIMainStatus,
                    activityID = mActivityID,
                });
                mActivityID = 0;
                ShowPart<UIChatSimplyPanel>(new UIChatSimplyPanelData());
                ShowPart<UIMainBottomMenu>();
                ShowPart<UIMainRightListPart>();
                ShowPart<UIHUDCityLocation>(new UIHUDCityLocationData() { SceneHandle = Data.sceneHandle });
                ShowPart<UIMainLeftDownListPart>();
                ShowPart<UIActvExpdWonderStage>();
                ShowPart<UIQuestQueue>();

            }
            SetButtons(mUIMainStatus);
            mGoRightList.SetActive(true);
            SetRightListAnchor(mButtonConfig.rightListOffsetYInWorld);
            mSeaSurfacePicker.Enable();
        }

        /// <summary>
        /// Expedition layout. It passes the window's Canvas to the expedition root and uses
        /// SceneMode.Expd for troops. It shares the world offset for the right list but does not
        /// enable sea-surface picking.
        /// </summary>
        private void ShowExpd()
        {
            mUIMainStatus = UIMainStatus.ExpdMap;
            Utils.GameAudio.PlayBgm(100006);

            using (var scope = BeginShowPartsScope())
            {
                ShowPart<UIMainExpdRoot>(new UIMainExpdRootData { Canvas = Canvas });
                ShowPart<UIChatSimplyPanel>(new UIChatSimplyPanelData());
                ShowPart<UIMainMapCoordinate>(new UIMainMapCoordinateData() { sceneHandle = Data.sceneHandle, showCollectBtn = true });
                ShowPart<UIMainTroops>(new UIMainRankListData
                {
                    status = UIMainStatus.ExpdMap,
                    sceneHandle = Data.sceneHandle,
                    sceneMode = SceneMode.Expd,
                });
                ShowPart<UIMainLeftPart>(new UIMainLeftPartData
                {
                    status = mUIMainStatus,
                    activityID = mActivityID,
                });
                ShowPart<UIActvExpdWonderStage>();
                ShowPart<UIQuestQueue>();

                mActivityID = 0;
                ShowPart<UIMainRightListPart>();
                ShowPart<UIHUDCityLocation>(new UIHUDCityLocationData() { SceneHandle = Data.sceneHandle });
            }
            SetButtons(mUIMainStatus);
            mGoRightList.SetActive(true);
            SetRightListAnchor(mButtonConfig.rightListOffsetYInWorld);
        }

        /// <summary>
        /// Stores the status and sets mUIMainStatus to None before replaying it. Without this, the
        /// FurnitureEdit guard in ShowFurnitureEdit would return early and nothing would be shown.
        /// </summary>
        private void ShowAllMainUI()
        {
            if(mUIMainStatus == UIMainStatus.FurnitureEdit && EasyBuildSystem.Features.BuildManager.SelectedPiece == null)
            {
                // 未选中家园绩点的时候进入家园绩点，可能因为程序闪退导致这个状态被存进来产生不了交互
                mUIMainStatus = UIMainStatus.Shop;
            }
            var status = mUIMainStatus;
            mUIMainStatus = UIMainStatus.None;
            OnChangeMainStatus(status);
        }
        
        /// <summary>
        /// Resets the status and the buttons to None, hides every part, the right list and the
        /// pirate warning.
        /// </summary>
        private void HideAllMainUI()
        {
            mUIMainStatus = UIMainStatus.None;
            SetButtons(UIMainStatus.None);
            HideAllParts();
            mGoRightList.SetActive(false);
            mPirateInvasionWarning.Hide();
        }

        /// <summary>
        /// Only the vertical edges change: offset.x becomes the bottom edge (offsetMin.y) and
        /// offset.y becomes the top edge (offsetMax.y). For example, (120, -80) gives bottom 120
        /// and top -80, while both horizontal offsets keep their values.
        /// </summary>
        private void SetRightListAnchor(Vector2 offset)
        {
            var rectTransform = mGoRightList.GetComponent<RectTransform>();
            var rectOffsetMin = rectTransform.offsetMin;
            rectOffsetMin.y = offset.x;
            rectTransform.offsetMin = rectOffsetMin;
            var rectOffsetMax = rectTransform.offsetMax;
            rectOffsetMax.y = offset.y;
            rectTransform.offsetMax = rectOffsetMax;
        }

        /// <summary>
        /// Explicit IUIMainButton implementation, so this window's own recharge and to-do buttons
        /// are handled like those of the parts.
        /// </summary>
        IReadOnlyDictionary<UIMainButtonType, GameObject> IUIMainButton.Buttons => mButtons;
        /// <summary>
        /// Passes each source's button dictionary to the config with the given status and skips
        /// null or empty dictionaries. It fires OnCheckOnce once after all sources are applied.
        /// </summary>
        private void SetButtons(UIMainStatus status)
        {
            foreach (var mainButton in mUIMainButtonList)
            {
                var dic = mainButton.Buttons;
                if (dic == null || dic.Count <= 0)
                {
                    continue;
                }
                mButtonConfig.SetButtons(dic, status);
            }
            GameEvent.EventMgr.I.FireEvent(TEventType.OnCheckOnce);
        }

        /// <summary>
        /// Every call first refreshes button visibility. Function 1032 toggles the chat panel in
        /// any status, while functions 1041 and 1014 toggle the quest queue only on the world map.
        /// </summary>
        private void OnFunctionStateChange(int functionID, bool open)
        {
            SetButtons(mUIMainStatus);

            if (functionID == 1032)
            {
                if (open)
                {
                    ShowPart<UIChatSimplyPanel>(new UIChatSimplyPanelData());
                }
                else
                {
                    HidePart<UIChatSimplyPanel>();
                }
            }

            if (mUIMainStatus == UIMainStatus.WordMap)
            {
                if (functionID == 1041 || functionID == 1014)
                {
                    if (open)
                    {
                        ShowPart<UIQuestQueue>();
                    }
                    else
                    {
                        HidePart<UIQuestQueue>();
                    }
                }
            }
        }

        private void OnSwitchDebugUI(bool visible)
        {
            if (visible)
            {
                WndMgr.Show<UIGMButton>();
            }
            else
            {
                WndMgr.Hide<UIGMButton>();
            }
        }
        /// <summary>
        /// The popup opens only when the new discount value is lower than the original. For
        /// example, original 10 and new 8 show it; 8 to 10, or equal values, do nothing.
        /// </summary>
        private void OnBuildingDiscountStageChanged(int buildingID, int newDiscount, int oriDiscount)
        {
            if(newDiscount<oriDiscount)
            {
                WndMgr.Show<UIDiscountUp>(new UIDiscountUpData() { BuildingID = buildingID , NewDiscount = newDiscount , OriDiscount = oriDiscount});
            }
        }
        /// <summary>
        /// Every subscription passes this window as its owner, which lets UnregisterEvent remove
        /// all of them with one call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<UIMainStatus>(TEventType.OnChangeMainStatus, OnChangeMainStatus, this);
            GameEvent.EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            GameEvent.EventMgr.I.RegisterEvent<bool>(TEventType.SwitchDebugUI, OnSwitchDebugUI, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int, int>(TEventType.BuildingDiscountStageChanged, OnBuildingDiscountStageChanged, this);
            GameEvent.EventMgr.I.RegisterEvent(TEventType.NewMailNtf, OnRefreshRedPointMail, this);
            GameEvent.EventMgr.I.RegisterEvent(TEventType.SetReadFlags, OnRefreshRedPointMail, this);
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(TEventType.GetMailAttachmentNtf, OnGetMailAttachmentNtf, this);
            GameEvent.EventMgr.I.RegisterEvent(TEventType.OnUpdatePlayerInviteUnion, OnUpdatePlayerInviteUnion, this);
            GameEvent.EventMgr.I.RegisterEvent<InviteUnionInfo>(TEventType.OnPayInviteUnion, OnPayInviteUnion, this);
            GameEvent.EventMgr.I.RegisterEvent(TEventType.InvadeStateChanged, OnInvadeStateChanged, this);
            GameEvent.EventMgr.I.RegisterEvent(TEventType.KvKStateChanged, OnKvKStateChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
            GameEvent.EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            GameEvent.EventMgr.I.RegisterEvent<UIMinimumTroopsPopData>(TEventType.ShowUIMinimumTroopsPop, ShowUIMinimumTroopsPop, this);

        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        /// <summary>
        /// The invasion panel is visible only while the current time is before the invading
        /// activity's end time. The timer passes this method as its end callback, so when the
        /// countdown finishes it runs again, finds curTime &gt;= endTime and hides the panel.
        /// </summary>
        private void OnInvadeStateChanged()
        {
            GetPart<UIMainRightListPart>().RefreshExclusiveRallyBtn();
            long curTime = GameTime.Time;
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            long endTime = activityMeta.GetInvadingActivityEndTime(out long activityid);
            bool isInInvade = curTime < endTime;
            mGoUIActvInvasionTime.SetActive(isInInvade);
            UIHelper.StopTiming(mGARBEZOTextInvadeTxt);
            // The ID is stored before the isInInvade check, so after an invasion ends the buttons
            // and score updates refer to the last reported ID.
            mInvadeActivityID = activityid;
            if (isInInvade)
            {
                // A missing activity config falls back to content ID 0. If no invasion config is
                // found, the panel is hidden again even though the time check passed.
                var cfg = CActvInvasion.I(activityMeta.GetActivityCfg(activityid)?.ContentID ?? 0);
                if (cfg == null)
                {
                    mGoUIActvInvasionTime.SetActive(false);
                    return;
                }
                long maxScore = activityMeta.GetActivityProgressScore(activityid);
                mGARBEZOTextTxtInvasionScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(maxScore));
                // The rank button appears only for a positive activity ID, and the return button
                // appears only while the player is actually invading.
                mBtnBtnRank.SetActive(activityid > 0);
                (int attackServerID, int defendServerID) = activityMeta.GetInvadeAttackAndDefendServer(activityid);
                var sceneMeta = G.Player.GetMeta<SceneMeta>();
                mBtnInvasionReturn.SetActive(sceneMeta.IsInvading);
                UIHelper.StartTiming(mGARBEZOTextInvadeTxt,
                    endTime,
                    null,
                    null,
                    true,
                    OnInvadeStateChanged,
                    time
                        =>
                    {
                        // The countdown label names the defending server and shows the formatted
                        // remaining time.
                        string serverName = UIHelper.GetServerName(defendServerID);
                        return LocalizationMgr.Format("Text_Invasion_Remaining_Time", serverName, UIHelper.GetFormatTime(time));
                    },
                    false,
                    1f,
                    null,
                    1L);
            }
        }
        /// <summary>
        /// Being in the KvK wonder takes priority: the wonder stage part is shown and the KvK
        /// banner is left as it was. Otherwise the banner is reset and rebuilt from the current KvK
        /// activity, or stays hidden when there is none.
        /// </summary>
        private void OnKvKStateChanged()
        {
            GetPart<UIMainRightListPart>().RefreshExclusiveRallyBtn();
            var sceneMeta = G.Player.GetMeta<SceneMeta>();
            if (sceneMeta.IsInKvkWonder)
            {
                ShowPart<UIActvExpdWonderStage>();
                return;
            }
            HidePart<UIActvExpdWonderStage>();
            mGoUIActvKvkStage.SetActive(false);
            UIHelper.StopTiming(mGARBEZOTextKvkTime);
            var meta = G.Player.GetMeta<ActivityMeta>();
            var activity = meta.GetKvkActivityData();
            if (activity == null) return;
            mGoUIActvKvkStage.SetActive(true);
            int kvkId = meta.GetContentId(activity.activityId);
            var state = ActivityUtils.GetKvkActivityState(activity, out var stateEndTime);
            var basicDataStatus = activity.kvkData.basicData.status;
            // The state from the timing calculation is raised to at least the server-reported
            // status, using the enum's numeric order. For example, a computed Prepare combined
            // with a server status of Battle is shown as Battle.
            if (state < basicDataStatus)
            {
                state = basicDataStatus;
            }
    
            switch (state)
            {
                case KvkBattleState.Prepare:
                    mGARBEZOTextKvkTitle.text = LocalizationMgr.Format("Text_Actv_Kvk_Stage_desc_2", ActivityUtils.GetActivityKvkTempleName(kvkId));
                    break;
                case KvkBattleState.Battle:
                    // Entering the Battle case requests cross-server detail info each time this
                    // method runs in that state, including timer-driven reruns.
                    G.Player.GetMeta<ActivityMeta>().ReqPullCrossKvkActivityDetailInfo(activity.activityId);
                    mGARBEZOTextKvkTitle.text = LocalizationMgr.Format("Text_Actv_Kvk_Stage_desc_3", ActivityUtils.GetActivityKvkTempleName(kvkId));
                    break;
                case KvkBattleState.Finish:
                    mGARBEZOTextKvkTitle.text = "Text_Actv_Kvk_Stage_desc_4";
                    break;
                default:
                    // Any other state hides the banner and returns before a timer starts, so no
                    // further refresh is scheduled.
                    mGoUIActvKvkStage.SetActive(false);
                    return;
            }
            // The countdown runs to the current state's end time and then calls this method again
            // to move to the next stage.
            UIHelper.StartTiming(mGARBEZOTextKvkTime,
                stateEndTime,
                null,
                null,
                true,
                OnKvKStateChanged,
                null,
                false,
                1f,
                null,
                1L);
        }

        /// <summary>
        /// Only score updates for the invasion shown in the banner change its text. oldScore is not
        /// used.
        /// </summary>
        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            if (activityId == mInvadeActivityID)
            {
                mGARBEZOTextTxtInvasionScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(score));
            }
        }
        private void OnJoinUnion(bool isInvite)
        {
            if(isInvite)
                WndMgr.Show<UIAllianceMainPanel>();
        }
        private void ShowUIMinimumTroopsPop(UIMinimumTroopsPopData data)
        {
            WndMgr.Show<UIMinimumTroopsPop>(data);
        }
        /// <summary>
        /// The invite banner is allowed only while the window is active and the status is Shop or
        /// WordMap. Every other status, including None, returns false.
        /// </summary>
        private bool CheckShowUnionInviteJoinMsg()
        {
            if (!IsActive)
            {
                return false;
            }
            switch (mUIMainStatus)
            {
                case UIMainStatus.Shop:
                case UIMainStatus.WordMap:
                    return true;
            }
            return false;
        }

        private void OnPayInviteUnion(InviteUnionInfo inviteUnionInfo)
        {
            mUnionInviteJoinMsg.AddPayInviteUnion(inviteUnionInfo, CheckShowUnionInviteJoinMsg());
        }

        /// <summary>
        /// Sends the player's full invite dictionary to the banner, together with whether it may
        /// show now.
        /// </summary>
        private void OnUpdatePlayerInviteUnion()
        {
            var playerUnionMeta = G.Player.GetMeta<UnionMeta>();
            Dictionary<long, InviteUnionInfo> dic = playerUnionMeta.InviteUnionInfos;
            mUnionInviteJoinMsg.UpdateUnionInviteDatas(dic, CheckShowUnionInviteJoinMsg());
        }
        
        private  void OnBtnRechargeBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.GoToFunction(Const.FunctionType.Recharge);
        }
        
        private  void OnBtnToDoListTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIToDoList>();
        }

        private void OnBtnBtnRankTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.ShowActivityRank(mInvadeActivityID);
        }

        /// <summary>
        /// Does nothing unless the player is invading. The remaining count is the configured
        /// maximum minus the invasions already used, clamped at zero. For example, a maximum of 3
        /// with 5 used shows 0, not -2.
        /// </summary>
        private void OnBtnInvasionReturnTrigger(GameObject arg0, PointerEventData arg1)
        {
            var sceneMeta = G.Player.GetMeta<SceneMeta>();
            if (!sceneMeta.IsInvading)
            {
                return;
            }

            var actMeta = G.Player.GetMeta<ActivityMeta>();
            int remainTimes = Math.Max(CConstCfg.Instance.InvasionNumMax - actMeta.GetInvadeActivityServerInvasionCount(mInvadeActivityID), 0);
            var content = LocalizationMgr.Format("Text_Invasion_Map_Back", remainTimes, CConstCfg.Instance.InvasionNumMax);
            UIHelper.ShowMsgBoxOptions(null, content, () =>
            {
                // The request runs only if the player confirms. Any error code other than Success is
                // shown as a tip.
                var res = G.Player.GetMeta<ActivityMeta>().ReqRecallInvadeActivity(mInvadeActivityID);
                if (res != ErrorCode.Success)
                {
                    UIHelper.PopErrCodeTips(res);
                }
            });
        }

        /// <summary>
        /// Queries the invading activity again instead of using mInvadeActivityID. It returns
        /// without opening anything once the end time has passed or when no invasion config is
        /// found.
        /// </summary>
        private void OnBtnInvasionScoreTrigger(GameObject arg0, PointerEventData arg1)
        {
            long endTime = G.Player.GetMeta<ActivityMeta>().GetInvadingActivityEndTime(out long activityId);
            var curTime = GameTime.Time;
            if (curTime >= endTime) return;
            var cfg = CActvInvasion.I(G.Player.GetMeta<ActivityMeta>().GetActivityCfg(activityId)?.ContentID ?? 0);
            if (cfg == null) return;
            UIHelper.ShowActivityScoreTask(cfg.ScoreGroup);
        }

        private void OnBtnKvkActvTrigger(GameObject arg0, PointerEventData arg1)
        {
            var activity = G.Player.GetMeta<ActivityMeta>().GetKvkActivityData();
            if (activity == null) return;
            UIHelper.OpenActivityPanel(activity.activityId);
        }

        /// <summary>
        /// Opens the KvK task window only when both the KvK activity and its config exist. It
        /// passes the config's ID along with the activity ID.
        /// </summary>
        private void OnBtnKvkTaskTrigger(GameObject arg0, PointerEventData arg1)
        {
            var activity = G.Player.GetMeta<ActivityMeta>().GetKvkActivityData();
            if (activity == null) return;
            var cfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(activity.activityId);
            if (cfg == null) return;
            WndMgr.Show<UIActvKvkTask>(new UIActivityData() { ActivityId = activity.activityId, CfgId = cfg.ID });
        }

        /// <summary>
        /// Searches the button sources in list order and returns the world position of the first
        /// non-null match. A source whose Buttons is null is skipped, and when nothing matches, pos
        /// is Vector3.zero and the result is false.
        /// </summary>
        public bool GetButtonPosition(UIMainButtonType type, out Vector3 pos)
        {
            GameObject go = null;
            foreach (var mainButton in mUIMainButtonList)
            {
                var buttons = mainButton.Buttons;
                if ((buttons?.TryGetValue(type, out go) ?? false) && go != null)
                {
                    pos = go.transform.position;
                    return true;
                }
            }

            pos = Vector3.zero;
            return false;
        }
    }
}
