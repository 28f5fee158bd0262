/*
 * Manages the player's personal map marks: creating, renaming or re-typing, and deleting them.
 * Each request is checked locally against Data and the CMapMark config before any message is sent.
 * Server acknowledgements then update Data and fire a TEventType event. The public entry points
 * route work by mark type or ownership. Config MarkType 2 and ids missing from this meta's
 * markDatas go to UnionMeta, and everything else stays here. A returned success only means a
 * request was sent, not that the server accepted it.
 */
using GameCommon;
using UI;
using Logic;
using GameEvent;
using UnityEngine;
using System.Collections.Generic;
using GameCommon.Mail;
using GameCommon.Cfg;

namespace Entity.Player
{
	[Name("mapMark")]
	public class MapMarkMeta : PlayerMetaBase<DataModel.PersonalMapMarkData>
	{
		public MapMarkMeta(ClientPlayer player)
				: base(player)
		{ }

		/// <summary>
		/// On a failed check, the error is returned and nothing is sent.
		/// </summary>
		ErrorCode ReqCreateMapMarkReq(int cfgId, string markName, Vector3 pos, int serverId)
		{
			var errCode = CheckCanCreateMapMark(cfgId, markName);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
				return errCode;
			var msg = new alteria.CreateMapMarkReq()
			{
				cfgId = cfgId,
				name = markName,
				coord = new alteria.Coord() { Pos3 = pos },
				serverId = serverId
			};
			SendGameMsg(msg);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// A cfgId with no config gives a null MarkType, which is not 1, so it is rejected as
		/// invalid just like a non-personal type.
		/// </summary>
		ErrorCode CheckCanCreateMapMark(int cfgId, string markName)
		{
			var errCode = CheckInvalidName(markName);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
				return errCode;
			var cfg = CMapMark.I(cfgId);
			if (cfg?.MarkType != 1)
				return ErrCode.ErrCodeMapMarkCfgIdInvalid;
			return ErrCodeCommon.ErrCodeSuccess;
		}

		ErrorCode CheckInvalidName(string name)
		{
			// Name length must fall between 1 and 40. How length is counted is left to UIHelper.
			var errCode = UIHelper.CheckNameLength(name, 1, 40);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return errCode;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.PLAYER)]
		void OnCreateMapMarkAck(alteria.CreateMapMarkAck ack)
		{
			if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			// The new mark is added before trimming, so it counts toward the configured
			// MapMarkPersonalCount cap.
			Data.AddMarkData(ack.markData);
			var maxCount = CConstCfg.Instance.MapMarkPersonalCount;
			Data.RemoveOldMarkData(maxCount);
			EventMgr.I.FireEvent<alteria.MapMarkData>(TEventType.OnCreateMapMark, ack.markData);
		}

		public ErrorCode ReqDelMapMark(List<long> ids)
		{
			var errCode = CheckCanDelMapMark(ids);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
				return errCode;
			var msg = new alteria.DelMapMarkReq();
			msg.ids.AddRange(ids);
			SendGameMsg(msg);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// One unknown id fails the whole request, and nothing is sent. An empty list passes.
		/// </summary>
		ErrorCode CheckCanDelMapMark(List<long> ids)
		{
			foreach (var id in ids)
			{
				if (!Data.markDatas.ContainsKey(id))
				{
					return ErrCode.ErrCodeMapMarkNotExist;
				}
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.PLAYER)]
		void OnDelMapMarkAck(alteria.DelMapMarkAck ack)
		{
			if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			foreach (var id in ack.ids)
			{
				Data.RemoveMarkData(id);
			}
			EventMgr.I.FireEvent<List<long>>(TEventType.OnDelMapMark, ack.ids);
		}

		/// <summary>
		/// Existence is checked in this meta's markDatas, so the indexer below cannot miss. If name
		/// and cfgId both match the stored mark, success is returned without sending. For example,
		/// a call with only a new pos sends nothing.
		/// </summary>
		ErrorCode ReqUpdateUnionMapMark(long id, string name, int cfgID, Vector3 pos)
		{
			var errCode = CheckCanUpdateMapMark(id, cfgID);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
				return errCode;
			errCode = CheckInvalidName(name);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
				return errCode;
			var markData = Data.markDatas[id];
			// 无变化
			if (name == markData.name && cfgID == markData.cfgId)
			{
				return ErrCodeCommon.ErrCodeSuccess;
			}
			var msg = new alteria.UpdateMapMarkNameAndCfgReq()
			{
				id = id,
				name = name,
				cfgId = cfgID,
				coord = new alteria.Coord() { Pos3 = pos },
			};
			SendGameMsg(msg);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// A missing id returns ErrCodeUnionMapMarkNotExist, even though the lookup is in personal
		/// data.
		/// </summary>
		ErrorCode CheckCanUpdateMapMark(long id, int cfgId)
		{
			if (!Data.markDatas.TryGetValue(id, out var _))
				return ErrCode.ErrCodeUnionMapMarkNotExist;

			var cfg = CMapMark.I(cfgId);
			if (cfg?.MarkType != 1)
				return ErrCode.ErrCodeMapMarkCfgIdInvalid;

			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.PLAYER)]
		void OnUpdateMapMarkNameAndCfgAck(alteria.UpdateMapMarkNameAndCfgAck ack)
		{
			if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			Data.UpdateMarkData(ack.markData);
			EventMgr.I.FireEvent<long>(TEventType.OnUpdateMapMark, ack.markData.id);
		}

		/// <summary>
		/// The iterator is lazy and reads markDatas only while it is enumerated. A cfgId of 0
		/// yields every mark matching the server.
		/// </summary>
		public IEnumerable<alteria.MapMarkData> FillMapMarkData(int serverId, int cfgId = 0)
		{
			foreach (var markData in Data.markDatas.Values)
			{
				if (markData.IsMatched(serverId))
				{
					if (cfgId == 0 || markData.cfgId == cfgId)
					{
						yield return markData;
					}
				}
			}
		}

		/// <summary>
		/// Stored float coordinates are compared exactly against the integer x and z. A mark
		/// without coord is treated as the origin, so it matches (0, 0). The first match in
		/// dictionary order wins.
		/// </summary>
		public alteria.MapMarkData FindDataByPos(int x, int z, int serverId)
		{
			foreach (var markData in Data.markDatas.Values)
			{
				if (markData.IsMatched(serverId))
				{
					var pos3 = markData.coord?.Pos3 ?? Vector3.zero;
					if (pos3.x == x && pos3.z == z)
					{
						return markData;
					}
				}
			}
			return null;
		}

		public alteria.MapMarkData GetMapMarkData(long id)
		{
			return Data.markDatas.GetValueOrDefault(id);
		}

		/// <summary>
		/// Type 2 goes to UnionMeta. Any other type falls through to the personal path, which
		/// rejects everything except type 1.
		/// </summary>
		public ErrorCode ReqCreateMapMark(int cfgId, string markName, Vector3 pos, int serverId)
		{
			var cfg = CMapMark.I(cfgId);
			if (cfg == null)
				return ErrCode.ErrCodeMapMarkCfgIdInvalid;
			if (cfg.MarkType == 2)
			{
				return G.Player.GetMeta<UnionMeta>().ReqCreateUnionMapMarkReq(cfgId, markName, pos, serverId);
			}
			return ReqCreateMapMarkReq(cfgId, markName, pos, serverId);
		}

		/// <summary>
		/// An id not found in personal data is assumed to be a union mark.
		/// </summary>
		public ErrorCode UpdateUnionMapMark(long id, string name, int cfgID, Vector3 pos)
		{
			var markData = Data.markDatas.GetValueOrDefault(id);
			if (markData == null)
			{
				return G.Player.GetMeta<UnionMeta>().ReqUpdateUnionMapMark(id, name, cfgID, pos);
			}
			return ReqUpdateUnionMapMark(id, name, cfgID, pos);
		}

		/// <summary>
		/// For example, ids {5, 9} with only 5 personal send [5] here and then [9] to UnionMeta. If
		/// the personal check fails, the union request is never sent. If the union request fails,
		/// the personal one has already gone out.
		/// </summary>
		public ErrorCode DelMapMark(List<long> ids)
		{
			List<long> personalIds = new();
			List<long> unionIds = new();
			foreach (var id in ids)
			{
				var data = Data.markDatas.GetValueOrDefault(id);
				if (data == null)
				{
					unionIds.Add(id);
				}
				else
				{
					personalIds.Add(id);
				}
			}

			if (personalIds.Count > 0)
			{
				var errCode = ReqDelMapMark(personalIds);
				if (errCode != ErrCodeCommon.ErrCodeSuccess)
					return errCode;
			}
			if (unionIds.Count > 0)
				return G.Player.GetMeta<UnionMeta>().ReqDelUnionMapMark(unionIds);
			return ErrCodeCommon.ErrCodeSuccess;
		}
	}
}
