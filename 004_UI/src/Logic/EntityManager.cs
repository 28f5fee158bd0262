/*
 * Keeps every client entity in one dictionary keyed by ID and routes the server's entity
 * notifications to it. OnInit registers the network handlers and OnDestroy unregisters them. A
 * create notification builds a ClientBoot, ClientPlayer or ClientScene from its type string, sets
 * its ID, initializes it from the bytes and stores it. A destroy notification tears the entity
 * down. Entity messages are decoded and dispatched to their target entity, and scene messages are
 * handed to the matching ClientScene. Clear, run on destroy and on losing the server, destroys all
 * entities, with the player's entity last.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using Network;
using ProtoBuf;
using GARBEZO;
using UnityEngine;
using Utils;

/// <summary>
/// 游戏所有type的实体的管理
/// </summary>
namespace Logic
{
    [Order(3)]
    public class EntityManager : GameFlowModule
    {
        public override bool OnInit()
        {
            Network.NetManager.Instance.RegisterMsg<alteria.CreateEntityNtf>(this, OnCreateEntityNtf);
            Network.NetManager.Instance.RegisterMsg<alteria.DestroyEntityNtf>(this, OnDestroyClientEntity);
            Network.NetManager.Instance.RegisterMsg<alteria.EntityMessageNtf>(this, OnEntityMessageNtf);
            Network.NetManager.Instance.RegisterMsg<alteria.SceneMessageNtf>(this, OnSceneMessageNtf);
            Network.NetManager.Instance.RegisterMsg<alteria.AddTagsAck>(this, OnAddTagsAck);
            Network.NetManager.Instance.RegisterMsg<alteria.RemoveTagsAck>(this, OnRemoveTagsAck);
            Network.NetManager.Instance.RegisterMsg<alteria.UpdateWonderSeasonNumNtf>(this, OnUpdateWonderSeasonNumNtf);
            Network.NetManager.Instance.RegisterMsg<alteria.UpdateServerMaintainTimeNtf>(this, OnUpdateServerMaintainTimeNtf);
            
            return base.OnInit();
        }

        public override void OnDestroy()
        {
            Clear();
            Network.NetManager.Instance.UnregisterMsg(this);
            base.OnDestroy();
        }
        public override void OnLoseServer()
        {
            base.OnLoseServer();
            Clear();
        }

        public void Clear()
        {
            if (mEntities.Count == 0)
            {
                return;
            }
            // Every entity except the one under G.PlayerID is destroyed first, then that one if
            // present; the dictionary is emptied only once all OnDestroy calls are done.
            var G_PlayerID = G.PlayerID;
            foreach (var kv in mEntities)
            {
                if (kv.Key != G_PlayerID)
                {
                    kv.Value.OnDestroy();
                }
            }

            mEntities.GetValueOrDefault(G_PlayerID, null)?.OnDestroy();
            mEntities.Clear();
        }

        public void AddEntity(ClientEntity entity)
        {
            // For a duplicate ID, an error is logged, the old entity is destroyed and the new one
            // replaces it.
            if (mEntities.TryGetValue(entity.ID, out ClientEntity oldEntity))
            {
                D.I?.ErrorFormat("AddEntity error: entity id  {0} already exist", entity.ID);
                oldEntity.OnDestroy();
            }

            mEntities[entity.ID] = entity;
        }

        public bool HasEntity(long entityID)
        {
            return mEntities.ContainsKey(entityID);
        }

        public ClientEntity GetEntity(long entityID)
        {
            // Returns null when the ID is absent.
            return mEntities.GetValueOrDefault(entityID, null);
        }

        public T GetEntity<T>(long entityID) where T : ClientEntity
        {
            // Null both when the ID is absent and when the entity is not a T.
            return mEntities.GetValueOrDefault(entityID, null) as T;
        }

        public void DelEntity(long entityID)
        {
            if (mEntities.TryGetValue(entityID, out ClientEntity entity))
            {
                // The entity is destroyed while still in the dictionary, then removed.
                entity.OnDestroy();
                mEntities.Remove(entityID);
            }
            else
            {
                D.I?.WarnFormat(" entity id  {0} didn't exist", entityID);
            }
        }
        
        #region ntf消息队列处理

        [MsgHandler(MsgScopeType.C)]
        void OnEntityMessageNtf(alteria.EntityMessageNtf entityMsg)
        {
            // ID 0 stands for G.PlayerID and is written back into the message before the lookup.
            if (entityMsg.ID == 0)
            {
                entityMsg.ID = G.PlayerID;
            }

            var entity = GetEntity(entityMsg.ID);
            if (entity == null)
            {
                // A message for an unknown entity is logged at info level and dropped.
                D.I?.InfoFormat("Dispatch error, entity {0} is None for msg {1}", entityMsg.ID, ProtoUtility.GetMsgName(entityMsg.msgData));
                return;
            }

            try
            {
                var iMsg = ProtoUtility.BytesToMsg(entityMsg.msgData);
                if (iMsg is GARBEZO.Google.Protobuf.IResponse responseMsg)
                {
                    // A non-zero errCode is reported to the callback, and the message is still
                    // dispatched afterwards.
                    if (responseMsg.errCode != 0)
                    {
                        PType.OnMessageGotErrorCode?.Invoke(responseMsg.errCode);
                    }
                }
                MsgDispatcher.Dispatch(entity, iMsg, null, alteria.MessageType.Entity);
            }
            catch (Exception e)
            {
                // Failures from decoding or dispatch end up here. The raw bytes are traced as
                // base64 and the exception is logged, not rethrown.
                string base64String = Convert.ToBase64String(entityMsg.msgData, 0, entityMsg.msgData.Length);
                D.I?.InfoFormat("OnEntityMessageNtf base64String: {0}", base64String);
                var param = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"base64String", base64String}
                };
                SdkManager.Instance.TraceApplicationLog("BytesToMsgException", param);
                SdkManager.Instance.LogException(e);
            }
        }

        [MsgHandler(MsgScopeType.C)]
        void OnSceneMessageNtf(alteria.SceneMessageNtf entityMsg)
        {
            // An entity with this ID that is not a ClientScene is treated as missing.
            var scene = GetEntity(entityMsg.sceneID) as ClientScene;
            if (scene == null)
            {
                D.I?.InfoFormat("Dispatch error, scene {0} is None for msg {1}", entityMsg.sceneID, ProtoUtility.GetMsgName(entityMsg.msgData));
                return;
            }
            scene.OnSceneMessageNtf(entityMsg);
        }


        [MsgHandler(MsgScopeType.C)]
        void OnCreateEntityNtf(alteria.CreateEntityNtf msg)
        {
            // An existing entity with the same ID is deleted first. If entityType is then unknown,
            // nothing replaces it.
            if (HasEntity(msg.ID))
            {
                D.I?.WarnFormat("AddEntity error: entity id  {0} already exist", msg.ID);
                DelEntity(msg.ID);
            }
            ClientEntity newEntity;
            switch (msg.entityType)
            {
                case "ClientBoot":
                    newEntity = new ClientBoot();
                    break;
                case "ClientPlayer":
                    newEntity = new ClientPlayer();
                    break;
                case "ClientScene":
                    newEntity = new ClientScene();
                    break;
                // Unknown type strings are ignored without logging.
                default:
                    return;
            }

            // ID must be set before InitFromData, since ClientScene's load registers its scene
            // under ID.
            newEntity.ID = msg.ID;
            newEntity.InitFromData(msg.entityData);
            // For a ClientScene the async load may still be running when the entity is added.
            AddEntity(newEntity);
        }

        [MsgHandler(MsgScopeType.C)]
        void OnDestroyClientEntity(alteria.DestroyEntityNtf msg)
        {
            DelEntity(msg.ID);
        }

        [MsgHandler(MsgScopeType.C)]
        void OnAddTagsAck(alteria.AddTagsAck msg)
        {
        }

        [MsgHandler(MsgScopeType.C)]
        void OnRemoveTagsAck(alteria.RemoveTagsAck msg)
        {
        }

        [MsgHandler(MsgScopeType.C)]
        void OnUpdateWonderSeasonNumNtf(alteria.UpdateWonderSeasonNumNtf ntf)
        {
            // Ignored while there is no player.
            if (G.Player != null)
            {
                G.Player.GetMeta<SceneMeta>().WonderSeasonNum = ntf.seasonNum;
            }
        }

        [MsgHandler(MsgScopeType.C)]
        void OnUpdateServerMaintainTimeNtf(alteria.UpdateServerMaintainTimeNtf ntf)
        {
            int loginServerID = TgsHelper.Instance.GetLoginServerID();
            D.I?.Info($"OnUpdateServerMaintainTimeNtf: {ntf.serverIds} {ntf.releaseTime} {loginServerID}");
            var serverIds = ntf.serverIds;
            // A null or empty list means the event fires regardless of server.
            if (string.IsNullOrEmpty(ntf.serverIds) == false)
            {
                int serverID      = loginServerID;
                // A login server ID of 0 skips the filter, so the event fires.
                if (serverID != 0)
                {
                    int realServerID = M.GetServerId(serverID);
                    var strRealServerID = realServerID.ToString();

                    // Only whole numbers in the list text match, so "12" does not match inside
                    // "112"; both the mapped ID and the login ID are tried.
                    var isSameServer = ContainsServerId(serverIds, strRealServerID) || ContainsServerId(serverIds, serverID.ToString());
                    if (!isSameServer)
                    {
                        return;
                    }
                }
            }
            // Only releaseTime is passed on to listeners.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateServerMaintainTime, ntf.releaseTime);
        }

        /// <summary>
        /// Finds id as a whole number in list, with no digit directly before or after it. Example:
        /// list "112,12", id "12": the first hit, at index 1, follows the digit '1' and is
        /// rejected. Searching again from index 2 finds index 4, which follows ',' and ends the
        /// string, so the result is true.
        /// </summary>
        private static bool ContainsServerId(string list, string id)
        {
            int idx = list.IndexOf(id, StringComparison.Ordinal);
            while (idx >= 0)
            {
                int end = idx + id.Length;
                bool startOk = idx == 0 || !char.IsDigit(list[idx - 1]);
                bool endOk = end == list.Length || !char.IsDigit(list[end]);
                if (startOk && endOk)
                {
                    return true;
                }
                // Restarting at idx + 1, not past the match, also finds overlapping occurrences.
                idx = list.IndexOf(id, idx + 1, StringComparison.Ordinal);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Filled at construction, so it exists before OnInit registers any handler.
        /// </summary>
        private Dictionary<long, ClientEntity> mEntities = new Dictionary<long, ClientEntity>();
    }
}
