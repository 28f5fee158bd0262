/*
 * Defines union and unit-notification messages that turn themselves into the protobuf wire format
 * and back through CodedOutputStream and CodedInputStream. Each tag is (field number << 3) | wire
 * type. Encode writes a scalar field only when it differs from its default, and writes collections
 * either as repeated length-delimited entries or as one packed block. Decode first resets every
 * field, then reads tags until ReadTag returns 0 and skips any tag it does not know. A parent type
 * writes a child by emitting a tag, calling WriteMessageStart, calling the child's Encode and then
 * WriteMessageEnd; on decode it wraps the child's Decode in ReadMessageStart and ReadMessageEnd.
 * Reset restores the same state that Decode starts from, so one instance can be reused across
 * messages.
 */
namespace alteria
{
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;

	/// <summary>
	/// Holds two int-keyed maps and a donation list. The maps go out as protobuf map entries (key
	/// in field 1, value in field 2) under fields 1 and 2, and the list goes out as embedded
	/// UnionDonateInfo messages under field 3.
	/// </summary>
	public sealed class UnionWarehouseInfo : IMessage
	{
		public Dictionary<int, int> donateItems { get; private set; } = new Dictionary<int, int>();
		public Dictionary<int, long> donateItemTimes { get; private set; } = new Dictionary<int, long>();
		public List<UnionDonateInfo> donateRecord { get; private set; } = new List<UnionDonateInfo>();
		public void Encode(CodedOutputStream writer)
		{
			// Each pair becomes its own length-delimited entry under tag 10 (field 1, wire type
			// 2). A key or value of 0 is left out of the entry, so the pair (0, 0) encodes as an
			// empty entry, and the reader's 0 defaults turn it back into (0, 0).
			foreach (var v in donateItems)
			{
				var v1 = v.Key;
				var v2 = v.Value;
				writer.WriteTag(10u);
				writer.WriteMessageStart();
				if (v1 != 0)
				{
					writer.WriteTag(8u);
					writer.WriteInt32(v1);
				}
				if (v2 != 0)
				{
					writer.WriteTag(16u);
					writer.WriteInt32(v2);
				}
				writer.WriteMessageEnd();
			}
			// This map uses the same entry layout under tag 18 (field 2), with an int64 value. For
			// example, the pair (5, 0L) writes only the key, and Decode restores 0L from its
			// starting value.
			foreach (var v in donateItemTimes)
			{
				var v1 = v.Key;
				var v2 = v.Value;
				writer.WriteTag(18u);
				writer.WriteMessageStart();
				if (v1 != 0)
				{
					writer.WriteTag(8u);
					writer.WriteInt32(v1);
				}
				if (v2 != 0L)
				{
					writer.WriteTag(16u);
					writer.WriteInt64(v2);
				}
				writer.WriteMessageEnd();
			}
			// An entry is written for every element, including a null one, which goes out as an
			// empty message. Decode turns such an entry into a default UnionDonateInfo, not null.
			foreach (var v in donateRecord)
			{
				writer.WriteTag(26u);
				writer.WriteMessageStart();
				if (v != null)
				{
					v.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(CodedInputStream reader)
		{
			// Clearing first means that decoding into a reused instance replaces its content
			// instead of adding to what an earlier message left.
			this.donateItems.Clear();
			this.donateItemTimes.Clear();
			this.donateRecord.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
				case 10:
					{
						// The inner loop reads the entry's tags until ReadTag returns 0, and only
						// then is ReadMessageEnd called. It reuses the outer tag variable, which
						// is harmless because the outer while condition reads a new tag before it
						// compares.
						if(reader.ReadMessageStart())
						{
							var k = 0;
							var v = 0;
							while((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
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
							// If the entry has no key or value field, that part stays 0.
							// Dictionary.Add throws ArgumentException when the same key arrives
							// twice in one stream, whereas an indexer assignment would keep the
							// later value.
							this.donateItems.Add(k, v);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				case 18:
					{
						if(reader.ReadMessageStart())
						{
							var k = 0;
							var v = 0L;
							while((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
								case 8:
									{
										k = reader.ReadInt32();
										break;
									}
								case 16:
									{
										v = reader.ReadInt64();
										break;
									}
								default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}
							this.donateItemTimes.Add(k, v);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				case 26:
					{
						// The record is created before ReadMessageStart, so it is added to the
						// list even when that call returns false, and that slot then holds a
						// default record.
						var v = new UnionDonateInfo();
						if(reader.ReadMessageStart())
						{
							v.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						this.donateRecord.Add(v);
					}
					break;
				default:
					{
						// Unknown tags are skipped according to their wire type, so an
						// unrecognised field does not stop decoding the fields after it.
						reader.SkipLastField();
						break;
					}
				}
			}
		}
		/// <summary>
		/// Reset empties the same three collections that Decode clears. The collection objects stay
		/// the same, because the getters have private setters.
		/// </summary>
		public void Reset()
		{
			this.donateItems.Clear();
			this.donateItemTimes.Clear();
			this.donateRecord.Clear();
		}
	}

	/// <summary>
	/// A flat record with five scalars in fields 1 to 5. Each tag is field &lt;&lt; 3 with wire
	/// type 0 (varint); for example, field 3 gives 3 &lt;&lt; 3 = 24.
	/// </summary>
	public sealed class UnionDonateInfo : IMessage
	{
		public long playerID { get; set; }
		public long donateTime { get; set; }
		public int donateItemID { get; set; }
		public long donateCount { get; set; }
		public long mpNum { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.playerID;
			if (v1 != 0L)
			{
				writer.WriteTag(8u);
				writer.WriteInt64(v1);
			}
			var v2 = this.donateTime;
			if (v2 != 0L)
			{
				writer.WriteTag(16u);
				writer.WriteInt64(v2);
			}
			var v3 = this.donateItemID;
			if (v3 != 0)
			{
				writer.WriteTag(24u);
				writer.WriteInt32(v3);
			}
			var v4 = this.donateCount;
			if (v4 != 0L)
			{
				writer.WriteTag(32u);
				writer.WriteInt64(v4);
			}
			var v5 = this.mpNum;
			if (v5 != 0L)
			{
				writer.WriteTag(40u);
				writer.WriteInt64(v5);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			// Defaults are set before the loop because Encode leaves out zeros. A record with only
			// donateItemID = 7 arrives as tag 24 alone, and the other four fields must read as 0L.
			this.playerID = 0L;
			this.donateTime = 0L;
			this.donateItemID = 0;
			this.donateCount = 0L;
			this.mpNum = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.playerID = reader.ReadInt64();
						break;
					}
				case 16:
					{
						this.donateTime = reader.ReadInt64();
						break;
					}
				case 24:
					{
						this.donateItemID = reader.ReadInt32();
						break;
					}
				case 32:
					{
						this.donateCount = reader.ReadInt64();
						break;
					}
				case 40:
					{
						this.mpNum = reader.ReadInt64();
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
		public void Reset()
		{
			this.playerID = 0L;
			this.donateTime = 0L;
			this.donateItemID = 0;
			this.donateCount = 0L;
			this.mpNum = 0L;
		}
	}

	/// <summary>
	/// Wraps one optional UnionTechResearchingInfo under field 1. A null reference writes nothing,
	/// and Decode leaves the reference null unless tag 10 appears.
	/// </summary>
	public sealed class UnionSpeedUpExtraInfo : IMessage
	{
		public UnionTechResearchingInfo researchingInfo { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.researchingInfo;
			if (v1 != null)
			{
				writer.WriteTag(10u);
				writer.WriteMessageStart();
				if (v1 != null)
				{
					v1.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.researchingInfo = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 10:
					{
						// The object is assigned before ReadMessageStart, so a tag 10 in the
						// stream yields a non-null default object even when that call returns
						// false.
						this.researchingInfo = new UnionTechResearchingInfo();
						if(reader.ReadMessageStart())
						{
							this.researchingInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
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
		public void Reset()
		{
			this.researchingInfo = null;
		}
	}

	/// <summary>
	/// A log entry made of an int32 id, two int64 values and a repeated string list in field 4 (tag
	/// 34 = 4 &lt;&lt; 3 | 2).
	/// </summary>
	public sealed class UnionLogInfo : IMessage
	{
		public int logID { get; set; }
		public long logTime { get; set; }
		public long playerID { get; set; }
		public List<string> contentArgs { get; private set; } = new List<string>();
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.logID;
			if (v1 != 0)
			{
				writer.WriteTag(8u);
				writer.WriteInt32(v1);
			}
			var v2 = this.logTime;
			if (v2 != 0L)
			{
				writer.WriteTag(16u);
				writer.WriteInt64(v2);
			}
			var v3 = this.playerID;
			if (v3 != 0L)
			{
				writer.WriteTag(24u);
				writer.WriteInt64(v3);
			}
			// Unlike the scalar fields, every string is written, empty ones included. A list such
			// as ["a", "", "b"] therefore keeps its three positions through Encode and Decode.
			foreach (var v in this.contentArgs)
			{
				writer.WriteTag(34u);
				writer.WriteString(v);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.logID = 0;
			this.logTime = 0L;
			this.playerID = 0L;
			this.contentArgs.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.logID = reader.ReadInt32();
						break;
					}
				case 16:
					{
						this.logTime = reader.ReadInt64();
						break;
					}
				case 24:
					{
						this.playerID = reader.ReadInt64();
						break;
					}
				case 34:
					{
						// Each tag 34 adds one string in the order it appears in the stream, so
						// the list order matches the write order.
						string v = reader.ReadString();
						this.contentArgs.Add(v);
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
		public void Reset()
		{
			this.logID = 0;
			this.logTime = 0L;
			this.playerID = 0L;
			this.contentArgs.Clear();
		}
	}

	/// <summary>
	/// Both strings start as "", and Encode tests them with IsNullOrEmpty. A null or empty string
	/// is left out, so after Decode it reads back as "".
	/// </summary>
	public sealed class SendUnionMailByJoinedAtNtf : IMessage
	{
		public int mailTemplateNo { get; set; }
		public long joinedAt { get; set; }
		public string detailInfo { get; set; } = "";
		public string reason { get; set; } = "";
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.mailTemplateNo;
			if (v1 != 0)
			{
				writer.WriteTag(8u);
				writer.WriteInt32(v1);
			}
			var v2 = this.joinedAt;
			if (v2 != 0L)
			{
				writer.WriteTag(16u);
				writer.WriteInt64(v2);
			}
			var v3 = this.detailInfo;
			if (!string.IsNullOrEmpty(v3))
			{
				writer.WriteTag(26u);
				writer.WriteString(v3);
			}
			var v4 = this.reason;
			if (!string.IsNullOrEmpty(v4))
			{
				writer.WriteTag(34u);
				writer.WriteString(v4);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.mailTemplateNo = 0;
			this.joinedAt = 0L;
			this.detailInfo = "";
			this.reason = "";
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.mailTemplateNo = reader.ReadInt32();
						break;
					}
				case 16:
					{
						this.joinedAt = reader.ReadInt64();
						break;
					}
				case 26:
					{
						this.detailInfo = reader.ReadString();
						break;
					}
				case 34:
					{
						this.reason = reader.ReadString();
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
		public void Reset()
		{
			this.mailTemplateNo = 0;
			this.joinedAt = 0L;
			this.detailInfo = "";
			this.reason = "";
		}
	}

	/// <summary>
	/// Nine fields in field order 1 to 9: three int64 thresholds, then boolean flags and one int32.
	/// A flag is written only when it is true, and Decode resets it to false, so a flag not in the
	/// stream reads as false.
	/// </summary>
	public sealed class MemberSetting : IMessage
	{
		public long autoPromoteR4Power { get; set; }
		public long autoPromoteR3Power { get; set; }
		public long autoPromoteR2Power { get; set; }
		public bool autoPromoteR4 { get; set; }
		public bool autoPromoteR3 { get; set; }
		public bool autoPromoteR2 { get; set; }
		public int autoDemoteTime { get; set; }
		public bool autoDemote { get; set; }
		public bool autoKick { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.autoPromoteR4Power;
			if (v1 != 0L)
			{
				writer.WriteTag(8u);
				writer.WriteInt64(v1);
			}
			var v2 = this.autoPromoteR3Power;
			if (v2 != 0L)
			{
				writer.WriteTag(16u);
				writer.WriteInt64(v2);
			}
			var v3 = this.autoPromoteR2Power;
			if (v3 != 0L)
			{
				writer.WriteTag(24u);
				writer.WriteInt64(v3);
			}
			var v4 = this.autoPromoteR4;
			if (v4)
			{
				writer.WriteTag(32u);
				writer.WriteBool(v4);
			}
			var v5 = this.autoPromoteR3;
			if (v5)
			{
				writer.WriteTag(40u);
				writer.WriteBool(v5);
			}
			var v6 = this.autoPromoteR2;
			if (v6)
			{
				writer.WriteTag(48u);
				writer.WriteBool(v6);
			}
			var v7 = this.autoDemoteTime;
			if (v7 != 0)
			{
				writer.WriteTag(56u);
				writer.WriteInt32(v7);
			}
			var v8 = this.autoDemote;
			if (v8)
			{
				writer.WriteTag(64u);
				writer.WriteBool(v8);
			}
			var v9 = this.autoKick;
			if (v9)
			{
				writer.WriteTag(72u);
				writer.WriteBool(v9);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.autoPromoteR4Power = 0L;
			this.autoPromoteR3Power = 0L;
			this.autoPromoteR2Power = 0L;
			this.autoPromoteR4 = false;
			this.autoPromoteR3 = false;
			this.autoPromoteR2 = false;
			this.autoDemoteTime = 0;
			this.autoDemote = false;
			this.autoKick = false;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.autoPromoteR4Power = reader.ReadInt64();
						break;
					}
				case 16:
					{
						this.autoPromoteR3Power = reader.ReadInt64();
						break;
					}
				case 24:
					{
						this.autoPromoteR2Power = reader.ReadInt64();
						break;
					}
				case 32:
					{
						this.autoPromoteR4 = reader.ReadBool();
						break;
					}
				case 40:
					{
						this.autoPromoteR3 = reader.ReadBool();
						break;
					}
				case 48:
					{
						this.autoPromoteR2 = reader.ReadBool();
						break;
					}
				case 56:
					{
						this.autoDemoteTime = reader.ReadInt32();
						break;
					}
				case 64:
					{
						this.autoDemote = reader.ReadBool();
						break;
					}
				case 72:
					{
						this.autoKick = reader.ReadBool();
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
		public void Reset()
		{
			this.autoPromoteR4Power = 0L;
			this.autoPromoteR3Power = 0L;
			this.autoPromoteR2Power = 0L;
			this.autoPromoteR4 = false;
			this.autoPromoteR3 = false;
			this.autoPromoteR2 = false;
			this.autoDemoteTime = 0;
			this.autoDemote = false;
			this.autoKick = false;
		}
	}

	public sealed class UnionReserveInfo : IMessage
	{
		/// <summary>
		/// All four int32 values are left out when they are 0, so after Decode a 0 cannot be told
		/// apart from a value that was never sent.
		/// </summary>
		public int trapHour { get; set; }
		public int trapMinute { get; set; }
		public int pirateHour { get; set; }
		public int pirateMinute { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.trapHour;
			if (v1 != 0)
			{
				writer.WriteTag(8u);
				writer.WriteInt32(v1);
			}
			var v2 = this.trapMinute;
			if (v2 != 0)
			{
				writer.WriteTag(16u);
				writer.WriteInt32(v2);
			}
			var v3 = this.pirateHour;
			if (v3 != 0)
			{
				writer.WriteTag(24u);
				writer.WriteInt32(v3);
			}
			var v4 = this.pirateMinute;
			if (v4 != 0)
			{
				writer.WriteTag(32u);
				writer.WriteInt32(v4);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.trapHour = 0;
			this.trapMinute = 0;
			this.pirateHour = 0;
			this.pirateMinute = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.trapHour = reader.ReadInt32();
						break;
					}
				case 16:
					{
						this.trapMinute = reader.ReadInt32();
						break;
					}
				case 24:
					{
						this.pirateHour = reader.ReadInt32();
						break;
					}
				case 32:
					{
						this.pirateMinute = reader.ReadInt32();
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
		public void Reset()
		{
			this.trapHour = 0;
			this.trapMinute = 0;
			this.pirateHour = 0;
			this.pirateMinute = 0;
		}
	}

	/// <summary>
	/// A ship record with fourteen fields. Encode writes them in ascending field number, and the
	/// int list finishPirateLevel goes in as packed field 13, between fields 12 and 14.
	/// </summary>
	public sealed class UnionShipItemData : IMessage
	{
		public List<int> finishPirateLevel { get; private set; } = new List<int>();
		public long id { get; set; }
		public int level { get; set; }
		public long finishLevelTime { get; set; }
		public UnionShipState shipState { get; set; }
		public long repairFinishTime { get; set; }
		public int pirateLevel { get; set; }
		public long pirateStartTime { get; set; }
		public long pirateEndTime { get; set; }
		public bool isPirateOpened { get; set; }
		public int pirateStartLevel { get; set; }
		public long pirateRewardExpireTime { get; set; }
		public int serverID { get; set; }
		public long sceneID { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.id;
			if (v1 != 0L)
			{
				writer.WriteTag(8u);
				writer.WriteInt64(v1);
			}
			var v2 = this.level;
			if (v2 != 0)
			{
				writer.WriteTag(16u);
				writer.WriteInt32(v2);
			}
			var v3 = this.finishLevelTime;
			if (v3 != 0L)
			{
				writer.WriteTag(24u);
				writer.WriteInt64(v3);
			}
			// Encode leaves out the enum only when its numeric value is 0. Decode and Reset start
			// it from UnionShipState.Standby.
			var v4 = this.shipState;
			if (v4 != 0)
			{
				writer.WriteTag(40u);
				writer.WriteEnum((int)v4);
			}
			var v5 = this.repairFinishTime;
			if (v5 != 0L)
			{
				writer.WriteTag(48u);
				writer.WriteInt64(v5);
			}
			var v6 = this.pirateLevel;
			if (v6 != 0)
			{
				writer.WriteTag(56u);
				writer.WriteInt32(v6);
			}
			var v7 = this.pirateStartTime;
			if (v7 != 0L)
			{
				writer.WriteTag(64u);
				writer.WriteInt64(v7);
			}
			var v8 = this.pirateEndTime;
			if (v8 != 0L)
			{
				writer.WriteTag(72u);
				writer.WriteInt64(v8);
			}
			var v9 = this.isPirateOpened;
			if (v9)
			{
				writer.WriteTag(88u);
				writer.WriteBool(v9);
			}
			var v10 = this.pirateStartLevel;
			if (v10 != 0)
			{
				writer.WriteTag(96u);
				writer.WriteInt32(v10);
			}
			// The packed list is always written. Tag 106 is field 13 with wire type 2, and an
			// empty list still produces the tag and a zero-length block, which Decode reads as no
			// elements.
			writer.WriteTag(106u);
			writer.WriteMessageStart();
			foreach (var v in this.finishPirateLevel)
			{
				writer.WriteInt32(v);
			}
			writer.WriteMessageEnd();
			var v11 = this.pirateRewardExpireTime;
			if (v11 != 0L)
			{
				writer.WriteTag(112u);
				writer.WriteInt64(v11);
			}
			var v12 = this.serverID;
			if (v12 != 0)
			{
				writer.WriteTag(120u);
				writer.WriteInt32(v12);
			}
			var v13 = this.sceneID;
			if (v13 != 0L)
			{
				// Tag 128 is field 16 with wire type 0 (16 << 3 = 128). Because it is larger than
				// 127, its varint takes two bytes, unlike every other tag in these types.
				writer.WriteTag(128u);
				writer.WriteInt64(v13);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.id = 0L;
			this.level = 0;
			this.finishLevelTime = 0L;
			this.shipState = UnionShipState.Standby;
			this.repairFinishTime = 0L;
			this.pirateLevel = 0;
			this.pirateStartTime = 0L;
			this.pirateEndTime = 0L;
			this.isPirateOpened = false;
			this.pirateStartLevel = 0;
			this.finishPirateLevel.Clear();
			this.pirateRewardExpireTime = 0L;
			this.serverID = 0;
			this.sceneID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.id = reader.ReadInt64();
						break;
					}
				case 16:
					{
						this.level = reader.ReadInt32();
						break;
					}
				case 24:
					{
						this.finishLevelTime = reader.ReadInt64();
						break;
					}
				case 40:
					{
						// Casting the int from ReadEnum gives unnamed UnionShipState values for
						// numbers the enum does not define, instead of failing.
						this.shipState = (UnionShipState)reader.ReadEnum();
						break;
					}
				case 48:
					{
						this.repairFinishTime = reader.ReadInt64();
						break;
					}
				case 56:
					{
						this.pirateLevel = reader.ReadInt32();
						break;
					}
				case 64:
					{
						this.pirateStartTime = reader.ReadInt64();
						break;
					}
				case 72:
					{
						this.pirateEndTime = reader.ReadInt64();
						break;
					}
				case 88:
					{
						this.isPirateOpened = reader.ReadBool();
						break;
					}
				case 96:
					{
						this.pirateStartLevel = reader.ReadInt32();
						break;
					}
				case 106:
					{
						// Elements are read as int32 until ReachedLimit marks the end of the
						// block. Only the packed form is read: an unpacked element would arrive as
						// tag 104 (13 << 3 | 0), go to SkipLastField and be dropped.
						if(reader.ReadMessageStart())
						{
							while(!reader.ReachedLimit)
							{
								var v = reader.ReadInt32();
								this.finishPirateLevel.Add(v);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
				case 112:
					{
						this.pirateRewardExpireTime = reader.ReadInt64();
						break;
					}
				case 120:
					{
						this.serverID = reader.ReadInt32();
						break;
					}
				case 128:
					{
						this.sceneID = reader.ReadInt64();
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
		public void Reset()
		{
			this.id = 0L;
			this.level = 0;
			this.finishLevelTime = 0L;
			this.shipState = UnionShipState.Standby;
			this.repairFinishTime = 0L;
			this.pirateLevel = 0;
			this.pirateStartTime = 0L;
			this.pirateEndTime = 0L;
			this.isPirateOpened = false;
			this.pirateStartLevel = 0;
			this.finishPirateLevel.Clear();
			this.pirateRewardExpireTime = 0L;
			this.serverID = 0;
			this.sceneID = 0L;
		}
	}

	/// <summary>
	/// A skill log line made of a time, a player name and a skill id in fields 1 to 3. The name
	/// uses tag 18, which is field 2 with the length-delimited wire type.
	/// </summary>
	public sealed class UnionSkillLogInfo : IMessage
	{
		public long logTime { get; set; }
		public string playerName { get; set; } = "";
		public int skillID { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.logTime;
			if (v1 != 0L)
			{
				writer.WriteTag(8u);
				writer.WriteInt64(v1);
			}
			var v2 = this.playerName;
			if (!string.IsNullOrEmpty(v2))
			{
				writer.WriteTag(18u);
				writer.WriteString(v2);
			}
			var v3 = this.skillID;
			if (v3 != 0)
			{
				writer.WriteTag(24u);
				writer.WriteInt32(v3);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.logTime = 0L;
			this.playerName = "";
			this.skillID = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.logTime = reader.ReadInt64();
						break;
					}
				case 18:
					{
						this.playerName = reader.ReadString();
						break;
					}
				case 24:
					{
						this.skillID = reader.ReadInt32();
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
		public void Reset()
		{
			this.logTime = 0L;
			this.playerName = "";
			this.skillID = 0;
		}
	}
	/// <summary>
	/// Holds skill levels, trigger data and logs. The two maps use map entries under fields 1 and
	/// 2, and the logs are embedded UnionSkillLogInfo messages under field 3.
	/// </summary>
	[Bson.BsonModel]
	public sealed class UnionSkillData : IMessage
	{
		public Dictionary<int, int> skillLevels { get; private set; } = new Dictionary<int, int>();
		public Dictionary<int, SkillTriggerData> skillTriggerInfos { get; private set; } = new Dictionary<int, SkillTriggerData>();
		public List<UnionSkillLogInfo> skillLogs { get; private set; } = new List<UnionSkillLogInfo>();
		public void Encode(CodedOutputStream writer)
		{
			foreach (var v in this.skillLevels)
			{
				var v1 = v.Key;
				var v2 = v.Value;
				writer.WriteTag(10u);
				writer.WriteMessageStart();
				if (v1 != 0)
				{
					writer.WriteTag(8u);
					writer.WriteInt32(v1);
				}
				if (v2 != 0)
				{
					writer.WriteTag(16u);
					writer.WriteInt32(v2);
				}
				writer.WriteMessageEnd();
			}
			// Here the map value is itself a message, so each entry nests a second message under
			// tag 18. A null value writes only the key, and Decode then stores null for that key,
			// so the null survives the round trip.
			foreach (var v in this.skillTriggerInfos)
			{
				var v1 = v.Key;
				var v2 = v.Value;
				writer.WriteTag(18u);
				writer.WriteMessageStart();
				if (v1 != 0)
				{
					writer.WriteTag(8u);
					writer.WriteInt32(v1);
				}
				if (v2 != null)
				{
					writer.WriteTag(18u);
					writer.WriteMessageStart();
					if (v2 != null)
					{
						v2.Encode(writer);
					}
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
			foreach (var v in this.skillLogs)
			{
				writer.WriteTag(26u);
				writer.WriteMessageStart();
				if (v != null)
				{
					v.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(CodedInputStream reader)
		{
			// Clearing the three collections here keeps a reused instance from holding entries
			// left by an earlier message.
			this.skillLevels.Clear();
			this.skillTriggerInfos.Clear();
			this.skillLogs.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
				case 10:
					{
						if(reader.ReadMessageStart())
						{
							var k = 0;
							var v = 0;
							while((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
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
							// If the entry has no value field, the level stays 0. A key that
							// repeats in the stream makes Dictionary.Add throw.
							this.skillLevels.Add(k, v);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				case 18:
					{
						if(reader.ReadMessageStart())
						{
							var k = 0;
							// v stays null unless tag 18 appears inside the entry, which gives the
							// null case written by Encode. If tag 18 appears twice, the second
							// object replaces the first.
							var v = (SkillTriggerData)null;
							while((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
								case 8:
									{
										k = reader.ReadInt32();
										break;
									}
								case 18:
									{
										v = new SkillTriggerData();
										if(reader.ReadMessageStart())
										{
											v.Decode(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									}
								default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}
							// Add also throws here on a repeated key, and it can store a null
							// value.
							this.skillTriggerInfos.Add(k, v);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				case 26:
					{
						// As with the donation records, an entry is added even when
						// ReadMessageStart returns false, so the log list keeps one default item
						// per tag 26.
						var v = new UnionSkillLogInfo();
						if(reader.ReadMessageStart())
						{
							v.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						this.skillLogs.Add(v);
					}
					break;
				default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}
		public void Reset()
		{
			this.skillLevels.Clear();
			this.skillTriggerInfos.Clear();
			this.skillLogs.Clear();
		}
	}

	/// <summary>
	/// A single enum in field 1. Decode and Reset start it from TroopBattleType.None, and Encode
	/// leaves it out only when its numeric value is 0.
	/// </summary>
	public sealed class UnionSkillExtraInfo : IMessage
	{
		public TroopBattleType battleType { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.battleType;
			if (v1 != 0)
			{
				writer.WriteTag(8u);
				writer.WriteEnum((int)v1);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.battleType = TroopBattleType.None;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.battleType = (TroopBattleType)reader.ReadEnum();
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
		public void Reset()
		{
			this.battleType = TroopBattleType.None;
		}
	}

	/// <summary>
	/// Task config id, int64 progress and a state enum in fields 1 to 3. The state starts from
	/// UnionPirateTaskState.CanClaim in Decode and Reset, and Encode leaves it out only when its
	/// numeric value is 0.
	/// </summary>
	public sealed class UnionPirateTaskData : IMessage
	{
		public int taskCfgID { get; set; }
		public long progress { get; set; }
		public UnionPirateTaskState state { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.taskCfgID;
			if (v1 != 0)
			{
				writer.WriteTag(8u);
				writer.WriteInt32(v1);
			}
			var v2 = this.progress;
			if (v2 != 0L)
			{
				writer.WriteTag(16u);
				writer.WriteInt64(v2);
			}
			var v3 = this.state;
			if (v3 != 0)
			{
				writer.WriteTag(24u);
				writer.WriteEnum((int)v3);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.taskCfgID = 0;
			this.progress = 0L;
			this.state = UnionPirateTaskState.CanClaim;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.taskCfgID = reader.ReadInt32();
						break;
					}
				case 16:
					{
						this.progress = reader.ReadInt64();
						break;
					}
				case 24:
					{
						this.state = (UnionPirateTaskState)reader.ReadEnum();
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
		public void Reset()
		{
			this.taskCfgID = 0;
			this.progress = 0L;
			this.state = UnionPirateTaskState.CanClaim;
		}
	}

	/// <summary>
	/// Each byte array is a separate length-delimited field 1 entry, with its bytes kept as they
	/// are. Decode adds the arrays in stream order, so the list order matches the write order.
	/// </summary>
	public sealed class CreateUnitsNtf : IMessage
	{
		public List<byte[]> unitBytes { get; private set; } = new List<byte[]>();
		public void Encode(CodedOutputStream writer)
		{
			foreach (var v in this.unitBytes)
			{
				writer.WriteTag(10u);
				writer.WriteBytes(v);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.unitBytes.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 10:
					{
						var v = reader.ReadBytes();
						this.unitBytes.Add(v);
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
		public void Reset()
		{
			this.unitBytes.Clear();
		}
	}
	/// <summary>
	/// The unit ids go out as one packed int64 block under field 1. The block is written even when
	/// the list is empty.
	/// </summary>
	public sealed class DestroyUnitsNtf : IMessage
	{
		public List<long> unitIDs { get; private set; } = new List<long>();
		public void Encode(CodedOutputStream writer)
		{
			writer.WriteTag(10u);
			writer.WriteMessageStart();
			foreach (var v in this.unitIDs)
			{
				writer.WriteInt64(v);
			}
			writer.WriteMessageEnd();
		}
		public void Decode(CodedInputStream reader)
		{
			this.unitIDs.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 10:
					{
						// Only the packed form is read. An unpacked id would arrive as tag 8 (1 <<
						// 3 | 0), go to SkipLastField and be dropped.
						if (reader.ReadMessageStart())
						{
							while(!reader.ReachedLimit)
							{
								var v = reader.ReadInt64();
								this.unitIDs.Add(v);
							}
							reader.ReadMessageEnd(false);
						}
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
		public void Reset()
		{
			this.unitIDs.Clear();
		}
	}

	/// <summary>
	/// A single unit id in field 1. An id of 0 is not written and reads back as 0L after Decode.
	/// </summary>
	public sealed class DestroyUnitNtf : IMessage
	{
		public long id { get; set; }
		public void Encode(CodedOutputStream writer)
		{
			var v1 = this.id;
			if (v1 != 0L)
			{
				writer.WriteTag(8u);
				writer.WriteInt64(v1);
			}
		}
		public void Decode(CodedInputStream reader)
		{
			this.id = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
					{
						this.id = reader.ReadInt64();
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
		public void Reset()
		{
			this.id = 0L;
		}
	}
}
