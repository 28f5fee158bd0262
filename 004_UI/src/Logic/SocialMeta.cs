/*
 * Keeps the player's chat state: a ChatRoomMgr built from the TgsHelper chat client, plus emoji
 * unlocks, muted players and the player's own mute end time held in SocialData. Chat-client
 * callbacks and game events drive room creation and deletion. The server and union rooms are set
 * up in OnPostInit, cross-server rooms are reconciled against activity data, and private rooms are
 * rebuilt from the client's session list. OnInit must run first because it assigns Mgr, and
 * OnDestroy removes the same six callbacks. Emoji and mute requests are checked locally, sent with
 * SendGameMsg, and applied when the [MsgHandler] replies arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Const;
using GameEvent;
using GameCommon;
using GARBEZO;
using UI;

namespace Logic
{
    [Name("social")]
    public sealed class SocialMeta : PlayerMetaBase<SocialData>
    {
        /// <summary>
        /// Shared by every room operation here. It is assigned only in OnInit, so the other members
        /// assume OnInit has run; only the two pull methods guard it with ?.
        /// </summary>
        public ChatRoomMgr Mgr { get; private set; }

        public override void OnInit()
        {
            base.OnInit();
            // The chat account is derived from the player's ID and passed to ChatRoomMgr.Get
            // together with the TgsHelper client and handler.
            var chatAccount = ChatUtils.GenerateChatAccount(Player.ID);
            
            Mgr = ChatRoomMgr.Get(Singleton<TgsHelper>.Instance.Client,Singleton<TgsHelper>.Instance.ChatClientHandler, chatAccount);
            var chatClientHandler = Singleton<TgsHelper>.Instance.ChatClientHandler;
            chatClientHandler.OnLoginEvent += OnLogin;
            chatClientHandler.OnSessionListInitEvent += OnSessionListInited;
            chatClientHandler.OnSessionUpdateEvent += OnSessionUpdate;
            chatClientHandler.OnSessionListUpdateEvent += OnSessionListUpdate;
            chatClientHandler.OnMuteStateCallBackEvent += OnMuteStateCallBack;
            chatClientHandler.OnSendMessageFailedWithMuteEvent += OnSendMessageFailedWithMute;
            // Writes straight into Data rather than through MyMuteTime, so initialising fires no
            // mute tip and no OnImMutedUpdate event.
            Data.myMuteTime = chatClientHandler.MuteEndTime;
            
            // Both registrations use this as owner, which lets the single UnregisterEvent(this) in
            // OnDestroy remove them together.
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.ActivityTypeStateChanged, OnActivityTypeStateChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged,OnPlayerLevelChanged,this);
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            // Calls OnLogin(true) directly so chat data is loaded when the client is already
            // online here, instead of only when OnLoginEvent fires.
            if (Singleton<TgsHelper>.Instance.Client.IsOnline())
            {
                OnLogin(true);
            }
             
            // 添加服务器频道
            var serverID = GetMeta<BasicMeta>().ServerID;
            // Server, union and cross-server room names all come from GenerateGroupRoomID, each
            // applied to its own ID.
            var serverRoom = ChatUtils.GenerateGroupRoomID(serverID);
            
            // 将服务器频道添加到对话队列里面
            Mgr.CreateRoom(serverRoom, new ChatRoom()
            {
                RoomName = serverRoom,
                GroupType = (string)ChatRoomType.ServerRoom,
                OwnerID = serverID
            });
            
            // Runs after the server room is created; the cross-server check follows, so every
            // group room exists once post-init returns.
            InitUnionChat();
            
            CheckCrossServerChatRoom();

        }
        

        public override void OnDestroy()
        {
            // Drops both game events registered in OnInit. The chat-handler callbacks are removed
            // one by one below, mirroring the six added in OnInit.
            EventMgr.I.UnregisterEvent(this);
            
            // 取消监听登录事件
            var chatClientHandler = Singleton<TgsHelper>.Instance.ChatClientHandler;
            chatClientHandler.OnLoginEvent -= OnLogin;
            chatClientHandler.OnSessionListInitEvent -= OnSessionListInited;
            chatClientHandler.OnSessionUpdateEvent -= OnSessionUpdate;
            chatClientHandler.OnSessionListUpdateEvent -= OnSessionListUpdate;
            chatClientHandler.OnMuteStateCallBackEvent -= OnMuteStateCallBack;
            chatClientHandler.OnSendMessageFailedWithMuteEvent -= OnSendMessageFailedWithMute;
            
            // Mgr is torn down before the base cleanup runs.
            Mgr.DeInit();
            base.OnDestroy();
        }


        void OnActivityTypeStateChanged(HashSet<int> activityTypes)
        {
            // The flag is true only if at least one changed type is in
            // GlobalServerNewActivityRefreshChatActivityTypes; an empty set gives false and
            // nothing is rechecked.
            bool isRefreshChatActivity = activityTypes.Any(
                actvType =>
                    ActivityConst.GlobalServerNewActivityRefreshChatActivityTypes.Contains(actvType)
            );

            if(isRefreshChatActivity)
            {
                CheckCrossServerChatRoom();
            }
        }
        
        void OnPlayerLevelChanged(int last,int now)
        {
            // Covers every level gained in one change; for example last 5 and now 8 gives 6, 7 and
            // 8. When now equals last, the range is empty.
            var checkRange = Enumerable.Range(last+1, now-last);            
            foreach (var level in checkRange)
            {
                // Looks up the online activities that start at each gained level and checks their
                // configured type against the refresh list.
                if(CActvOnline.Instance.PlayerLevel2ActivityIds.TryGetValue(level, out var activityIds))
                {
                    foreach (var aid in activityIds.Vals)
                    {
                        var cfg = CActvOnline.I(aid);
                        if (cfg != null && ActivityConst.GlobalServerNewActivityRefreshChatActivityTypes.Contains(cfg.ActvType))
                        {
                            CheckCrossServerChatRoom();
                            // Returns after the first match, so one level change triggers at most
                            // one cross-server check however many levels or activities qualify.
                            return;
                        }
                    }
                }
            }

        }
        
        #region 公会聊天
        private void InitUnionChat()
        {
            // Cleared first so a player without a union keeps no union room name from before.
            ChatRoomName.SelfUnion = null;
            
            if (GetMeta<UnionMeta>().HaveUnion)
            {
                // 公会跨服方案
                var unionID = GetMeta<UnionMeta>().UnionID;
                // The union room is keyed by the union ID, the same way JoinUnion builds it.
                var unionRoom = ChatUtils.GenerateGroupRoomID(unionID);
                
                Mgr.CreateRoom(unionRoom, new ChatRoom()
                {
                    RoomName = unionRoom,
                    GroupType = (string)ChatRoomType.UnionRoom,
                    OwnerID = unionID
                });
            }

            
        }
        #endregion
        
        #region 跨服聊天
        
        
        public void DelCrossServerChatRoom(long roomID)
        {
            // Turns the ID into a room name with the same generator used when the room was
            // created, so the matching room is deleted.
            var chatRoom = ChatUtils.GenerateGroupRoomID(roomID);
            Mgr.DeleteRoom(chatRoom);
        }
        
        public void CheckCrossServerChatRoom()
        {
            // Reconciles cross-server rooms with the activity data. The list starts as a copy of
            // the current SelfCrossServer names, and each still-open room removes its name from
            // it. Whatever valid names remain are deleted. For example, if rooms for 7 and 9 exist
            // and the data yields 7 and 11, both already open, then 7 is kept, 11 is created and 9
            // is deleted.
            var now = GameTime.Time;
            // The pooled list lives for the using scope, which disposes the decorator when the
            // method exits.
            using var clearListDecorator = ListPool<ChatRoomName>.Get(out var crossChatRoomSet);
            crossChatRoomSet.AddRange(ChatRoomName.SelfCrossServer);
            
            var crossServerChatRoomIds = GetMeta<ActivityMeta>().GetCrossActivityChatRoomIds();
            foreach (var (crossforServerID,openChatTime) in crossServerChatRoomIds)
            {
                // A room opens only for a positive ID whose open time has passed; a future open
                // time leaves the name in the list, so an existing room for it is deleted.
                if (crossforServerID > 0 && now >= openChatTime)
                {
                    var chatRoomName = ChatUtils.GenerateGroupRoomID(crossforServerID);
                    crossChatRoomSet.Remove(chatRoomName);
                    // Skips rooms the manager already holds, so repeated checks do not recreate
                    // them.
                    if (Mgr.GetChatRoomUnit(chatRoomName) == null &&
                        !string.IsNullOrEmpty(chatRoomName)) 
                    {
                        Mgr.CreateRoom(chatRoomName, new ChatRoom()
                        {
                            RoomName = chatRoomName,
                            GroupType = (string)ChatRoomType.CrossServerRoom,
                            OwnerID = crossforServerID,
                            RoomStartTicks = GameTime.ServerTimeToCSharpTick(openChatTime)
                        });
                    }
                }
            }

            // Names failing IsValid() are skipped rather than passed to DeleteRoom.
            foreach (var chatRoomName in crossChatRoomSet.Where(kv => kv.IsValid()))
            {
                Mgr.DeleteRoom(chatRoomName);
            }
            
            // The link reset and the update event both run even when nothing changed, and both
            // carry the current SelfCrossServer set.
            Mgr.ResetChatRoomLink(ChatRoomType.CrossServerRoom, ChatRoomName.SelfCrossServer);
            EventMgr.I.FireEvent(TEventType.OnChatRoomUpdate, ChatRoomName.SelfCrossServer);
        }
        #endregion
        
        

        /// <summary>
        /// 退出工会
        /// </summary>
        public void ExitUnion()
        {
            // Does nothing unless a valid union room name is held. The package returned by
            // DeleteRoom is what the OnChatDeleteRoom listeners receive.
            if (ChatRoomName.SelfUnion.IsValid())
            {
                var data = Mgr.DeleteRoom(ChatRoomName.SelfUnion);
                ChatRoomName.SelfUnion = null;
                EventMgr.I.FireEvent(TEventType.OnChatDeleteRoom, data);
            }
        }


        /// <summary>
        /// 加入工会
        /// </summary>
        /// <param name="unionID"></param>
        public void JoinUnion(long unionID)
        {
            var unionRoom = ChatUtils.GenerateGroupRoomID(unionID);
            // Joining the union already held returns early, with no room change and no event.
            if (ChatRoomName.SelfUnion == unionRoom)
            {
                return;
            }

            // The previous union room is deleted first, so only one union room exists at a time.
            if (ChatRoomName.SelfUnion.IsValid())
            {
                Mgr.DeleteRoom(ChatRoomName.SelfUnion);
                ChatRoomName.SelfUnion = null;
            }

            var data = new ChatRoom()
            {
                RoomName = unionRoom,
                GroupType = (string)ChatRoomType.UnionRoom
                , OwnerID = unionID
                , CreateTime = GameTime.Time
            };
            
            Mgr.CreateRoom(unionRoom, data);
            
            // Listeners get a one-element list naming the new room.
            EventMgr.I.FireEvent(TEventType.OnChatRoomUpdate, new List<ChatRoomName>{(ChatRoomName)data.RoomName });
        }

        

        #region 聊天相关


        /// <summary>
        /// 登录成功或失败时的回调
        /// </summary>
        private void OnLogin(bool success, string errorMsg = "")
        {
            // A successful login loads chat data; a failure only logs the error message.
            if (success)
            {
                InitChatData();
            } 
            else {
                D.I?.Error($"chatOnLoginError: --{errorMsg}", true);
            }
        }
        
        private void OnSessionListInited(bool ret, string error)
        {
            // The error text is ignored; only a successful init reloads chat data.
            if (ret)
            {
                InitChatData();
            }
        }

        private void OnSessionUpdate(string[] roomIDs)
        {
        }

        private void OnSessionListUpdate()
        {
            // Passing true marks the rooms added from this update as new when they are created.
            InitChatData(true);    
        }
        
        private void OnSendMessageFailedWithMute(TgsChatClientHandler.MuteData data)
        {
            if (data == null)
            {
                return;
            }
            // Reacts only when the muted account parses to this player's own UID. Assigning
            // MyMuteTime runs its setter.
            if (ChatUtils.AnalysisChatAccount(data.JID,out var playerID)
                && playerID == GetMeta<BasicMeta>().UID)
            {
                MyMuteTime = data.EndTime;
                EventMgr.I.FireEvent(TEventType.OnImMutedUpdate);
            }
        }

        void OnMuteStateCallBack(long endTime)
        {
            // Goes through the MyMuteTime setter, so the first-mute tip can show.
            MyMuteTime = endTime;
            EventMgr.I.FireEvent(TEventType.OnImMutedUpdate);
        }

        /// <summary>
        /// 尝试删除已经不存在的私聊聊天室
        /// </summary>
        /// <param name="roomNames"></param>
        void TryDeleteNotExitsPrivateChatRoom(IDictionary<string, TGS.Chat.SessionInfo> roomNames)
        {
            // Names are gathered first and deleted in a second pass, so the loop over
            // Mgr.DataGet() is not running while DeleteRoom removes rooms.
            using var clearListDecorator = ListPool<string>.Get(out var removeKeys);
            foreach (var (roomName,data) in Mgr.DataGet())
            {
                // Only private rooms missing from the client's session list are removed; server,
                // union and cross-server rooms are never touched here.
                if (data.ChatRoomData.GroupType == (string)ChatRoomType.CustomRoom && !roomNames.ContainsKey(roomName))
                {
                    removeKeys.Add(roomName);
                }
            }

            foreach (var roomName in removeKeys)
            {
                Mgr.DeleteRoom(roomName);
            }
        }
        /// <summary>
        /// 初始化聊天记录
        /// </summary>
        private void InitChatData(bool isUpdate = false)
        {
            // 只在线情况下才初始化
            if (!Singleton<TgsHelper>.Instance.Client.IsOnline())
            {
                // When offline, nothing changes; existing rooms stay as they are.
                return;
            }

            // 私有聊天室初始化
            var roomNames = Singleton<TgsHelper>.Instance.Client.GetPrivateSessionList();
            D.I?.InfoFormat("<X3Chat> InitChatDataRoom{0}", roomNames.Keys.ToDebuggingStr(", "));
            // Stale private rooms are removed before new ones are added. Rooms already held
            // locally are kept without being rebuilt.
            TryDeleteNotExitsPrivateChatRoom(roomNames);
            foreach (var kv in roomNames)
            {
                var roomName = kv.Key;
                if (string.IsNullOrEmpty(roomName))
                {
                    continue;
                }

                if (Mgr.GetChatRoomUnit(roomName) != null)
                {
                    // 忽略本地已经存在的聊天室
                    continue;
                }

                // isUpdate is passed on as isNew, so only rooms found through a session-list
                // update are created as new.
                AddPrivateChatRoom(roomName, kv.Value, isUpdate);
            }

        }

        private void AddPrivateChatRoom(ChatRoomName roomName, TGS.Chat.SessionInfo sessionInfo, bool isNew = false)
        {
            // The room name must parse as a chat account, whose player ID becomes the room's
            // single member.
            if (!ChatUtils.AnalysisChatAccount(roomName, out var playerID))
            {
                return;
            }

            if (playerID == GetMeta<BasicMeta>().UID)
            {
                // 不添加自己的独特房间
                return;
            }

            var chatRoom = new ChatRoom()
            {
                RoomName = roomName,
                GroupType = (string)ChatRoomType.CustomRoom
            };


            // The property pattern also fails on a null sessionInfo, so a missing session just
            // adds the room with no last-message mark.
            if (sessionInfo is { hasLatestMessage: true })
            {
                // 设置聊天室最后消息的时间戳
                chatRoom.UpdateFinalMsgMark(0, sessionInfo.latestMessage.timeStamp);
            }

            chatRoom.members.Add(playerID);
            AddPrivateChatRoom(chatRoom, isNew);
        }

        public ChatRoomDataPackage AddPrivateChatRoom(ChatRoom chatRoom, bool isNew = false)
        {
            // Creates the room under its own RoomName, announces it with a one-element
            // OnChatRoomUpdate, and hands back the manager's package.
            var result = Mgr.CreateRoom(chatRoom.RoomName, chatRoom, isNew);
            
            EventMgr.I.FireEvent(TEventType.OnChatRoomUpdate, new List<ChatRoomName>{(ChatRoomName)chatRoom.RoomName });
            
            return result;
        }

        public void TryDeleteChatRoomReq(string roomName)
        {
            // Empty names and rooms without ChatRoomData are ignored without an event.
            if (string.IsNullOrEmpty(roomName))
            {
                return;
            }

            var roomUnit = Mgr.GetChatRoomUnit(roomName);
            if (roomUnit?.ChatRoomData == null)
            {
                return;
            }
            
            Mgr.DeleteRoom(roomName);
            // The unit is fetched before deletion, so listeners receive the removed room's data.
            EventMgr.I.FireEvent(TEventType.OnChatDeleteRoom, roomUnit);
        }
        #endregion


        #region 拉取会话

        public void PullNextHistoryMessage(ChatRoomName roomName, long dbid = 0, Action<ChatRoomName, bool> onFinishCallback = null)
        {
            // If Mgr or its PullManager is null, nothing is pulled and the callback is never
            // invoked.
            Mgr?.PullManager?.PullNextHistoryMessage(roomName, dbid, onFinishCallback);
        }

        public void PullNextNewMessage(ChatRoomName roomName, long dbid = 0, Action<ChatRoomName, bool> onFinishCallback = null)
        {
            // This calls PullNewMessage with the same arguments; it has the same null behaviour,
            // with the callback skipped too.
            Mgr?.PullManager?.PullNewMessage(roomName, dbid, onFinishCallback);
        }

        #endregion
        
        #region 表情系统
        public bool IsAnyEmojiUnlock => Data.unlockEmojis.Count > 0;
 

        public bool IsEmojiUnlock(int cfgId)
        {
            // A single membership test on Data.unlockEmojis; nothing here checks whether cfgId
            // exists in CEmoticons.
            return Data.unlockEmojis.Contains(cfgId);
        }

        public void GetShowEmojis(List<int> outList)
        {
            // outList is cleared first. Unlocked IDs come first in ascending order, followed by
            // locked IDs of configs with ShowType 0, also sorted. For example, unlocked {5,2} with
            // ShowType 0 configs 1, 2 and 3 gives [2,5,1,3]. A config with another ShowType, or a
            // null value, appears only if it is unlocked.
            outList.Clear();
            outList.AddRange(Data.unlockEmojis);
            outList.Sort();
            using var clearListDecorator = ListPool<int>.Get(out var lockeds);

            foreach (var cfg in CEmoticons.Instance.Configs)
            {
                if(cfg is not {Key:var cfgId,Value:{ShowType:0}})
                    continue;
                if (!outList.Contains(cfgId))
                {
                    lockeds.Add(cfgId);
                }
            }
            lockeds.Sort();
            outList.AddRange(lockeds);
        }

        public ErrorCode DisplayEmotionReq(int emojiCfgId, long troopId, long sceneId, bool showItemObtains = true)
        {
            // Checks run in order (config exists, emoji unlocked, troop exists) and the first
            // failure is returned unchanged.
            var binarySearch = CheckDisplayEmotionReq(emojiCfgId, troopId, showItemObtains);
            if (binarySearch != ErrCodeCommon.ErrCodeSuccess) 
                return binarySearch;
            var req = new DisplayEmotionReq
            {
                emotionId = emojiCfgId,
                troopId = troopId,
                sceneId = sceneId
            };
            SendGameMsg(req);
            // Success here means the request was sent, not that the server accepted it.
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        void OnDisplayEmotionAck(DisplayEmotionAck ack)
        {
            
        }

        private ErrorCode CheckDisplayEmotionReq(int cfgId, long troopId, bool showItemObtains = true)
        {
            // A missing config fails before the unlock check, so that check can assume the ID is
            // known.
            if (!CEmoticons.ContainsKey(cfgId))
                return ErrCode.ErrCodeChatEmojiConfigNotExist;
            var checkUnlockEmotionReq = CheckUnlockEmotionReq(cfgId, showItemObtains);
            if (checkUnlockEmotionReq != ErrCodeCommon.ErrCodeSuccess)
                return checkUnlockEmotionReq;
            var tmpTroop = Player.GetMeta<TroopMeta>().TryGetTroop(troopId);
            if (tmpTroop == null)
                return ErrCode.ErrCodeTroopNotExist;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckUnlockEmotionReq(int cfgId, bool showItemObtains = true)
        {
            if (!CEmoticons.ContainsKey(cfgId))
            {
                return ErrCode.ErrCodeChatEmojiConfigNotExist;
            }
            // Unlock state is read through G.Player's SocialMeta instead of this instance.
            if (!G.Player.GetMeta<SocialMeta>().IsEmojiUnlock(cfgId))
            {
                var cfg = CEmoticons.I(cfgId);
                // If the emoji comes from a purchasable gift pack, the pack UI opens and the
                // item-source step is skipped.
                if (cfg != null && cfg.Pack > 0 && GetMeta<GiftMeta>().CheckCanBuyGift(cfg.Pack))
                {
                    UIHelper.ShowPackCommon(cfg.Pack);
                    return ErrCode.ErrCodeChatEmojiNotUnlocked;
                }
                
                var itemId = CItem.Instance.EmojiToItemIDMap.GetValueOrDefault(cfgId);
                var item = CItem.I(itemId);
                // item is only dereferenced after itemId > 0 and showItemObtains both pass, and
                // the sources UI opens only when the item lists obtain sources.
                if (itemId > 0 && showItemObtains && item.ObtainID.Count > 0)
                {
                    // 如果是道具解锁的表情包
                    // 显示物品来源逻辑
                    UIHelper.ShowItemObtain(itemId);
                }
                // Any locked emoji fails, whether or not a UI was shown.
                return ErrCode.ErrCodeChatEmojiNotUnlocked;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        void OnUnlockEmotionNtf(UnlockEmotionNtf ntf)
        {
            // Each notified ID is added to Data.unlockEmojis before one OnUnlockEmotion event
            // carries the whole batch.
            foreach (var emotionId in ntf.emotionIds)
            {
                Data.unlockEmojis.Add(emotionId);
            }
            EventMgr.I.FireEvent(TEventType.OnUnlockEmotion, ntf.emotionIds);
        }

        #endregion
        
        #region 玩家屏蔽

        /// <summary>
        /// 当前屏蔽的玩家个数
        /// </summary>
        public long MutePlayerCount => Data.mutePlayers.Count;

        /// <summary>
        /// 获取所有目前屏蔽的玩家 屏蔽id -> 结束时间戳
        /// </summary>
        /// <returns></returns>
        public Dictionary<long,long> GetMutePlayers()
        {
            // Expired mutes are purged first, and the live dictionary is returned, so callers see
            // SocialData itself.
            CheckMutePlayers();
            return Data.mutePlayers;
        }
        
        private void CheckMutePlayers()
        {
            // With no mutes, it returns before reading the time.
            if (Data.mutePlayers.Count <= 0)
                return;
            var currTime = GameTime.Time;
            var list = new List<long>();
            // Expired IDs are gathered first and removed afterwards. An end time equal to the
            // current time still counts as muted, because only endTime < currTime expires.
            foreach (var (playerId, endTime) in Data.mutePlayers)
            {
                if (endTime < currTime)
                    list.Add(playerId);
            }

            if (list.Count > 0)
            {
                foreach (var pId in list)
                {
                    Data.mutePlayers.Remove(pId);
                    // Each expiry fires its own OnMutePlayer event with false.
                    EventMgr.I.FireEvent(TEventType.OnMutePlayer, pId, false);
                }
                // The chat data reload and CheckOpenServerMute run once, and only when at least
                // one mute expired.
                InitChatData();
                Mgr.CheckOpenServerMute();
            }
        }
        /// <summary>
        /// 当前玩家是否再屏蔽内
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="check"></param>
        /// <returns></returns>
        public bool IsMutePlayer(long playerId, bool check = true)
        {
            // With check false the expiry pass is skipped, so an expired entry can still report
            // true.
            if (check)
                CheckMutePlayers();
            return Data.mutePlayers.ContainsKey(playerId);
        }
        public void ReqReportPlayer(long playerID)
        {
            // Sends PlayerMuteReq; its reply, PlayerMuteAck, is answered with OnReportPlayer.
            var req = new PlayerMuteReq
            {
                targetID = playerID
            };
            SendGameMsg(req);
        }

        [MsgHandler]
        void OnPlayerMuteAck(PlayerMuteAck ack)
        {
            // A failed reply is dropped silently; only success broadcasts the target ID.
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            
            // 为了拆分，入玩家详情会出详情 需要广播举报是否成功，详情界面关掉
            EventMgr.I.FireEvent(TEventType.OnReportPlayer, ack.targetID);
        }

        [MsgHandler]
        void OnChatMuteNtf(ChatMuteNtf ntf)
        {
            // Uses the MyMuteTime setter, so a change fires OnImMutedUpdate and may show the
            // first-mute tip.
            MyMuteTime = ntf.unmuteTime;
            D.I?.Info($"<color=white>OnChatMuteNtf,myMuteTime:{ntf.unmuteTime}</color>");
        }
        
        /// <summary>
        /// 请求屏蔽/解除屏蔽玩家
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="isMute"></param>
        /// <returns></returns>
        public ErrorCode OnMutePlayerReq(long playerId, bool isMute)
        {
            // As with emojis, a success return means the request was sent after passing the local
            // checks.
            var result = CheckMutePlayerReq(playerId, isMute);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var req = new MutePlayerReq
            {
                playerId = playerId,
                isMute = isMute
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckMutePlayerReq(long playerID, bool isMute)
        {
            // Rules in order: non-positive ID, then the player's own ID, then state. Muting
            // someone already muted, or unmuting someone not muted, fails; any other combination
            // passes.
            if (playerID <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }
            if (playerID == Player.ID)
            {
                return ErrCode.ErrCodeChatMuteSelf;
            }

            if (Data.mutePlayers.ContainsKey(playerID))
            {
                if (isMute)
                {
                    return ErrCode.ErrCodeChatPlayerAlreadyMuted;
                }
            }
            else if (!isMute)
            {
                return ErrCode.ErrCodeChatPlayerNotMuted;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        void OnMutePlayerAck(MutePlayerAck ack)
        {
            // Failed replies leave local state untouched.
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            if (ack.isMute)
            {
                // A mute stores its end time, overwriting any earlier one; an unmute removes the
                // entry.
                Data.mutePlayers[ack.playerId] = ack.muteEndTime;
            }
            else
            {
                Data.mutePlayers.Remove(ack.playerId);
            }
            
            // Like an expiry, each change reloads chat data and rechecks open-server mute before
            // listeners are told.
            InitChatData();
            Mgr.CheckOpenServerMute();
            EventMgr.I.FireEvent(TEventType.OnMutePlayer, ack.playerId, ack.isMute);
        }

        public bool CheckInMute(bool tips = false)
        {
            // Returns the current mute state. When tips is true, a muted player also gets a popup
            // showing MuteTime as its end time and a button that opens the FAQ sections.
            if (ImIReported)
            {
                if (tips)
                {
                    var tmpData = new UIConfirmPopupData()
                    {
                        title = null, 
                        content = "Text_Chat_Mute_Pop_Tips",
                        btn2data = MsgBoxColorBtnParam.Create("Text_Pay_Failed_Contact_Customer_Service",
                        ButtonColorEnum.Blue, Singleton<TgsHelper>.Instance.ShowAllFaqSections),
                        openSecondEnum = OpenSecondEnum.None,
                        endTime = MuteTime,
                        closeBtnData = new MsgBoxBtnParam()
                    };

                    WndMgr.Show<UIConfirmPopup>(tmpData);
                }
            
                return true;
            }

            return false;
        }


        /// <summary>
        /// True only while a nonzero MuteTime is still ahead of GameTime.Time; a stored 0 means not
        /// muted.
        /// </summary>
        public bool ImIReported => MuteTime > 0 && GameTime.Time < MuteTime;
        /// <summary>
        /// The stored value is multiplied by 1000 before comparison with GameTime.Time; a stored 50
        /// gives 50000.
        /// </summary>
        public long MuteTime => Data.myMuteTime * 1000;
        public long MyMuteTime
        {
            get => Data.myMuteTime;
            set
            {
                // Assigning the same value does nothing. Any change fires OnImMutedUpdate, but the
                // tip shows only when moving from 0 to an end time still ahead of GameTime.Time
                // after the same ×1000 scaling.
                if (Data.myMuteTime != value)
                {
                    if (Data.myMuteTime == 0 && value * 1000 > GameTime.Time)
                    {
                        UIHelper.PopTips("Text_Chat_Mute_Tips");
                    }
                    Data.myMuteTime = value;
                    EventMgr.I.FireEvent(TEventType.OnImMutedUpdate);
                }
            }
        }
        #endregion

    }
}
