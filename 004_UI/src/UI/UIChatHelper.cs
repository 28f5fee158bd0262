/*
 * Builds rich-text player names with union tags and server prefixes, opens or registers private
 * chat rooms, and turns chat records into display rows with send-time headers.
 * StartPrivateChat(long) reuses an existing room or awaits a player-cache lookup, builds a room,
 * and passes it to the private overload, which opens the chat panel only when private chat is
 * unlocked. The static sPrivateChatPlayerId keeps the latest requested player across that await.
 * The room-type FormatMessageToShowData gathers and sorts records, then the list overload trims
 * them and asks CheckAndAddSendTimeItem for a time row before each message.
 */
using System;
using System.Collections.Generic;
using Framework;
using Const = GameCommon.Const;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Utils;
using GameCommon.Pool;

namespace UI
{
    public class UIChatHelper
    {
        /// <summary>
        /// Hex RGBA colour used for the local player's own union tag.
        /// </summary>
        private const string YELLOW = "FFD675FF";
        private const string RED = "00FF00FF";

        /// <summary>
        /// Spans are in DateTime ticks (100 ns each), the same unit as the message time stamps and
        /// the day index used in CheckAndAddSendTimeItem.
        /// </summary>
        static long oneSecond = TimeSpan.TicksPerSecond;
        static long minute = oneSecond * 60;
        static long hour = minute * 60;
        static long day = hour * 24;
        static long week = day * 7;

        /// <summary>
        /// A time row is added only when the gap to the previous shown message is more than three
        /// minutes of ticks.
        /// </summary>
        static long addSendTimeInterval = minute * 3;

        //仅用来私聊打开时用
        static long sPrivateChatPlayerId;


        /// <summary>
        /// Colour depends on whether the tag matches the local player's union tag; for tag "AB"
        /// equal to one's own, the result is "&lt;color=#FFD675FF&gt;[AB]&lt;/color&gt;" followed
        /// directly by the name with no space. Null or empty parts become empty strings.
        /// </summary>
        public static string FormatNickPlayerName(string nickName, string playerName)
        {
            string unionNickName = G.Player?.GetMeta<UnionMeta>()?.UnionNickName;

            string color = !string.IsNullOrEmpty(unionNickName) && unionNickName.Equals(nickName) ? YELLOW : RED;
            nickName = string.IsNullOrEmpty(nickName) ? string.Empty : $"<color=#{color}>[{nickName}]</color>";
            playerName = string.IsNullOrEmpty(playerName) ? "" : playerName;

            return nickName + playerName;
        }

        /// <summary>
        /// Returns an empty string when no player is loaded; the server name, when asked for, goes
        /// in front of the union tag.
        /// </summary>
        public static string FormatSelfPlayerNameInSocial(bool showServerName = false)
        {
            if (G.Player == null)
            {
                return "";
            }

            var meta = G.Player.GetMeta<UnionMeta>();
            string unionNickName = meta.UnionNickName;
            string playerName = G.Player.GetMeta<BasicMeta>().Name;

            if (meta.HaveUnion)
            {
                playerName = $"<color=#{YELLOW}>[{unionNickName}]</color> {playerName}";
            }

            if (showServerName)
            {
                playerName = UIHelper.GetServerName(G.Player.ServerID) + playerName;
            }

            return playerName;
        }

        /// <summary>
        /// Null info yields an empty string. With showServerName, the server name is prepended, and
        /// the whole name is wrapped in a separate colour when the player's server differs from the
        /// local player's.
        /// </summary>
        public static string FormatPlayerNameInSocialByUnifyInfo(alteria.PlayerCacheInfoNew info, bool showServerName = false)
        {
            if (info == null)
            {
                return "";
            }
            string unionNickName = info.unionNickName;
            string serverName = UIHelper.GetServerName(info.serverID);

            string playerName = !string.IsNullOrEmpty(unionNickName) ? $"<color=#{YELLOW}>[{unionNickName}]</color> {info.playerName}" : info.playerName ?? "";
            if (showServerName)
            {
                playerName = serverName + playerName;
                if (info.serverID != G.Player.GetMeta<BasicMeta>().ServerID)
                {
                    playerName = "<color=#d7502d>" + playerName + "</color>";
                }
            }

            return playerName;
        }

        /// <summary>
        /// Returns the existing room's name when there is one; otherwise looks the player up and
        /// registers a new custom room owned by the local UID, with the target as its only added
        /// member.
        /// </summary>
        public static async UniTask<ChatRoomName> AddPrivateRoom(long playerID)
        {
            var chatMeta = G.Player.GetMeta<SocialMeta>();
            var privateChat = chatMeta.Mgr.GetRoomByPlayerID(playerID);
            if (privateChat != null)
            {
                return (ChatRoomName)privateChat.RoomName;
            }

            alteria.PlayerCacheInfoNew playerInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerID, new HashSet<string> { "accountInfo" });

            // The lookup is accepted only if it returned the requested player; a null or
            // mismatched result gives an empty room name.
            if (playerInfo != null && playerInfo.playerID == playerID)
            {
                var room = new alteria.ChatRoom
                {
                    OwnerID = G.Player.GetMeta<BasicMeta>().UID,
                    CreateTime = GameCommon.GameTime.Time,
                    RoomName = GameCommon.ChatUtils.GenerateChatAccount(playerInfo.playerID.ToString()),
                    GroupType = (string)ChatRoomType.CustomRoom
                };
                room.members.Add(playerInfo.playerID);
                // The name returned is the one from the room AddPrivateChatRoom hands back, not
                // the locally built one.
                var group = chatMeta.AddPrivateChatRoom(room, false).RoomName;
                return (ChatRoomName)group;
            }

            return (ChatRoomName)string.Empty;
        }

        /// <summary>
        /// Always returns true, including when no chat opens because the lookup failed, the player
        /// changed, or the target is cross-server.
        /// </summary>
        public static async UniTask<bool> StartPrivateChat(long playerID)
        {
            sPrivateChatPlayerId = playerID;

            var privateChat = G.Player.GetMeta<SocialMeta>().Mgr.GetRoomByPlayerID(playerID);
            if (privateChat != null)
            {
                StartPrivateChat(privateChat);
                return true;
            }

            var playerInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerID, new HashSet<string> { "accountInfo" });

            // Compares against the static field, not the parameter, so a newer request made during
            // the await wins.
            if (playerInfo != null && playerInfo.playerID == sPrivateChatPlayerId && !playerInfo.IsCrossServer)
            {
                StartPrivateChat(playerInfo);
            }

            return true;
        }

        /// <summary>
        /// Builds a room in memory and opens it without registering it with SocialMeta, unlike
        /// CreatePrivateChat and AddPrivateRoom; returns false for null or cross-server players.
        /// </summary>
        public static bool StartPrivateChat(alteria.PlayerCacheInfoNew playerInfo)
        {
            if (playerInfo == null || playerInfo.IsCrossServer)
            {
                return false;
            }

            var room = new alteria.ChatRoom
            {
                OwnerID = G.Player.GetMeta<BasicMeta>().UID,
                CreateTime = GameCommon.GameTime.Time,
                RoomName = GameCommon.ChatUtils.GenerateChatAccount(playerInfo.playerID.ToString()),
                GroupType = (string)ChatRoomType.CustomRoom
            };
            room.members.Add(playerInfo.playerID);

            StartPrivateChat(new ChatRoomDataPackage(room.RoomName) { ChatRoomData = room });
            return true;
        }

        /// <summary>
        /// Synchronous: needs no player lookup, so the room is built from the ID alone, registered,
        /// and its name returned; an existing room's name is returned unchanged.
        /// </summary>
        public static string CreatePrivateChat(long playerID)
        {
            var privateChat = G.Player.GetMeta<SocialMeta>().Mgr.GetRoomByPlayerID(playerID);
            if (privateChat != null)
            {
                return privateChat.ChatRoomData.RoomName;
            }

            var room = new alteria.ChatRoom
            {
                OwnerID = G.Player.GetMeta<BasicMeta>().UID,
                CreateTime = GameCommon.GameTime.Time,
                RoomName = GameCommon.ChatUtils.GenerateChatAccount(playerID.ToString()),
                GroupType = (string)ChatRoomType.CustomRoom
            };
            room.members.Add(playerID);
            ChatRoomDataPackage pack = new ChatRoomDataPackage(room.RoomName);
            pack.ChatRoomData = room;
            G.Player.GetMeta<SocialMeta>().AddPrivateChatRoom(room, false);
            return room.RoomName;
        }

        /// <summary>
        /// When private chat is locked, nothing happens and the caller is not told.
        /// </summary>
        private static void StartPrivateChat(ChatRoomDataPackage room)
        {
            if (G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.PrivateChat))
            {
                WndMgr.Show<UIChatPanel>(new UIChatData() { currChatTab = Const.FunctionType.PrivateChat, chatRoom = room });
            }
        }

        /// <summary>
        /// Collects records from every room of the given type, with up to maxCount taken from each
        /// room, then sorts them all. For example, two rooms giving 50 each with maxCount 50 yield
        /// 100 sorted records, of which the list overload keeps the last 50.
        /// </summary>
        public static void FormatMessageToShowData(ChatRoomType roomType, ref List<ChatShowData> showList, bool addTime = true,
            Func<ChatMessagePackage, bool> filter = null, int maxCount = -1)
        {
            // Pooled lists are returned to the pool when these using variables leave scope at the
            // end of the method.
            using var rds = ListPool<ChatRoomDataPackage>.Get(out var rooms);
            ChatRoomTypeHelper.GetRoomList(roomType, ref rooms);
            using var messageLs = ListPool<ChatMessagePackage>.Get(out var messages);
            foreach (var room in rooms)
                room.GetRecord(ref messages, maxCount);
            messages.Sort(ChatMessagePackageComparer.Default);
            FormatMessageToShowData(messages, ref showList, addTime, filter, maxCount);
        }

        public static void FormatMessageToShowData(List<ChatMessagePackage> list, ref List<ChatShowData> showList, bool addTime = true,
            Func<ChatMessagePackage, bool> filter = null, int maxCount = -1)
        {
            // Reuses the caller's list when there is one, so earlier rows are discarded.
            if (showList == null)
            {
                showList = new List<ChatShowData>();
            }
            else
            {
                showList.Clear();
            }

            ChatMessagePackage prevMsg = null;
            // A negative maxCount means all records, and it is capped at the list size; with 10
            // records and maxCount 3, indices 7 to 9 are shown.
            maxCount = maxCount < 0 ? list.Count : maxCount;
            maxCount = Math.Min(maxCount, list.Count);
            for (int i = list.Count - maxCount; i < list.Count; i++)
            {
                var data = list[i];
                // A filter that returns true hides the message. Hidden messages do not become
                // prevMsg, so the next time gap is measured from the last shown message.
                if (filter?.Invoke(data) == true)
                {
                    continue;
                }

                if(addTime)
                {
                    var time = CheckAndAddSendTimeItem(data, prevMsg);
                    if (time != null)
                    {
                        showList.Add(time);
                    }
                }
                
                ChatShowData temp = new ChatShowData
                {
                    data = data,
                    dataType = ChatShowDataType.Message,
                    isOfToday = false
                };
                showList.Add(temp);

                prevMsg = data;
            }
        }

        /// <summary>
        /// Returns null when the message is null or the gap is three minutes or less. With no
        /// previous message, prevStamp is 0, so the first message gets a header.
        /// </summary>
        private static ChatShowData CheckAndAddSendTimeItem(ChatMessagePackage message, ChatMessagePackage prevMessage)
        {
            bool isFirstAtDay = false;
            if (message != null)
            {
                long stamp = message.RawMessage.timeStamp;//当前消息时间戳
                long prevStamp = 0;
                if (prevMessage != null)
                {
                    prevStamp = prevMessage.RawMessage.timeStamp;//上一条消息时间戳
                }
                if (!IfAddSendTime(stamp, prevStamp))
                {
                    return null;
                }

                // Day indices come from raw stamps by integer division, so the day boundary here
                // is not the local-time one used for isToday.
                if (stamp / day > prevStamp / day)
                {
                    isFirstAtDay = true;
                }

                // The stamp's DateTime has Kind Unspecified, which ToLocalTime treats as UTC
                // before converting to local time.
                var localDate = new DateTime(stamp).ToLocalTime();
                var localStamp = localDate.Ticks; //本地时区时间戳
                string sendTimeStr = CalculateSendTime(localStamp);
                var today = DateTime.Today;
                var todayLocal = today.Ticks;
                // Today means at or after local midnight; CalculateSendTime is given these local
                // ticks.
                bool isToday = localStamp >= todayLocal;
                return new ChatShowData
                {
                    data = sendTimeStr,
                    dataType = ChatShowDataType.Time,
                    isOfToday = isToday,
                    isDayFirst = isFirstAtDay,
                };
            }
            return null;
        }

        private static bool IfAddSendTime(long messageTimeStamp, long prevMessageTimeStamp)
        {
            // The test is strict: a gap of exactly three minutes adds no header, while a
            // five-minute gap does.
            return messageTimeStamp - prevMessageTimeStamp > addSendTimeInterval;
        }

        /// <summary>
        /// Expects local-time ticks. After today's midnight it shows "HH:mm", earlier this year
        /// "MM/dd HH:mm", and otherwise the full year. Comparisons are strict, so a stamp exactly
        /// at midnight uses the next, longer format.
        /// </summary>
        public static string CalculateSendTime(long msgTimeStamp)
        {
            long todayTimeSince = DateTime.Today.Ticks;
            long msgYearTimeSince = new DateTime(DateTime.Today.Year, 1, 1).Ticks;

            var date = new DateTime(msgTimeStamp);

            if (msgTimeStamp > todayTimeSince)
            {
                return date.ToString("HH:mm");
            }
            else if (msgTimeStamp > msgYearTimeSince)
            {
                return date.ToString("MM/dd HH:mm");
            }

            return date.ToString("yyyy/MM/dd HH:mm");
        }

        /// <summary>
        /// The report request is sent only from the confirm callback; cancel just closes the
        /// dialog.
        /// </summary>
        public static void ReportPlayer(long playerID, string name)
        {
            var cancelParam = MsgBoxColorBtnParam.CreateRed("MENU_cancel_cap", null);
            var confirmParam = MsgBoxColorBtnParam.CreateGreen("MENU_confirm_cap", () =>
            {
                G.Player.GetMeta<SocialMeta>().ReqReportPlayer(playerID);
            });

            var title = LocalizationMgr.Get("Player_Message_Report_Btn");
            // The localized description is a format string whose first placeholder receives the
            // player's name.
            var desc = string.Format(LocalizationMgr.Get("Player_Message_Report_Confirm"), name);

            UIHelper.ShowMsgBoxOptions(title, desc, cancelParam, confirmParam);
        }
    }
}
