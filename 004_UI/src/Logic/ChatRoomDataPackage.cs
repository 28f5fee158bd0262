using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using UI;

namespace Logic
{
    /// <summary>
    /// A chat room the client holds: its record (ChatRoomData) and its messages, kept in send
    /// order with each database id once.
    /// </summary>
    public class ChatRoomDataPackage
    {
        private readonly List<ChatMessagePackage> mRecords = new List<ChatMessagePackage>();
        private readonly HashSet<long> mRecordIds = new HashSet<long>();

        public ChatRoomName RoomName { get; }

        public ChatRoom ChatRoomData { get; set; }

        public ChatRoomType RoomType => ChatRoomData?.GroupType;

        /// <summary>
        /// Messages from others that arrived while the client held the room (the room's red point).
        /// </summary>
        public int UnreadCount { get; set; }

        /// <summary>
        /// When this player last sent to the room, in GameTime.Time.
        /// </summary>
        public long LastSendTime { get; set; }

        public ChatRoomDataPackage(string roomName)
        {
            RoomName = roomName;
        }

        public int RecordCount => mRecords.Count;

        /// <summary>
        /// Adds a message once (a message already held by its database id is skipped) and moves
        /// the room's last-message mark. Returns whether it was added.
        /// </summary>
        public bool AddRecord(ChatMessagePackage message, bool isHistory)
        {
            if (message == null || (message.DBId != 0 && !mRecordIds.Add(message.DBId)))
            {
                return false;
            }

            // History pages arrive older than what is held, live messages newer; both are put in
            // send order.
            int index = mRecords.BinarySearch(message, ChatMessagePackageComparer.Default);
            mRecords.Insert(index < 0 ? ~index : index, message);
            ChatRoomData?.UpdateFinalMsgMark(message.DBId, message.TimeStamp);
            if (!isHistory && !message.IsSelfSend)
            {
                UnreadCount++;
            }
            return true;
        }

        /// <summary>
        /// The held message with that database id; null when the room holds none.
        /// </summary>
        public ChatMessagePackage GetRecordByDBId(long dbid)
        {
            return mRecordIds.Contains(dbid) ? mRecords.Find(record => record.DBId == dbid) : null;
        }

        /// <summary>
        /// Removes the messages that match; returns how many went.
        /// </summary>
        public int RemoveRecords(System.Predicate<ChatMessagePackage> match)
        {
            foreach (var record in mRecords)
            {
                if (match(record))
                {
                    mRecordIds.Remove(record.DBId);
                }
            }
            return mRecords.RemoveAll(match);
        }

        /// <summary>
        /// Appends the room's last maxCount messages (all of them when maxCount is negative) to
        /// list, oldest first.
        /// </summary>
        public void GetRecord(ref List<ChatMessagePackage> list, int maxCount = -1)
        {
            list ??= new List<ChatMessagePackage>();
            int count = maxCount < 0 ? mRecords.Count : System.Math.Min(maxCount, mRecords.Count);
            for (int i = mRecords.Count - count; i < mRecords.Count; i++)
            {
                list.Add(mRecords[i]);
            }
        }

        /// <summary>
        /// Sending is blocked for ChatBlockTime after the last send, ChatCDTimesAlliance times as
        /// long in the alliance room.
        /// </summary>
        public bool IsSendCDOver(bool showTips = false)
        {
            double cd = CConstCfg.Instance.ChatBlockTime;
            if (RoomName.IsUnionChat())
            {
                cd *= CConstCfg.Instance.ChatCDTimesAlliance;
            }

            long left = LastSendTime + (long)cd - GameTime.Time;
            if (LastSendTime <= 0 || left <= 0)
            {
                return true;
            }

            if (showTips)
            {
                UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Chat_Share_cd_tip", UIHelper.FormatTimeStr(left)));
            }
            return false;
        }
    }
}
