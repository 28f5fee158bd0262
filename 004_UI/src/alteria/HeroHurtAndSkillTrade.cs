/*
 * Defines request, response and notification messages that turn ids, flags, times, nested objects,
 * lists and maps into protobuf-style tag and value pairs and back. Encode writes a tag before each
 * non-default scalar and wraps each nested object or map entry between WriteMessageStart and
 * WriteMessageEnd. Decode first resets every field to its default, then reads tags until ReadTag
 * returns 0, dispatching on each tag and skipping unknown ones with SkipLastField. Each request
 * class carries a ResponseType attribute naming its paired response class, and each response puts
 * errCode under tag 8032. Reset restores the same defaults Decode starts from, so an instance can
 * be reused.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
public sealed class UpdateHeroUsedSkinNtf:IMessage
{
	/// <summary>
	/// The private setter keeps one dictionary instance for the object's lifetime; Decode and Reset
	/// clear it in place rather than replacing it.
	/// </summary>
	public Dictionary<int,int> heroUsedSkins{get; private set;} = new Dictionary<int,int>();

	public void Encode(CodedOutputStream writer)
	{
		foreach(var pair in heroUsedSkins)
		{
			// Tag 10 is field 1 with wire type 2 (1 << 3 | 2 = 10), the length-delimited form, so
			// the map goes out as a repeated field with one block per pair.
			writer.WriteTag(10);
			writer.WriteMessageStart();
			// Inside an entry the key is field 1 (tag 8 = 1 << 3 | 0, varint) and the value is
			// field 2 (tag 16). A zero key or value is left out and decodes as 0, so the pair (0,
			// 5) is written as tag 16 and 5 only.
			if(pair.Key != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(pair.Key);
			}
			if(pair.Value != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(pair.Value);
			}
			writer.WriteMessageEnd();
		}
	}

	public void Decode(CodedInputStream reader)
	{
		// Clearing first means a reused instance never mixes its entries with those from an
		// earlier decode.
		heroUsedSkins.Clear();
		uint tag;
		int pair_key = 0;
		int pair_value = 0;
		while ((tag = reader.ReadTag()) != 0)
		{
			// Any top-level tag other than 10 is skipped, so fields the reader does not know do
			// not stop decoding.
			if (tag == 10)
			{
				if (reader.ReadMessageStart())
				{
					// These reset for each entry, so an entry without a key or value falls back to
					// 0 instead of taking the previous entry's value.
					pair_key = 0;
					pair_value = 0;
					uint entryTag;
					// Reads the entry's fields until ReadTag returns 0, which closes the nested
					// block before ReadMessageEnd is called.
					while ((entryTag = reader.ReadTag()) != 0)
					{
						switch (entryTag)
						{
							case 8:
							{
								pair_key = reader.ReadInt32();
							}
							break;
							case 16:
							{
								pair_value = reader.ReadInt32();
							}
							break;
							default:
								reader.SkipLastField();
								break;
						}
					}
					// Dictionary.Add throws ArgumentException on a key already present, so each
					// key may appear in only one entry of a stream. Nothing is added when
					// ReadMessageStart returns false.
					heroUsedSkins.Add(pair_key, pair_value);
					reader.ReadMessageEnd();
				}
			}
			else
			{
				reader.SkipLastField();
			}
		}
	}

	public void Reset()
	{
		heroUsedSkins.Clear();
	}
}

public sealed class UpdateMapTroopSkillCdNtf:IMessage
{
	public long troopID{get;set;}
	public int skillID{get;set;}
	public SkillTriggerData skillTriggerData{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		// troopID is field 1, written as a 64-bit varint, and skillID is field 2, written as a
		// 32-bit varint; each is omitted when it is 0.
		if(troopID != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt64(troopID);
		}
		if(skillID != 0)
		{
			writer.WriteTag(16);
			writer.WriteInt32(skillID);
		}
		if(skillTriggerData != null)
		{
			// Tag 26 is field 3, length-delimited. SkillTriggerData encodes its own fields between
			// the start and end markers, and the whole block is skipped when the property is null.
			writer.WriteTag(26);
			writer.WriteMessageStart();
			if(skillTriggerData != null) { skillTriggerData.Encode(writer); }
			writer.WriteMessageEnd();
		}
	}

	public void Decode(CodedInputStream reader)
	{
		troopID = 0;
		skillID = 0;
		skillTriggerData = null;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					troopID = reader.ReadInt64();
				}
				break;
				case 16:
				{
					skillID = reader.ReadInt32();
				}
				break;
				case 26:
				{
					// The new object is assigned before ReadMessageStart is checked, so after tag
					// 26 the property is non-null even if its body is not decoded.
					skillTriggerData = new SkillTriggerData();
					if (reader.ReadMessageStart())
					{
						skillTriggerData.Decode(reader);
						reader.ReadMessageEnd();
					}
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
		troopID = 0;
		skillID = 0;
		skillTriggerData = null;
	}
}

public sealed class ClearSkillTriggerInfosNtf:IMessage
{

	/// <summary>
	/// There are no fields, so Encode writes nothing and Decode only consumes and skips whatever
	/// tags arrive.
	/// </summary>
	public void Encode(CodedOutputStream writer)
	{
	}

	public void Decode(CodedInputStream reader)
	{
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			reader.SkipLastField();
		}
	}

	public void Reset()
	{
	}
}

public sealed class UpdateHeroInjureInfoNtf:IMessage
{
	public long heroID{get;set;}
	public bool isRemove{get;set;}
	public long endTime{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		if(heroID != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt64(heroID);
		}
		// A bool is written only when true. Decode starts it at false, so a false value is sent by
		// leaving the field out.
		if(isRemove)
		{
			writer.WriteTag(16);
			writer.WriteBool(isRemove);
		}
		if(endTime != 0)
		{
			writer.WriteTag(24);
			writer.WriteInt64(endTime);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		heroID = 0;
		isRemove = false;
		endTime = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					heroID = reader.ReadInt64();
				}
				break;
				case 16:
				{
					isRemove = reader.ReadBool();
				}
				break;
				case 24:
				{
					endTime = reader.ReadInt64();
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
		heroID = 0;
		isRemove = false;
		endTime = 0;
	}
}

/// <summary>
/// The attribute names RandomChooseHeroHurtsAck as the reply paired with this request.
/// </summary>
[ResponseType("RandomChooseHeroHurtsAck")]
public sealed class RandomChooseHeroHurtsReq:IMessage ,IRequest
{
	public int serverID{get;set;}
	public long playerID{get;set;}
	public long unionID{get;set;}
	public long activityID{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		// Fields 1 to 4 use tags 8, 16, 24 and 32, each skipped when zero, so a request with all
		// fields zero encodes to an empty body.
		if(serverID != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt32(serverID);
		}
		if(playerID != 0)
		{
			writer.WriteTag(16);
			writer.WriteInt64(playerID);
		}
		if(unionID != 0)
		{
			writer.WriteTag(24);
			writer.WriteInt64(unionID);
		}
		if(activityID != 0)
		{
			writer.WriteTag(32);
			writer.WriteInt64(activityID);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		serverID = 0;
		playerID = 0;
		unionID = 0;
		activityID = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					serverID = reader.ReadInt32();
				}
				break;
				case 16:
				{
					playerID = reader.ReadInt64();
				}
				break;
				case 24:
				{
					unionID = reader.ReadInt64();
				}
				break;
				case 32:
				{
					activityID = reader.ReadInt64();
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
		serverID = 0;
		playerID = 0;
		unionID = 0;
		activityID = 0;
	}
}

public sealed class RandomChooseHeroHurtsAck:IMessage ,IResponse
{
	public int errCode{get;set;}
	public List<HeroData> hurtHeroDatas{get; private set;} = new List<HeroData>();
	public long playerID{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		if(errCode != 0)
		{
			// Tag 8032 is field 1004 with varint wire type (1004 << 3 = 8032). It is written first
			// despite its high number, because decoders match on the tag and not on position.
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
		// Each element becomes its own tag-10 block. A null element still writes an empty block,
		// which decodes back as a default HeroData rather than as null.
		foreach(var data in hurtHeroDatas)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if(data != null) { data.Encode(writer); }
			writer.WriteMessageEnd();
		}
		if(playerID != 0)
		{
			writer.WriteTag(16);
			writer.WriteInt64(playerID);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		errCode = 0;
		hurtHeroDatas.Clear();
		playerID = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					// A fresh HeroData is added even when ReadMessageStart returns false, so the
					// list gets one element for every tag 10 read.
					HeroData data = null;
					data = new HeroData();
					if (reader.ReadMessageStart())
					{
						data.Decode(reader);
						reader.ReadMessageEnd();
					}
					hurtHeroDatas.Add(data);
				}
				break;
				case 16:
				{
					playerID = reader.ReadInt64();
				}
				break;
				default:
				{
					// Field 1004 is matched here in the default branch; every other unknown tag is
					// skipped.
					if (tag == 8032)
					{
						errCode = reader.ReadInt32();
					}
					else
						reader.SkipLastField();
				}
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		hurtHeroDatas.Clear();
		playerID = 0;
	}
}

[ResponseType("ServerRandomChooseHeroHurtsAck")]
public sealed class ServerRandomChooseHeroHurtsReq:IMessage ,IRequest
{

	/// <summary>
	/// Carries no fields; its reply, ServerRandomChooseHeroHurtsAck, returns errCode and the
	/// HeroData list.
	/// </summary>
	public void Encode(CodedOutputStream writer)
	{
	}

	public void Decode(CodedInputStream reader)
	{
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			reader.SkipLastField();
		}
	}

	public void Reset()
	{
	}
}

public sealed class ServerRandomChooseHeroHurtsAck:IMessage ,IResponse
{
	public int errCode{get;set;}
	public List<HeroData> hurtHeroDatas{get; private set;} = new List<HeroData>();

	public void Encode(CodedOutputStream writer)
	{
		if(errCode != 0)
		{
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
		foreach(var data in hurtHeroDatas)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if(data != null) { data.Encode(writer); }
			writer.WriteMessageEnd();
		}
	}

	public void Decode(CodedInputStream reader)
	{
		errCode = 0;
		hurtHeroDatas.Clear();
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			// Uses the same tags as RandomChooseHeroHurtsAck without playerID. Tags 10 and 8032
			// give the same result here through if/else as they do through the switch there.
			if (tag == 10)
			{
				HeroData data = null;
				data = new HeroData();
				if (reader.ReadMessageStart())
				{
					data.Decode(reader);
					reader.ReadMessageEnd();
				}
				hurtHeroDatas.Add(data);
			}
			else if (tag == 8032)
			{
				errCode = reader.ReadInt32();
			}
			else
				reader.SkipLastField();
		}
	}

	public void Reset()
	{
		errCode = 0;
		hurtHeroDatas.Clear();
	}
}

[ResponseType("ConfirmChooseHeroHurtAck")]
public sealed class ConfirmChooseHeroHurtReq:IMessage ,IRequest
{
	public int serverID{get;set;}
	public long playerID{get;set;}
	public long heroID{get;set;}
	public int skillID{get;set;}
	public long addHurtTime{get;set;}
	public long unionID{get;set;}
	public long activityID{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		// Fields 1 to 7 map to tags 8 through 56 in steps of 8, since field n with varint wire
		// type gives n << 3. serverID and skillID are Int32; the rest are Int64.
		if(serverID != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt32(serverID);
		}
		if(playerID != 0)
		{
			writer.WriteTag(16);
			writer.WriteInt64(playerID);
		}
		if(heroID != 0)
		{
			writer.WriteTag(24);
			writer.WriteInt64(heroID);
		}
		if(skillID != 0)
		{
			writer.WriteTag(32);
			writer.WriteInt32(skillID);
		}
		if(addHurtTime != 0)
		{
			writer.WriteTag(40);
			writer.WriteInt64(addHurtTime);
		}
		if(unionID != 0)
		{
			writer.WriteTag(48);
			writer.WriteInt64(unionID);
		}
		if(activityID != 0)
		{
			writer.WriteTag(56);
			writer.WriteInt64(activityID);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		serverID = 0;
		playerID = 0;
		heroID = 0;
		skillID = 0;
		addHurtTime = 0;
		unionID = 0;
		activityID = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					serverID = reader.ReadInt32();
				}
				break;
				case 16:
				{
					playerID = reader.ReadInt64();
				}
				break;
				case 24:
				{
					heroID = reader.ReadInt64();
				}
				break;
				case 32:
				{
					skillID = reader.ReadInt32();
				}
				break;
				case 40:
				{
					addHurtTime = reader.ReadInt64();
				}
				break;
				case 48:
				{
					unionID = reader.ReadInt64();
				}
				break;
				case 56:
				{
					activityID = reader.ReadInt64();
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
		serverID = 0;
		playerID = 0;
		heroID = 0;
		skillID = 0;
		addHurtTime = 0;
		unionID = 0;
		activityID = 0;
	}
}

public sealed class ConfirmChooseHeroHurtAck:IMessage ,IResponse
{
	public int errCode{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		// errCode is the only field, so a reply with errCode 0 encodes to an empty body.
		if(errCode != 0)
		{
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		errCode = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			if (tag == 8032)
			{
				errCode = reader.ReadInt32();
			}
			else
				reader.SkipLastField();
		}
	}

	public void Reset()
	{
		errCode = 0;
	}
}

[ResponseType("ServerConfirmChooseHeroHurtAck")]
public sealed class ServerConfirmChooseHeroHurtReq:IMessage ,IRequest
{
	public long heroID{get;set;}
	public long addHurtTime{get;set;}
	public bool isRandomChoose{get;set;}
	public long playerId{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		if(heroID != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt64(heroID);
		}
		if(addHurtTime != 0)
		{
			writer.WriteTag(16);
			writer.WriteInt64(addHurtTime);
		}
		if(isRandomChoose)
		{
			writer.WriteTag(24);
			writer.WriteBool(isRandomChoose);
		}
		if(playerId != 0)
		{
			// playerId is field 4 (tag 32) and is omitted when 0, like the other three scalars.
			writer.WriteTag(32);
			writer.WriteInt64(playerId);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		heroID = 0;
		addHurtTime = 0;
		isRandomChoose = false;
		playerId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					heroID = reader.ReadInt64();
				}
				break;
				case 16:
				{
					addHurtTime = reader.ReadInt64();
				}
				break;
				case 24:
				{
					isRandomChoose = reader.ReadBool();
				}
				break;
				case 32:
				{
					playerId = reader.ReadInt64();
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
		heroID = 0;
		addHurtTime = 0;
		isRandomChoose = false;
		playerId = 0;
	}
}

public sealed class ServerConfirmChooseHeroHurtAck:IMessage ,IResponse
{
	public int errCode{get;set;}
	/// <summary>
	/// playerName defaults to "" rather than null. Encode skips a null or empty name, and Decode
	/// restores "" when the field is absent.
	/// </summary>
	public string playerName{get;set;}  = "";
	public int heroCfgID{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		if(errCode != 0)
		{
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
		if(!string.IsNullOrEmpty(playerName))
		{
			// Tag 10 is field 1, length-delimited, which carries the string.
			writer.WriteTag(10);
			writer.WriteString(playerName);
		}
		if(heroCfgID != 0)
		{
			writer.WriteTag(16);
			writer.WriteInt32(heroCfgID);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		errCode = 0;
		playerName = "";
		heroCfgID = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					playerName = reader.ReadString();
				}
				break;
				case 16:
				{
					heroCfgID = reader.ReadInt32();
				}
				break;
				default:
				{
					if (tag == 8032)
					{
						errCode = reader.ReadInt32();
					}
					else
						reader.SkipLastField();
				}
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		playerName = "";
		heroCfgID = 0;
	}
}

[ResponseType("ServerPlayerBeCastedSkillAck")]
public sealed class ServerPlayerBeCastedSkillReq:IMessage ,IRequest
{
	public int skillCfgId{get;set;}
	public EntityMailBox casterPlayer{get;set;}
	public string casterPlayerName{get;set;} = "";

	public void Encode(CodedOutputStream writer)
	{
		if(skillCfgId != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt32(skillCfgId);
		}
		if(casterPlayer != null)
		{
			// casterPlayer is field 2 (tag 18), written as a nested EntityMailBox block only when
			// it is non-null.
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if(casterPlayer != null) { casterPlayer.Encode(writer); }
			writer.WriteMessageEnd();
		}
		if(!string.IsNullOrEmpty(casterPlayerName))
		{
			writer.WriteTag(26);
			writer.WriteString(casterPlayerName);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		skillCfgId = 0;
		casterPlayer = null;
		casterPlayerName = "";
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 8:
				{
					skillCfgId = reader.ReadInt32();
				}
				break;
				case 18:
				{
					// As with the other nested fields, casterPlayer becomes non-null on tag 18
					// even if its body is not decoded.
					casterPlayer = new EntityMailBox();
					if (reader.ReadMessageStart())
					{
						casterPlayer.Decode(reader);
						reader.ReadMessageEnd();
					}
				}
				break;
				case 26:
				{
					casterPlayerName = reader.ReadString();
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
		skillCfgId = 0;
		casterPlayer = null;
		casterPlayerName = "";
	}
}

public sealed class ServerPlayerBeCastedSkillAck:IMessage ,IResponse
{
	public int errCode{get;set;}
	public int skillCfgId{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		if(errCode != 0)
		{
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
		if(skillCfgId != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt32(skillCfgId);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		errCode = 0;
		skillCfgId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			// skillCfgId is field 1 (tag 8) and errCode keeps tag 8032, so the two tags never
			// collide.
			if (tag == 8)
			{
				skillCfgId = reader.ReadInt32();
			}
			else if (tag == 8032)
			{
				errCode = reader.ReadInt32();
			}
			else
				reader.SkipLastField();
		}
	}

	public void Reset()
	{
		errCode = 0;
		skillCfgId = 0;
	}
}

[ResponseType("GetAddSkillTradeResRewardAck")]
public sealed class GetAddSkillTradeResRewardReq:IMessage ,IRequest
{
	public EntityMailBox targetPlayer{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		if(targetPlayer != null)
		{
			// targetPlayer is field 1 (tag 10), a nested EntityMailBox that is omitted when null.
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if(targetPlayer != null) { targetPlayer.Encode(writer); }
			writer.WriteMessageEnd();
		}
	}

	public void Decode(CodedInputStream reader)
	{
		targetPlayer = null;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			if (tag == 10)
			{
				targetPlayer = new EntityMailBox();
				if (reader.ReadMessageStart())
				{
					targetPlayer.Decode(reader);
					reader.ReadMessageEnd();
				}
			}
			else
			{
				reader.SkipLastField();
			}
		}
	}

	public void Reset()
	{
		targetPlayer = null;
	}
}

public sealed class GetAddSkillTradeResRewardAck:IMessage ,IResponse
{
	public int errCode{get;set;}
	/// <summary>
	/// Both maps use the same entry layout, an Int64 key in field 1 and an Int64 value in field 2.
	/// Only the outer tag tells them apart: 10 for canReceivedAddSkillTradeResNums and 18 for
	/// totalAddSkillTradeResNums.
	/// </summary>
	public Dictionary<long,long> canReceivedAddSkillTradeResNums{get; private set;} = new Dictionary<long,long>();
	public Dictionary<long,long> totalAddSkillTradeResNums{get; private set;} = new Dictionary<long,long>();

	public void Encode(CodedOutputStream writer)
	{
		if(errCode != 0)
		{
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
		foreach(var pair in canReceivedAddSkillTradeResNums)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if(pair.Key != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(pair.Key);
			}
			if(pair.Value != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(pair.Value);
			}
			writer.WriteMessageEnd();
		}
		foreach(var pair in totalAddSkillTradeResNums)
		{
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if(pair.Key != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(pair.Key);
			}
			if(pair.Value != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(pair.Value);
			}
			writer.WriteMessageEnd();
		}
	}

	public void Decode(CodedInputStream reader)
	{
		errCode = 0;
		canReceivedAddSkillTradeResNums.Clear();
		totalAddSkillTradeResNums.Clear();
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					if (reader.ReadMessageStart())
					{
						// Key and value are declared for each entry, so an entry missing either
						// one gets 0L. A repeated key makes Dictionary.Add throw, as in the int
						// map.
						var pair_key = 0L;
						var pair_value = 0L;
						uint entryTag;
						while ((entryTag = reader.ReadTag()) != 0)
						{
							switch (entryTag)
							{
								case 8:
								{
									pair_key = reader.ReadInt64();
								}
								break;
								case 16:
								{
									pair_value = reader.ReadInt64();
								}
								break;
								default:
									reader.SkipLastField();
									break;
							}
						}
						// The entry is added only when ReadMessageStart returned true, and it is
						// added before ReadMessageEnd closes the block.
						canReceivedAddSkillTradeResNums.Add(pair_key, pair_value);
						reader.ReadMessageEnd();
					}
				}
				break;
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						var pair_key = 0L;
						var pair_value = 0L;
						uint entryTag;
						while ((entryTag = reader.ReadTag()) != 0)
						{
							switch (entryTag)
							{
								case 8:
								{
									pair_key = reader.ReadInt64();
								}
								break;
								case 16:
								{
									pair_value = reader.ReadInt64();
								}
								break;
								default:
									reader.SkipLastField();
									break;
							}
						}
						totalAddSkillTradeResNums.Add(pair_key, pair_value);
						reader.ReadMessageEnd();
					}
				}
				break;
				default:
				{
					if (tag == 8032)
					{
						errCode = reader.ReadInt32();
					}
					else
						reader.SkipLastField();
				}
				break;
			}
		}
	}

	public void Reset()
	{
		errCode = 0;
		canReceivedAddSkillTradeResNums.Clear();
		totalAddSkillTradeResNums.Clear();
	}
}

public sealed class UpdateAddSkillTradeResNumsNtf:IMessage
{
	/// <summary>
	/// Uses the same two maps, tags and entry rules as GetAddSkillTradeResRewardAck, but has no
	/// errCode.
	/// </summary>
	public Dictionary<long,long> canReceivedAddSkillTradeResNums{get; private set;} = new Dictionary<long,long>();
	public Dictionary<long,long> totalAddSkillTradeResNums{get; private set;} = new Dictionary<long,long>();

	public void Encode(CodedOutputStream writer)
	{
		foreach(var pair in canReceivedAddSkillTradeResNums)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if(pair.Key != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(pair.Key);
			}
			if(pair.Value != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(pair.Value);
			}
			writer.WriteMessageEnd();
		}
		foreach(var pair in totalAddSkillTradeResNums)
		{
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if(pair.Key != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(pair.Key);
			}
			if(pair.Value != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(pair.Value);
			}
			writer.WriteMessageEnd();
		}
	}

	public void Decode(CodedInputStream reader)
	{
		canReceivedAddSkillTradeResNums.Clear();
		totalAddSkillTradeResNums.Clear();
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			switch (tag)
			{
				case 10:
				{
					if (reader.ReadMessageStart())
					{
						var pair_key = 0L;
						var pair_value = 0L;
						uint entryTag;
						while ((entryTag = reader.ReadTag()) != 0)
						{
							switch (entryTag)
							{
								case 8:
								{
									pair_key = reader.ReadInt64();
								}
								break;
								case 16:
								{
									pair_value = reader.ReadInt64();
								}
								break;
								default:
									reader.SkipLastField();
									break;
							}
						}
						canReceivedAddSkillTradeResNums.Add(pair_key, pair_value);
						reader.ReadMessageEnd();
					}
				}
				break;
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						var pair_key = 0L;
						var pair_value = 0L;
						uint entryTag;
						while ((entryTag = reader.ReadTag()) != 0)
						{
							switch (entryTag)
							{
								case 8:
								{
									pair_key = reader.ReadInt64();
								}
								break;
								case 16:
								{
									pair_value = reader.ReadInt64();
								}
								break;
								default:
									reader.SkipLastField();
									break;
							}
						}
						totalAddSkillTradeResNums.Add(pair_key, pair_value);
						reader.ReadMessageEnd();
					}
				}
				break;
				default:
					// Since there is no errCode field, tag 8032 lands here and is skipped like any
					// other unknown tag.
					reader.SkipLastField();
					break;
			}
		}
	}

	public void Reset()
	{
		canReceivedAddSkillTradeResNums.Clear();
		totalAddSkillTradeResNums.Clear();
	}
}

[ResponseType("ReceiveAddSkillTradeRewardAck")]
public sealed class ReceiveAddSkillTradeRewardReq:IMessage ,IRequest
{
	//玩家id
	public long playerId{get;set;}

	public void Encode(CodedOutputStream writer)
	{
		// playerId is the only field, field 1 (tag 8), and is omitted when 0, so a request with
		// playerId 0 encodes to an empty body.
		if(playerId != 0)
		{
			writer.WriteTag(8);
			writer.WriteInt64(playerId);
		}
	}

	public void Decode(CodedInputStream reader)
	{
		playerId = 0;
		uint tag;
		while ((tag = reader.ReadTag()) != 0)
		{
			if (tag == 8)
			{
				playerId = reader.ReadInt64();
			}
			else
				reader.SkipLastField();
		}
	}

	public void Reset()
	{
		playerId = 0;
	}
}
}
