/*
 * Serializes request, response and notification messages to and from a protobuf-style coded
 * stream, one class per message, all following one pattern. Encode writes each field that is not
 * 0, null or empty as a tag followed by its value. Decode first resets every field, then reads
 * tags until ReadTag returns 0, assigning known fields and skipping the rest. Reset restores the
 * same defaults that Decode starts from. Nested messages are handed to their own type's Encode or
 * Decode between start and end markers, and request classes name their answering class in a
 * ResponseType attribute.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
	/// <summary>
	/// 转交龙骧车甲长的回复，MSGID: 1032
	/// </summary>
	public sealed class TransferRallyTroopLeaderAck : IResponse {
		/// <summary>
		/// errCode uses field 1004, so its tag is 8032 (1004 &lt;&lt; 3 with varint wire type 0),
		/// well above the low field numbers. As a varint, that tag alone takes two bytes, 0xE0
		/// 0x3E.
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// 目标玩家ID
		/// </summary>
		public long unitID { get; set; }
		/// <summary>
		/// 目标玩家
		/// </summary>
		public int unitType { get; set; }
		/// <summary>
		/// 部队ID
		/// </summary>
		public long troopID { get; set; }
		
		/// <summary>
		/// Only non-default values are written; a field left at 0 is omitted, and Decode's reset
		/// turns the absence back into 0. Example: unitType = 3 with every other field 0 yields
		/// just 0x10 0x03, the tag 16 (field 2, varint) followed by the value.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (unitID != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(unitID);
			}
			if (unitType != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(unitType);
			}
			if (troopID != 0L) {
				writer.WriteTag(24);
				writer.WriteInt64(troopID);
			}
		}

		public void Decode(CodedInputStream reader) {
			// Resetting before the loop means a field missing from the stream ends as its default,
			// not as a value left over from an earlier decode into the same object.
			errCode = 0;
			unitID = 0L;
			unitType = 0;
			troopID = 0L;
			uint tag;
			// A scalar tag that appears more than once overwrites the earlier value, so the last
			// occurrence wins.
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8032:
					errCode = reader.ReadInt32();
					break;
				case 8:
					unitID = reader.ReadInt64();
					break;
				case 16:
					unitType = reader.ReadInt32();
					break;
				case 24:
					troopID = reader.ReadInt64();
					break;
				// Unlisted tags are skipped, so extra fields from the sender do not break
				// decoding. This includes a known field number sent with another wire type, for
				// example field 1 as tag 10 instead of 8.
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		/// <summary>
		/// After Reset the object holds the same values as at the start of Decode, and Encode then
		/// writes no bytes at all.
		/// </summary>
		public void Reset() {
			errCode = 0;
			unitID = 0L;
			unitType = 0;
			troopID = 0L;
		}
	}
	
	/// <summary>
	/// 发起集结车甲长限时邀请请求，MSGID: 1033
	/// </summary>
	[ResponseType("SpecialRallyInviteAck")]
	public sealed class SpecialRallyInviteReq : IRequest {
		/// <summary>
		/// 目标信息
		/// </summary>
		public TargetInfoData target { get; set; }
		/// <summary>
		/// 目标玩家ID
		/// </summary>
		public long targetPlayerID { get; set; }
		/// <summary>
		/// 上车
		/// </summary>
		public int rallySoldierCount { get; set; }
		
		/// <summary>
		/// target goes out as tag 10 (field 1, length-delimited), followed by whatever
		/// TargetInfoData.Encode writes between the start and end calls. If target is null, nothing
		/// is written for field 1.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (target != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (target != null) {
					target.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (targetPlayerID != 0L) {
				writer.WriteTag(16);
				writer.WriteInt64(targetPlayerID);
			}
			// Only an exact 0 is treated as unset; any other count, including a negative one, is
			// written.
			if (rallySoldierCount != 0) {
				writer.WriteTag(24);
				writer.WriteInt32(rallySoldierCount);
			}
		}

		public void Decode(CodedInputStream reader) {
			target = null;
			targetPlayerID = 0L;
			rallySoldierCount = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				// Each tag-10 occurrence creates a fresh TargetInfoData, so a repeated field 1
				// replaces the earlier object rather than merging into it.
				case 10:
					target = new TargetInfoData();
					// When ReadMessageStart returns false, the nested Decode is skipped but target
					// stays the new default-valued object, not null.
					if (reader.ReadMessageStart()) {
						target.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 16:
					targetPlayerID = reader.ReadInt64();
					break;
				case 24:
					rallySoldierCount = reader.ReadInt32();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			target = null;
			targetPlayerID = 0L;
			rallySoldierCount = 0;
		}
	}
	
	/// <summary>
	/// 集结车甲长邀请的回复，MSGID: 1034
	/// </summary>
	public sealed class SpecialRallyInviteAck : IResponse {
		/// <summary>
		/// 错误码
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// 目标信息
		/// </summary>
		public TargetInfoData target { get; set; }
		/// <summary>
		/// 目标玩家ID
		/// </summary>
		public long targetPlayerID { get; set; }
		
		/// <summary>
		/// Fields are written in the order errCode, target, targetPlayerID. Decode dispatches on
		/// each tag as it arrives, so it accepts them in any order.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (target != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (target != null) {
					target.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (targetPlayerID != 0L) {
				writer.WriteTag(16);
				writer.WriteInt64(targetPlayerID);
			}
		}

		public void Decode(CodedInputStream reader) {
			errCode = 0;
			target = null;
			targetPlayerID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8032:
					errCode = reader.ReadInt32();
					break;
				case 10:
					target = new TargetInfoData();
					if (reader.ReadMessageStart()) {
						target.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 16:
					targetPlayerID = reader.ReadInt64();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			target = null;
			targetPlayerID = 0L;
		}
	}
	
	/// <summary>
	/// 被邀请玩家（车甲长）得到的通知：主力车甲长正在发起限时集结，MSGID: 1035
	/// </summary>
	public sealed class SpecialRallyBeInvitedNtf : IMessage {
		/// <summary>
		/// 目标信息
		/// </summary>
		public TargetInfoData target { get; set; }
		/// <summary>
		/// 上车
		/// </summary>
		public int rallySoldierCount { get; set; }
		/// <summary>
		/// 发起邀请的玩家ID
		/// </summary>
		public long invitePlayerID { get; set; }
		/// <summary>
		/// 发起邀请的玩家名字
		/// </summary>
		public string invitePlayerName { get; set; } = "";
		
		/// <summary>
		/// The four fields use tags 10, 16, 24 and 34. Tag 34 is field 4 with the length-delimited
		/// wire type, which the string needs.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (target != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (target != null) {
					target.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (rallySoldierCount != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(rallySoldierCount);
			}
			if (invitePlayerID != 0L) {
				writer.WriteTag(24);
				writer.WriteInt64(invitePlayerID);
			}
			// A null name and an empty name are both left out. On the reading side, an absent name
			// comes back as the empty string set in Decode's reset step.
			if (!string.IsNullOrEmpty(invitePlayerName)) {
				writer.WriteTag(34);
				writer.WriteString(invitePlayerName);
			}
		}

		public void Decode(CodedInputStream reader) {
			target = null;
			rallySoldierCount = 0;
			invitePlayerID = 0L;
			invitePlayerName = "";
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 10:
					target = new TargetInfoData();
					if (reader.ReadMessageStart()) {
						target.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 16:
					rallySoldierCount = reader.ReadInt32();
					break;
				case 24:
					invitePlayerID = reader.ReadInt64();
					break;
				case 34:
					invitePlayerName = reader.ReadString();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			target = null;
			rallySoldierCount = 0;
			invitePlayerID = 0L;
			invitePlayerName = "";
		}
	}
	
	/// <summary>
	/// Wraps a single RallyTroopUnitInfo as field 1. With rallyInfo null the message encodes to
	/// zero bytes, and decoding zero bytes gives rallyInfo back as null.
	/// </summary>
	public sealed class TroopRallyInfoNtf : IMessage {
		public RallyTroopUnitInfo rallyInfo { get; set; }
		
		public void Encode(CodedOutputStream writer) {
			if (rallyInfo != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (rallyInfo != null) {
					rallyInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader) {
			rallyInfo = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 10:
					rallyInfo = new RallyTroopUnitInfo();
					if (reader.ReadMessageStart()) {
						rallyInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			rallyInfo = null;
		}
	}
	
	/// <summary>
	/// 请求集结玩家统计，MSGID: 1036
	/// </summary>
	[ResponseType("PullRallyPlayerAssistanceListAck")]
	public sealed class PullRallyPlayerAssistanceListReq : IRequest {
		/// <summary>
		/// 目标ID
		/// </summary>
		public long cityUnitID { get; set; }
		
		/// <summary>
		/// A cityUnitID of 0 is not sent, so the receiver cannot tell 0 apart from an omitted ID.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (cityUnitID != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(cityUnitID);
			}
		}

		public void Decode(CodedInputStream reader) {
			cityUnitID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				// With a single known field, an if/else replaces the switch. The continue in the
				// else branch only returns to the loop head, as reaching the end of the body
				// would.
				if (tag == 8) {
					cityUnitID = reader.ReadInt64();
				} else {
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset() {
			cityUnitID = 0L;
		}
	}
	
	/// <summary>
	/// 集结玩家统计返回，MSGID: 1072
	/// </summary>
	public sealed class PullRallyPlayerAssistanceListAck : IResponse {
		/// <summary>
		/// 错误码
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// 集结信息
		/// </summary>
		public SpecialUnionWarRallyInfo info { get; set; }
		/// <summary>
		/// cityUnitID, playerID and unionID are varint fields 2 to 4 (tags 16, 24, 32), while info
		/// takes field 1 as a nested message.
		/// </summary>
		public long cityUnitID { get; set; }
		public long playerID { get; set; }
		public long unionID { get; set; }
		
		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (info != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (info != null) {
					info.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (cityUnitID != 0L) {
				writer.WriteTag(16);
				writer.WriteInt64(cityUnitID);
			}
			if (playerID != 0L) {
				writer.WriteTag(24);
				writer.WriteInt64(playerID);
			}
			if (unionID != 0L) {
				writer.WriteTag(32);
				writer.WriteInt64(unionID);
			}
		}

		public void Decode(CodedInputStream reader) {
			errCode = 0;
			info = null;
			cityUnitID = 0L;
			playerID = 0L;
			unionID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8032:
					errCode = reader.ReadInt32();
					break;
				case 10:
					// A later tag-10 entry replaces info with a new SpecialUnionWarRallyInfo
					// instead of adding to the earlier one.
					info = new SpecialUnionWarRallyInfo();
					if (reader.ReadMessageStart()) {
						info.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 16:
					cityUnitID = reader.ReadInt64();
					break;
				case 24:
					playerID = reader.ReadInt64();
					break;
				case 32:
					unionID = reader.ReadInt64();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			info = null;
			cityUnitID = 0L;
			playerID = 0L;
			unionID = 0L;
		}
	}
	
	/// <summary>
	/// 假如集结没有怪，那么获得附近怪物，MSGID: 1037
	/// </summary>
	[ResponseType("FindRallyMonsterUnitAck")]
	public sealed class FindRallyMonsterUnitReq : IRequest {
		/// <summary>
		/// 地图坐标
		/// </summary>
		public Vec3 startPoint { get; set; }
		/// <summary>
		/// 配表ID
		/// </summary>
		public int typID { get; set; }
		/// <summary>
		/// 最大读取数量
		/// </summary>
		public int maxFindCount { get; set; }
		/// <summary>
		/// 海域
		/// </summary>
		public SeaAreaFlag seaArea { get; set; }
		
		/// <summary>
		/// startPoint is nested as field 1, typID and maxFindCount are varints, and seaArea goes
		/// out through WriteEnum as its int value.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (startPoint != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (startPoint != null) {
					startPoint.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (typID != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(typID);
			}
			if (maxFindCount != 0) {
				writer.WriteTag(24);
				writer.WriteInt32(maxFindCount);
			}
			// The enum is compared through its int value, so only a value whose number is 0 is
			// skipped.
			if ((int)seaArea != 0) {
				writer.WriteTag(32);
				writer.WriteEnum((int)seaArea);
			}
		}

		public void Decode(CodedInputStream reader) {
			startPoint = null;
			typID = 0;
			maxFindCount = 0;
			seaArea = SeaAreaFlag.None;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 10:
					startPoint = new Vec3();
					if (reader.ReadMessageStart()) {
						startPoint.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 16:
					typID = reader.ReadInt32();
					break;
				case 24:
					maxFindCount = reader.ReadInt32();
					break;
				case 32: {
					// The number read is cast to SeaAreaFlag without a range check, so a value
					// with no named member is kept as that raw number.
					seaArea = (SeaAreaFlag)reader.ReadEnum();
					break;
				}
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			startPoint = null;
			typID = 0;
			maxFindCount = 0;
			seaArea = SeaAreaFlag.None;
		}
	}
	
	/// <summary>
	/// 获得附近怪物，MSGID: 1038
	/// </summary>
	public sealed class FindRallyMonsterUnitAck : IResponse {
		/// <summary>
		/// 错误码
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// The list is created once with the object and has a private setter. Decode and Reset
		/// clear it in place, so any caller still holding this list sees its contents change.
		/// </summary>
		public List<UnitSummary> units { get; private set; } = new List<UnitSummary>();
		
		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			// Each element is written as its own tag-10 entry, in list order, and an empty list
			// writes nothing. A null element still gets a tag and an empty nested body.
			foreach (UnitSummary item in units) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (item != null) {
					item.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader) {
			errCode = 0;
			units.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8032:
					errCode = reader.ReadInt32();
					break;
				// Each tag-10 entry appends one new UnitSummary, keeping the sender's order. An
				// element sent as null therefore comes back as a default-valued object, and an
				// entry whose ReadMessageStart returns false is still added.
				case 10: {
					UnitSummary item = null;
					item = new UnitSummary();
					if (reader.ReadMessageStart()) {
						item.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					units.Add(item);
					break;
				}
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			units.Clear();
		}
	}
	
	/// <summary>
	/// 拉取防御中的龙骧车甲【不返回郊外驻防】，MSGID: 1039
	/// </summary>
	[ResponseType("PullDefendTroopsAck")]
	public sealed class PullDefendTroopsReq : IRequest {
		/// <summary>
		/// 作为城市城防车甲长起，驻防类型才起作用
		/// </summary>
		public int unitType { get; set; }
		/// <summary>
		/// 目标玩家邮箱(IT610105 中允许直接传递玩家id作为mailbox传过来）
		/// </summary>
		public EntityUnitMailBox mailbox { get; set; }
		
		/// <summary>
		/// unitType is field 1 (varint, tag 8) and mailbox is field 2 (length-delimited, tag 18).
		/// Either one is omitted when it is 0 or null.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (unitType != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(unitType);
			}
			if (mailbox != null) {
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (mailbox != null) {
					mailbox.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader) {
			unitType = 0;
			mailbox = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8:
					unitType = reader.ReadInt32();
					break;
				case 18:
					mailbox = new EntityUnitMailBox();
					if (reader.ReadMessageStart()) {
						mailbox.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			unitType = 0;
			mailbox = null;
		}
	}
	
	/// <summary>
	/// Carries errCode plus five fields numbered 1 to 5, with info as the only nested message,
	/// placed at field 3 (tag 26).
	/// </summary>
	public sealed class PullDefendTroopsAck : IResponse {
		public int errCode { get; set; }
		/// <summary>
		/// 部队ID
		/// </summary>
		public long unitID { get; set; }
		/// <summary>
		/// 部队类型
		/// </summary>
		public int unitType { get; set; }
		/// <summary>
		/// 集结信息
		/// </summary>
		public SpecialUnionWarRallyInfo info { get; set; }
		/// <summary>
		/// 传入unitType=Role时，返回驻防类型，-1表示都不是或者后面不返回CITY的驻防
		/// </summary>
		public int typeID { get; set; }
		/// <summary>
		/// 防守方联盟ID
		/// </summary>
		public long ownerUnionID { get; set; }
		
		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (unitID != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(unitID);
			}
			if (unitType != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(unitType);
			}
			if (info != null) {
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (info != null) {
					info.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// The property comment allows typeID to be -1. Since -1 is not 0 it is written, and in
			// protobuf varint encoding a negative int32 is sign-extended and takes ten bytes.
			if (typeID != 0) {
				writer.WriteTag(32);
				writer.WriteInt32(typeID);
			}
			if (ownerUnionID != 0L) {
				writer.WriteTag(40);
				writer.WriteInt64(ownerUnionID);
			}
		}

		public void Decode(CodedInputStream reader) {
			errCode = 0;
			unitID = 0L;
			unitType = 0;
			info = null;
			typeID = 0;
			ownerUnionID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8032:
					errCode = reader.ReadInt32();
					break;
				case 8:
					unitID = reader.ReadInt64();
					break;
				case 16:
					unitType = reader.ReadInt32();
					break;
				// Encode uses tag 26 for info, so this case matches it. The tag numbers in Encode
				// and Decode must stay identical, or the field would fall to the default branch
				// and be skipped.
				case 26:
					info = new SpecialUnionWarRallyInfo();
					if (reader.ReadMessageStart()) {
						info.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 32:
					typeID = reader.ReadInt32();
					break;
				case 40:
					ownerUnionID = reader.ReadInt64();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			unitID = 0L;
			unitType = 0;
			info = null;
			typeID = 0;
			ownerUnionID = 0L;
		}
	}
	
	/// <summary>
	/// 小地图单位信息请求，MSGID: 1040
	/// </summary>
	[ResponseType("PullMiniMapUnitInfosAck")]
	public sealed class PullMiniMapUnitInfosReq : IRequest {
		/// <summary>
		/// 发起拉取的城市poID
		/// </summary>
		public long unitID { get; set; }
		
		/// <summary>
		/// The single field goes out only when unitID is not 0, so an empty message and a zero ID
		/// look the same to the receiver.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (unitID != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(unitID);
			}
		}

		public void Decode(CodedInputStream reader) {
			unitID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				if (tag == 8) {
					unitID = reader.ReadInt64();
				} else {
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset() {
			unitID = 0L;
		}
	}
	
	/// <summary>
	/// 小地图单位信息结果，MSGID: 1073
	/// </summary>
	public sealed class PullMiniMapUnitInfosAck : IResponse {
		/// <summary>
		/// 错误码
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// Same in-place rule as the units list of FindRallyMonsterUnitAck: Decode and Reset clear
		/// it, and it is never replaced.
		/// </summary>
		public List<MiniMapUnitInfo> units { get; private set; } = new List<MiniMapUnitInfo>();
		/// <summary>
		/// 这一次返回的变更联盟旗子所属的城市的poID
		/// </summary>
		public long unionLeaderUnitID { get; set; }
		
		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			foreach (MiniMapUnitInfo item in units) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (item != null) {
					item.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// unionLeaderUnitID is written after the list entries as field 2. Decode matches by
			// tag, so it accepts the field before, after or between the entries.
			if (unionLeaderUnitID != 0L) {
				writer.WriteTag(16);
				writer.WriteInt64(unionLeaderUnitID);
			}
		}

		public void Decode(CodedInputStream reader) {
			errCode = 0;
			units.Clear();
			unionLeaderUnitID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8032:
					errCode = reader.ReadInt32();
					break;
				case 10: {
					MiniMapUnitInfo item = null;
					item = new MiniMapUnitInfo();
					if (reader.ReadMessageStart()) {
						item.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					units.Add(item);
					break;
				}
				case 16:
					unionLeaderUnitID = reader.ReadInt64();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			units.Clear();
			unionLeaderUnitID = 0L;
		}
	}
	
	/// <summary>
	/// 更新集结怪物奖励时间戳，MSGID: 1041
	/// </summary>
	public sealed class UpdateRallyMonsterRewardNtf : IMessage {
		/// <summary>
		/// 上次奖励发送时间戳
		/// </summary>
		public long rallyMonsterFirstRewardTime { get; set; }
		/// <summary>
		/// 已领取奖励的次数统计
		/// </summary>
		public int rallyMonsterReceiveRewardTimes { get; set; }
		
		/// <summary>
		/// Both values are plain varints. A zero timestamp or a zero count is omitted and reads
		/// back as 0.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (rallyMonsterFirstRewardTime != 0L) {
				writer.WriteTag(8);
				writer.WriteInt64(rallyMonsterFirstRewardTime);
			}
			if (rallyMonsterReceiveRewardTimes != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(rallyMonsterReceiveRewardTimes);
			}
		}

		public void Decode(CodedInputStream reader) {
			rallyMonsterFirstRewardTime = 0L;
			rallyMonsterReceiveRewardTimes = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8:
					rallyMonsterFirstRewardTime = reader.ReadInt64();
					break;
				case 16:
					rallyMonsterReceiveRewardTimes = reader.ReadInt32();
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			rallyMonsterFirstRewardTime = 0L;
			rallyMonsterReceiveRewardTimes = 0;
		}
	}
	
	/// <summary>
	/// 联盟船移动数值变化通知，MSGID: 1089
	/// </summary>
	public sealed class UpdateUnionShipNumericNtf : IMessage {
		/// <summary>
		/// 龙骧车甲移动数值
		/// </summary>
		public MapNumericData troopNumericData { get; set; }
		/// <summary>
		/// 联盟船的属性
		/// </summary>
		public List<MapNumericData> numericDatas { get; private set; } = new List<MapNumericData>();
		
		/// <summary>
		/// Both fields hold MapNumericData and differ only by field number. Field 1 (tag 10) holds
		/// at most one value, a later one replacing it, while every field-2 entry (tag 18) is
		/// appended to numericDatas.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (troopNumericData != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (troopNumericData != null) {
					troopNumericData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			foreach (MapNumericData item in numericDatas) {
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (item != null) {
					item.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader) {
			troopNumericData = null;
			numericDatas.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 10:
					troopNumericData = new MapNumericData();
					if (reader.ReadMessageStart()) {
						troopNumericData.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 18: {
					MapNumericData item = null;
					item = new MapNumericData();
					if (reader.ReadMessageStart()) {
						item.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					// A false ReadMessageStart still appends a default-valued MapNumericData, so
					// the list length matches the number of tag-18 entries read.
					numericDatas.Add(item);
					break;
				}
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			troopNumericData = null;
			numericDatas.Clear();
		}
	}
	
	/// <summary>
	/// 更新世界之巅赛季号，MSGID: 1052
	/// </summary>
	public sealed class UpdateWonderSeasonNumNtf : IMessage {
		/// <summary>
		/// 赛季号
		/// </summary>
		public int seasonNum { get; set; }
		
		/// <summary>
		/// A season number of 0 is not written and decodes back as 0.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (seasonNum != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(seasonNum);
			}
		}

		public void Decode(CodedInputStream reader) {
			seasonNum = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				if (tag == 8) {
					seasonNum = reader.ReadInt32();
				} else {
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset() {
			seasonNum = 0;
		}
	}
	
	/// <summary>
	/// 触发联盟龙骧车甲技能特效播放，MSGID: 1043
	/// </summary>
	public sealed class SpecialSkillTriggerNtf : IMessage {
		/// <summary>
		/// 技能Id
		/// </summary>
		public int skillCfgId { get; set; }
		
		/// <summary>
		/// Only a non-zero skillCfgId is written; a message with 0 carries no bytes.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (skillCfgId != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(skillCfgId);
			}
		}

		public void Decode(CodedInputStream reader) {
			skillCfgId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				if (tag == 8) {
					skillCfgId = reader.ReadInt32();
				} else {
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset() {
			skillCfgId = 0;
		}
	}
	
	/// <summary>
	/// 监护龙骧车甲转移到新玩家上，替他重新创建一个来使用，MSGID: 1044
	/// </summary>
	[ResponseType("MigrationUnitAck")]
	public sealed class MigrationUnitReq : IRequest {
		/// <summary>
		/// map 的 mailbox
		/// </summary>
		public UnitInfo unitInfo { get; set; }
		/// <summary>
		/// unit 临时的 mailbox
		/// </summary>
		public EntityUnitMailBox temporaryMailBox { get; set; }
		
		/// <summary>
		/// The two nested messages are independent fields 1 and 2. Either may be null and is then
		/// left out, and Decode leaves the matching property null.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
			if (unitInfo != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (unitInfo != null) {
					unitInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (temporaryMailBox != null) {
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (temporaryMailBox != null) {
					temporaryMailBox.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader) {
			unitInfo = null;
			temporaryMailBox = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 10:
					unitInfo = new UnitInfo();
					if (reader.ReadMessageStart()) {
						unitInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 18:
					temporaryMailBox = new EntityUnitMailBox();
					if (reader.ReadMessageStart()) {
						temporaryMailBox.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset() {
			unitInfo = null;
			temporaryMailBox = null;
		}
	}
	
	/// <summary>
	/// Apart from errCode, every field is a nested message (fields 1 to 3), so each decodes back as
	/// null when absent. The comments on soulMailbox and targetInfo mark null as an expected value.
	/// </summary>
	public sealed class MigrationUnitAck : IResponse {
		public int errCode { get; set; }
		/// <summary>
		/// 需要恢复的快照数据
		/// </summary>
		public MoveSnapshotData moveSnapshotData { get; set; }
		/// <summary>
		/// 玩家灵魂部队的 mailbox,可能为空
		/// </summary>
		public EntityUnitMailBox soulMailbox { get; set; }
		/// <summary>
		/// 玩家进行中行军的目标坐标信息，无行军时为空
		/// </summary>
		public TargetInfoData targetInfo { get; set; }
		
		public void Encode(CodedOutputStream writer) {
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (moveSnapshotData != null) {
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (moveSnapshotData != null) {
					moveSnapshotData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (soulMailbox != null) {
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (soulMailbox != null) {
					soulMailbox.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (targetInfo != null) {
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (targetInfo != null) {
					targetInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader) {
			errCode = 0;
			moveSnapshotData = null;
			soulMailbox = null;
			targetInfo = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0) {
				switch(tag) {
				case 8032:
					errCode = reader.ReadInt32();
					break;
				case 10:
					// If moveSnapshotData appears twice, the second occurrence replaces the first
					// with a newly built object.
					moveSnapshotData = new MoveSnapshotData();
					if (reader.ReadMessageStart()) {
						moveSnapshotData.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 18:
					soulMailbox = new EntityUnitMailBox();
					if (reader.ReadMessageStart()) {
						soulMailbox.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				case 26:
					targetInfo = new TargetInfoData();
					if (reader.ReadMessageStart()) {
						targetInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					break;
				default:
					reader.SkipLastField();
					break;
				}
			}
		}

		/// <summary>
		/// Reset drops the nested objects instead of clearing them, so objects read earlier from
		/// these properties keep their contents.
		/// </summary>
		public void Reset() {
			errCode = 0;
			moveSnapshotData = null;
			soulMailbox = null;
			targetInfo = null;
		}
	}
	
}
