/*
 * Client store of the player's NPCs held in NPCDatas, with lookups by id, config id and kind.
 * RequestCreateNPC checks the kind, sends CreateNPCReq, and at once stores the NPC locally and
 * fires CreateNPC rather than waiting for the server. Deletion requests only send DeleteNPCReq;
 * the local entry is removed and DeleteNPC fired when DeleteNPCNtf arrives. OnCreateNPCNtf stores
 * server-sent NPCs without firing an event. A successful guide thief frisk ends in a delete
 * request for the thief.
 */
using alteria;
using System.Collections;
using System.Collections.Generic;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;

namespace Logic
{
    [Name("npc")]
    public sealed class NPCMeta : PlayerMetaBase<NPCDatas>
    {
        public alteria.NPCData GetNPC(long id)
        {
            return Data.GetNPC(id);
        }

        public alteria.NPCData GetNPCByCfgID(int cfgID)
        {
            return Data.GetNPCByCfgID(cfgID);
        }

        public alteria.NPCData GetNPCByKind(NPCKind kind)
        {
            return Data.GetNPCByKind(kind);
        }

        public void GetAllNPCIDs(IList<long> ids)
        {
            Data.GetAllNPCIDs(ids);
        }

        public int NPCCount { get { return Data.NPCCount; } }

        #region 弃用接口

        public void CreateUpHeroNPC(int heroCfgID, int drawCardCfgID)
        {
            // At most one UpHero NPC is kept: an existing one is reused, and its id and cfgID are
            // overwritten with the hero and draw-card config ids.
            var npcData = GetNPCByKind(NPCKind.UpHero);
            var isUpdate = npcData != null;
            if (npcData != null)
            {
                npcData.id = heroCfgID;
                npcData.cfgID = drawCardCfgID;
            }
            else
            {
                npcData = new alteria.NPCData()
                {
                    id = heroCfgID,
                    kind = NPCKind.UpHero,
                    cfgID = drawCardCfgID
                };
            }
            Data.SetNPC(npcData);
            // CreateNPC fires only when a new NPC was made; updating the existing one fires
            // nothing.
            if (!isUpdate)
            {
                EventMgr.I.FireEvent(TEventType.CreateNPC, npcData);
            }
        }

        public void DeleteUpHeroNPC()
        {
            var npcData = GetNPCByKind(NPCKind.UpHero);
            if (npcData != null)
            {
                Data.RemoveNPC(npcData.id);
                // This path fires UpHeroLeave rather than DeleteNPC.
                EventMgr.I.FireEvent(TEventType.UpHeroLeave);
            }
        }

        public void CreateReciprocalTreatyNPC()
        {
            var npcData = GetNPCByKind(NPCKind.ReciprocalTreaty);
            // Only one ReciprocalTreaty NPC is created; a second call returns without changes.
            if (npcData != null)
            {
                return;
            }
            // The id comes from IdGenerater, while cfgID comes from the configured guide target
            // id.
            npcData = new alteria.NPCData()
            {
                id = Singleton<GameCommon.IdGenerater>.Instance.GenerateId(),
                kind = NPCKind.ReciprocalTreaty,
                cfgID = CConstCfg.Instance.SkillReciprocalTreatyGuideTargetID
            };
            Data.SetNPC(npcData);
            EventMgr.I.FireEvent(TEventType.CreateNPC, npcData);
        }

        public void DeleteReciprocalTreatyNPC()
        {
            var npcData = GetNPCByKind(NPCKind.ReciprocalTreaty);
            if (npcData != null)
            {
                Data.RemoveNPC(npcData.id);
                EventMgr.I.FireEvent(TEventType.DeleteNPC, npcData);
            }
        }

        #endregion

        /// <summary>
        /// 请求创建 NPC。
        /// </summary>
        /// <returns> 返回错误原因。 </returns>
        public ErrorCode RequestCreateNPC(NPCKind kind, int cfgID = 0, long linkID = 0L)
        {
            #region 本地判断
            switch (kind)
            {
                // 引导演员现在可以存在多个。可以等待服务器推送后再保存到本地。但这样两次请求距离过近时有可能间断性创建 NPC。为体现服务器可扩展性在此直接修改本地数据。
                case NPCKind.GuideActor:
                {
                    // GetNPCByCfgID looks across all kinds, so any NPC already holding this cfgID
                    // blocks a new guide actor.
                    if (Data.GetNPCByCfgID(cfgID) != null)
                    {
                        return ErrCode.ErrCodeNPCAlreadyExist;
                    }
                    break;
                }
                case NPCKind.Thief:
                {
                    // Only an unlinked request is blocked by an existing thief; a nonzero linkID
                    // skips this check.
                    if (linkID == 0L && Data.GetNPCByKind(NPCKind.Thief) != null)
                    {
                        return ErrCode.ErrCodeNPCAlreadyExist;
                    }
                    break;
                }
                // ShopVisitor and every kind not listed above are rejected before anything is
                // sent.
                case NPCKind.ShopVisitor:
                default:
                    return ErrCode.ErrCodeNPCUnsupported;
            }
            #endregion

            #region 发送请求
            CreateNPCReq req = new CreateNPCReq()
            {
                kind = kind,
                cfgID = cfgID,
                linkID = linkID,
            };
            SendGameMsg(req);
            #endregion

            #region 直接修改本地数据
            // The local NPC uses cfgID as its id, so deleting it by id later takes that cfgID
            // value.
            var npcData = new alteria.NPCData()
            {
                id = cfgID,
                kind = kind,
                cfgID = cfgID,
                linkID = linkID,
            };
            Data.SetNPC(npcData);
            EventMgr.I.FireEvent(TEventType.CreateNPC, npcData);
            #endregion

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求删除 NPC。
        /// </summary>
        /// <returns> 返回错误原因。 </returns>
        public ErrorCode RequestDeleteNPC(long id)
        {
            // The request is only sent; the local entry stays until DeleteNPCNtf removes it.
            if (Data.GetNPC(id) == null)
            {
                return ErrCode.ErrCodeNPCNotExist;
            }
            var req = new DeleteNPCReq();
            req.ids.Add(id);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求删除 NPC。
        /// </summary>
        /// <returns> 返回错误原因。 </returns>
        public ErrorCode RequestDeleteNPC(NPCKind kind, int cfgID = 0, long linkID = 0L)
        {
            // Ids are copied into a pooled list, which is returned to the pool when the using
            // scope ends, so the loop reads a snapshot of the ids.
            using var pool0 = ListPool<long>.Get(out var ids);
            Data.GetAllNPCIDs(ids);
            DeleteNPCReq req = null;
            foreach (long id in ids)
            {
                var npcData = Data.GetNPC(id);
                // All three fields must match exactly. With the default arguments, only NPCs of
                // this kind whose cfgID and linkID are both 0 match.
                if (npcData.kind == kind
                    && npcData.cfgID == cfgID
                    && npcData.linkID == linkID)
                {
                    if (req == null)
                    {
                        req = new DeleteNPCReq();
                    }
                    req.ids.Add(id);
                }
            }
            // No message is sent when nothing matches, but success is still returned.
            if (req != null)
            {
                SendGameMsg(req);
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求窃贼行动。
        /// </summary>
        /// <returns> 返回错误原因。 </returns>
        public ErrorCode RequestThiefFrisk(bool success)
        {
            var npcData = Data.GetNPCByKind(NPCKind.Thief);
            if (npcData == null)
            {
                return ErrCode.ErrCodeNPCNotExist;
            }
            // isGuide is true when the thief has a nonzero linkID, as stored by RequestCreateNPC.
            var req = new ThiefFriskReq()
            {
                isGuide = npcData.linkID != 0L,
                success = success,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 删除窃贼。
        /// </summary>
        public void DeleteThief()
        {
            // Resolves NPCMeta from the player and requests deletion of the thief found by kind;
            // nothing happens if there is none.
            var meta = this.GetMeta<NPCMeta>();
            var npcData = meta.GetNPCByKind(NPCKind.Thief);
            if (npcData != null)
            {
                meta.RequestDeleteNPC(npcData.id);
            }
        }

        [MsgHandler(MsgScopeType.Client)]
        void OnCreateNPCAck(CreateNPCAck ack)
        {
        }

        [MsgHandler(MsgScopeType.Client)]
        void OnDeleteNPCAck(DeleteNPCAck ack)
        {
        }

        [MsgHandler(MsgScopeType.Client)]
        void OnCreateNPCNtf(CreateNPCNtf ntf)
        {
            foreach (var npcInfo in ntf.npcs)
            {
                // Server-created NPCs are stored without firing CreateNPC.
                Data.SetNPC(npcInfo);
            }
        }

        [MsgHandler(MsgScopeType.Client)]
        void OnDeleteNPCNtf(DeleteNPCNtf ntf)
        {
            foreach (var id in ntf.ids)
            {
                // The event carries whatever RemoveNPC returns for each id.
                var npcData = Data.RemoveNPC(id);
                EventMgr.I.FireEvent(TEventType.DeleteNPC, npcData);
            }
        }

        [MsgHandler(MsgScopeType.Client)]
        void OnThiefFriskAck(ThiefFriskAck ack)
        {
            // ThiefFriskComplete fires with the items whatever the error code; the thief is
            // deleted only when a guide frisk succeeds.
            EventMgr.I.FireEvent(TEventType.ThiefFriskComplete, ack.items);
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess
                && ack.isGuide)
            {
                var meta = this.GetMeta<NPCMeta>();
                meta.DeleteThief();
            }
        }
    }
}
