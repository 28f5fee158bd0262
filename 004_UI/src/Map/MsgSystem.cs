/*
 * Routes messages to and from one scene. Incoming SceneMessageNtf packets are held in a list until
 * OnSceneLoaded. After that each one is deserialized and dispatched to the scene itself when its
 * ID is zero or less, or to the unit with that ID, with an error reply when the target is gone or
 * dispatch throws. Outgoing methods wrap a message in a SceneMessageNtf or an entity notice and
 * pass it to one of two delegates set from outside, one aimed at the game service and one at
 * client sessions. The send methods carry Conditional attributes, so calls to them are compiled
 * away unless the caller defines _CLIENTLOGIC_ or _SERVERLOGIC_.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Msg;
using GARBEZO.Google.Protobuf;

namespace Map
{
    [Order(-990)]
    public class MsgSystem : SceneSystem
    {
        /// <summary>
        /// Holds messages that arrive before the scene has finished loading. It is created in
        /// Initialize, so OnReceiveMsg must not run before Initialize, and it is set to null once
        /// OnSceneLoaded has flushed it.
        /// </summary>
        private List<SceneMessageNtf> msgCache;
        private bool sceneLoaded;

        /// <summary>
        /// Takes the notice and a target service ID: SendUnitMsg passes 0 and SendMsgToGame passes
        /// the resolved ID. If the delegate is unset, the null-conditional invoke skips the send
        /// without any error.
        /// </summary>
        public Action<IMessage, long> MessageSendGameDelegate { get; set; }
        /// <summary>
        /// Takes the recipient session list and the message for client delivery; if it is left
        /// null, every client send does nothing.
        /// </summary>
        public Action<SubjectList, IMessage> MessageSendClientDelegate { get; set; }
        public long GameServiceID { get; set; }

        public override void Initialize()
        {
            base.Initialize();
            
            msgCache = new List<SceneMessageNtf>();
        }

        public override void OnSceneLoaded() 
        {
            base.OnSceneLoaded();
            // The flag is set before the replay, so a message that arrives during the flush is
            // dispatched directly rather than added to the list being enumerated.
            sceneLoaded = true;
            foreach (var ntf in msgCache)
            {
                // Cached messages are replayed in arrival order with a null response, so
                // DispatchMsg sends no error replies for them.
                DispatchMsg(null, ntf);
            }
            msgCache = null;
        }

        public void OnReceiveMsg(AsyncResponse response, SceneMessageNtf msg)
        {
            // While the scene is still loading, only the message is queued and the caller's
            // response is dropped, so a request received in that window never gets a reply from
            // here.
            if (!sceneLoaded)
            {
                //场景未加载完成,缓存消息
                msgCache.Add(msg);
                return;
            }
            DispatchMsg(response, msg);
        }

        void DispatchMsg(AsyncResponse response, SceneMessageNtf msg)
        {
            try
            {
                // The payload is deserialized first so the destroyed-scene log can name the
                // message type. A malformed payload throws and ends up in the catch below.
                IMessage message = ProtoUtility.BytesToMsg(msg.msgData);
                if (Scene.IsDestroyed)
                {
                    response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallEntityNotExisted);
                    Logger.WarnFormat("DispatchMsg {0} on destroyed scene {1}", ProtoUtility.GetMsgName(message), Scene.ID);
                    return;
                }

                // An ID of 0 or less targets the scene itself, and SendSceneMsg uses -1 for this;
                // positive IDs are unit IDs.
                if (msg.ID <= 0)
                {
                    MsgDispatcher.Dispatch(Scene, message, response);
                }
                else
                {
                    long unitID = msg.ID;
                    Unit unit = GetSystem<UnitSystem>().GetUnit(unitID);
                    if (unit == null)
                    {
                        Logger.Info($"DispatchUnitMsg {message.GetType().Name}: unit {unitID} not found on scene {Scene.ID}");
                        response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallEntityNotExisted);
                        return;
                    }

                    // A unit can still be found while already marked destroyed, so it gets the
                    // same not-existed reply as a missing one.
                    if (unit.IsDestroyed)
                    {
                        response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallEntityNotExisted);
                        Logger.WarnFormat("DispatchMsg {0} on destroyed unit {1}", ProtoUtility.GetMsgName(message), unitID);
                        return;
                    }
                    MsgDispatcher.Dispatch(unit, message, response);
                }
            }
            catch (Exception e)
            {
                // Any exception from deserializing or from a handler gets the traceback error code
                // and a full log, so it does not propagate to the caller.
                response?.ReplyErr((int)ErrCodeCommon.ErrCodeAsyncCallTraceback);
                Logger.Error(e.ToString(), true);
            }
        }

        [System.Diagnostics.Conditional("_CLIENTLOGIC_")]
        public void SendSceneMsg(IMessage msg)
        {
            SendUnitMsg(-1, msg);
        }

        [System.Diagnostics.Conditional("_CLIENTLOGIC_")]
        public void SendUnitMsg(long unitID, IMessage msg)
        {
            SceneMessageNtf ntf = new SceneMessageNtf
            {
                sceneID = Scene.ID,
                ID = unitID,
                msgType = MessageType.Request,
                msgData = msg.MsgToBytes(),
            };
            MessageSendGameDelegate?.Invoke(ntf, 0);
        }

        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendClientCreateSceneMsg(string playerSessionID, Vec3 enterPos, bool forClient = true)
        {
            if (string.IsNullOrEmpty(playerSessionID))
            {
                return;
            }
            // GetSceneData returns the scene's own stored data object, so setting enterPos here
            // changes that instance.
            MapSceneData sceneData = Scene.GetSceneData();
            sceneData.enterPos = enterPos;
            CreateEntityNtf ntf = new CreateEntityNtf
            {
                ID = Scene.ID,
                entityData = sceneData.MsgToBytes(forClient),
                serviceID = Scene.MapServiceID,
                entityType = nameof(Logic.ClientScene),
                bindAndAuthorize = true,
            };
            MessageSendClientDelegate?.Invoke(SubjectList.Create(playerSessionID), ntf);
        }

        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendClientDestroySceneMsg(string playerSessionID)
        {
            if (string.IsNullOrEmpty(playerSessionID))
            {
                Logger.Info("SendClientDestroySceneMsg: playerSessionID is null");
                return;
            }
            DestroyEntityNtf ntf = new DestroyEntityNtf
            {
                ID = Scene.ID,
            };
            MessageSendClientDelegate?.Invoke(SubjectList.Create(playerSessionID), ntf);
        }
        
        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendAllClientSceneMsg(IMessage message)
        {
            
        }
        
        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendAllClientUnitMsg(long unitID, IMessage message, bool forClient = true)
        {
            
        }

        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendClientSceneMsg(string playerSessionID, IMessage msg)
        {

        }

        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendClientSceneMsg(IEnumerable<string> playerSessionIDs, IMessage msg)
        {

        }
        
        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendClientUnitMsg(string playerSessionID, long unitID, IMessage msg, bool forClient = true)
        {
            if (string.IsNullOrEmpty(playerSessionID))
            {
                return;
            }
            SceneMessageNtf ntf = new SceneMessageNtf
            {
                sceneID = Scene.ID,
                ID = unitID,
                msgType = MessageType.Notification,
                msgData = msg.MsgToBytes(forClient),
            };
            MessageSendClientDelegate?.Invoke(SubjectList.Create(playerSessionID), ntf);
        }

        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendClientUnitMsg(IEnumerable<string> playerSessionIDs, long unitID, IMessage msg, bool forClient = true)
        {
            if (playerSessionIDs == null)
            {
                return;
            }
            // SubjectList.Get takes a list from a pool. An empty result goes back to the pool at
            // once, while a non-empty one is handed to the delegate and is not released here.
            SubjectList subjects = SubjectList.Get();
            subjects.AddRange(playerSessionIDs);
            if (subjects.Empty)
            {
                subjects.Release();
                return;
            }
            SceneMessageNtf ntf = new SceneMessageNtf
            {
                sceneID = Scene.ID,
                ID = unitID,
                msgType = MessageType.Notification,
                msgData = msg.MsgToBytes(forClient),
            };
            MessageSendClientDelegate?.Invoke(subjects, ntf);
        }

        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void BroadcastClientSceneMsg(HashSet<long> unitIDs, IMessage msg, HashSet<long> exceptIDs = null)
        {

        }
        
        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void BroadcastClientUnitMsg(HashSet<long> viewIDs, long unitID, IMessage msg, HashSet<long> exceptIDs = null, bool forClient = true)
        {
            // Each view ID is mapped to a unit ID through the AOI system; 0 means no unit. Units
            // in exceptIDs, missing units, destroyed units and units with no session are skipped.
            // Example: view IDs {5,6,7} map to units {0,12,13} and exceptIDs is {13}, so only unit
            // 12's session is added.
            SubjectList subjects = SubjectList.Get();
            UnitSystem unitSys = GetSystem<UnitSystem>();
            IAOISystem aoiSys = Scene.AOISystem;
            foreach (long viewID in viewIDs)
            {
                long otherUnitID = aoiSys.GetUnitIDByViewID(viewID);
                if (otherUnitID == 0)
                    continue;
                if (exceptIDs != null && exceptIDs.Contains(otherUnitID))
                    continue;
                Unit unit = unitSys.GetUnit(otherUnitID);
                if (!CheckCanSendMsg(unit))
                    continue;
                subjects.Add(unit.PlayerSessionID);
            }
            if (subjects.Count == 0)
            {
                subjects.Release();
                return;
            }
            SceneMessageNtf ntf = new SceneMessageNtf
            {
                sceneID = Scene.ID,
                ID = unitID,
                msgType = MessageType.Notification,
                msgData = msg.MsgToBytes(forClient),
            };
            MessageSendClientDelegate?.Invoke(subjects, ntf);
        }
        
        [System.Diagnostics.Conditional("_SERVERLOGIC_")]
        public void SendMsgToGame(IMessage msg, long serverID)
        {
            // A serverID of 0 means GameServiceID is used; any other value is passed through
            // unchanged.
            serverID = serverID == 0 ? GameServiceID : serverID;
            MessageSendGameDelegate?.Invoke(msg, serverID);
        }

        private bool CheckCanSendMsg(Unit unit)
        {
            // A unit is a valid recipient only if it exists, is not destroyed and has a non-empty
            // session ID.
            if (unit == null || unit.IsDestroyed || string.IsNullOrEmpty(unit.PlayerSessionID))
            {
                return false;
            }

            return true;
        }
    }
}
