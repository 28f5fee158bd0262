/*
 * Keeps a unit's message board list in step with server notifications. Messages are seeded from
 * the unit data, then added, removed or upvoted as notifications arrive. A message is identified
 * by author ID plus timestamp, and each applied change fires OnMessageBoardChanged with the unit
 * ID.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;

namespace Map
{
    public class MessageBoardComp : UnitComp
    {
        /// <summary>
        /// Null until unit data or the first add notification provides board info.
        /// </summary>
        public IReadOnlyList<MessageBoardItem> Messages => mMessageBoardInfo?.messages;
        private MessageBoardInfo mMessageBoardInfo;

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mMessageBoardInfo = unitInfo.messageBoardInfo;
        }

        [MsgHandler(MsgScopeType.Server)]
        private void OnAddMessageBoardContentNtf(AddMessageBoardContentNtf ntf)
        {
            if (mMessageBoardInfo == null)
            {
                mMessageBoardInfo = new MessageBoardInfo();
            }

            mMessageBoardInfo.messages.Add(ntf.message);
            // Keeps at most MessageBoardShowNum entries by dropping index 0, the earliest
            // appended. With a limit of 20, the 21st add removes the first message. Only one entry
            // is removed per add.
            if (mMessageBoardInfo.messages.Count >
                CConstCfg.Instance.MessageBoardShowNum)
            {
                mMessageBoardInfo.messages.RemoveAt(0);
            }

            EventMgr.I.FireEvent<long>(TEventType.OnMessageBoardChanged, this.Master.ID);
        }

        [MsgHandler(MsgScopeType.Server)]
        private void OnRemoveMessageBoardContentNtf(RemoveMessageBoardContentNtf ntf)
        {
            var index = FindIndex(ntf.authorID, ntf.timestamp);
            if (index >= 0)
            {
                mMessageBoardInfo.messages.RemoveAt(index);
                EventMgr.I.FireEvent<long>(TEventType.OnMessageBoardChanged, this.Master.ID);
            }
        }

        [MsgHandler(MsgScopeType.Server)]
        private void OnUpdateMessageBoardUpvoteNtf(UpdateMessageBoardUpvoteNtf ntf)
        {
            var index = FindIndex(ntf.authorID, ntf.timestamp);
            // Unknown messages, including the case where no board info exists, are ignored and no
            // event is fired.
            if (index == -1)
            {
                return;
            }

            var msg = mMessageBoardInfo.messages[index];
            if (ntf.isCancel)
            {
                msg.upvotes.Remove(ntf.operatorID);
            }
            else
            {
                msg.upvotes.Add(ntf.operatorID);
            }

            EventMgr.I.FireEvent<long>(TEventType.OnMessageBoardChanged, this.Master.ID);
        }

        /// <summary>
        /// Returns the first index whose author ID and timestamp both match, or -1 when none does
        /// or there is no list.
        /// </summary>
        private int FindIndex(long authorID, long timestamp)
        {
            var messages = mMessageBoardInfo?.messages;
            if (messages is {Count: > 0})
            {
                for (var i = 0; i < messages.Count; i++)
                {
                    var item = messages[i];
                    if (item.authorID == authorID && item.timestamp == timestamp)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
    }
}
