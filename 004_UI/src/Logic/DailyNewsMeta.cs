/*
 * Holds the player's daily news groups, records when the news window was last shown, and decides
 * when to open it. Groups arrive from the server acknowledgement or are built one item at a time
 * by AddDailyNews. They are cleared on each day update. The shown-time is kept in per-role player
 * prefs and can change at most once per day. The UI opens on request, on an automatic server reply
 * while in the home state, or when the player's level crosses the news unlock level.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using UI;
using GARBEZO;
using DataModel;
using GameCommon.Cfg;
using Logic;
using GameEvent;

namespace Logic
{
    [GameCommon.Name("dailynews")]
    public class DailyNewsMeta : PlayerMetaBase<DataModel.DailyNewsInfoData>
    {
        long mShowDailyNewsTime;
        public List<DailyNewsInfoGroup> DailyNewsInfoGroups => Data.dailyNewsInfoGroups;

        public long ShowDailyNewsTime
        {
            get { return mShowDailyNewsTime; }
            // Writes only when the stored time is not in the current day. For example, if the
            // stored time is yesterday, setting it now saves it, but a second set later today is
            // ignored.
            set
            {
                if (!GameTime.InSameDay(mShowDailyNewsTime))
                {
                    mShowDailyNewsTime = value;
                    GamePlayerPrefs.SetLongByRole("ShowDailyNewsTime", mShowDailyNewsTime);
                }
            }
        }

        public override void OnPostInit()
        {
            // Goes through the setter, so the saved value passes the same-day check before it is
            // kept.
            ShowDailyNewsTime = GamePlayerPrefs.GetLongByRole("ShowDailyNewsTime");
            EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        public override void OnDestroy()
        {
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        public override void OnDayUpdate(long now)
        {
            DailyNewsInfoGroups.Clear();
        }

        public void CheckShowUI(bool isAuto)
        {
            if (!CheckCanShowRedPoint())
                return;
            ShowUI(isAuto);
        }

        public void ShowUI(bool isAuto = false, bool isShare = false,int selectIndex=0)
        {
            // The window is marked as shown only when there is news, so opening an empty window
            // does not suppress today's automatic display or red point.
            if (DailyNewsInfoGroups.Count > 0)
                ShowDailyNewsTime = GameTime.Time;
            WndMgr.Push<UINewsMain>(new UINewsMainData() { dailyNewsInfoGroups = DailyNewsInfoGroups ,selectIndex=selectIndex});
            Singleton<TgsHelper>.Instance.TraceApplicationLog("show_dailynews", new Dictionary<string, string>()
            {
                { "isAuto", isAuto.ToString() },
                { "isShare", isShare.ToString() }
            });
        }

        public void OnPlayerLevelChanged(int oldLv, int newLv)
        {
            // Fires only when the level crosses the threshold upward, not on every level change
            // above it.
            if (oldLv < CConstCfg.Instance.NewsOpen && newLv >= CConstCfg.Instance.NewsOpen)
            {
                CheckShowUI(true);
            }
        }

        public bool CheckUnlockDailyNews()
        {
            return GetMeta<BasicMeta>().Level >= CConstCfg.Instance.NewsOpen && GetMeta<TimeCycleMeta>().IsTimeCycleOpen(7003);
        }

        public bool CheckCanShowRedPoint()
        {
            // All three must hold: news exists, it has not been shown today, and the feature is
            // unlocked.
            return (DailyNewsInfoGroups.Count > 0 && !GameTime.InSameDay(ShowDailyNewsTime)) && CheckUnlockDailyNews();
        }

        public void AddDailyNews(int cfgId, Dictionary<string, object> contect)
        {
            var tDailynews = new alteria.DailyNewsInfo();
            tDailynews.cfgId = cfgId;
            foreach (var i in contect)
            {
                tDailynews.content[i.Key] = i.Value.ToString();
            }

            // Starts a new group unless this item and the last group's first item both have a
            // small draw and that group has fewer than two items. For example, three small-draw
            // items A, B and C give the groups [A,B] and [C].
            if (string.IsNullOrEmpty(CNews.I(cfgId).DKSmallDraw) || DailyNewsInfoGroups.Count <= 0 || (DailyNewsInfoGroups[^1].dailyNewsInfos.Count >= 2 || string.IsNullOrEmpty(CNews.I(DailyNewsInfoGroups[^1].dailyNewsInfos[0].cfgId).DKSmallDraw)))
            {
                var newGroup = new DailyNewsInfoGroup();
                newGroup.dailyNewsInfos.Add(tDailynews);
                DailyNewsInfoGroups.Add(newGroup);
            }
            else
            {
                DailyNewsInfoGroups[^1].dailyNewsInfos.Add(tDailynews);
            }
        }

        [MsgHandler(MsgScopeType.Self)]
        private void OnGetDailyNewsAck(GetDailyNewsAck req)
        {
            // An empty server list keeps the current groups instead of clearing them.
            if (req.dailyNewsInfoGroups.Count > 0)
            {
                DailyNewsInfoGroups.Clear();
                DailyNewsInfoGroups.AddRange(req.dailyNewsInfoGroups);
            }
            if (!req.isAuto)
            {
                ShowUI(req.isAuto);
            }
            else
            {
                // An automatic reply only opens the window in the home state when it has not been
                // shown today, and then it refreshes the red point.
                if (GameApp.I.GetModule<GameStateModule>().IsEnteredState(GameState.GSID.GS_HOME) && !GameTime.InSameDay(ShowDailyNewsTime))
                {
                    ShowUI(req.isAuto);
                    EventMgr.I.FireEvent<Red.RedPointType>(GameEvent.TEventType.RefreshRedPoint,Red.RedPointType.DailyNews);
                }
            }
        }
    }
}
