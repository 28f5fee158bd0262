/*
 * A window listing the KVK battle records of the server given in Data.serverID. On show it fetches
 * that server's record cache for the "kvk" archive type, keeps the KvkInfo, and sets the loop
 * list's cell count. The loop list then calls ProvideData for each cell index, and ProvideData
 * fills an Entry row with the matching slot. Hiding the window cancels the pending fetch through
 * the hide token and clears both the stored data and the cells.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Object = UnityEngine.Object;
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using alteria;
using Logic;
using Cysharp.Threading.Tasks;
using System.Threading;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ServerMap/UIKvkBattleLog.prefab", "Window")]
    [GameCommon.Identifier(540010655)]
    public class UIKvkBattleLog : UIBase<UIKvkBattleLogData>
    {
        protected GameObject mGoLog;
        protected LoopVerticalScrollRect mLoopList;
        protected GameObject mBtnReturn;
        
        /// <summary>
        /// Stays null until a fetch returns at least one slot. ProvideData reads it, which is why
        /// the cell count is set only after it is assigned.
        /// </summary>
        private ServerRecordKvkData mKvkInfo;
        
        [UINodeDescribe(typeof(UIKvkBattleLog), "Root/BattleLog/Log")]
        class Entry : UIWidget
        {
            public Entry()
            {
            }
            public Entry(GameObject go)
            {
                GameObject = go;
            }
            public GARBEZOText TextDate => mTextDate;
            public GARBEZOText TextServers => mTextServers;
            public GARBEZOText TextRank => mTextRank;

            private void OnAutoLoad()
            {
                mTextDate = mGo.GetComponent<GARBEZOText>("Date/Txt");
                mTextServers = mGo.GetComponent<GARBEZOText>("Server/Txt");
                mTextRank = mGo.GetComponent<GARBEZOText>("Result/Txt");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private GARBEZOText mTextDate;

            private GARBEZOText mTextServers;

            private GARBEZOText mTextRank;

            /// <summary>
            /// Fills one row: days since the battle ended, this server's rank, and the other
            /// participating servers.
            /// </summary>
            public void Show(int selfServerID,ServerRecordKvkSlotData data)
            {
                Show();
                // Elapsed time is GameTime.Time minus endTime in milliseconds, and only whole days
                // are shown, so 3 days 5 hours displays 3.
                var timeDelta=TimeSpan.FromMilliseconds(GameTime.Time-data.endTime);
                mTextDate.text = LocalizationMgr.Format("Text_KvkBattleLog_Content_Date", timeDelta.Days);
                
                // Returns -1 when this server has no rank in the slot. That case shows the
                // Text_ServerKvkAbandon key instead of a number.
                var rank = data.serverRanks.GetValueOrDefault(selfServerID, -1);
                
                // Takes the rank keys into a pooled list, removes this server, sorts the rest and
                // joins their names with '|'. For example, keys {12, 7, 30} with self 12 give
                // name(7)|name(30).
                using (ListPool<int>.Get(out var serverList))
                {
                    serverList.AddRange(data.serverRanks.Keys);
                    serverList.Remove(selfServerID);
                    serverList.Sort();
                    mTextRank.text = rank < 0 ? "Text_ServerKvkAbandon" : $"{rank}";
                    using (StringBuilderCache.Acquire(out var sb, 256))
                    {
                        foreach (var originalId in serverList)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append('|');
                            }
                            sb.Append(UIHelper.GetServerOriginalName(originalId, ""));
                        }
                        string content = sb.ToString();
                        mTextServers.text = content;
                    }
                }
            }
        }

        private void OnAutoLoad()
        {
            mGoLog = GameObject.FindByFullPath("Root/BattleLog/Log");
            mLoopList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/BattleLog");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each cell is an Entry cloned from the mGoLog template, and ProvideData fills it by
            // index.
            LoopScrollFactory.Create<Entry>((LoopScrollRect)mLoopList, mGoLog, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The token is cancelled on hide, so a fetch still pending when the window closes
            // stops before touching the list.
            RefreshAsync(GetCancellationTokenOnHide()).Forget();
        }

        protected override void OnHidden()
        {
            // Clearing here keeps a reopened window from showing the previous server's rows before
            // the new fetch completes.
            mKvkInfo = null;
            mLoopList.ClearCells();
            base.OnHidden();
        }

        private async UniTaskVoid RefreshAsync(CancellationToken cancellationToken)
        {
            using (HashSetPool<string>.Get(out var archiveType))
            {
                archiveType.Add("kvk");
                var serverRecordCacheInfo =
                    await G.Player.GetMeta<SceneMeta>()
                        .GetServerRecordCacheAsync(Data.serverID, archiveType,cancellationToken);
                var newKvkData = serverRecordCacheInfo?.KvkInfo;
                // Returns without changing the list when the cache is null, has no KvkInfo, has
                // null slots, or has zero slots.
                if (newKvkData is not {slots: {Count: > 0}})
                {
                    return;
                }
                mKvkInfo = serverRecordCacheInfo.KvkInfo;
                // totalCount is set after mKvkInfo so that RefreshCells only asks ProvideData for
                // indices that exist in the slot list.
                mLoopList.totalCount = newKvkData.slots.Count;
                mLoopList.RefreshCells();
            }
        }

        private void ProvideData(Entry record, int index)
        {
            // The index ranges from 0 to totalCount minus 1, so it maps directly onto the slot
            // list.
            var slot = mKvkInfo.slots[index];
            record.Show(Data.serverID, slot);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
