/*
 * Queues marquee notifications from the gate server and shows them through the UIMarqueeRuntip
 * page. Init registers OnMarqueeNtf. Each notification that passes the unlock and sea area checks
 * becomes a MarqueeData with a localized title and content and an optional body. It is then
 * queued, the queue is sorted and trimmed of expired entries, and the page is opened if it is not
 * already active. The page is given this manager, and GetShowMarqueeData and RemoveMarquee expose
 * the queue head and removal. AddMarqueeData queues caller-built data the same way.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using System.Collections.Generic;
using GARBEZO.Localization;
using UI;
using GARBEZO;

namespace Logic
{
    public class MarqueeData
    {
        public int CfgID;//对应MarqueeRuntipsCfg，可用对应配置展示不同策略
        public string Title;
        public string Content;
        public string Body;
        /// <summary>
        /// Value of GameTime.Time on arrival. It is compared against MarqueeRuntipsWaitTime × 1000
        /// in the same units to drop stale entries.
        /// </summary>
        public long ArriveTs;
    }

    public class MarqueeMgr
    {
        // Marquee kinds as CMarqueeRuntipsCfg.MarqueeType holds them; the code gives no values.
        private enum MarqueeType
        {
            WonderHero = 1,
        }

        /// <summary>
        /// Sorted queue; index 0 is the next entry to show.
        /// </summary>
        private List<MarqueeData> mMarqueeDatas = new List<MarqueeData>();

        public void Init()
        {
            Singleton<Network.NetManager>.Instance.RegisterMsg<alteria.MarqueeNtf>(this, OnMarqueeNtf);
        }

        public void DeInit()
        {
            Singleton<Network.NetManager>.Instance.UnregisterMsg(this);
            mMarqueeDatas.Clear();
        }

        private void ShowMarquee()
        {
            // Opens the page only when it is missing or inactive, so a burst of notifications
            // opens it once.
            var page = WndMgr.Get<UIMarqueeRuntip>();
            if (page == null || !page.IsActive)
            {
                ShowMarqueeView();
            }
        }

        private void ShowMarqueeView()
        {
            if (mMarqueeDatas.Count == 0)
            {
                return;
            }

            WndMgr.Show<UIMarqueeRuntip>(
                new UIMarqueeRuntipData()
                {
                    marqueeMgr = this
                }
            );
        }

        private void SortMarqueeDatas()
        {
            // Entries whose config is missing sort after the others. Otherwise a lower
            // MarqueePriority comes first, and at equal priority the earlier arrival comes first.
            // Example: priority 1 that arrived at 200 precedes priority 2 that arrived at 100.
            mMarqueeDatas.Sort((a, b) =>
            {
                var aCfg = CMarqueeRuntips.I(a.CfgID);
                if (aCfg == null)
                {
                    return 1;
                }
                var bCfg = CMarqueeRuntips.I(b.CfgID);
                if (bCfg == null)
                {
                    return -1;
                }
                if (aCfg.MarqueePriority != bCfg.MarqueePriority)
                {
                    return aCfg.MarqueePriority < bCfg.MarqueePriority ? -1 : 1;
                }
                if (aCfg.MarqueePriority == bCfg.MarqueePriority)
                {
                    return a.ArriveTs < b.ArriveTs ? -1 : 1;
                }
                return 1;
            });
            // Trims expired entries from the front only. Example: wait time 30 and arrival 1000 at
            // time 31001 gives 1000 + 30000 < 31001, so the entry is removed. The order is by
            // priority, so an expired entry behind a fresh one stays until it reaches the front.
            while (mMarqueeDatas.Count > 0 && mMarqueeDatas[0].ArriveTs + CConstCfg.Instance.MarqueeRuntipsWaitTime * 1000L < GameTime.Time)
            {
                mMarqueeDatas.RemoveAt(0);
            }
        }

        /// <summary>
        /// Returns null when the queue is empty.
        /// </summary>
        public MarqueeData GetShowMarqueeData()
        {
            if (mMarqueeDatas.Count == 0)
            {
                return null;
            }
            return mMarqueeDatas[0];
        }

        public void RemoveMarquee(MarqueeData data)
        {
            if (mMarqueeDatas == null || data == null)
            {
                return;
            }
            mMarqueeDatas.Remove(data);
        }

        /// <summary>
        /// Null data is ignored.
        /// </summary>
        public void AddMarqueeData(MarqueeData data)
        {

            if (data == null)
            {
                return;
            }
            this.mMarqueeDatas.Add(data);
            this.SortMarqueeDatas();
            this.ShowMarquee();
        }

        [MsgHandler(MsgScopeType.Gate)]
        private void OnMarqueeNtf(alteria.MarqueeNtf ntf)
        {
            // Drops the notification while the Marquee function is locked for the player.
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Marquee, false))
            {
                return;
            }
            // Drops notifications for another sea area unless they target all areas.
            if (ntf.seaArea != SeaAreaConst.ALL && !SeaAreaConst.IsMatched(ntf.seaArea, G.CurSeaArea))
            {
                return;
            }
            GetMarqueeTitleAndContent(ntf, out var title, out var content);
            GetMarqueeBody(ntf, out var body);

            var data = new MarqueeData()
            {
                CfgID = ntf.cfgID,
                Title = title,
                Content = content,
                Body = body,
                ArriveTs = GameTime.Time
            };
            mMarqueeDatas.Add(data);
            SortMarqueeDatas();
            ShowMarquee();
        }

        /// <summary>
        /// Each text uses the server's string, else the config's text, else empty. If arguments are
        /// present, each is localized and formatted in; a formatting failure is logged and the
        /// unformatted text is kept.
        /// </summary>
        private void GetMarqueeTitleAndContent(alteria.MarqueeNtf ntf, out string title, out string content)
        {
            var cfgID = ntf.cfgID;
            title = ntf.detailInfo?.title;
            if (string.IsNullOrEmpty(title))
            {
                title = CMarqueeRuntips.I(cfgID)?.MarqueeTitle ?? string.Empty;
            }
            // With no detailInfo the comparison is null > 0, which is false, so formatting is
            // skipped.
            if (ntf.detailInfo?.titleArgs.Count > 0)
            {
                try
                {
                    var titleArgs = ntf.detailInfo.titleArgs;
                    var paramArgs = new object[titleArgs.Count];
                    for (var i = 0; i < titleArgs.Count; ++i)
                    {
                        paramArgs[i] = LocalizationMgr.Get(titleArgs[i]);
                    }
                    title = LocalizationMgr.Format(title, paramArgs);
                }
                catch (System.Exception e)
                {
                    D.I?.Error($"Marquee Title: {cfgID}, {e}", true);
                }
            }

            content = ntf.detailInfo?.content;
            if (string.IsNullOrEmpty(content))
            {
                content = CMarqueeRuntips.I(ntf.cfgID)?.MarqueeContent ?? string.Empty;
            }
            if (ntf.detailInfo?.contentArgs.Count > 0)
            {
                try
                {
                    var contentArgs = ntf.detailInfo.contentArgs;
                    var paramArgs = new object[contentArgs.Count];
                    for (var i = 0; i < contentArgs.Count; ++i)
                    {
                        paramArgs[i] = LocalizationMgr.Get(contentArgs[i]);
                    }
                    content = LocalizationMgr.Format(content, paramArgs);
                }
                catch (System.Exception e)
                {
                    D.I?.Error($"Marquee Content: {cfgID}, {e}", true);
                }
            }
        }

        private void GetMarqueeBody(alteria.MarqueeNtf ntf, out string body)
        {
            // Body stays empty unless the config exists, extraInfo is present and the config's
            // type is WonderHero.
            body = string.Empty;
            var cfg = CMarqueeRuntips.I(ntf.cfgID);
            if (cfg == null)
            {
                return;
            }
            // extraInfo
            if (ntf.detailInfo?.extraInfo != null)
            {
                var wonderHeroSeasonNum = ntf.detailInfo.extraInfo.seasonNum;
                if (cfg.MarqueeType == (int)MarqueeType.WonderHero)
                {
                    body = UIHelper.GetWonderHeroFullBody(wonderHeroSeasonNum);
                }
            }
        }
    }
}
