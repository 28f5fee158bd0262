/*
 * Drives the right-hand column of buttons on the main screen. It binds child objects by path on
 * load, sets each button's visibility from player metadata when shown, and keeps them current
 * through the game events registered in RegisterEvent. The Refresh methods read player metas
 * (soldier, union, time cycle, activity, scene) and toggle their buttons. Some of them also start
 * a countdown text whose end callback re-runs the same refresh. Hospital changes are batched
 * through a one-frame timer, and OnHidden stops the countdowns and cancels that timer.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using EasyBuildSystem.Features;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Logic;
using Newtonsoft.Json;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace UI
{
    // 控件定义及其绑定

    [UINodeDescribe(typeof(UIMain), "content/Right_list")]
    public class UIMainRightListPart : UIPart, IUIMainButton
    {
        // 城堡
        protected GameObject mGoTownHall;

        // 警报
        protected GameObject mGoWarning;

        // 集结
        protected GameObject mGoRally;

        // 援兵
        protected GameObject mGoAssistance;

        // 伤兵气泡
        protected GameObject mGoCureBubble;

        // 按钮
        protected GARBEZOText   mPirateText;
        /// <summary>
        /// Countdown and label texts, looked up by path in OnAutoLoad; the three time texts are the
        /// ones driven by UIHelper.StartTiming and StopTiming.
        /// </summary>
        protected GARBEZOText   mUnionPirateTime;
        protected GARBEZOText   mMergeVoteTime;
        protected GARBEZOText   mGARBEZOTextThroneTime;
        /// <summary>
        /// Button roots below are filled through the out parameter of UIHelper.AddListener, so they
        /// stay null until OnAutoLoad has run.
        /// </summary>
        protected GameObject mBtnTownHall;
        protected GameObject mBtnDesign;
        protected GameObject mBtnCure;
        protected GameObject mBtnWarning;
        protected GameObject mBtnImpeach;
        protected GameObject mBtnUnionPirate;
        protected GameObject mBtnExclusiveRally;
        protected GameObject mBtnMergeVote;
        protected GameObject mBtnCureBubbleRoot;
        protected GameObject mBtnThrone;

        /// <summary>
        /// Id of the pending one-frame cure refresh; zero or less means nothing is scheduled, and
        /// the delay and cancel methods use that test as their guard.
        /// </summary>
        private long mDelayRefreshCureBtnTimer;
        /// <summary>
        /// Subset of buttons exposed through IUIMainButton.Buttons, built in OnLoad after the
        /// fields are bound.
        /// </summary>
        private Dictionary<UIMainButtonType, GameObject> mButtons;
        private UIMainAssistanceBtn mAssistanceBtn;
        private UIMainRallyBtn mRallyBtn;

        /// <summary>
        /// Resolves every child by a fixed path under this part's GameObject; a renamed or moved
        /// child in the prefab leaves the matching field unresolved.
        /// </summary>
        private void OnAutoLoad()
        {
            // 游戏物体 Template_Part路径Content/TownHall
            mGoTownHall =
                GameObjectExtensions.FindByFullPath(GameObject, "Content/TownHall");

            // 游戏物体 Template_Part路径Content/Warning
            mGoWarning =
                GameObjectExtensions.FindByFullPath(GameObject, "Content/Warning");

            // 游戏物体 Template_Part路径Content/Rally
            mGoRally = GameObjectExtensions.FindByFullPath(GameObject, "Content/Rally");

            // 游戏物体 Template_Part路径Content/Assistance
            mGoAssistance =
                GameObjectExtensions.FindByFullPath(GameObject, "Content/Assistance");

            // 游戏物体 Template_Part路径Content/Cure/Bubble
            mGoCureBubble =
                GameObjectExtensions.FindByFullPath(GameObject, "Content/Cure/Bubble");

            // 文本 Template_Part路径Content/UnionPirate/Text
            mPirateText =
                GameObjectExtensions.GetComponent<GARBEZOText>(GameObject,
                    "Content/UnionPirate/Text");

            // 文本 Template_Part路径Content/UnionPirate/Text_time
            mUnionPirateTime =
                GameObjectExtensions.GetComponent<GARBEZOText>(GameObject,
                    "Content/UnionPirate/Text_time");

            // 文本 Template_Part路径Content/MergeVote/Time
            mMergeVoteTime =
                GameObjectExtensions.GetComponent<GARBEZOText>(GameObject,
                    "Content/MergeVote/Time");

            // 文本 Template_Part路径Content/Throne/ThroneTime
            mGARBEZOTextThroneTime =
                GameObjectExtensions.GetComponent<GARBEZOText>(GameObject,
                    "Content/Throne/ThroneTime");

            // Each AddListener binds a pointer click on the object at the path to a handler and
            // hands that object back into the button field.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/TownHall", OnBtnTownHallTrigger, out mBtnTownHall);

            // 按钮事件回调
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/Design", OnBtnDesignTrigger, out mBtnDesign);

            // 按钮事件回调
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/Cure", OnBtnCureTrigger, out mBtnCure);

            // 按钮事件回调
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/Warning", OnBtnWarningTrigger, out mBtnWarning);

            // 按钮事件回调
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/Impeach", OnBtnImpeachTrigger, out mBtnImpeach);

            // 按钮事件回调
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/UnionPirate", OnBtnUnionPirateTrigger,
                out mBtnUnionPirate);

            // 按钮事件回调
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/ExclusiveRally", OnBtnExclusiveRallyTrigger,
                out mBtnExclusiveRally);

            // 按钮事件回调
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/MergeVote", OnBtnMergeVoteTrigger,
                out mBtnMergeVote);

            // The bubble's Root child gets its own click handler, which opens the same hospital
            // window as the Cure button.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/Cure/Bubble/Root", OnBtnCureBubbleRootTrigger,
                out mBtnCureBubbleRoot);

            // The Throne button's handler is also called directly from UpdateKingOfSeas with null
            // arguments, which it never reads.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Content/Throne", OnBtnThroneTrigger, out mBtnThrone);
        }

        /// <summary>
        /// Explicit interface member, so callers reach the dictionary only through IUIMainButton,
        /// and it holds only the entries added in OnLoad.
        /// </summary>
        IReadOnlyDictionary<UIMainButtonType, GameObject> IUIMainButton.Buttons => mButtons;

        protected override void OnLoad()
        {
            // Must run first: the dictionary, red points and widgets below all use fields that
            // this call assigns.
            OnAutoLoad();

            // Only Design, TownHall and ExclusiveRally are registered; lookups for other
            // UIMainButtonType values find nothing, and keys are compared with
            // UIMainButtonTypeEqualityComparer.Instance.
            mButtons = new Dictionary<UIMainButtonType, GameObject>(UIMainButtonTypeEqualityComparer.Instance)
                       {
                           {UIMainButtonType.Design, mBtnDesign},
                           {UIMainButtonType.TownHall, mBtnTownHall},
                           {UIMainButtonType.ExclusiveRally, mBtnExclusiveRally},
                       };

            mBtnDesign.AddRedPoint(Red.RedPointType.Design);
            // The warning red point uses Count mode, unlike the others, which use the default
            // mode.
            mGoWarning.AddRedPoint(Red.RedPointType.Warning, redPointMode: Red.RedPointMode.Count);

            // 提示泡泡
            mBtnTownHall.AddRedPoint(Red.RedPointType.Town);
            mBtnImpeach.AddRedPoint(Red.RedPointType.UnionImpeach);
            mBtnMergeVote.AddRedPoint(Red.RedPointType.ActivityUnionMergeVote);
            mBtnExclusiveRally.AddRedPoint(Red.RedPointType.ExclusiveRally);

            // The assistance and rally buttons are child widgets attached once here and shown
            // again in every OnShown.
            mAssistanceBtn = (UIMainAssistanceBtn) WidgetContainer.AddSingle<UIMainAssistanceBtn>(mGoAssistance);
            mRallyBtn = (UIMainRallyBtn) WidgetContainer.AddSingle<UIMainRallyBtn>(mGoRally);
        }

        protected override void OnShown()
        {
            // Every button is recomputed on show, because the event handlers only cover changes
            // that arrive while events are registered.
            base.OnShown();

            // Runs the cure refresh directly rather than through the one-frame delay;
            // RefreshCureBtn also cancels any pending delayed refresh.
            RefreshCureBtn();
            RefreshImpeachBtn();
            ShowWarningInfo();
            RefreshPirateBtn();
            RefreshExclusiveRallyBtn();
            RefreshMergeVoteBtn();
            RefreshWonderBtn();

            mAssistanceBtn.Show();
            mRallyBtn.Show();
        }

        protected override void OnHidden()
        {
            // Stops the three countdown texts so their end callbacks cannot re-run a refresh while
            // the part is hidden.
            base.OnHidden();

            UIHelper.StopTiming(mUnionPirateTime);
            UIHelper.StopTiming(mMergeVoteTime);
            UIHelper.StopTiming(mGARBEZOTextThroneTime);

            // Drops any pending one-frame cure refresh for the same reason.
            CancelDelayRefreshCureBtn();
        }

        /// <summary>
        /// Several hospital events in one frame collapse into a single refresh: while an id is
        /// stored, later calls return early, and the refresh clears the id through
        /// CancelDelayRefreshCureBtn.
        /// </summary>
        private void DelayRefreshCureBtn()
        {
            if (mDelayRefreshCureBtnTimer > 0) return;

            // The refresh runs one frame later, not at once, so it reads the soldier meta after
            // the current frame's changes.
            mDelayRefreshCureBtnTimer = Logic.G.Timer.AddFrameTimer(1, dt =>
            {
                RefreshCureBtn();
            });
        }

        private void CancelDelayRefreshCureBtn()
        {
            // With no timer pending this is a no-op, which lets RefreshCureBtn call it every time.
            if (mDelayRefreshCureBtnTimer <= 0) return;

            Logic.G.Timer.DelTimer(mDelayRefreshCureBtnTimer);
            // Resetting to zero re-arms DelayRefreshCureBtn for the next event.
            mDelayRefreshCureBtnTimer = 0;
        }

        private void OnSoldierCureInfoChanged()
        {
            DelayRefreshCureBtn();
        }

        /// <summary>
        /// The changed counts are ignored; the refresh recomputes totals from SoldierMeta.
        /// </summary>
        private void OnHospitalSoldierCountChanged(IDictionary<int, int> changed)
        {
            DelayRefreshCureBtn();
        }

        private void DayUpdate()
        {
            // A day change can flip the same-day check inside RefreshPirateBtn, so the pirate
            // button is recomputed.
            RefreshPirateBtn();
        }

        /// <summary>
        /// Adapter overload for the reward events; the level list is discarded and the
        /// parameterless refresh does the work.
        /// </summary>
        private void RefreshPirateBtn(List<int> levels)
        {
            RefreshPirateBtn();
        }

        private void OnUpdateUnionImpeachInfo()
        {
            RefreshImpeachBtn();
        }

        private void OnRefreshPackRallyMonsterInfos()
        {
            RefreshExclusiveRallyBtn();
        }

        private void OnWonderStatusChanged(long arg1, WonderState arg2)
        {
            RefreshWonderBtn();
        }

        private void OnWonderOccupyStatusChangedInHome(long obj)
        {
            RefreshWonderBtn();
        }

        /// <summary>
        /// Besides refreshing the button, this opens the result window at once, provided a sea-king
        /// player id is set.
        /// </summary>
        private void UpdateKingOfSeas(long playerId, long endTime, long winTime)
        {
            RefreshWonderBtn();
            OnBtnThroneTrigger(null, null);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SoldierCureInfoChanged, OnSoldierCureInfoChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<IDictionary<int, int>>(GameEvent.TEventType.HospitalSoldierCountChanged, OnHospitalSoldierCountChanged, this);
            // The same pirate refresh is bound to four events: two through the List<int> adapter
            // and two through the parameterless overload.
            GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.ReceiveUnionPirateReward, RefreshPirateBtn, this);
            GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.ReceiveUnionPirateTaskReward, RefreshPirateBtn, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshUnionPirateLevel, RefreshPirateBtn, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshUnionPirateStatus, RefreshPirateBtn, this);
            // The warning payload is used directly here, while ShowWarningInfo reads the same kind
            // of list from SceneMeta on show.
            GameEvent.EventMgr.I.RegisterEvent<List<BeAttackWarningInfo>>(GameEvent.TEventType.OnBeAttackWarningChanged, OnBeAttackWarningChanged, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.DayUpdate, DayUpdate, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnRefreshPackRallyMonsterInfos, OnRefreshPackRallyMonsterInfos, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionImpeachInfo, OnUpdateUnionImpeachInfo, this);
            // This event carries the vote list, so it goes straight to the list overload and skips
            // the activity lookup.
            GameEvent.EventMgr.I.RegisterEvent<List<UnionMergeActivityVoteInfo>>(GameEvent.TEventType.RefreshActivityUnionMergeVoteInfo, RefreshMergeVoteBtn, this);
            GameEvent.EventMgr.I.RegisterEvent<long, WonderState>(GameEvent.TEventType.OnWonderStatusChanged, OnWonderStatusChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnWonderOccupyStatusChangedInHome, OnWonderOccupyStatusChangedInHome, this);
            GameEvent.EventMgr.I.RegisterEvent<long, long, long>(GameEvent.TEventType.UpdateKingOfSeas, UpdateKingOfSeas, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this part as owner, so handlers added to
            // RegisterEvent need no matching line here.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void ShowWarningInfo()
        {
            // The warning button is shown only when SceneMeta holds at least one warning.
            mGoWarning.SetActive(G.Player.GetMeta<SceneMeta>().WarningInfos.Count > 0);
        }

        private void OnBeAttackWarningChanged(List<BeAttackWarningInfo> warningInfos)
        {
            mGoWarning.SetActive(warningInfos.Count > 0);
        }

        private void RefreshCureBtn()
        {
            // Clears any pending delayed call first, whichever path reached this method.
            CancelDelayRefreshCureBtn();

            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            var curingInfo = soldierMeta.GetHospitalSoldierInfo();
            // No hospital entries means both the button and its bubble parent are hidden, and the
            // capacity ratio is never computed.
            if (curingInfo == null || curingInfo.Count == 0)
            {
                mBtnCure.SetActive(false);
                return;
            }

            mBtnCure.SetActive(true);

            var current = soldierMeta.GetHospitalSoldierTotalCount();
            var maxCapacity = soldierMeta.GetHospitalCapacity();
            // Example: 80 wounded in a hospital of capacity 100 gives a rate of 0.8.
            var rate = (float) current / maxCapacity;
            // The config value is in ten-thousandths: a setting of 8000 becomes 0.8, so the
            // 80-of-100 case above shows the full-hospital bubble.
            mGoCureBubble.SetActive(rate >= GameCommon.Cfg.CConstCfg.Instance.HospitalFullWarningCondition / 10000f);
        }

        private void RefreshImpeachBtn()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            mBtnImpeach.SetActive(unionMeta.IsImpeaching);
        }

        private void RefreshPirateBtn()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var lastFireStartTime = G.Player
                .GetMeta<TimeCycleMeta>()
                .GetLastFireStartTime(GameCommon.Const.UnionConst
                    .UNION_PIRATE_REFRESH_TIME_CYCLE);

            // Returns true while the pirate cycle fired today and is not finished. Once the cycle
            // start is from another day, or the pirates are finished, it returns true only if a
            // task reward can still be claimed.
            bool ReceiveReward()
            {
                if (!GameCommon.GameTime.InSameDay(lastFireStartTime) || unionMeta.IsPirateFinish)
                {
                    return unionMeta.CanReceivePirateTaskReward();
                }

                return true;
            }

            // The button needs a union and the unlocked support-ship effect. It also needs one of
            // three things: an ongoing pirate event, a claimable pirate reward, or a true result
            // from the check above.
            bool isActive = unionMeta.HaveUnion &&
                            unionMeta.IsUnlockUnionEffect((int) alteria
                                .SigleAllianceFunctionType
                                .kSupportShip) &&
                            (unionMeta.IsPirateOpening ||
                             // 还有奖励领取
                             unionMeta.CanReceivePirateReward() ||
                             ReceiveReward());

            if (isActive)
            {
                // Even when every other condition holds, the button stays hidden if the union's
                // pirate ship is on a different server from the player.
                isActive = Utils.M.IsSameServer(unionMeta.UnionShipServerId, G.ServerID);
            }

            mBtnUnionPirate.SetActive(isActive);

            // The countdown is hidden and stopped up front, so only the ongoing-event branch below
            // shows a timer.
            mUnionPirateTime.gameObject.SetActive(false);

            UIHelper.StopTiming(mUnionPirateTime);

            if (isActive)
            {
                if (unionMeta.IsPirateOpening)
                {
                    var startTime = unionMeta.PirateStartTime;
                    // Counts how many flagship-creation intervals have passed since the pirate
                    // start.
                    var timeAccleRatio = (double) (GameCommon.GameTime.Time - startTime) / GameCommon.Cfg.CConstCfg.Instance.PirateFlagShipCreateCD;
                    var ceilNum = System.Math.Ceiling(timeAccleRatio);
                    // The result rounds up to the next interval boundary. Example: start 1000, CD
                    // 300, now 1650 gives a ratio of 2.17, a ceiling of 3 and a target of 1900.
                    // When now sits exactly on a boundary, the target equals now.
                    var nextModifyTime = startTime + (long) ceilNum * GameCommon.Cfg.CConstCfg.Instance.PirateFlagShipCreateCD;
                    mPirateText.text = LocalizationMgr.Format("Text_PirateShip_current_round",
                        unionMeta.PirateLevel, unionMeta.EndPirateLevel);

                    mUnionPirateTime.gameObject.SetActive(true);

                    // When the countdown ends, the whole button is recomputed, which starts the
                    // countdown for the next interval if the event is still running.
                    UIHelper.StartTiming(mUnionPirateTime, nextModifyTime,
                        onEnd: () =>
                        {
                            RefreshPirateBtn();
                        }, onUpdateFormat: UIHelper.FormatOnePostfixTimeStr);

                    return;
                }

                // The claim label covers both reward kinds; otherwise the button stays visible
                // with the can-open label.
                if (unionMeta.CanReceivePirateReward() || unionMeta.CanReceivePirateTaskReward())
                {
                    mPirateText.text = LocalizationMgr.Get("Text_Btn_Claim_Rrward");
                    return;
                }

                mPirateText.text = LocalizationMgr.Get("Text_Actv_Can_Open");
            }
        }

        private void RefreshMergeVoteBtn()
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // Takes the first UnionMerge activity id; with none, FirstOrDefault yields the default
            // id, and the lookup below decides visibility.
            var id = activityMeta.GetActivityIdsByType((int)alteria.ActivityTypeEnum.UnionMerge).FirstOrDefault();
            var activity = activityMeta.GetActivityData(id);
            if (activity == null || activity.unionMergeData == null)
            {
                mBtnMergeVote.SetActive(false);
                return;
            }

            // The parameterless path only finds the vote list and passes it to the overload that
            // draws the button.
            RefreshMergeVoteBtn(activity.unionMergeData.unionMergeActivityVoteInfos);
        }

        /// <summary>
        /// Both the parameterless overload and the event path come here. A null list would throw.
        /// </summary>
        private void RefreshMergeVoteBtn(List<UnionMergeActivityVoteInfo> voteInfos)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Members without a union, or below the KBigR4 class, never see the vote button,
            // whatever the vote list holds.
            if (!unionMeta.HaveUnion || unionMeta.ClassID < (int) SigleAllianceBossClass.KBigR4)
            {
                mBtnMergeVote.SetActive(false);
                UIHelper.StopTiming(mMergeVoteTime);
                return;
            }

            mBtnMergeVote.SetActive(voteInfos.Count > 0);
            if (voteInfos.Count > 0)
            {
                // Only the first vote entry sets the countdown, which ends at its beginTime plus
                // GuildMergeVoteTime.
                var voteInfo = voteInfos[0];
                UIHelper.StartTiming(mMergeVoteTime,
                    voteInfo.beginTime + GameCommon.Cfg.CConstCfg.Instance.GuildMergeVoteTime);
            }
            else
            {
                UIHelper.StopTiming(mMergeVoteTime);
            }
        }

        public void RefreshExclusiveRallyBtn()
        {
            var sceneMeta    = G.Player.GetMeta<SceneMeta>();
            var monsters     = sceneMeta.PackRallyMonsterInfos;
            var isCrossscene = sceneMeta.IsCrossing;

            // Hidden during a cross-scene state even when rally monsters exist.
            mBtnExclusiveRally.SetActive(monsters.Count > 0 && !isCrossscene);
        }

        private void RefreshWonderBtn()
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // Takes the first WonderOrb activity id; a missing activity or wonder data falls back
            // to a winTime of 0 below.
            var activityId = activityMeta.GetActivityIdsByType((int)alteria.ActivityTypeEnum.WonderOrb).FirstOrDefault();
            var seaOfKingPlayer = activityMeta.GetSeaOfKingPlayerId(activityId);
            // time = win time at 24:00 after 2 days
            var time = GetTimestampAt24AfterNDays(activityMeta.GetActivityData(activityId)?.wonderData?.winTime ?? 0, 2);
            // With a winTime of 0 the deadline is the start of the fourth day after UTC_1970,
            // which is long past, so the button stays hidden.
            mBtnThrone.SetActive(seaOfKingPlayer > 0 && GameCommon.GameTime.Time < time);

            UIHelper.StopTiming(mGARBEZOTextThroneTime);
            if (seaOfKingPlayer > 0 && GameCommon.GameTime.Time < time)
            {
                // The loop callback re-runs this method, so the button hides itself once the
                // deadline passes. The timer does not start when the deadline is already past.
                UIHelper.StartTiming(mGARBEZOTextThroneTime, time, onEnd: RefreshWonderBtn);
            }
        }

        private static long GetTimestampAt24AfterNDays(long ts, int n)
        {
            // The timestamp is in milliseconds from GameCommon.GameTime.UTC_1970, and the date is
            // taken in that clock.
            var dateTime = GameCommon.GameTime.UTC_1970.AddMilliseconds(ts);
            var date = new System.DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, System.DateTimeKind.Utc);
            // Truncates to midnight of the win day and adds n+1 days. Example: a win at 15:30 on
            // day D with n=2 returns midnight that starts day D+3, the end of day D+2.
            return (long)(date.AddDays(n + 1) - GameCommon.GameTime.UTC_1970).TotalMilliseconds;
        }

        // 警报
        private void OnBtnWarningTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIWarningPopup>();
        }

        private void OnBtnDesignTrigger(GameObject go, PointerEventData data)
        {
            // Unlike the other handlers, this one checks for a missing player before reading
            // metas.
            if (G.Player == null) return;
            if (!G.Player.GetMeta<Logic.FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Design)) return;
            // The build mode switches to Edit before the furniture window opens, so the window
            // starts in edit mode.
            BuildManager.ChangeBuildMode(EasyBuildSystem.Features.BuildMode.Edit);
            WndMgr.Show<FurnitureHome>();
        }

        private void OnBtnCureTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UISoldierHospital>();
        }

        private void OnBtnCureBubbleRootTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UISoldierHospital>();
        }

        private void OnBtnTownHallTrigger(GameObject go, PointerEventData data)
        {
            // Clicks do nothing until the Town function is unlocked; the button itself stays
            // visible.
            if (!G.Player.GetMeta<Logic.FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Town)) return;
            GameApp.I.GetModule<GameStateModule>().EnterTown();
        }

        private void OnBtnImpeachTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIAllianceImpeach>();
        }

        private void OnBtnUnionPirateTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Repeats the union check at click time, because the button can still be visible after
            // the player leaves the union.
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                return;
            }

            WndMgr.Show<UIAlliancePirate>();
        }

        private void OnBtnExclusiveRallyTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIPackChallenge>();
        }

        private void OnBtnMergeVoteTrigger(GameObject arg0, PointerEventData arg1)
        {
            var id = G.Player.GetMeta<ActivityMeta>().GetActivityIdsByType((int)alteria.ActivityTypeEnum.UnionMerge).FirstOrDefault();
            var cfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(id);
            // Without an activity config the click does nothing. Otherwise the window gets both
            // the activity id and the config's ID.
            if (cfg == null)
            {
                return;
            }
            WndMgr.Show<UIGuildMerge>(new UIActivityData { ActivityId = id, CfgId = cfg.ID });
        }

        private void OnBtnThroneTrigger(GameObject arg0, PointerEventData arg1)
        {
            var meta   = G.Player.GetMeta<ActivityMeta>();
            var id     = meta.GetActivityIdsByType((int)alteria.ActivityTypeEnum.WonderOrb).FirstOrDefault();
            // Returns early when no sea-king player is set, so the direct call from
            // UpdateKingOfSeas opens nothing in that case.
            if (meta.GetSeaOfKingPlayerId(id) <= 0)
            {
                return;
            }

            WndMgr.Show<UIActvWonderResult>(new UIActvWonderResultData { ActivityId = id });
        }
    }
}
