/*
 * Helpers that order and build the sub-activity entries shown in activity reward lists. One sorts
 * entries by claim state, and one builds the score-stage entries of a multi-stage score activity
 * from config and the player's stage progress.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using alteria;
using DG.Tweening;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Red;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Pool;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UI;
using TMPro;
using GameCommon.Activity;
using Transform = UnityEngine.Transform;

namespace UI
{
    public static partial class UIHelper
    {
        private const int SKILL_SPECIAL_TYPE_TIME = 1;

        /// <summary>
        /// Rank by state: claimable (finished, not received) is 2, unfinished is 1, claimed is 0.
        /// orderB - orderA puts the higher rank first, so claimable entries lead and claimed ones
        /// sink. Ties are broken by ascending SubActivityId. For example, claimable against claimed
        /// returns -2.
        /// </summary>
        public static int CompareSubActivityData(UISubActivityData a, UISubActivityData b)
        {
            var orderA = a.Finished ? (a.Received ? 0 : 2) : 1;
            var orderB = b.Finished ? (b.Received ? 0 : 2) : 1;
            if (orderA != orderB)
            {
                return orderB - orderA;
            }

            return a.SubActivityId - b.SubActivityId;
        }

        public static void CalcSubActivityDataWithKingRoad(long activityId, int cfgId, int stage, List<UISubActivityData> subActivityDatas)
        {
            // Cleared first, so any early return leaves the caller's list empty rather than stale.
            subActivityDatas.Clear();
            var actvData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
            if (actvData == null)
            {
                return;
            }

            var contentID = CActvOnline.I(cfgId).ContentID;
            if (!CActvScoreMulti.Instance.MultiActvScoreStageInfos.TryGetValue(contentID, out var stageInfos))
            {
                return;
            }

            // A stage with no record gives null, which makes every entry unfinished and unreceived
            // with progress 0.
            var stageItem = actvData.stageItems.GetValueOrDefault(stage);
            // The stage number maps to a score-multi row, whose ScoreGroup selects the list of
            // score-group sub IDs to show.
            var scoreMultiCfg = CActvScoreMulti.I(stageInfos.Sid2IDs[stage]);
            var scoreGroupIds = CActvScoreGroup.Instance.ContentIndexIds[scoreMultiCfg.ScoreGroup];

            using var _1 = CollectionPool<List<UISubActivityData>, UISubActivityData>.Get(out var receivedDatas);
            foreach (var subId in scoreGroupIds.Vals)
            {
                var finished = false;
                var received = false;
                if (stageItem != null && stageItem.finishSubItems.TryGetValue(subId, out var subItem))
                {
                    finished = subItem.finished;
                    received = subItem.received;
                }

                // All entries of a stage share the stage's single progress value; only the target
                // AimScore differs.
                var progress = stageItem?.progress ?? 0L;
                var groupCfg = CActvScoreGroup.I(subId);
                var data = new UISubActivityData()
                {
                    ActivityId = activityId,
                    SubActivityId = subId,
                    Finished = finished,
                    Received = received,
                    Rewards = new List<int>() { groupCfg.Reward },
                    Progress = progress,
                    TotalProgress = groupCfg.AimScore,
                    Stage = stage
                };

                if (received)
                {
                    receivedDatas.Add(data);
                }
                else
                {
                    subActivityDatas.Add(data);
                }
            }

            // Unreceived entries are sorted by ascending AimScore and come first, then received
            // ones are appended in the same order. For example, aims 100 (received), 50 and 200
            // yield 50, 200, 100.
            Comparison<UISubActivityData> compareByAimScore = (a, b) =>
                CActvScoreGroup.I(a.SubActivityId).AimScore.CompareTo(CActvScoreGroup.I(b.SubActivityId).AimScore);
            subActivityDatas.Sort(compareByAimScore);
            receivedDatas.Sort(compareByAimScore);
            subActivityDatas.AddRange(receivedDatas);
        }
    }
}
