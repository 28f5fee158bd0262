/*
 * Defines the wire messages for ship-assembly star and skill operations and for ship equipment
 * lock, new-flag, repair, upgrade, compose and decompose actions. Each class writes and reads its
 * own fields using the protobuf tag/value layout. Request classes carry a ResponseType attribute
 * that names the Ack class paired with them, Ack classes add an errCode field, and the two Ntf
 * classes implement IMessage as standalone messages. Every class follows one pattern: Encode
 * writes only non-default fields, Decode first resets every field and then reads tags until the
 * reader yields 0, and Reset restores those same defaults so an instance can be reused. Nested
 * ShipEquipData payloads, packed id lists and the durability map are framed with
 * WriteMessageStart/WriteMessageEnd and read back between ReadMessageStart and ReadMessageEnd.
 */
using System.Collections.Generic;

namespace alteria {
/// <summary>
/// Reply carrying a ship id, a part id, three star-level counters and a success flag as fields 1 to
/// 6. errCode sits at field 1004, so it cannot collide with those payload numbers.
/// </summary>
public sealed class UpgradeShipAssemblyStarAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public int shipId { get; set;}
	public int partId { get; set;}
	public int starLevel { get; set;}
	public int shipStarLevel { get; set;}
	public int allStarLevel { get; set;}
	public bool success { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			// A tag is the field number shifted left three bits, ORed with the wire type. 8032 is
			// 1004 × 8 with wire type 0 (varint). Every Ack in this file uses this same tag for
			// errCode.
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (shipId != 0) {
			// Tag 8 is field 1 as a varint. Tags 16, 24, 32, 40 and 48 continue as fields 2 to 6
			// (n × 8).
			writer.WriteTag(8);
			writer.WriteInt32(this.shipId);
		}
		if (partId != 0) {
			writer.WriteTag(16);
			writer.WriteInt32(this.partId);
		}
		if (starLevel != 0) {
			writer.WriteTag(24);
			writer.WriteInt32(this.starLevel);
		}
		if (shipStarLevel != 0) {
			writer.WriteTag(32);
			writer.WriteInt32(this.shipStarLevel);
		}
		if (allStarLevel != 0) {
			writer.WriteTag(40);
			writer.WriteInt32(this.allStarLevel);
		}
		// Only true is written, so a false success and a missing field decode to the same value.
		if (success) {
			writer.WriteTag(48);
			writer.WriteBool(this.success);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		// Defaults are restored before reading because zero and false fields are never sent.
		// Without this step, a reused instance would keep values from the previous message.
		errCode = 0;
		shipId = 0;
		partId = 0;
		starLevel = 0;
		shipStarLevel = 0;
		allStarLevel = 0;
		success = false;
		uint tag;
		// The loop ends when ReadTag returns 0. If a tag repeats, the later value overwrites the
		// earlier one, so the last occurrence wins.
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //shipId
				shipId = reader.ReadInt32();
				break;

			case 16: //partId
				partId = reader.ReadInt32();
				break;

			case 24: //starLevel
				starLevel = reader.ReadInt32();
				break;

			case 32: //shipStarLevel
				shipStarLevel = reader.ReadInt32();
				break;

			case 40: //allStarLevel
				allStarLevel = reader.ReadInt32();
				break;

			case 48: //success
				success = reader.ReadBool();
				break;

			// Unrecognised tags are skipped rather than rejected, which keeps the reader aligned
			// on the next tag. This also covers fields that a peer with a longer field list might
			// send.
			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	/// <summary>
	/// Restores the same defaults that Decode starts from, without reading any input.
	/// </summary>
	public void Reset()
	{
		errCode = 0;
		shipId = 0;
		partId = 0;
		starLevel = 0;
		shipStarLevel = 0;
		allStarLevel = 0;
		success = false;
	}
}

/// <summary>
/// The attribute string names the Ack class that answers this request.
/// </summary>
[GARBEZO.Google.Protobuf.ResponseType("ReceiveShipAssemblyStarRewardAck")]
public sealed class ReceiveShipAssemblyStarRewardReq : GARBEZO.Google.Protobuf.IRequest {
	public int subId { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		// When subId is 0 nothing is written, so the message body is empty and decodes back to
		// subId 0.
		if (subId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.subId);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		subId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //subId
				subId = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		subId = 0;
	}
}

/// <summary>
/// Uses the same field 1 for subId as its request, so both decode it identically. errCode stays out
/// of the way at field 1004.
/// </summary>
public sealed class ReceiveShipAssemblyStarRewardAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public int subId { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (subId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.subId);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		subId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //subId
				subId = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		subId = 0;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("ComposeShipAssemblySkillAck")]
public sealed class ComposeShipAssemblySkillReq : GARBEZO.Google.Protobuf.IRequest {
	/// <summary>
	/// Written as field 1 (tag 8). The Ack reuses field 1 for the same value.
	/// </summary>
	public int skillCfgId { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (skillCfgId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.skillCfgId);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		skillCfgId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //skillCfgId
				skillCfgId = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		skillCfgId = 0;
	}
}

/// <summary>
/// Echoes skillCfgId at field 1, matching the request's numbering, plus errCode at field 1004.
/// </summary>
public sealed class ComposeShipAssemblySkillAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public int skillCfgId { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (skillCfgId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.skillCfgId);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		skillCfgId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //skillCfgId
				skillCfgId = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		skillCfgId = 0;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("UpgradeShipAssemblySkillLevelAck")]
public sealed class UpgradeShipAssemblySkillLevelReq : GARBEZO.Google.Protobuf.IRequest {
	public int skillCfgId { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (skillCfgId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.skillCfgId);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		skillCfgId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //skillCfgId
				skillCfgId = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		skillCfgId = 0;
	}
}

/// <summary>
/// level occupies field 2 (tag 16), after skillCfgId at field 1. A level of 0 is not sent and reads
/// back as 0.
/// </summary>
public sealed class UpgradeShipAssemblySkillLevelAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public int skillCfgId { get; set;}
	public int level { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (skillCfgId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.skillCfgId);
		}
		if (level != 0) {
			writer.WriteTag(16);
			writer.WriteInt32(this.level);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		skillCfgId = 0;
		level = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //skillCfgId
				skillCfgId = reader.ReadInt32();
				break;

			case 16: //level
				level = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		skillCfgId = 0;
		level = 0;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("ReplaceShipAssemblySkillAck")]
public sealed class ReplaceShipAssemblySkillReq : GARBEZO.Google.Protobuf.IRequest {
	public int skillCfgId { get; set;}
	/// <summary>
	/// shipID takes field 2 (tag 16). The Ack repeats both fields under the same numbers and adds
	/// errCode.
	/// </summary>
	public int shipID { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (skillCfgId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.skillCfgId);
		}
		if (shipID != 0) {
			writer.WriteTag(16);
			writer.WriteInt32(this.shipID);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		skillCfgId = 0;
		shipID = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //skillCfgId
				skillCfgId = reader.ReadInt32();
				break;

			case 16: //shipID
				shipID = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		skillCfgId = 0;
		shipID = 0;
	}
}

/// <summary>
/// Fields mirror ReplaceShipAssemblySkillReq, so a decoder that knows only fields 1 and 2 still
/// reads the ids.
/// </summary>
public sealed class ReplaceShipAssemblySkillAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public int skillCfgId { get; set;}
	public int shipID { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (skillCfgId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.skillCfgId);
		}
		if (shipID != 0) {
			writer.WriteTag(16);
			writer.WriteInt32(this.shipID);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		skillCfgId = 0;
		shipID = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //skillCfgId
				skillCfgId = reader.ReadInt32();
				break;

			case 16: //shipID
				shipID = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		skillCfgId = 0;
		shipID = 0;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("SetShipEquipUnlockAck")]
public sealed class SetShipEquipUnlockReq : GARBEZO.Google.Protobuf.IRequest {
	/// <summary>
	/// A 64-bit value written with WriteInt64 under tag 8, unlike the 32-bit ids in the assembly
	/// messages above.
	/// </summary>
	public long id { get; set;}
	public bool locked { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
		// Sent only when true. After Decode, a missing field leaves locked false.
		if (locked) {
			writer.WriteTag(16);
			writer.WriteBool(this.locked);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		id = 0;
		locked = false;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //id
				id = reader.ReadInt64();
				break;

			case 16: //locked
				locked = reader.ReadBool();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		id = 0;
		locked = false;
	}
}

public sealed class SetShipEquipUnlockAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	/// <summary>
	/// Same numbering as SetShipEquipUnlockReq: id is field 1 (int64) and locked is field 2 (bool).
	/// </summary>
	public long id { get; set;}
	public bool locked { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
		if (locked) {
			writer.WriteTag(16);
			writer.WriteBool(this.locked);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		id = 0;
		locked = false;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //id
				id = reader.ReadInt64();
				break;

			case 16: //locked
				locked = reader.ReadBool();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		id = 0;
		locked = false;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("ChangeShipEquipIsNewAck")]
public sealed class ChangeShipEquipIsNewReq : GARBEZO.Google.Protobuf.IRequest {
	/// <summary>
	/// A 64-bit id written under field 1. An id of 0 produces an empty body.
	/// </summary>
	public long id { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		id = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //id
				id = reader.ReadInt64();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		id = 0;
	}
}

public sealed class ChangeShipEquipIsNewAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public long id { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		id = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //id
				id = reader.ReadInt64();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		id = 0;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("RepairShipEquipAck")]
public sealed class RepairShipEquipReq : GARBEZO.Google.Protobuf.IRequest {
	public long id { get; set;}
	/// <summary>
	/// Written only when true (field 2, tag 16). Otherwise the request carries just the id.
	/// </summary>
	public bool useGem { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
		if (useGem) {
			writer.WriteTag(16);
			writer.WriteBool(this.useGem);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		id = 0;
		useGem = false;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //id
				id = reader.ReadInt64();
				break;

			case 16: //useGem
				useGem = reader.ReadBool();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		id = 0;
		useGem = false;
	}
}

/// <summary>
/// durability and goldRepairCount are fields 2 and 3 after the 64-bit id. A zero in either is
/// omitted and decodes as 0.
/// </summary>
public sealed class RepairShipEquipAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public long id { get; set;}
	public int durability { get; set;}
	public int goldRepairCount { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
		if (durability != 0) {
			writer.WriteTag(16);
			writer.WriteInt32(this.durability);
		}
		if (goldRepairCount != 0) {
			writer.WriteTag(24);
			writer.WriteInt32(this.goldRepairCount);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		id = 0;
		durability = 0;
		goldRepairCount = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 8: //id
				id = reader.ReadInt64();
				break;

			case 16: //durability
				durability = reader.ReadInt32();
				break;

			case 24: //goldRepairCount
				goldRepairCount = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		id = 0;
		durability = 0;
		goldRepairCount = 0;
	}
}

/// <summary>
/// Has no errCode and implements IMessage instead of IResponse. Its layout is the same as the first
/// two payload fields of RepairShipEquipAck.
/// </summary>
public sealed class UpdateShipEquipDurabilityNtf : GARBEZO.Google.Protobuf.IMessage {
	public long id { get; set;}
	public int durability { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
		if (durability != 0) {
			writer.WriteTag(16);
			writer.WriteInt32(this.durability);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		id = 0;
		durability = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //id
				id = reader.ReadInt64();
				break;

			case 16: //durability
				durability = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		id = 0;
		durability = 0;
	}
}

public sealed class BatchUpdateShipEquipDurabilityNtf : GARBEZO.Google.Protobuf.IMessage {
	/// <summary>
	/// Map from a 64-bit key to an int. The setter is private, so Decode and Reset clear this same
	/// instance instead of replacing it, and callers fill it in place.
	/// </summary>
	public Dictionary< long, int > equipDurabilities { get; private set; } = new System.Collections.Generic.Dictionary<long, int>();
	public int shipId { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (shipId != 0) {
			writer.WriteTag(8);
			writer.WriteInt32(this.shipId);
		}
		// Each pair is written as its own length-delimited entry under tag 18 (field 2, wire type
		// 2), with the key as field 1 and the value as field 2. Entry order follows Dictionary
		// enumeration. For example, key 5 and value 80 give tag 18, entry start, tag 8 with 5, tag
		// 16 with 80, then entry end.
		foreach (var kvpair in equipDurabilities) {
			writer.WriteTag(18);
			writer.WriteMessageStart();
			// A zero key or zero value is left out of the entry. It still comes back as 0 because
			// Decode presets both for every entry.
			if (kvpair.Key != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(kvpair.Key);
			}
			if (kvpair.Value != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(kvpair.Value);
			}
			writer.WriteMessageEnd();
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		shipId = 0;
		// The map is emptied before reading, so entries from a previous decode never mix with the
		// new ones.
		equipDurabilities.Clear();
		long _key;
		int _val;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //shipId
				shipId = reader.ReadInt32();
				break;

			case 18: //equipDurabilities
				if (reader.ReadMessageStart()) {
					// Reset for each entry, so an entry missing its key or value yields 0 rather
					// than the previous entry's data.
					_key = 0;
					_val = 0;
					uint _tag;
					// The inner loop also stops at tag 0. That must happen at the end of the
					// entry, so that the outer loop resumes with the next top-level field.
					while ((_tag = reader.ReadTag()) != 0) {
						switch(_tag) {
						case 8: //key
							_key = reader.ReadInt64();
							break;

						case 16: //value
							_val = reader.ReadInt32();
							break;

						default:
							reader.SkipLastField();
							break;
						}
					}
					// Dictionary.Add throws ArgumentException if the same key appears in two
					// entries. A repeated key is therefore not overwritten the way a repeated
					// scalar field is.
					equipDurabilities.Add(_key, _val);
					reader.ReadMessageEnd(false);
				}
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		shipId = 0;
		equipDurabilities.Clear();
	}
}

[GARBEZO.Google.Protobuf.ResponseType("UpgradeShipEquipAck")]
public sealed class UpgradeShipEquipReq : GARBEZO.Google.Protobuf.IRequest {
	public long id { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (id != 0) {
			writer.WriteTag(8);
			writer.WriteInt64(this.id);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		id = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8: //id
				id = reader.ReadInt64();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		id = 0;
	}
}

public sealed class UpgradeShipEquipAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	/// <summary>
	/// Nested ShipEquipData whose own Encode/Decode handle its fields. Null means it was not sent.
	/// </summary>
	public ShipEquipData equipData { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		// The nested message is framed only when present, so a null equipData writes no tag 10 at
		// all.
		if (equipData != null) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (equipData != null) {
				equipData.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		equipData = null;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 10: //equipData
				// The object is created before ReadMessageStart is checked. equipData is therefore
				// non-null whenever tag 10 appears, even if no body is then decoded.
				equipData = new ShipEquipData();
				if (reader.ReadMessageStart()) {
					equipData.Decode(reader);
					reader.ReadMessageEnd(false);
				}
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		equipData = null;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("ComposeShipEquipAck")]
public sealed class ComposeShipEquipReq : GARBEZO.Google.Protobuf.IRequest {
	/// <summary>
	/// Setter is private, so callers add ids to this list in place.
	/// </summary>
	public List< long > equipIds { get; private set; } = new System.Collections.Generic.List<long>();
	public int quality { get; set;}
	public int equipType { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		// The id list is always written, even when empty, as one packed block under tag 10 (field
		// 1, wire type 2). The block holds raw int64 varints with no tag before each item.
		writer.WriteTag(10);
		writer.WriteMessageStart();
		foreach (var item in equipIds) {
			writer.WriteInt64(item);
		}
		writer.WriteMessageEnd();
		if (quality != 0) {
			writer.WriteTag(16);
			writer.WriteInt32(this.quality);
		}
		if (equipType != 0) {
			writer.WriteTag(24);
			writer.WriteInt32(this.equipType);
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		// This is the only place the list is cleared before reading. Two tag-10 blocks in one
		// input are therefore concatenated rather than replaced.
		equipIds.Clear();
		quality = 0;
		equipType = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 10: //equipIds
				if (reader.ReadMessageStart())
				{
					// Reads values until the block's limit is reached and keeps the ids in their
					// sent order, duplicates included.
					while (!reader.ReachedLimit)
					{
						var tmp = reader.ReadInt64();
						equipIds.Add(tmp);
					}
					reader.ReadMessageEnd(false);
				}
				break;

			case 16: //quality
				quality = reader.ReadInt32();
				break;

			case 24: //equipType
				equipType = reader.ReadInt32();
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		equipIds.Clear();
		quality = 0;
		equipType = 0;
	}
}

public sealed class ComposeShipEquipAck : GARBEZO.Google.Protobuf.IResponse {
	public int errCode { get; set;}
	public List< long > equipIds { get; private set; } = new System.Collections.Generic.List<long>();
	public ShipEquipData newEquipData { get; set;}
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		if (errCode != 0) {
			writer.WriteTag(8032);
			writer.WriteInt32(this.errCode);
		}
		// equipIds is written unconditionally, unlike errCode, so an Ack with no ids still carries
		// an empty tag-10 block.
		writer.WriteTag(10);
		writer.WriteMessageStart();
		foreach (var item in equipIds) {
			writer.WriteInt64(item);
		}
		writer.WriteMessageEnd();
		if (newEquipData != null) {
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if (newEquipData != null) {
				newEquipData.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		errCode = 0;
		equipIds.Clear();
		newEquipData = null;
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 8032: //errCode
				errCode = reader.ReadInt32();
				break;

			case 10: //equipIds
				// Same packed reading as in the request, written with an early break. If
				// ReadMessageStart returns false, no ids are read for this block.
				if (!reader.ReadMessageStart()) {
					break;
				}
				while (!reader.ReachedLimit)
				{
					var tmp = reader.ReadInt64();
					equipIds.Add(tmp);
				}
				reader.ReadMessageEnd(false);
				break;

			case 18: //newEquipData
				// As in UpgradeShipEquipAck, the instance exists once tag 18 is seen, even when
				// ReadMessageStart then returns false.
				newEquipData = new ShipEquipData();
				if (!reader.ReadMessageStart()) {
					break;
				}
				newEquipData.Decode(reader);
				reader.ReadMessageEnd(false);
				break;

			default:
				reader.SkipLastField();
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		equipIds.Clear();
		newEquipData = null;
	}
}

[GARBEZO.Google.Protobuf.ResponseType("DecomposeShipEquipAck")]
public sealed class DecomposeShipEquipReq : GARBEZO.Google.Protobuf.IRequest {
	public List< long > ids { get; private set; } = new System.Collections.Generic.List<long>();
	public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
	{
		// Sent as a packed int64 block under tag 10 even when ids is empty, so the body is never
		// completely absent.
		writer.WriteTag(10);
		writer.WriteMessageStart();
		foreach (var item in ids) {
			writer.WriteInt64(item);
		}
		writer.WriteMessageEnd();
	}
	public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
	{
		ids.Clear();
		uint tag;
		while ((tag = reader.ReadTag()) != 0) {
			switch(tag) {
			case 10: //ids
				if (reader.ReadMessageStart())
				{
					// Same loop as ComposeShipEquipReq. ids keep their order, and repeated values
					// are kept rather than merged.
					while (!reader.ReachedLimit)
					{
						var tmp = reader.ReadInt64();
						ids.Add(tmp);
					}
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
	/// Clears the list in place, because the private setter prevents assigning a new one.
	/// </summary>
	public void Reset()
	{
		ids.Clear();
	}
}

}
