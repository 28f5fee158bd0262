/*
 * Defines the wire messages for alliance warship movement, ship soldier recruitment and sync, ship
 * state, removal of dead soldiers, and pirate battles and their rewards. Each class encodes itself
 * to and decodes itself from a protobuf-style coded stream. Request classes carry a ResponseType
 * attribute that names their matching Ack class by string, every Ack reports errCode at field
 * 1004, and Ntf classes stand alone. Encode writes only non-default scalars, maps travel as
 * repeated key/value entry records, and the single int list is written packed. Decode resets every
 * field, then reads tags until ReadTag returns 0, and Reset restores the same defaults so one
 * instance can be reused.
 */
namespace alteria
{

/// <summary>联盟战舰移动</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("UnionShipMoveAck")]
public sealed class UnionShipMoveReq : global::GARBEZO.Google.Protobuf.IRequest
{
	public long ownUnitShipID { get; set; }
	public long targetUnitID { get; set; }
	public Coord coord { get; set; }

	/// <summary>
	/// Fields are written in field-number order. A zero id is skipped entirely, so a sender cannot
	/// tell the receiver apart "id 0" from "id not set"; both decode to 0.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (ownUnitShipID != default)
		{
			// A tag is the field number shifted left three bits plus the wire type: 8 is field 1
			// as a varint, 16 is field 2 as a varint, and 26 below is field 3 length-delimited (3
			// * 8 + 2).
			writer.WriteTag(8);
			writer.WriteInt64((long)ownUnitShipID);
		}
		if (targetUnitID != default)
		{
			writer.WriteTag(16);
			writer.WriteInt64((long)targetUnitID);
		}
		if (coord != null)
		{
			writer.WriteTag(26);
			// The start/end pair frames Coord's own tags as one nested block under tag 26, so the
			// decoder can find where the nested message stops.
			writer.WriteMessageStart();
			if (coord != null)
			{
				coord.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		// Clearing before the loop matters when the instance is reused: without it, a field
		// missing from this input would keep the value from the previous decode.
		ownUnitShipID = default;
		targetUnitID = default;
		coord = default;
		
		uint tag;
		// ReadTag yields 0 at the end of the current input or nested block, which is the only exit
		// from this loop.
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					ownUnitShipID = reader.ReadInt64();
					break;
				}
				case 16:
				{
					targetUnitID = reader.ReadInt64();
					break;
				}
				case 26:
				{
					// Coord is allocated before ReadMessageStart is checked, so if that call
					// returns false, coord ends up as a default Coord rather than null.
					coord = new Coord();
					if (reader.ReadMessageStart())
					{
						coord.Decode(reader);
						reader.ReadMessageEnd();
					}
					break;
				}
				default:
				{
					// Unrecognised tags are consumed and dropped, so a peer that sends extra
					// fields does not derail decoding of the known ones.
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sets the same defaults Decode starts from, leaving coord null as when the field is absent.
	/// </summary>
	public void Reset() {
		ownUnitShipID = default;
		targetUnitID = default;
		coord = default;
	}
}

/// <summary>
/// Reply to UnionShipMoveReq. It carries only a result code.
/// </summary>
public sealed class UnionShipMoveAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			// 8032 is field 1004 as a varint (1004 * 8 + 0). A zero code is never written, so an
			// Ack with no tag 8032 decodes to errCode 0.
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
	}
}

/// <summary>联盟战舰停止移动</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("UnionShipStopMoveAck")]
public sealed class UnionShipStopMoveReq : global::GARBEZO.Google.Protobuf.IRequest
{
	public long ownUnitShipID { get; set; }

	/// <summary>
	/// The encoding matches the move request's field 1: tag 8, with the id omitted when it is 0.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (ownUnitShipID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)ownUnitShipID);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		ownUnitShipID = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					ownUnitShipID = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		ownUnitShipID = default;
	}
}

/// <summary>
/// Same single-field errCode layout as UnionShipMoveAck, at tag 8032.
/// </summary>
public sealed class UnionShipStopMoveAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
	}
}

/// <summary>开始战舰士兵招募</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("StartShipRecruitSoldierAck")]
public sealed class StartShipRecruitSoldierReq : global::GARBEZO.Google.Protobuf.IRequest
{
	public int soldierId { get; set; }
	public int soldierNum { get; set; }
	public bool isUpgrade { get; set; }
	public int lowLevelSoldierId { get; set; }
	public long playerID { get; set; }

	/// <summary>
	/// Five fields numbered 1 to 5 in declaration order. Tags 8, 16, 24, 32 and 40 are each field
	/// number times 8 with varint wire type 0.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (soldierId != default)
		{
			writer.WriteTag(8);
			writer.WriteInt32((int)soldierId);
		}
		if (soldierNum != default)
		{
			writer.WriteTag(16);
			writer.WriteInt32((int)soldierNum);
		}
		// Only true is written, because false is the bool default. A decoded message therefore
		// shows isUpgrade false whenever tag 24 is absent.
		if (isUpgrade)
		{
			writer.WriteTag(24);
			writer.WriteBool((bool)isUpgrade);
		}
		if (lowLevelSoldierId != default)
		{
			writer.WriteTag(32);
			writer.WriteInt32((int)lowLevelSoldierId);
		}
		if (playerID != default)
		{
			writer.WriteTag(40);
			// playerID goes out as a 64-bit varint, unlike the three int ids, which use
			// WriteInt32.
			writer.WriteInt64((long)playerID);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		// All five fields are reset so a reused instance reports only what this input contains.
		soldierId = default;
		soldierNum = default;
		isUpgrade = default;
		lowLevelSoldierId = default;
		playerID = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					soldierId = reader.ReadInt32();
					break;
				}
				case 16:
				{
					soldierNum = reader.ReadInt32();
					break;
				}
				case 24:
				{
					isUpgrade = reader.ReadBool();
					break;
				}
				case 32:
				{
					lowLevelSoldierId = reader.ReadInt32();
					break;
				}
				case 40:
				{
					playerID = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		soldierId = default;
		soldierNum = default;
		isUpgrade = default;
		lowLevelSoldierId = default;
		playerID = default;
	}
}

/// <summary>
/// Reply to StartShipRecruitSoldierReq, carrying errCode alone.
/// </summary>
public sealed class StartShipRecruitSoldierAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
	}
}

/// <summary>计算可招募士兵时有用，terminateTime不小于当前时间即为占用中</summary>
public sealed class ShipRecruitSoldierInfoChangedNtf : global::GARBEZO.Google.Protobuf.IMessage
{
	/// <summary>
	/// The private setter keeps one list instance for the object's lifetime. Decode and Reset clear
	/// it in place, so outside references to the list see those changes.
	/// </summary>
	public System.Collections.Generic.List<SoldierRecruitInfo> recruitInfos { get; private set; } = new();

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		// Each element is its own tag-10 record (field 1, length-delimited). Nothing is packed,
		// and an empty list writes no bytes at all.
		foreach(var v in recruitInfos)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			// A null element still emits an empty nested block, which decodes back as a default
			// SoldierRecruitInfo rather than null.
			if (v != null)
			{
				v.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		recruitInfos.Clear();
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					// A fresh instance is created for every record and appended even when
					// ReadMessageStart returns false, so the count of tag-10 records always equals
					// the list length.
					SoldierRecruitInfo __value = null;
					__value = new SoldierRecruitInfo();
					if (reader.ReadMessageStart())
					{
						__value.Decode(reader);
						reader.ReadMessageEnd();
					}
					// Records are appended in arrival order, which keeps the sender's list order.
					recruitInfos.Add(__value);
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		recruitInfos.Clear();
	}
}

/// <summary>战舰士兵招募完成通知</summary>
public sealed class FinishShipRecruitSoldierNtf : global::GARBEZO.Google.Protobuf.IMessage
{
	/// <summary>
	/// Both values are plain varint fields 1 and 2, omitted when 0.
	/// </summary>
	public int soldierId { get; set; }
	public int soldierNum { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (soldierId != default)
		{
			writer.WriteTag(8);
			writer.WriteInt32((int)soldierId);
		}
		if (soldierNum != default)
		{
			writer.WriteTag(16);
			writer.WriteInt32((int)soldierNum);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		soldierId = default;
		soldierNum = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					soldierId = reader.ReadInt32();
					break;
				}
				case 16:
				{
					soldierNum = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		soldierId = default;
		soldierNum = default;
	}
}

public sealed class ShipSoldierInfoSyncNtf : global::GARBEZO.Google.Protobuf.IMessage
{
	/// <summary>
	/// Keys and values are both int. Decode fills this with Add, so the key set must be unique
	/// within one message.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, int> soldiers { get; private set; } = new();

	public long combatPower { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		// Each pair becomes a nested tag-10 record holding the key at field 1 (tag 8) and the
		// value at field 2 (tag 16). Dictionary enumeration order decides the record order, so
		// byte output can differ between equal maps.
		foreach(var kv in soldiers)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			// Zero keys and values are left out of the entry. For example, pair {0: 5} yields an
			// entry containing only tag 16 and 5, and the decoder's k starts at 0, so it reads
			// back as {0: 5}.
			if (kv.Key != default)
			{
				writer.WriteTag(8);
				writer.WriteInt32(kv.Key);
			}
			if (kv.Value != default)
			{
				writer.WriteTag(16);
				writer.WriteInt32(kv.Value);
			}
			writer.WriteMessageEnd();
		}
		if (combatPower != default)
		{
			// This tag 16 is field 2 of the outer message. The inner tag 16 above lives inside the
			// entry's framing and never clashes with it.
			writer.WriteTag(16);
			writer.WriteInt64((long)combatPower);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		soldiers.Clear();
		combatPower = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					// When ReadMessageStart returns false, the whole entry is dropped and nothing
					// is added to the map.
					if (reader.ReadMessageStart())
					{
						// k and v start at 0 so that an entry that omitted its zero key or value
						// still yields the right pair.
						int k = 0;
						int v = 0;
						uint _tag;
						// The inner loop stops when ReadTag returns 0 at the end of the entry
						// block, after which ReadMessageEnd returns to the outer message.
						while ((_tag = reader.ReadTag()) != 0)
						{
							switch (_tag)
							{
								case 8:
								{
									k = reader.ReadInt32();
									break;
								}
								case 16:
								{
									v = reader.ReadInt32();
									break;
								}
								default:
								{
									reader.SkipLastField();
									break;
								}
							}
						}
						// Dictionary.Add throws ArgumentException on a repeated key, so two
						// entries with the same key in one message make Decode fail.
						soldiers.Add(k, v);
						reader.ReadMessageEnd();
					}
					break;
				}
				case 16:
				{
					// Outer field 2 is read as a 64-bit varint.
					combatPower = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		soldiers.Clear();
		combatPower = default;
	}
}

/// <summary>取消战舰士兵招募</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("CancelShipRecruitSoldierAck")]
public sealed class CancelShipRecruitSoldierReq : global::GARBEZO.Google.Protobuf.IRequest
{
	public int soldierType { get; set; }
	public long playerID { get; set; }

	/// <summary>
	/// soldierType is field 1 and playerID field 2, with zeros omitted as elsewhere.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (soldierType != default)
		{
			writer.WriteTag(8);
			writer.WriteInt32((int)soldierType);
		}
		if (playerID != default)
		{
			writer.WriteTag(16);
			writer.WriteInt64((long)playerID);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		soldierType = default;
		playerID = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					soldierType = reader.ReadInt32();
					break;
				}
				case 16:
				{
					playerID = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		soldierType = default;
		playerID = default;
	}
}

/// <summary>
/// Reply to CancelShipRecruitSoldierReq, with the same single errCode layout.
/// </summary>
public sealed class CancelShipRecruitSoldierAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
	}
}

/// <summary>
/// A one-field notice: soldierType as field 1 varint, skipped when 0.
/// </summary>
public sealed class CancelShipRecruitSoldierNtf : global::GARBEZO.Google.Protobuf.IMessage
{
	public int soldierType { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (soldierType != default)
		{
			writer.WriteTag(8);
			writer.WriteInt32((int)soldierType);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		soldierType = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					soldierType = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		soldierType = default;
	}
}

/// <summary>联盟战舰状态的更新通知</summary>
public sealed class UnionShipStateNtf : global::GARBEZO.Google.Protobuf.IMessage
{
	/// <summary>
	/// The enum's zero value counts as default and is never written, so a decoded message without
	/// tag 8 reports that zero member.
	/// </summary>
	public UnionShipState state { get; set; }
	public long unitID { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (state != default)
		{
			writer.WriteTag(8);
			// The enum travels as its underlying int through WriteEnum.
			writer.WriteEnum((int)state);
		}
		if (unitID != default)
		{
			writer.WriteTag(16);
			writer.WriteInt64((long)unitID);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		state = default;
		unitID = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					// Whatever int arrives is cast directly, so numbers with no named
					// UnionShipState member are kept as they are.
					state = (UnionShipState)reader.ReadEnum();
					break;
				}
				case 16:
				{
					unitID = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		state = default;
		unitID = default;
	}
}

/// <summary>移除战舰上的死亡士兵</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("RemoveUnionShipDeathSoldiersAck")]
public sealed class RemoveUnionShipDeathSoldiersReq : global::GARBEZO.Google.Protobuf.IRequest
{
	/// <summary>
	/// Same map wire shape as ShipSoldierInfoSyncNtf.soldiers: field 1, one tag-10 entry per pair.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, int> removeSoldiers { get; private set; } = new();

	public long unitID { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		foreach(var kv in removeSoldiers)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (kv.Key != default)
			{
				writer.WriteTag(8);
				writer.WriteInt32(kv.Key);
			}
			if (kv.Value != default)
			{
				writer.WriteTag(16);
				writer.WriteInt32(kv.Value);
			}
			writer.WriteMessageEnd();
		}
		if (unitID != default)
		{
			// unitID sits at outer field 2. Its tag 16 is separate from the tag 16 used inside
			// each map entry.
			writer.WriteTag(16);
			writer.WriteInt64((long)unitID);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		removeSoldiers.Clear();
		unitID = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					// A false ReadMessageStart skips the entry without adding a pair.
					if (reader.ReadMessageStart())
					{
						int k = 0;
						int v = 0;
						uint _tag;
						while ((_tag = reader.ReadTag()) != 0)
						{
							switch (_tag)
							{
								case 8:
								{
									k = reader.ReadInt32();
									break;
								}
								case 16:
								{
									v = reader.ReadInt32();
									break;
								}
								default:
								{
									reader.SkipLastField();
									break;
								}
							}
						}
						// A repeated key in the input makes Add throw, ending the decode.
						removeSoldiers.Add(k, v);
						reader.ReadMessageEnd();
					}
					break;
				}
				case 16:
				{
					unitID = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		removeSoldiers.Clear();
		unitID = default;
	}
}

public sealed class RemoveUnionShipDeathSoldiersAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }
	/// <summary>
	/// The map returned with the reply. It has the same entry layout and private-setter reuse as
	/// the request's removeSoldiers.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, int> soldiers { get; private set; } = new();

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
		// errCode (field 1004) is written before the map (field 1). The decoder dispatches on tag,
		// so it accepts them in any order.
		foreach(var kv in soldiers)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (kv.Key != default)
			{
				writer.WriteTag(8);
				writer.WriteInt32(kv.Key);
			}
			if (kv.Value != default)
			{
				writer.WriteTag(16);
				writer.WriteInt32(kv.Value);
			}
			writer.WriteMessageEnd();
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = default;
		soldiers.Clear();
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					if (reader.ReadMessageStart())
					{
						int k = 0;
						int v = 0;
						uint _tag;
						while ((_tag = reader.ReadTag()) != 0)
						{
							switch (_tag)
							{
								case 8:
								{
									k = reader.ReadInt32();
									break;
								}
								case 16:
								{
									v = reader.ReadInt32();
									break;
								}
								default:
								{
									reader.SkipLastField();
									break;
								}
							}
						}
						// As in the other maps, zero keys and values arrive omitted and fall back
						// to the 0 initialisers.
						soldiers.Add(k, v);
						reader.ReadMessageEnd();
					}
					break;
				}
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
		soldiers.Clear();
	}
}

/// <summary>开始打海盗</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("StartUnionPirateAck")]
public sealed class StartUnionPirateReq : global::GARBEZO.Google.Protobuf.IRequest
{
	public long unitID { get; set; }
	public long playerID { get; set; }
	public int pirateLevel { get; set; }

	/// <summary>
	/// unitID, playerID and pirateLevel are fields 1, 2 and 3. The two ids are 64-bit and the level
	/// is 32-bit.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
		if (playerID != default)
		{
			writer.WriteTag(16);
			writer.WriteInt64((long)playerID);
		}
		if (pirateLevel != default)
		{
			writer.WriteTag(24);
			writer.WriteInt32((int)pirateLevel);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		unitID = default;
		playerID = default;
		pirateLevel = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 16:
				{
					playerID = reader.ReadInt64();
					break;
				}
				case 24:
				{
					pirateLevel = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		unitID = default;
		playerID = default;
		pirateLevel = default;
	}
}

public sealed class StartUnionPirateAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }
	public long unitID { get; set; }

	/// <summary>
	/// errCode at field 1004 is written ahead of unitID at field 1. Decode matches by tag, so this
	/// order carries no meaning.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = default;
		unitID = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
		unitID = default;
	}
}

/// <summary>海上海盗结束</summary>
public sealed class UnionPirateFinishNtf : global::GARBEZO.Google.Protobuf.IMessage
{
	public long unitID { get; set; }
	/// <summary>
	/// The map is keyed by a 64-bit id with int values. Decode fills it with Add, so each key may
	/// appear only once per message.
	/// </summary>
	public System.Collections.Generic.Dictionary<long, int> palyerContrs { get; private set; } = new();

	public int pirateLevel { get; set; }

	/// <summary>
	/// Fields go out as unitID (1), the map entries (2, tag 18 = 2 * 8 + 2), then pirateLevel (3).
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
		foreach(var kv in palyerContrs)
		{
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if (kv.Key != default)
			{
				writer.WriteTag(8);
				// The key uses WriteInt64 because the map key is long; the value stays WriteInt32.
				writer.WriteInt64((long)kv.Key);
			}
			if (kv.Value != default)
			{
				writer.WriteTag(16);
				writer.WriteInt32(kv.Value);
			}
			writer.WriteMessageEnd();
		}
		if (pirateLevel != default)
		{
			writer.WriteTag(24);
			writer.WriteInt32((int)pirateLevel);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		unitID = default;
		palyerContrs.Clear();
		pirateLevel = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						// The key accumulator is long to match the map, and both accumulators
						// start at 0 for omitted zero parts.
						long k = 0;
						int v = 0;
						uint _tag;
						while ((_tag = reader.ReadTag()) != 0)
						{
							switch (_tag)
							{
								case 8:
								{
									k = reader.ReadInt64();
									break;
								}
								case 16:
								{
									v = reader.ReadInt32();
									break;
								}
								default:
								{
									reader.SkipLastField();
									break;
								}
							}
						}
						// A duplicate key throws from Add and aborts the decode.
						palyerContrs.Add(k, v);
						reader.ReadMessageEnd();
					}
					break;
				}
				case 24:
				{
					pirateLevel = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		unitID = default;
		palyerContrs.Clear();
		pirateLevel = default;
	}
}

/// <summary>
/// Carries unitID as field 1 and pirateLevel as field 2, both skipped when 0.
/// </summary>
public sealed class UpdateFinishPirateLevelNtf : global::GARBEZO.Google.Protobuf.IMessage
{
	public long unitID { get; set; }
	public int pirateLevel { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
		if (pirateLevel != default)
		{
			writer.WriteTag(16);
			writer.WriteInt32((int)pirateLevel);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		unitID = default;
		pirateLevel = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 16:
				{
					pirateLevel = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		unitID = default;
		pirateLevel = default;
	}
}

/// <summary>拉取联盟海盗奖励（需拉取所有打完的海盗奖励）</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("PullUnionPirateRewardsAck")]
public sealed class PullUnionPirateRewardsReq : global::GARBEZO.Google.Protobuf.IRequest
{
	public long unitID { get; set; }
	public long playerID { get; set; }

	/// <summary>
	/// Two 64-bit ids, unitID at field 1 and playerID at field 2.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
		if (playerID != default)
		{
			writer.WriteTag(16);
			writer.WriteInt64((long)playerID);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		unitID = default;
		playerID = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 16:
				{
					playerID = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		unitID = default;
		playerID = default;
	}
}

public sealed class PullUnionPirateRewardsAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }
	public long unitID { get; set; }
	/// <summary>
	/// Decoded only from a packed block, so values must arrive as bare varints inside one tag-18
	/// record.
	/// </summary>
	public System.Collections.Generic.List<int> finishLevels { get; private set; } = new();

	public long rewardExpireTime { get; set; }

	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
		// The tag-18 block is written even for an empty list, giving an empty nested record. Items
		// inside carry no per-item tag: for example, [3, 5] becomes tag 18 framing the varints 3
		// and 5.
		writer.WriteTag(18);
		writer.WriteMessageStart();
		foreach (var item in finishLevels)
		{
			writer.WriteInt32((int)item);
		}
		writer.WriteMessageEnd();
		// rewardExpireTime is field 3 (tag 24) and is omitted when 0.
		if (rewardExpireTime != default)
		{
			writer.WriteTag(24);
			writer.WriteInt64((long)rewardExpireTime);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = default;
		unitID = default;
		// The list is cleared in place, so levels from an earlier decode do not linger.
		finishLevels.Clear();
		rewardExpireTime = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 18:
				{
					if (reader.ReadMessageStart())
					{	
						// Each pass reads one varint until the reader reaches the block's limit.
						// An empty block therefore adds nothing, and a block holding 3 then 5 adds
						// both in order.
						while(!reader.ReachedLimit)
						{
							int __value = 0;
							__value = reader.ReadInt32();
							finishLevels.Add(__value);
						}
						
						// Closing the block restores the outer message's limit before the next
						// ReadTag.
						reader.ReadMessageEnd();
					}
					break;
				}
				case 24:
				{
					rewardExpireTime = reader.ReadInt64();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
		unitID = default;
		finishLevels.Clear();
		rewardExpireTime = default;
	}
}

/// <summary>领取某个等级海盗奖励</summary>
[global::GARBEZO.Google.Protobuf.ResponseType("ReceiveUnionPirateRewardAck")]
public sealed class ReceiveUnionPirateRewardReq : global::GARBEZO.Google.Protobuf.IRequest
{
	public long unitID { get; set; }
	public int level { get; set; }

	/// <summary>
	/// unitID is field 1 and level is field 2; a level of 0 is not written.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
		if (level != default)
		{
			writer.WriteTag(16);
			writer.WriteInt32((int)level);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		unitID = default;
		level = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 16:
				{
					level = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		unitID = default;
		level = default;
	}
}

public sealed class ReceiveUnionPirateRewardAck : global::GARBEZO.Google.Protobuf.IResponse
{
	public int errCode { get; set; }
	public long unitID { get; set; }
	public int level { get; set; }

	/// <summary>
	/// Echoes unitID and level back at fields 1 and 2 alongside errCode at field 1004.
	/// </summary>
	public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != default)
		{
			writer.WriteTag(8032);
			writer.WriteInt32((int)errCode);
		}
		if (unitID != default)
		{
			writer.WriteTag(8);
			writer.WriteInt64((long)unitID);
		}
		if (level != default)
		{
			writer.WriteTag(16);
			writer.WriteInt32((int)level);
		}
	}

	public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		// All three fields are reset, so a missing level or id reads as 0 rather than a stale
		// value.
		errCode = default;
		unitID = default;
		level = default;
		
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					unitID = reader.ReadInt64();
					break;
				}
				case 16:
				{
					level = reader.ReadInt32();
					break;
				}
				case 8032:
				{
					errCode = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
			}
		}
	}

	public void Reset() {
		errCode = default;
		unitID = default;
		level = default;
	}
}

}
