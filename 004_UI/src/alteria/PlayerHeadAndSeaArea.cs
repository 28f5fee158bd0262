/*
 * Hand-coded protobuf messages for player profile and world state. Server notifications (IMessage)
 * cover power, head frames, sea areas, bans, login days, server time, logging and tips, while
 * request/ack pairs change the head, frame, display hero and language, claim a bind reward and
 * report a game score. Scalar fields are written only when they differ from their default. Decode
 * resets all fields and then dispatches on each tag until ReadTag returns 0, skipping unknown
 * tags, and Reset restores those defaults. Two notifications carry int-keyed dictionaries encoded
 * as repeated nested entry messages, and one carries a repeated string list.
 */
#pragma warning disable

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class UpdatePowerToCityNtf : IMessage
	{
		/// <summary>
		/// Read and written as a 64-bit varint under tag 8, so values beyond the int range survive
		/// the round trip.
		/// </summary>
		public long power { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (power != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(power);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			power = 0L;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						power = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			power = 0L;
		}
	}

	/// <summary>
	/// The attribute pairs this request with ChangePlayerHeadAck, whose matching fields carry the
	/// same tags (8 and 18).
	/// </summary>
	[ResponseType("ChangePlayerHeadAck")]
	public sealed class ChangePlayerHeadReq : IRequest
	{
		public int headCfgId { get; set; }
		/// <summary>
		/// Initialised to empty rather than null so the default agrees with Decode's reset; an
		/// empty URL is never sent and reads back as "".
		/// </summary>
		public string customHeadUrl { get; set; } = "";
		
		public void Encode(CodedOutputStream writer)
		{
			if (headCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(headCfgId);
			}
			if (!string.IsNullOrEmpty(customHeadUrl))
			{
				// Tag 18 is (2 << 3) | 2, field 2 with length-delimited wire type, the form used
				// for strings.
				writer.WriteTag(18);
				writer.WriteString(customHeadUrl);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			// Decode's resets and Reset's assignments must list the same fields as Encode; a field
			// added to only one of them keeps stale values when an instance is reused.
			headCfgId = 0;
			customHeadUrl = "";
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						headCfgId = reader.ReadInt32();
						break;
					case 18:
						customHeadUrl = reader.ReadString();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			headCfgId = 0;
			customHeadUrl = "";
		}
	}

	public sealed class ChangePlayerHeadAck : IResponse
	{
		public int errCode { get; set; }
		public int headCfgId { get; set; }
		public string customHeadUrl { get; set; } = "";
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			// errCode goes on the wire before headCfgId, but Decode matches by tag, so the write
			// order has no effect on the result.
			if (headCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(headCfgId);
			}
			if (!string.IsNullOrEmpty(customHeadUrl))
			{
				writer.WriteTag(18);
				writer.WriteString(customHeadUrl);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			headCfgId = 0;
			customHeadUrl = "";
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						headCfgId = reader.ReadInt32();
						break;
					case 18:
						customHeadUrl = reader.ReadString();
						break;
					case 8032:
						errCode = reader.ReadInt32();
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
			headCfgId = 0;
			customHeadUrl = "";
		}
	}

	[ResponseType("UsePlayerHeadFrameAck")]
	public sealed class UsePlayerHeadFrameReq : IRequest
	{
		/// <summary>
		/// Sent as field 1, so the ack's frameCfgId under the same tag 8 lines up with it.
		/// </summary>
		public int frameCfgId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (frameCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(frameCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			frameCfgId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						frameCfgId = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			frameCfgId = 0;
		}
	}

	public sealed class UsePlayerHeadFrameAck : IResponse
	{
		public int errCode { get; set; }
		public int frameCfgId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (frameCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(frameCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			frameCfgId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						frameCfgId = reader.ReadInt32();
						break;
					case 8032:
						errCode = reader.ReadInt32();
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
			frameCfgId = 0;
		}
	}

	public sealed class UnlockHeadFrameNtf : IMessage
	{
		/// <summary>
		/// The private setter keeps one dictionary instance for the object's life; Decode and Reset
		/// clear it in place rather than replacing it.
		/// </summary>
		public Dictionary<int, long> unlockFrameCfgIds { get; private set; } = new Dictionary<int, long>();
		public int frameCfgId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			// Each entry becomes one tag-10 (field 1, length-delimited) nested message with the
			// key as field 1 and the value as field 2, in the dictionary's enumeration order. A
			// zero key or value is left out of the entry and decodes back as 0.
			foreach (KeyValuePair<int, long> entry in unlockFrameCfgIds)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (entry.Key != 0)
				{
				    writer.WriteTag(8);
				    writer.WriteInt32(entry.Key);
				}
				if (entry.Value != 0)
				{
				    writer.WriteTag(16);
				    writer.WriteInt64(entry.Value);
				}
				
				writer.WriteMessageEnd();
				
			}
			// Tag 16 here is field 2 of the outer message; it does not clash with the value tag 16
			// inside an entry because that one is read only in the nested loop.
			if (frameCfgId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(frameCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			unlockFrameCfgIds.Clear();
			frameCfgId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						// When ReadMessageStart returns false the entry is dropped and the outer
						// loop reads the next tag.
						if(reader.ReadMessageStart())
						{
						    int key = 0;
						    long value = 0L;
						    // The inner loop reuses tag and stops when ReadTag returns 0 at the
						    // entry's end; key and value start at 0, so an entry missing either
						    // field still yields a pair.
						    while ((tag = reader.ReadTag()) != 0)
						    {
						        switch (tag)
						        {
						            case 8:
						                key = reader.ReadInt32();
						                break;
						            case 16:
						                value = reader.ReadInt64();
						                break;
						            default:
						                reader.SkipLastField();
						                break;
						        }
						    }
						    
						    // Dictionary.Add throws ArgumentException if two entries in one
						    // message share a key; the Clear at the top keeps keys from an earlier
						    // decode from clashing.
						    unlockFrameCfgIds.Add(key, value);
						    reader.ReadMessageEnd(false);
						}
						break;
					case 16:
						frameCfgId = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			unlockFrameCfgIds.Clear();
			frameCfgId = 0;
		}
	}

	public sealed class UpdatePvpKilledNumsNtf : IMessage
	{
		public long pvpKilledNums { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (pvpKilledNums != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(pvpKilledNums);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			pvpKilledNums = 0L;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						pvpKilledNums = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			pvpKilledNums = 0L;
		}
	}

	public sealed class UpdateSeaAreaNtf : IMessage
	{
		/// <summary>
		/// Both properties are enums sent as varints through an int cast; None is treated as the
		/// default and is not written.
		/// </summary>
		public SeaAreaFlag seaArea { get; set; }
		public SeaAreaFlag originSeaArea { get; set; }
		
		
		public void Encode(CodedOutputStream writer)
		{
			if (seaArea != SeaAreaFlag.None)
			{
				writer.WriteTag(8);
				writer.WriteEnum((int)seaArea);
			}
			if (originSeaArea != SeaAreaFlag.None)
			{
				writer.WriteTag(16);
				writer.WriteEnum((int)originSeaArea);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			seaArea = SeaAreaFlag.None;
			originSeaArea = SeaAreaFlag.None;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						// The cast accepts any integer, so a number with no matching SeaAreaFlag
						// member is stored as is rather than rejected.
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					case 16:
						originSeaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			seaArea = SeaAreaFlag.None;
			originSeaArea = SeaAreaFlag.None;
		}
	}

	public sealed class UpdateOriginSeaAreaInfoNtf : IMessage
	{
		/// <summary>
		/// Uses the same entry layout as the head-frame map (tag 10 entries, key tag 8, value tag
		/// 16), but with int32 values instead of int64.
		/// </summary>
		public Dictionary<int, int> originSeaAreaInfos { get; private set; } = new Dictionary<int, int>();
		
		public void Encode(CodedOutputStream writer)
		{
			foreach (KeyValuePair<int, int> entry in originSeaAreaInfos)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (entry.Key != 0)
				{
				    writer.WriteTag(8);
				    writer.WriteInt32(entry.Key);
				}
				if (entry.Value != 0)
				{
				    writer.WriteTag(16);
				    writer.WriteInt32(entry.Value);
				}
				
				writer.WriteMessageEnd();
				
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			originSeaAreaInfos.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						if(reader.ReadMessageStart())
						{
						    int key = 0;
						    int value = 0;
						    while ((tag = reader.ReadTag()) != 0)
						    {
						        switch (tag)
						        {
						            case 8:
						                key = reader.ReadInt32();
						                break;
						            case 16:
						                value = reader.ReadInt32();
						                break;
						            default:
						                reader.SkipLastField();
						                break;
						        }
						    }
						    
						    // As with the head-frame map, a repeated key within one message makes
						    // Add throw.
						    originSeaAreaInfos.Add(key, value);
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
			originSeaAreaInfos.Clear();
		}
	}

	public sealed class UpdateHeadInfoNtf : IMessage
	{
		public string customHeadUrl { get; set; } = "";
		/// <summary>
		/// A 64-bit varint at field 2 (tag 16); 0 is the default and is not written.
		/// </summary>
		public long headBanExpireTime { get; set; }
		public int headCfgId { get; set; }
		
		
		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(customHeadUrl))
			{
				// Tag 10 is field 1, length-delimited, so this string comes first, followed by
				// fields 2 and 3 as varints.
				writer.WriteTag(10);
				writer.WriteString(customHeadUrl);
			}
			if (headBanExpireTime != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(headBanExpireTime);
			}
			if (headCfgId != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(headCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			customHeadUrl = "";
			headBanExpireTime = 0L;
			headCfgId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						customHeadUrl = reader.ReadString();
						break;
					case 16:
						headBanExpireTime = reader.ReadInt64();
						break;
					case 24:
						headCfgId = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			customHeadUrl = "";
			headBanExpireTime = 0L;
			headCfgId = 0;
		}
	}

	public sealed class UpdateBanNameNtf : IMessage
	{
		public long nameBanExpireTime { get; set; }
		/// <summary>
		/// Defaults to empty; only a non-empty name is sent, under tag 18 (field 2,
		/// length-delimited).
		/// </summary>
		public string name { get; set; } = "";
		
		public void Encode(CodedOutputStream writer)
		{
			if (nameBanExpireTime != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(nameBanExpireTime);
			}
			if (!string.IsNullOrEmpty(name))
			{
				writer.WriteTag(18);
				writer.WriteString(name);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			nameBanExpireTime = 0L;
			name = "";
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						nameBanExpireTime = reader.ReadInt64();
						break;
					case 18:
						name = reader.ReadString();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			nameBanExpireTime = 0L;
			name = "";
		}
	}

	/// <summary>
	/// The attribute names ChangeDisplayHeroAck as the reply, which carries heroCfgId under the
	/// same tag 8 along with errCode at 8032.
	/// </summary>
	[ResponseType("ChangeDisplayHeroAck")]
	public sealed class ChangeDisplayHeroReq : IRequest
	{
		public int heroCfgId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (heroCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(heroCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			heroCfgId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						heroCfgId = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			heroCfgId = 0;
		}
	}

	public sealed class ChangeDisplayHeroAck : IResponse
	{
		public int errCode { get; set; }
		public int heroCfgId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (heroCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(heroCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			heroCfgId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						heroCfgId = reader.ReadInt32();
						break;
					case 8032:
						errCode = reader.ReadInt32();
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
			heroCfgId = 0;
		}
	}

	public sealed class LoginDaysChangedNtf : IMessage
	{
		/// <summary>
		/// Sent as field 1; a count of 0 is omitted, and a decoder then keeps the default 0.
		/// </summary>
		public int consecLoginDays { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (consecLoginDays != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(consecLoginDays);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			consecLoginDays = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						consecLoginDays = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			consecLoginDays = 0;
		}
	}

	public sealed class UpdateSeaAreaOpenTimeNtf : IMessage
	{
		public SeaAreaFlag seaArea { get; set; }
		/// <summary>
		/// A 64-bit varint under tag 16 (field 2); the enum field before it uses tag 8.
		/// </summary>
		public long openTime { get; set; }
		
		
		public void Encode(CodedOutputStream writer)
		{
			if (seaArea != SeaAreaFlag.None)
			{
				writer.WriteTag(8);
				writer.WriteEnum((int)seaArea);
			}
			if (openTime != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(openTime);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			seaArea = SeaAreaFlag.None;
			openTime = 0L;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					case 16:
						openTime = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			seaArea = SeaAreaFlag.None;
			openTime = 0L;
		}
	}

	[ResponseType("ChangeLangAck")]
	public sealed class ChangeLangReq : IRequest
	{
		/// <summary>
		/// Only a non-empty value is sent, as tag 10 (field 1, length-delimited); an empty or null
		/// lang produces an empty body.
		/// </summary>
		public string lang { get; set; } = "";
		
		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(lang))
			{
				writer.WriteTag(10);
				writer.WriteString(lang);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			lang = "";
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						lang = reader.ReadString();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			lang = "";
		}
	}

	public sealed class ChangeLangAck : IResponse
	{
		public int errCode { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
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
				switch (tag)
				{
					case 8032:
						errCode = reader.ReadInt32();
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
		}
	}

	[ResponseType("ReceiveBindRewardAck")]
	public sealed class ReceiveBindRewardReq : IRequest
	{
		
		/// <summary>
		/// No fields, so the encoded request is empty and decoding only skips whatever tags arrive.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
		}
		
		public void Decode(CodedInputStream reader)
		{
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
		}
	}

	public sealed class ReceiveBindRewardAck : IResponse
	{
		public int errCode { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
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
				switch (tag)
				{
					case 8032:
						errCode = reader.ReadInt32();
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
		}
	}

	public sealed class SetLogEnableNtf : IMessage
	{
		public bool enable { get; set; }
		public int logLevel { get; set; }
		
		
		public void Encode(CodedOutputStream writer)
		{
			// A false bool is the default and is omitted, so only true goes on the wire; a message
			// without tag 8 decodes as enable == false.
			if (enable)
			{
				writer.WriteTag(8);
				writer.WriteBool(enable);
			}
			if (logLevel != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(logLevel);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			enable = false;
			logLevel = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						enable = reader.ReadBool();
						break;
					case 16:
						logLevel = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			enable = false;
			logLevel = 0;
		}
	}

	[ResponseType("GameScoreAck")]
	public sealed class GameScoreReq : IRequest
	{
		/// <summary>
		/// Fields 1–3 are all varints: tag 8 for score, 16 for bySubmit and 24 = (3 &lt;&lt; 3) | 0
		/// for openWay.
		/// </summary>
		public int score { get; set; }
		public bool bySubmit { get; set; }
		public int openWay { get; set; }
		
		
		public void Encode(CodedOutputStream writer)
		{
			if (score != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(score);
			}
			// Written only when true; false and absent decode the same.
			if (bySubmit)
			{
				writer.WriteTag(16);
				writer.WriteBool(bySubmit);
			}
			if (openWay != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(openWay);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			score = 0;
			bySubmit = false;
			openWay = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						score = reader.ReadInt32();
						break;
					case 16:
						bySubmit = reader.ReadBool();
						break;
					case 24:
						openWay = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			score = 0;
			bySubmit = false;
			openWay = 0;
		}
	}

	public sealed class GameScoreAck : IResponse
	{
		public int errCode { get; set; }
		/// <summary>
		/// Returned under tag 8, the same field number the request uses for score.
		/// </summary>
		public int score { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (score != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(score);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			score = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						score = reader.ReadInt32();
						break;
					case 8032:
						errCode = reader.ReadInt32();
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
			score = 0;
		}
	}

	public sealed class UpdateServerTimeNtf : IMessage
	{
		/// <summary>
		/// A 64-bit varint under tag 8; a value of 0 is not written and decodes back as 0.
		/// </summary>
		public long serverTs { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (serverTs != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(serverTs);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			serverTs = 0L;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						serverTs = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			serverTs = 0L;
		}
	}

	public sealed class PopTipsNtf : IMessage
	{
		public string tid { get; set; } = "";
		/// <summary>
		/// The private setter keeps one list instance; Decode and Reset clear it in place.
		/// </summary>
		public List<string> args { get; private set; } = new List<string>();
		
		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(tid))
			{
				writer.WriteTag(10);
				writer.WriteString(tid);
			}
				// Unlike tid, list items are written even when empty, one tag-18 field per item in
				// list order, so an empty argument still comes back as its own element.
				foreach (string item in args)
				{
					writer.WriteTag(18);
					writer.WriteString(item);
				}
					
		}
		
		public void Decode(CodedInputStream reader)
		{
			tid = "";
			args.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						tid = reader.ReadString();
						break;
					// Each tag-18 occurrence appends one item, keeping the sender's order; the
					// Clear above makes Decode replace the list rather than extend it.
					case 18:
						string temp;
						temp = reader.ReadString();
						args.Add(temp);
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			tid = "";
			args.Clear();
		}
	}


}
