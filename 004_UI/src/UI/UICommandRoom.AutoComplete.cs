/*
 * A nested widget that shows one of three panels for the intelligence auto-complete feature, plus
 * a line about its validity period. Refresh reads the player's privilege state and intelligence
 * meta and picks a panel. If a run is in progress it shows the running panel with a countdown. If
 * the privilege is held but nothing is running it shows the start panel. Otherwise it shows the
 * buy panel with a purchase button. OnLoad binds nodes before creating the purchase widget. Show,
 * the two registered events and countdown expiry all re-run Refresh. Starting a run goes from the
 * open button, through the troop creation window, to OnGetTroopData, which sends the start
 * request.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    public partial class UICommandRoom
    {
        [UINodeDescribe(typeof(UICommandRoom), "Root/Intelligence/Auto")]
        class AutoComplete:UIWidget
        {
            /// <summary>
            /// Gift id that ShowBuy passes to the purchase button.
            /// </summary>
            private const long AutoPackPurchaseGiftId = 19001;
            /// <summary>
            /// Rule tip id shown by the rule button.
            /// </summary>
            private const int IntelligenceTutorialTipId = 26001;

            /// <summary>
            /// Created in OnLoad over mGoBtnPurchase, so it exists only after OnAutoLoad has
            /// located that node.
            /// </summary>
            private UIBtnPurchase mBtnPurchase;

            private UnityEngine.GameObject mGoBtnPurchase;
            private UnityEngine.GameObject mGoSwitch;
            private UnityEngine.GameObject mGoOpening;
            private UnityEngine.GameObject mGoBuy;
            private GARBEZOText mTextEffectivePeriod;
            private GARBEZOText mTextBuyOpenTime;
            private GARBEZOText mTextBtnCommon;
            private GARBEZOText mTextSwitchOpenTime;
            private GARBEZOText mTextRemainingTime;
            private UnityEngine.GameObject mBtnStop;
            private UnityEngine.GameObject mBtnOpen;
            private UnityEngine.GameObject mBtnRule;
            private UnityEngine.GameObject mBtnTroop;

            public AutoComplete()
            {
            }


            /// <summary>
            /// Wraps an existing GameObject instead of one located by the node description.
            /// </summary>
            public AutoComplete(UnityEngine.GameObject go)
            {
                GameObject = go;
            }


            public UnityEngine.GameObject GoBtnPurchase => mGoBtnPurchase;
            public UnityEngine.GameObject GoSwitch => mGoSwitch;
            public UnityEngine.GameObject GoOpening => mGoOpening;
            public UnityEngine.GameObject GoBuy => mGoBuy;
            public GARBEZOText TextEffectivePeriod => mTextEffectivePeriod;
            public GARBEZOText TextBuyOpenTime => mTextBuyOpenTime;
            public GARBEZOText TextBtnCommon => mTextBtnCommon;
            public GARBEZOText TextSwitchOpenTime => mTextSwitchOpenTime;
            public GARBEZOText TextRemainingTime => mTextRemainingTime;
            public UnityEngine.GameObject BtnStop => mBtnStop;
            public UnityEngine.GameObject BtnOpen => mBtnOpen;
            public UnityEngine.GameObject BtnRule => mBtnRule;
            public UnityEngine.GameObject BtnTroop => mBtnTroop;

            /// <summary>
            /// OnAutoLoad must run first, because AddSingle needs mGoBtnPurchase, which is null
            /// until OnAutoLoad assigns it.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoBtnPurchase);
            }


            /// <summary>
            /// Refreshing on each show makes the panel reflect state that changed while the widget
            /// was hidden.
            /// </summary>
            protected override void OnShow()
            {
                base.OnShow();
                Refresh();
            }


            /// <summary>
            /// Both countdowns were started with Refresh as their expiry callback, so they are
            /// stopped here while the widget is hidden. mTextEffectivePeriod is stopped even when
            /// Refresh only wrote static text into it.
            /// </summary>
            protected override void OnHide()
            {
                UIHelper.StopTiming(mTextEffectivePeriod);
                UIHelper.StopTiming(mTextRemainingTime);
                base.OnHide();
            }


            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // A change in the auto-complete state re-runs the whole panel selection.
                EventMgr.I.RegisterEvent(TEventType.IntelligenceAutocompleteStateChanged, Refresh, this);
                // The list of changed privilege ids is not inspected, so any privilege change
                // triggers a refresh.
                EventMgr.I.RegisterEvent<List<int>>(TEventType.PrivilegesStateChange, OnPrivilegeStateChanged, this);
            }


            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                // Removes every registration owned by this widget, which covers both events added
                // in RegisterEvent.
                EventMgr.I.UnregisterEvent(this);
            }


            /// <summary>
            /// 刷新自动化界面
            /// </summary>
            private void Refresh()
            {
                // The panel order is: running, then unlocked, then locked. A run in progress shows
                // the running panel even when the privilege is no longer held. For example,
                // IsAutocomplete true and isUnlocked false gives ShowOpening plus the static
                // period text.
                var player = G.Player;
                var privilege = player.GetMeta<Play.PrivilegeMeta>();
                var isUnlocked = privilege.CheckPrivilege((int)Red.PrivilegeType.IntelligenceAuto);
                var intelligenceMeta = player.GetMeta<IntelligenceMeta>();

                if (intelligenceMeta.IsAutocomplete)
                {
                    ShowOpening();
                }
                else if (isUnlocked)
                {
                    ShowSwitch();
                }
                else
                {
                    ShowBuy();
                }

                // The validity line is chosen separately from the panel, using only isUnlocked.
                long endTime;
                if (isUnlocked)
                {
                    // With the privilege held, this counts down to the privilege end time. On
                    // expiry, Refresh re-reads CheckPrivilege and can switch to the buy panel and
                    // the static text.
                    endTime = privilege.GetPrivilegeEndTime((int)Red.PrivilegeType.IntelligenceAuto);
                    UIHelper.StartTiming(mTextEffectivePeriod, endTime, "Text_Avatar_Frame_Validity_Period", null, true, Refresh);
                }
                else
                {
                    // Without the privilege there is no end time, so the formatted length of the
                    // effective period is written once as plain text.
                    var leftTime = IntelligenceUtils.GetAutoCompleteEffectivePeriod();
                    var timeText = UIHelper.GetFormatTime(leftTime);
                    mTextEffectivePeriod.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Avatar_Frame_Validity_Period", timeText);
                }
            }


            private void ShowSwitch()
            {
                mGoBuy.SetActive(false);
                mGoOpening.SetActive(false);
                mGoSwitch.SetActive(true);
                // The duration of one run comes from the constant config. It is formatted into the
                // start panel's hint.
                var openTime = UIHelper.GetFormatTime(GameCommon.Cfg.CConstCfg.Instance.IntelligenceAutoOneTime);
                mTextSwitchOpenTime.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Intelligence_Auto_One_Time", openTime);
            }


            private void ShowOpening()
            {
                mGoBuy.SetActive(false);
                mGoSwitch.SetActive(false);
                mGoOpening.SetActive(true);
                // The end time is read straight from the meta, and expiry re-runs Refresh so the
                // panel leaves the running state.
                var endTime = Logic.G.Player.GetMeta<IntelligenceMeta>().AutocompleteEndTime;
                UIHelper.StartTiming(mTextRemainingTime, endTime, "Text_Intelligence_Auto_Time_Left", null, true, Refresh);
            }


            private void ShowBuy()
            {
                mGoSwitch.SetActive(false);
                mGoOpening.SetActive(false);
                mGoBuy.SetActive(true);
                // Shows the purchase button for the auto pack gift and hooks the success event to
                // OnBoughtGiftPack.
                mBtnPurchase.Show(AutoPackPurchaseGiftId);
                mBtnPurchase.OnBuySuccessEvent += OnBoughtGiftPack;
                // Uses the same one-run duration text as the start panel.
                var openTime = UIHelper.GetFormatTime(GameCommon.Cfg.CConstCfg.Instance.IntelligenceAutoOneTime);
                mTextBuyOpenTime.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Intelligence_Auto_One_Time", openTime);
            }


            private void OnBoughtGiftPack()
            {
            }


            /// <summary>
            /// Adapts the privilege event's signature to Refresh; ids is not used.
            /// </summary>
            private void OnPrivilegeStateChanged(IReadOnlyList<int> ids)
            {
                Refresh();
            }


            /// <summary>
            /// Called back by the troop creation window with the chosen ship, heroes and soldiers.
            /// It sends the start request, and CheckErrorCode handles the returned code.
            /// </summary>
            private void OnGetTroopData(CreateTroopData data)
            {
                var intelligenceData = G.Player.GetMeta<IntelligenceMeta>();
                var errCode = intelligenceData.RequestStartAutocomplete(data.shipID, data.heroIDs, data.soldiers);
                UIHelper.CheckErrorCode(errCode);
            }


            /// <summary>
            /// The pre-check runs before the troop window opens. When CheckErrorCode reports a
            /// failure, the click does nothing further.
            /// </summary>
            private void OnBtnOpenTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                if (!UIHelper.CheckErrorCode(G.Player.GetMeta<IntelligenceMeta>().CheckCanStartAutoComplete()))
                {
                    return;
                }

                // The troop window is asked to check that a ship is in the troop. Its result comes
                // back through OnGetTroopData.
                WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData
                {
                    createData = new UITroopCreateData
                    {
                        GetTroopData = OnGetTroopData,
                        IsNeedCheckShipInTroop = true,
                    },
                });
            }


            /// <summary>
            /// Sends the stop request and passes the returned error code to CheckErrorCode.
            /// </summary>
            private void OnBtnStopTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                var intelligenceData = G.Player.GetMeta<IntelligenceMeta>();
                var errCode = intelligenceData.RequestStopAutocomplete();
                UIHelper.CheckErrorCode(errCode);
            }


            /// <summary>
            /// Opens the info window for the troop the run uses, in the current scene. If the troop
            /// id no longer resolves to a troop, the click does nothing.
            /// </summary>
            private void OnBtnTroopTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                var intelligenceData = G.Player.GetMeta<IntelligenceMeta>();
                var troopData = G.Player.GetMeta<TroopMeta>().TryGetTroop(intelligenceData.AutocompleteTroopID);
                if (troopData == null)
                {
                    return;
                }
                WndMgr.Show<UIMapTroopInfo>(new UIMapTroopInfoData{showID = troopData.ID, sceneHandler = new Map.MapSceneHandle(G.CurSceneID)});
            }


            private void OnBtnRuleTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                UIHelper.ShowRuleTips(IntelligenceTutorialTipId);
            }


            /// <summary>
            /// Paths are relative to the widget root. Each button gets its click listener right
            /// after it is found.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoBtnPurchase = mGo.FindByFullPath("Content/Buy/UIBtnPurchase");
                mGoSwitch = mGo.FindByFullPath("Content/Switch");
                mGoOpening = mGo.FindByFullPath("Content/Opening");
                mGoBuy = mGo.FindByFullPath("Content/Buy");
                mTextEffectivePeriod = mGo.GetComponent<GARBEZOText>("Content/Time");
                mTextBuyOpenTime = mGo.GetComponent<GARBEZOText>("Content/Buy/OneTime");
                mTextBtnCommon = mGo.GetComponent<GARBEZOText>("Content/Switch/UIBtnCommon/title");
                mTextSwitchOpenTime = mGo.GetComponent<GARBEZOText>("Content/Switch/OneTime");
                mTextRemainingTime = mGo.GetComponent<GARBEZOText>("Content/Opening/OneTime");
                mBtnStop = mGo.FindByFullPath("Content/Opening/UIBtnDelete");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnStop, OnBtnStopTrigger);
                mBtnOpen = mGo.FindByFullPath("Content/Switch/UIBtnCommon");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnOpen, OnBtnOpenTrigger);
                mBtnRule = mGo.FindByFullPath("Content/Rule");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRule, OnBtnRuleTrigger);
                mBtnTroop = mGo.FindByFullPath("Content/Opening/UIBtnTroop");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnTroop, OnBtnTroopTrigger);
            }
        }
    }
}
