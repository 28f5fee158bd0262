/*
 * Tracks explore quest state for the player on top of the shared data model. It answers unlock and
 * view queries from that data. It sends a view request to the server and records the view only
 * when the acknowledgement reports success. On each player level change it unlocks the gathering
 * quests configured for that level. The level listener is registered in OnPostInit and removed in
 * OnDestroy, which drops every handler owned by this object.
 */
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UI;

namespace Logic
{
    [Name("explore")]
    [Order(98)]
    public sealed class ExploreMeta : PlayerMetaBase<DataModel.ExploreData>
    {
        public override void OnPostInit()
        {
            base.OnPostInit();
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        public override void OnDestroy()
        {
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        public GameCommon.ErrorCode CheckGatheringUnlocked(int gatheringCfgID)
        {
            if (Data.QuestIsUnlocked(gatheringCfgID))
                return GameCommon.ErrCodeCommon.ErrCodeSuccess;

            return GameCommon.ErrCode.ErrCodeExploreStartQuestNotUnlockError;
        }

        public GameCommon.ErrorCode ViewQuestReq(int groupID)
        {
            // A group that is already viewed is rejected with ErrCodeAreaAlreadyUnlock before
            // anything is sent, so repeated calls send no duplicate request.
            ErrorCode err = Data.QuestIsView(groupID)
                ? GameCommon.ErrCode.ErrCodeAreaAlreadyUnlock
                : GameCommon.ErrCodeCommon.ErrCodeSuccess;
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return err;

            alteria.ViewQuestReq msg = new()
            {
                cfgID = groupID,
            };
            // Success here only means the request went out; Data changes in OnViewQuestAck when
            // the reply arrives.
            SendGameMsg(msg);

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(GameCommon.MsgScopeType.Local)]
        void OnViewQuestAck(alteria.ViewQuestAck ack)
        {
            // A failed acknowledgement leaves Data untouched and fires no events.
            if ((ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return;
            Data.QuestView(ack.cfgID);
            EventMgr.I.FireEvent(TEventType.OnQuestView, ack.cfgID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Adventure);
        }

        void OnPlayerLevelChanged(int oldLevel, int newLevel)
        {
            CheckUnlockGathering(newLevel);
        }

        private void CheckUnlockGathering(int level)
        {
            // Only the entry keyed by exactly the new level is looked up; a level with no
            // configured gatherings returns without firing any event.
            if (!CGathering.Instance.UnlockLv2IDs.TryGetValue(level, out var gatheringIDs))
                return;

            foreach (var gatheringID in gatheringIDs.Vals)
            {
                // IDs that are already unlocked are skipped, so each gathering pushes its
                // UIItemReceive window once.
                if (Data.QuestIsUnlocked(gatheringID))
                    continue;
                Data.UnlockQuest(gatheringID);
                WndMgr.Push<UI.UIItemReceive>(new UIItemReceiveData()
                {
                    source = UIItemReceiveData.Source.UnlockGathering,
                    gatheringCfgID = gatheringID,
                });
            }

            // The event carries the whole configured list for this level, including IDs that were
            // already unlocked before this call.
            EventMgr.I.FireEvent(TEventType.OnExploreUnlockQuest, gatheringIDs.Vals);
        }

        public static bool GetLevelIDByItemCfgID(int itemCfgID, out int levelID)
        {
            // Returns the ID of the first config met during enumeration whose TargetItem matches;
            // with no match, levelID is 0 and the result is false.
            foreach (var cfg in CGathering.Instance.Configs)
            {
                if (cfg.Value.TargetItem != itemCfgID)
                    continue;
                levelID = cfg.Value.ID;
                return true;
            }

            levelID = 0;
            return false;
        }

        public bool QuestIsView(int group)
        {
            return Data.QuestIsView(group);
        }
    }
}
