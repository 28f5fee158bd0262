/*
 * Shows a window that lists the invade records of the server given in Data.serverID, one scrolling
 * row per slot. OnShown starts an async fetch tied to the hide cancellation token. When the result
 * has slots, the fetch stores it and sets the list length, and the loop list then calls
 * ProvideData to fill each reused Entry row. OnHidden drops the stored record and clears the
 * cells, so the next show starts empty. Each Entry shows elapsed days, a win or lose key and the
 * first opposing server's id, name and segment icon.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;
using System.Linq;
using System.Collections.Generic;

namespace UI
{
    [Identifier(1978649981)]
    [UIDescribe("Assets/Res/UI/Prefab/ServerMap/UIServerCrossBattlerLog.prefab")]
    public class UIServerCrossBattlerLog : UIBase<UIServerCrossBattlerLogData>
    {
        #region FrameWork Auto Generate
        //===================================================
        //        !!!Attention!!!
        //===================================================

        protected GameObject mGoLog;
        protected LoopVerticalScrollRect mLoopListLogs;
        protected GameObject mBtnReturn;
        #endregion

        /// <summary>
        /// Holds the last fetched invade record; ProvideData reads its slots by index. It is null
        /// before a successful fetch and after hiding.
        /// </summary>
        alteria.ServerRecordInvadeData mInvadeInfo;

        private void OnAutoLoad()
        {
            mGoLog = this.GameObject.FindByFullPath("Root/BattleLog/Log");
            mLoopListLogs = GameObject.GetComponent<LoopVerticalScrollRect>("Root/BattleLog");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/UITitle/Return",
                (go, data) => OnBtnReturnTrigger(go, data), out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Binds the scroll rect to mGoLog as the row template, with ProvideData as the
            // callback that fills each row.
            LoopScrollFactory.Create<Entry>(mLoopListLogs, mGoLog, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The token ends when the window hides, so a reply that arrives late does not touch a
            // hidden window.
            RefreshAsync(GetCancellationTokenOnHide()).Forget();
        }

        protected override void OnHidden()
        {
            this.mInvadeInfo = null;
            mLoopListLogs.ClearCells();
            base.OnHidden();
        }

        async UniTaskVoid RefreshAsync(CancellationToken cancellationToken)
        {
            // The pooled set names the record sections to fetch, here only "invade". The using
            // lease returns the set to the pool when the method exits.
            using var lease = HashSetPool<string>.Get(out var set);
            set.Add("invade");
            var wrapData = await G.Player.GetMeta<SceneMeta>().GetServerRecordCacheAsync(Data.serverID, set, cancellationToken);
            var invade = wrapData?.InvadeInfo;
            // A null reply, a null record or zero slots leaves the list untouched, so it stays
            // empty after the clear in OnHidden.
            if (invade?.slots is { Count: > 0 })
            {
                mInvadeInfo = invade;
                // The count is set only after mInvadeInfo is assigned, so every index the list
                // asks for falls inside slots.
                this.mLoopListLogs.totalCount = invade.slots.Count;
                this.mLoopListLogs.RefreshCells();
            }
        }

        private void ProvideData(Entry entry, int index)
        {
            var data = mInvadeInfo.slots[index];
            entry.Show(Data.serverID, data);
        }

        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        [UINodeDescribe(typeof(UIServerCrossBattlerLog), node: "Root/BattleLog/Log")]
        class Entry : UIWidget
        {
            #region FrameWork Auto Generate
            //===================================================
            //        !!!Attention!!!
            //===================================================

            private GARBEZOText mTextDate;
            private GARBEZOText mTextResult;
            private GARBEZOText mTextServerID;
            private GARBEZOImage mImageServerSegmentIcon;
            private GARBEZOText mTextServerName;

            #region Constructor
            public Entry()
            {
            }

            public Entry(GameObject go)
            {
                GameObject = go;
            }
            #endregion

            public GARBEZOText TextDate => mTextDate;

            public GARBEZOText TextResult => mTextResult;

            public GARBEZOText TextServerID => mTextServerID;

            public GARBEZOImage ImageServerSegmentIcon => mImageServerSegmentIcon;

            public GARBEZOText TextServerName => mTextServerName;

            private void OnAutoLoad()
            {
                mTextDate = mGo.GetComponent<GARBEZOText>("Date/Txt");
                mTextResult = mGo.GetComponent<GARBEZOText>("Result/Txt");
                mTextServerID = mGo.GetComponent<GARBEZOText>("Server/ServerID");
                mImageServerSegmentIcon = mGo.GetComponent<GARBEZOImage>("Server/ServerSegmentIcon");
                mTextServerName = mGo.GetComponent<GARBEZOText>("Server/ServerName");
            }
            #endregion

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Show(int selfServerID, alteria.ServerRecordInvadeSlotData data)
            {
                Show();
                // The difference is treated as milliseconds, and Days keeps only whole days. For
                // example, 36 hours ago becomes 1.
                var timeSpan = System.TimeSpan.FromMilliseconds(GameTime.Time - data.endTime);
                mTextDate.text = LocalizationMgr.Format("Text__ServerCrossBattlerLog_Content_Date", timeSpan.Days);
                // If the own server has no entry, its score counts as 0.
                var selfScore = data.serverScores.GetValueOrDefault(selfServerID);
                // The first entry whose key is not the own server becomes the opponent. With no
                // such entry, the default pair gives server id 0 and score 0.
                var (ownerServerID, ownerScore) = data.serverScores.FirstOrDefault(pair => pair.Key != selfServerID);
                mTextResult.text = GetResult(selfScore, ownerScore);
                mTextServerID.text = UIHelper.GetServerOriginalName(ownerServerID);
                var ownerServerInfo = G.Player.GetMeta<SceneMeta>().GetServerBubbleServerInfo(ownerServerID);
                mTextServerName.text = ownerServerInfo?.serverMapName ?? "";
                // With no info for the opponent, the first id in SortIDs is passed instead of a
                // level, so an icon can still be set.
                var segmentCfg = CServerSegment.I(ownerServerInfo?.level ?? CServerSegment.Instance.SortIDs[0]);
                if (segmentCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageServerSegmentIcon, segmentCfg.DKIcon);
                }
            }

            /// <summary>
            /// Returns one of four localization keys by the ratio of the lower score to the higher
            /// one, with 0.8 as the border. For self 100 and rival 85, 0.85 gives WinSmall. For
            /// self 100 and rival 50, 0.5 gives WinBig. For self 70 and rival 100, 0.7 gives
            /// LoseBig. A tie counts as a win.
            /// </summary>
            private static string GetResult(long selfScore, long rivalScore)
            {
                if (selfScore >= rivalScore)
                {
                    return (float)rivalScore / (float)selfScore > 0.8f
                        ? "Text__ServerCrossBattlerLog_Content_Result_WinSmall"
                        : "Text__ServerCrossBattlerLog_Content_Result_WinBig";
                }

                return (float)selfScore / (float)rivalScore > 0.8f
                    ? "Text__ServerCrossBattlerLog_Content_Result_LoseSmall"
                    : "Text__ServerCrossBattlerLog_Content_Result_LoseBig";
            }
        }
    }
}
