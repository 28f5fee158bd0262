/*
 * Keeps the client's copy of the player's guide state and talks to the game server about it.
 * Request methods send a message, and most of them drop a zero ID; none of them changes local
 * state. Local state changes only in the [MsgHandler] methods, mostly when the reply carries a
 * success code, and those handlers then fire events for listeners. Two methods work out their
 * answers locally: FinishDialogueStepAsync finds the next dialogue step, and CheckClaimReward
 * follows the dialogue chain to see whether a reward was claimed.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using alteria;
using Cysharp.Threading.Tasks;
using DataModel;
using System.Collections.Generic;

namespace Logic
{
    [Name("guide")]
    public sealed class GuideMeta : PlayerMetaBase<GuideData>
    {
        /// <summary>
        /// Backed by Data, so the setter and OnFinishGuideAck/OnTriggerRoundGuideAck all write the
        /// same value.
        /// </summary>
        public int RoundGuideID
        {
            get => Data.RoundGuideID;
            set => Data.RoundGuideID = value;
        }
        public void FinishGuide(int guideID)
        {
            if (guideID == 0)
                return;
            FinishGuideReq req = new FinishGuideReq
            {
                guideID = guideID
            };
            SendGameMsg(req);
        }


        public void TriggerGuideTask(int taskID)
        {
            if (taskID == 0)
                return;
            TriggerGuideTaskReq req = new TriggerGuideTaskReq
            {
                taskID = taskID
            };
            SendGameMsg(req);
        }

        public void TriggerGuideReward(int rwdID)
        {
            if (rwdID == 0)
                return;
            TriggerGuideRewardReq req = new TriggerGuideRewardReq
            {
                rewardID = rwdID
            };
            SendGameMsg(req);
        }

        /// <summary>
        /// A reward ID with no entry in guideRewards counts as not obtained.
        /// </summary>
        public bool IsGuideRewardGot(int rwdID)
        {
            if (Data.guideRewards.TryGetValue(rwdID, out bool result))
                return result;
            return false;
        }

        public void CreateCustomer(int itemID, int guideID)
        {
            if (itemID == 0)
                return;
            CreateCustomerReq req = new CreateCustomerReq
            {
                itemID = itemID,
                guideID = guideID,
            };
            SendGameMsg(req);
        }

        public void OpenRefreshCustomer()
        {
            OpenRefreshCustomerReq req = new OpenRefreshCustomerReq { };
            SendGameMsg(req);
        }

        public void TriggerRoundGuide(int guideID)
        {
            TriggerRoundGuideReq req = new TriggerRoundGuideReq
            {
                guideID = guideID
            };
            SendGameMsg(req);
        }

        /// <summary>
        /// 领取当前剧情并解析下一个可执行剧情ID
        /// </summary>
        public UniTask<int> FinishDialogueStepAsync(int dialogueCfgID, int? choiceOption)
        {
            // A missing choice is passed to the resolver and to the server as -1.
            var (nextStepID, claimGuideID) =
                DialogueConst.ResolveNextStep(dialogueCfgID, choiceOption ?? -1);

            // The server hears about the step only when it yields a guide to claim, when the
            // player picked an option, or when it is the configured
            // SkillReciprocalTreatyTriggerPlot dialogue. For example, a plain line with no choice
            // and claimGuideID 0 sends nothing and only returns the next ID.
            if ((claimGuideID != 0 || choiceOption != null) || dialogueCfgID == CConstCfg.Instance.SkillReciprocalTreatyTriggerPlot)
            {
                FinishGuideDialogueReq req = new()
                {
                    dialogueCfgID = dialogueCfgID,
                    choiceOption = choiceOption ?? -1,
                };
                SendGameMsg(req);
            }
            // The result is already complete when returned, and it does not wait for
            // FinishGuideDialogueAck.
            return UniTask.FromResult(nextStepID);
        }

        public bool IsPlotRewardGot(int rwdID)
        {
            // Set to true by OnFinishGuideDialogueAck; an ID with no entry reads as false.
            return Data.plotRewards.GetValueOrDefault(rwdID, false);
        }

        /// <summary>
        /// Follows NextID links from the given dialogue until it reaches one that carries a reward,
        /// or the special plot, and reports whether that reward was obtained. Example: A has no
        /// reward and NextID B, and B has DialogueReward 5, so the result is IsPlotRewardGot(B). A
        /// missing config, or a chain that ends at NextID 0, returns defaultValue.
        /// </summary>
        public bool CheckClaimReward(int dialogueCfgID, bool defaultValue = true)
        {
            CDialogueCfg dialogueCfg = CDialogue.I(dialogueCfgID);
            if (dialogueCfg == null)
                return defaultValue;
            if (dialogueCfg.DialogueReward > 0 || CConstCfg.Instance.SkillReciprocalTreatyTriggerPlot == dialogueCfgID)
            {
                return IsPlotRewardGot(dialogueCfgID);
            }
            else
            {
                if (dialogueCfg.NextID != 0)
                    return CheckClaimReward(dialogueCfg.NextID, defaultValue);
            }
            return defaultValue;
        }

        [MsgHandler]
        private void OnGuideNtf(GuideNtf ntf)
        {
            // 登录推送, 更新新手引导
            Data.finishGuideIDs = ntf.finishGuideIDs;
            Data.doingTasks = ntf.doingTasks;
            Data.finishedTasks = ntf.finishedTasks;
            EventMgr.I.FireEvent(TEventType.GuideNtf);
        }

        [MsgHandler]
        private void OnFinishGuideTaskNtf(FinishGuideTaskNtf ntf)
        {
            // 完成某个任务
            EventMgr.I.FireEvent<int>(TEventType.FinishGuideTask, ntf.task.taskID);
        }

        [MsgHandler]
        private void OnFinishGuideAck(FinishGuideAck ack)
        {
            // On success the guide is marked finished with value 1, and the server's next round
            // guide is stored.
            if ((ErrorCode)ack.errCode == ErrCode.ErrCodeSuccess)
            {
                Data.RoundGuideID = ack.roundGuideID;
                Data.finishGuideIDs[ack.guideID] = 1;
            }
        }

        [MsgHandler]
        private void OnTriggerGuideTaskNtf(TriggerGuideTaskNtf ntf)
        {
            // 触发引导任务
            Data.doingTasks = ntf.doingTasks;
            Data.finishedTasks = ntf.finishedTasks;
            EventMgr.I.FireEvent(TEventType.TriggerGuideTask);
        }

        [MsgHandler]
        private void OnTriggerGuideTaskAck(TriggerGuideTaskAck ack)
        {
            // 触发引导任务返回
            if ((ErrorCode)ack.errCode == ErrCode.ErrCodeSuccess)
            {
                Data.doingTasks = ack.doingTasks;
                Data.finishedTasks = ack.finishedTasks;
            }
            // Fired even when the reply reports an error, so listeners refresh either way.
            EventMgr.I.FireEvent(TEventType.TriggerGuideTask);

        }

        [MsgHandler]
        private void OnTriggerGuideRewardAck(TriggerGuideRewardAck ack)
        {
            // 触发引导奖励返回
            if ((ErrorCode)ack.errCode == ErrCode.ErrCodeSuccess)
            {
                Data.guideRewards = ack.guideRewards;
            }
        }

        [MsgHandler]
        private void OnFinishGuideDialogueAck(FinishGuideDialogueAck ack)
        {
            // 领取剧情奖励返回
            if ((ErrorCode)ack.errCode == ErrCode.ErrCodeSuccess)
            {
                // Recording the claim here is what makes IsPlotRewardGot and CheckClaimReward
                // report true afterwards.
                Data.plotRewards[ack.dialogueCfgID] = true;
                EventMgr.I.FireEvent<int>(TEventType.GetPlotReward, ack.dialogueCfgID);
            }
        }

        [MsgHandler]
        private void OnCreateCustomerAck(CreateCustomerAck ack)
        {
            // No error check: the event fires for every reply and carries the guide ID that was
            // sent back.
            EventMgr.I.FireEvent(TEventType.OnCreateCustomer, ack.guideID);
        }

        [MsgHandler]
        private void OnOpenRefreshCustomerAck(OpenRefreshCustomerAck ack)
        {
            EventMgr.I.FireEvent(TEventType.OpenRefreshCustomer);
        }

        [MsgHandler]
        private void OnTriggerRoundGuideAck(TriggerRoundGuideAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCode.ErrCodeSuccess)
            {
                Data.RoundGuideID = ack.roundGuideID;
            }
        }

        [MsgHandler]
        private void OnSkipAllGuideNtf(SkipAllGuideNtf ntf)
        {
            // The manager's token is cancelled first, then all guides are skipped.
            Singleton<UI.Guide.UIGuideMgr>.Instance.CancelToken();
            Singleton<UI.Guide.UIGuideMgr>.Instance.SkipAllGuide();
        }

        /// <summary>
        /// 完成的新手引导ID <guideID, >
        /// </summary>
        public Dictionary<int, int> FinishGuideIDs => Data.finishGuideIDs;

        public Dictionary<int, GuideTask> DoingTasks => Data.doingTasks;

        public Dictionary<int, GuideTask> FinishedTasks => Data.finishedTasks;
    }
}
