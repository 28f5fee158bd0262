/*
 * Keeps the player's personal map marks on the client and routes create, rename and delete actions
 * between this meta and UnionMeta. The public entry points first decide which side owns a mark.
 * Creation goes by the config's MarkType, and type 2 is forwarded to UnionMeta. Update and delete
 * go by whether the id is present in Data.markDatas. Each request is checked locally and sent with
 * SendGameMsg, and the local dictionary only changes in the ack handlers, which update Data before
 * firing the matching TEventType so listeners read the new state.
 */
using System.Collections.Generic;
using DataModel;
using alteria;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using UnityEngine;
using UI;

namespace Logic
{
    [Name("mapMark")]
    public class MapMarkMeta : PlayerMetaBase<PersonalMapMarkData>
    {
        /// <summary>
        /// CreateMapMarkReq
        /// 向服务器发送创建地图标记的请求
        /// </summary>
        /// <param name="cfgId">对应的地图标记表</param>
        /// <param name="markName">地图标记名称</param>
        /// <param name="pos">创建时对应位置坐标</param>
        private ErrorCode ReqCreateMapMarkReq(int cfgId, string markName, Vector3 pos, int serverId, long sceneId)
        {
            // Validation runs before any message is built, so a rejected name or config never
            // reaches the server and the caller gets that error code back.
            var errorCode = CheckCanCreateMapMark(cfgId, markName);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            CreateMapMarkReq r = new CreateMapMarkReq()
            {
                cfgId = cfgId,
                name = markName,
                coord = new Coord()
                {
                    Pos3 = pos
                },
                serverId = serverId,
                sceneId = sceneId
            };
            // Data.markDatas is not touched here; the new mark is only stored when
            // OnCreateMapMarkAck reports success.
            SendGameMsg(r);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查是否可以创建地图标记
        /// </summary>
        private ErrorCode CheckCanCreateMapMark(int cfgId, string markName)
        {
            var errorCode = CheckInvalidName(markName);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            // Only MarkType 1 passes. A missing config makes cfg?.MarkType null, which also
            // differs from 1, so an unknown cfgId and a config of another type (for example 2)
            // both return ErrCodeMapMarkCfgIdInvalid.
            var cfg = CMapMark.I(cfgId);
            if (cfg?.MarkType != 1)
            {
                return ErrCode.ErrCodeMapMarkCfgIdInvalid;
            }
            return ErrCodeCommon.ErrCodeSuccess;

        }

        /// <summary>
        /// 检查名字是否合法
        /// </summary>
        private ErrorCode CheckInvalidName(string name)
        {
            //检测最小及最大长度
            var err = UIHelper.CheckNameLength(name, 1, 40);
            // The bounds 1 and 40 are passed to UIHelper.CheckNameLength and its error code is
            // returned unchanged; the create and update paths share this one name rule.
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// CreateMapMarkAck
        /// 创建地图标记 S->C
        /// </summary>
        [MsgHandler(MsgScopeType.Client)]
        void OnCreateMapMarkAck(CreateMapMarkAck ack)
        {
            // A failed ack changes nothing and fires no event.
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                Data.AddMarkData(ack.markData);
                // The new mark is added before trimming, so it counts toward
                // CConstCfg.Instance.MapMarkPersonalCount when RemoveOldMarkData applies that
                // limit.
                Data.RemoveOldMarkData(CConstCfg.Instance.MapMarkPersonalCount);
                // Fired after both data calls so OnCreateMapMark handlers see the stored and
                // trimmed collection.
                EventMgr.I.FireEvent(TEventType.OnCreateMapMark, ack.markData);
            }
        }

        /// <summary>
        /// DelMapMarkReq
        /// 向服务器发送删除地图标记的请求
        /// </summary>
        /// <param name="ids">地图标记ID列表</param>
        public ErrorCode ReqDelMapMark(List<long> ids)
        {
            // The whole batch is rejected if any single id is unknown, so nothing is sent for a
            // partly valid list.
            var errorCode = CheckCanDelMapMark(ids);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            DelMapMarkReq r = new DelMapMarkReq();
            r.ids.AddRange(ids);
            SendGameMsg(r);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanDelMapMark(List<long> ids)
        {
            // An empty list never enters the loop and yields success.
            foreach (var id in ids)
            {
                if (!Data.markDatas.ContainsKey(id))
                {
                    return ErrCode.ErrCodeMapMarkNotExist;
                }
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// DelMapMarkAck
        /// 删除地图标记 S->C
        /// </summary>
        [MsgHandler(MsgScopeType.Client)]
        void OnDelMapMarkAck(DelMapMarkAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                // Ids come from the ack rather than the request, so removal follows what the
                // server confirmed, and the event carries that same list.
                foreach (var id in ack.ids)
                {
                    Data.RemoveMarkData(id);
                }
                EventMgr.I.FireEvent(TEventType.OnDelMapMark, ack.ids);
            }
        }

        /// <summary>
        /// UpdateMapMarkNameAndCfgReq
        /// 修改地图标记 C->S
        /// </summary>
        public ErrorCode ReqUpdateUnionMapMark(long id, string name, int cfgID, Vector3 pos)
        {
            // Existence and config are checked before the name, so an unknown id reports
            // ErrCodeUnionMapMarkNotExist even when the name is also invalid.
            var errorCode = CheckCanUpdateMapMark(id, cfgID);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            errorCode = CheckInvalidName(name);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            // The indexer cannot miss here because CheckCanUpdateMapMark already confirmed the id
            // is in Data.markDatas.
            var data = Data.markDatas[id];
            // If neither name nor cfg changed, success is returned without sending, so a change of
            // pos alone is not sent.
            if (name == data.name && cfgID == data.cfgId)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            UpdateMapMarkNameAndCfgReq r = new UpdateMapMarkNameAndCfgReq()
            {
                id = id,
                name = name,
                cfgId = cfgID,
                coord = new Coord()
                {
                    Pos3 = pos
                }
            };
            // Local data is only updated later, in OnUpdateMapMarkNameAndCfgAck.
            SendGameMsg(r);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanUpdateMapMark(long id, int cfgId)
        {
            if (!Data.markDatas.TryGetValue(id, out _))
            {
                return ErrCode.ErrCodeUnionMapMarkNotExist;
            }
            var cfg = CMapMark.I(cfgId);
            if (cfg?.MarkType != 1)
            {
                return ErrCode.ErrCodeMapMarkCfgIdInvalid;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// UpdateMapMarkNameAndCfgAck
        /// 更新地图标记 S->C
        /// </summary>
        [MsgHandler(MsgScopeType.Client)]
        void OnUpdateMapMarkNameAndCfgAck(UpdateMapMarkNameAndCfgAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                Data.UpdateMarkData(ack.markData);
                // Listeners get only the id and read the updated mark through GetMapMarkData.
                EventMgr.I.FireEvent(TEventType.OnUpdateMapMark, ack.markData.id);
            }
        }

        /// <summary>
        /// Lazy iterator: the filters run while the caller enumerates, so the dictionary must not
        /// change during enumeration. cfgId 0 matches every config, and a mark whose sceneId is 0
        /// matches any requested scene. For example, a mark with sceneId 0 is yielded for a
        /// requested sceneId of 5.
        /// </summary>
        public IEnumerable<MapMarkData> FillMapMarkData(int serverId, long sceneId, int cfgId)
        {
            foreach (var mapData in Data.markDatas.Values)
            {
                if (!mapData.IsServerMatched(serverId))
                {
                    continue;
                }
                if (cfgId != 0 && mapData.cfgId != cfgId)
                {
                    continue;
                }
                if (mapData.sceneId != 0 && mapData.sceneId != sceneId)
                {
                    continue;
                }
                yield return mapData;
            }
        }

        public MapMarkData FindDataByPos(int x, int z, int serverId, long sceneId)
        {
            foreach (var mapData in Data.markDatas.Values)
            {
                if (!mapData.IsServerMatched(serverId))
                {
                    continue;
                }
                if (mapData.sceneId != 0 && mapData.sceneId != sceneId)
                {
                    continue;
                }
                // A mark without coord is treated as lying at the origin. The float position is
                // compared to the integer x and z with Mathf.Approximately, so only marks on
                // whole-number coordinates match. The first match in dictionary order is returned,
                // or null if none matches.
                Vector3 pos = mapData.coord?.Pos3 ?? Vector3.zero;
                if (Mathf.Approximately(pos.x, x) && Mathf.Approximately(pos.z, z))
                {
                    return mapData;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public MapMarkData GetMapMarkData(long id)
        {
            return Data.markDatas.GetValueOrDefault(id);
        }

        /// <summary>
        /// 请求创建地图标记
        /// </summary>
        public ErrorCode ReqCreateMapMark(int cfgId, string markName, Vector3 pos, int serverId, long scendId)
        {
            // A missing config is rejected before routing, since both branches depend on
            // cfg.MarkType.
            var cfg = CMapMark.I(cfgId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeMapMarkCfgIdInvalid;
            }
            // MarkType 2 goes to UnionMeta. Every other type takes the personal path, where
            // CheckCanCreateMapMark then rejects anything but 1.
            if (cfg.MarkType == 2)
            {
                return G.Player.GetMeta<UnionMeta>().ReqCreateUnionMapMarkReq(cfgId, markName, pos, serverId, scendId);
            }
            return ReqCreateMapMarkReq(cfgId, markName, pos, serverId, scendId);
        }

        /// <summary>
        /// 请求更新地图标记
        /// 如果是个人的修改公会标记则自动转发到公会上面去
        /// </summary>
        public ErrorCode UpdateUnionMapMark(long id, string name, int cfgID, Vector3 pos)
        {
            // Ownership is decided only by presence in this meta's dictionary. Ids found here
            // update through ReqUpdateUnionMapMark, and any other id is handed to UnionMeta.
            var data = Data.markDatas.GetValueOrDefault(id, null);
            if (data != null)
            {
                return ReqUpdateUnionMapMark(id, name, cfgID, pos);
            }
            return G.Player.GetMeta<UnionMeta>().ReqUpdateUnionMapMark(id, name, cfgID, pos);
        }

        /// <summary>
        /// 请求删除地图标记
        /// 如果删除的存在管理的地图标记则同时删除管理的地图标记
        /// </summary>
        public ErrorCode DelMapMark(List<long> ids)
        {
            // Ids present in Data.markDatas are collected in unionList and sent by ReqDelMapMark.
            // Ids not found there are collected in selfList and forwarded to
            // UnionMeta.ReqDelUnionMapMark.
            var unionList = new List<long>();
            var selfList = new List<long>();
            foreach (var id in ids)
            {
                var data = Data.markDatas.GetValueOrDefault(id, null);
                if (data != null)
                {
                    unionList.Add(id);
                }
                else
                {
                    selfList.Add(id);
                }
            }
            if (unionList.Count > 0)
            {
                var err = ReqDelMapMark(unionList);
                // If the first request is rejected, the method returns before the second group is
                // forwarded, so neither group is sent.
                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    return err;
                }
            }
            if (selfList.Count > 0)
            {
                // When both groups exist, the returned code is UnionMeta's, and the first request
                // has already been sent by then.
                return G.Player.GetMeta<UnionMeta>().ReqDelUnionMapMark(selfList);
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
