/*
 * Tracks the player's hero-secret question state on the client and validates the hero-secret
 * activity's requests before they go to the server. The add-question ack and the new-question
 * notification both write the pending question into the shared `heroSecretActivityData`, then fire
 * question-update and red-point events for the UI. The `CheckCan…` methods return the first
 * failing `ErrorCode` in a fixed order, or success. Each handler and check creates
 * `heroSecretActivityData` if it is null, so the reads after it never hit a null container.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UI;
using alteria;

namespace Logic
{

    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        /// <summary>
        /// Applies the server's answer to an add-question request only on success; a failed ack
        /// leaves the pending question untouched, so `CheckCanAddHeroQuestionReq` still sees the
        /// old state.
        /// </summary>
        [MsgHandler(MsgScopeType.Client)]
        private void OnAddHeroQuestionAck(alteria.AddHeroQuestionAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess) 
            {
                return;
            }

            var data = Data;
            if (data.heroSecretActivityData == null)
            {
                data.heroSecretActivityData = new alteria.HeroSecretActivityData();
            }
            Data.heroSecretActivityData.questionId = ack.questionId;
            Data.heroSecretActivityData.questionHeroCfgId = ack.heroCfgId;
            EventMgr.I.FireEvent<int>(TEventType.OnActivityHeroSecretQuestionUpdate, Data.heroSecretActivityData.questionHeroCfgId);
            EventMgr.I.FireEvent<Red.RedPointType>(TEventType.RefreshRedPoint, Red.RedPointType.ActivityHeroSecretQuestion);
        }
        
        /// <summary>
        /// Unlike the ack, this notification has no error code and is always applied, so it
        /// overwrites any pending question for the hero it names.
        /// </summary>
        [MsgHandler(MsgScopeType.Client)]
        private void OnNewHeroSecretQuestionNtf(alteria.NewHeroSecretQuestionNtf ntf)
        {
            var data = Data;
            if (data.heroSecretActivityData == null)
            {
                data.heroSecretActivityData = new alteria.HeroSecretActivityData();
            }
            Data.heroSecretActivityData.questionId = ntf.question;
            Data.heroSecretActivityData.questionHeroCfgId = ntf.heroCfg;
            // A positive `secretId` means a secret came with this notification, so listeners are
            // told before `AddHeroSecret` records it for `ntf.heroCfg`.
            if (ntf.secretId > 0)
            {
                EventMgr.I.FireEvent<int>(TEventType.OnActivityHeroSecretUpdate, ntf.heroCfg);
                AddHeroSecret(ntf.heroCfg, ntf.secretId, ntf.secretId <= 0);
            }
            if (ntf.extraActivation)
            {
                // `ElementAtOrDefault(0)` yields 0 when no hero-secret activity is open, and the
                // `> 0` guard then skips opening the send-question window.
                var activityId = GetActivityIdsByType((int) ActivityType.ActivityHeroSecrets).ElementAtOrDefault(0);
                if (activityId > 0)
                {
                    WndMgr.Show<UIActvHeroSecretSendQuestion>(new UIActvHeroSecretSendQuestionData()
                    {
                        activityId = activityId,
                        heroCfgId = ntf.heroCfg,
                    });
                }
            }
            EventMgr.I.FireEvent<int>(TEventType.OnActivityHeroSecretQuestionUpdate, ntf.heroCfg);
            EventMgr.I.FireEvent<Red.RedPointType>(TEventType.RefreshRedPoint, Red.RedPointType.ActivityHeroSecretQuestion);
        }

        /// <summary>
        /// Checks run in this order: activity valid, no pending question, hero mapped to an
        /// activity entry, current activity config found, hero's order allowed, hero's group found,
        /// secrets left to unlock, and finally the item cost.
        /// </summary>
        private ErrorCode CheckCanAddHeroQuestionReq(long activityId, int heroCfgId)
        {
            var errorCode = CheckActivityIsValid(activityId, (int) ActivityType.ActivityHeroSecrets, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }

            var data = Data;
            if (data.heroSecretActivityData == null)
            {
                data.heroSecretActivityData = new alteria.HeroSecretActivityData();
            }
            // A `questionId` above zero marks a question still waiting for an answer, and only one
            // may be pending at a time.
            if (Data.heroSecretActivityData.questionId > 0)
            {
                return ErrCode.ActivityHeroSecretHasQuestion;
            }
            if (!CHeroSecretActv.Instance.Hero2Id.TryGetValue(heroCfgId, out var heroList))
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            var activityCfg = CHeroSecretActv.I(GetActivityCfg(activityId)?.ContentID ?? 0);
            if (activityCfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // The hero's first activity entry is compared by `Order` with the running activity's
            // entry, so a hero whose order is higher than the current activity's is rejected.
            var heroCfg = CHeroSecretActv.I(heroList.Vals[0]);
            if (heroCfg.Order > activityCfg.Order)
            {
                return ErrCode.ActivityHeroSecretErrorHero;
            }

            if (!CHeroSecret.Instance.Group2Ids.TryGetValue(heroCfg.Group, out var heroTotalList))
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // The group's entry count is the number of secrets a hero can unlock. Example: group
            // with 5 entries and 5 stored `secretIds` gives 5 <= 5, so the hero is finished; with
            // 3 stored it passes. A hero with no data counts as 0.
            var mainQuestionCount = heroTotalList.Vals.Count;
            if (mainQuestionCount <= (Data.heroSecretActivityData.heroSecretDatas.GetValueOrDefault(heroCfgId)?.secretIds?.Count ?? 0))
            {
                return ErrCode.ActivityHeroSecretIsFinishAllData;
            }
            // Item 1095, amount 1, must be in storage; that result is returned directly as the
            // final verdict.
            return GetMeta<StorageMeta>().CheckItemEnough(1095, 1);
        }
        
        /// <summary>
        /// A reward is claimable when the activity's `progress` has reached the reward's `Point`
        /// and the reward's `Sign` bit is not yet set in `rewardStatus`.
        /// </summary>
        public ErrorCode CheckCanGetHeroSecretRewardReq(long activityId, int rewardCfgId)
        {
            var errorCode = CheckActivityIsValid(activityId, (int) ActivityType.ActivityHeroSecrets, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }

            var data = Data;
            if (data.heroSecretActivityData == null)
            {
                data.heroSecretActivityData = new alteria.HeroSecretActivityData();
            }
            var activityRewardCfg = CHeroSecretActvReward.I(rewardCfgId);
            if (activityRewardCfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (Data.heroSecretActivityData.progress < activityRewardCfg.Point)
            {
                return ErrCode.ActivityHeroSecretPointNotEnough;
            }

            // `Sign` is used as a bit mask. Example: `rewardStatus` 5 (binary 101) and `Sign` 4
            // give 5 & 4 = 4 > 0, so it is already claimed; `Sign` 2 gives 0 and passes.
            if ((Data.heroSecretActivityData.rewardStatus & activityRewardCfg.Sign) > 0)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanAnswerHeroSecretQuestionReq(long activityId, int question, int select)
        {
            var errorCode = CheckActivityIsValid(activityId, (int) ActivityType.ActivityHeroSecrets, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }

            var data = Data;
            if (data.heroSecretActivityData == null)
            {
                data.heroSecretActivityData = new alteria.HeroSecretActivityData();
            }

            if (Data.heroSecretActivityData.questionId != question)
            {
                return ErrCode.ActivityHeroSecretErrorQuestion;
            }
            if (!CHeroQuestionOptions.Instance.Group2Ids.TryGetValue(question, out var options))
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (CHeroQuestion.I(question) == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // `select` is a zero-based index into the question's option group. Example: with 3
            // options, 0 to 2 pass and 3 or -1 fail.
            if (select < 0 || select >= options.Vals.Count)
            {
                return ErrCode.ActivityHeroSecretErrorSelect;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanGetHeroFinalRewardReq(long activityId, int heroCfgId)
        {
            var errorCode = CheckActivityIsValid(activityId, (int) ActivityType.ActivityHeroSecrets, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }

            var data = Data;
            if (data.heroSecretActivityData == null)
            {
                data.heroSecretActivityData = new alteria.HeroSecretActivityData();
            }
            if (!Data.heroSecretActivityData.heroSecretDatas.TryGetValue(heroCfgId, out var heroSecretData))
            {
                return ErrCode.ActivityHeroSecretIsNotAllFinishData;
            }

            if (heroSecretData.finalReward)
            {
                return ErrCode.ActivityHeroSecretFinalRewardHasReceived;
            }
            
            // The required count comes from the hero's own group, so a missing config falls back
            // to group 0 and fails the lookup.
            var activityCfg = CHeroSecretActv.Instance.Hero2Id.TryGetValue(heroCfgId, out var heroList) ? CHeroSecretActv.I(heroList.Vals[0]) : null;
            var activityCfgGroup = activityCfg?.Group ?? 0;
            if (!CHeroSecret.Instance.Group2Ids.TryGetValue(activityCfgGroup, out var heroGroup))
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            var mainQuestionCount = heroGroup.Vals.Count;
            // Example: a group with 5 entries and a hero with 4 `secretIds` fails as not finished;
            // 5 or more passes.
            if (heroSecretData.secretIds.Count < mainQuestionCount)
            {
                return ErrCode.ActivityHeroSecretIsNotAllFinishData;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
    }

}
