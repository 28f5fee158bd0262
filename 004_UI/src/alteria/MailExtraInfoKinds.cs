/*
 * Holds a set of message classes, each converting a group of mail-related properties to and from
 * protobuf wire format. Every class follows one pattern. Encode writes only non-default
 * properties, as a tag followed by the value, and wraps nested messages in WriteMessageStart and
 * WriteMessageEnd around the child's own Encode. Decode resets every property, then fills them
 * from tags until ReadTag yields 0, skipping tags it does not define. Reset restores those same
 * defaults. The classes nest: MailGvGExtraInfo holds two MailGvGPlayerInfo, and
 * MailKvkTowerExtraInfo holds a MailSummaryUnionInfo, which holds a Vec3.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	/// <summary>
	/// Tags are the field number times eight plus the wire type. For example, isWin is varint field
	/// 3 (3*8+0=24), and endowItemDatas is length-delimited field 6 (6*8+2=50).
	/// </summary>
	public sealed class MailTransportExtraInfo : IMessage
	{
		public long playerId { get; set; }
		public int shipCfgId { get; set; }
		public bool isWin { get; set; }
		public ReplayInfos replayInfo { get; set; }
		public bool isRevenge { get; set; }
		public List<EndowItemData> endowItemDatas { get; private set; } = new List<EndowItemData>();
		public bool isRobot { get; set; }
		/// <summary>
		/// Map field 8 (tag 66). Each pair is sent as one nested entry, with the key at entry tag 8
		/// and the value at entry tag 16.
		/// </summary>
		public Dictionary<long, long> plunderedInfos { get; private set; } = new Dictionary<long, long>();
		public long activityId { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (playerId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(playerId);
			}

			if (shipCfgId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(shipCfgId);
			}

			// Bools are written only when true, since Decode already resets them to false.
			if (isWin)
			{
				writer.WriteTag(24);
				writer.WriteBool(isWin);
			}

			if (replayInfo != null)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if (replayInfo != null) replayInfo.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (isRevenge)
			{
				writer.WriteTag(40);
				writer.WriteBool(isRevenge);
			}

			// A null element still writes an empty nested message. Decode turns that into a new,
			// empty EndowItemData, so a null element comes back as an object.
			foreach (var item in endowItemDatas)
			{
				writer.WriteTag(50);
				writer.WriteMessageStart();
				if (item != null) item.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (isRobot)
			{
				writer.WriteTag(56);
				writer.WriteBool(isRobot);
			}

			foreach (var item in plunderedInfos)
			{
				writer.WriteTag(66);
				writer.WriteMessageStart();
				// Zero keys and values are left out of the entry. The decoder's key_1 and value_1
				// start at 0, so a pair 0 → 5 is written with only the tag-16 value and read back
				// as 0 → 5.
				if (item.Key != 0L)
				{
					writer.WriteTag(8);
					writer.WriteInt64(item.Key);
				}

				if (item.Value != 0L)
				{
					writer.WriteTag(16);
					writer.WriteInt64(item.Value);
				}

				writer.WriteMessageEnd();
			}

			if (activityId != 0L)
			{
				writer.WriteTag(72);
				writer.WriteInt64(activityId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			// The collections are cleared in place because their setters are private, so decoding
			// again into the same instance leaves no stale items.
			playerId = 0L;
			shipCfgId = 0;
			isWin = false;
			replayInfo = null;
			isRevenge = false;
			endowItemDatas.Clear();
			isRobot = false;
			plunderedInfos.Clear();
			activityId = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						playerId = reader.ReadInt64();
						// Each case ends with continue, which goes back to the while loop to read
						// the next tag.
						continue;
					case 16:
						shipCfgId = reader.ReadInt32();
						continue;
					case 24:
						isWin = reader.ReadBool();
						continue;
					case 34:
						replayInfo = new ReplayInfos();
						if (reader.ReadMessageStart())
						{
							replayInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 40:
						isRevenge = reader.ReadBool();
						continue;
					case 50:
						// The item is added even when ReadMessageStart returns false, in which
						// case it keeps its defaults.
						EndowItemData item_0 = null;
						item_0 = new EndowItemData();
						if (reader.ReadMessageStart())
						{
							item_0.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						endowItemDatas.Add(item_0);
						continue;
					case 56:
						isRobot = reader.ReadBool();
						continue;
					// Unlike the repeated message field, nothing is added to the map when
					// ReadMessageStart returns false. Otherwise the inner loop reads key and value
					// until ReadTag yields 0.
					case 66:
						if (reader.ReadMessageStart())
						{
							long key_1 = 0L;
							long value_1 = 0L;
							uint tag_1;
							while((tag_1 = reader.ReadTag()) != 0)
							{
								switch (tag_1)
								{
									case 8:
										key_1 = reader.ReadInt64();
										continue;
									case 16:
										value_1 = reader.ReadInt64();
										continue;
									default:
										reader.SkipLastField();
										continue;
								}
							}
							// Dictionary.Add throws ArgumentException on a key already present. An
							// entry with no key field is stored under key 0.
							plunderedInfos.Add(key_1, value_1);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 72:
						activityId = reader.ReadInt64();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		/// <summary>
		/// Uses the same defaults as the start of Decode, so Encode writes nothing afterwards.
		/// </summary>
		public void Reset()
		{
			playerId = 0L;
			shipCfgId = 0;
			isWin = false;
			replayInfo = null;
			isRevenge = false;
			endowItemDatas.Clear();
			isRobot = false;
			plunderedInfos.Clear();
			activityId = 0L;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// Three varint fields, 1 to 3 (tags 8, 16, 24). MailGvGExtraInfo uses this class for both its
	/// left and right entries.
	/// </summary>
	public sealed class MailGvGPlayerInfo : IMessage
	{
		public long playerID { get; set; }
		public int index { get; set; }
		public bool isWin { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (playerID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(playerID);
			}

			if (index != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(index);
			}

			if (isWin)
			{
				writer.WriteTag(24);
				writer.WriteBool(isWin);
			}
		}

		/// <summary>
		/// Because of this reset, fields missing from the stream read back as 0 or false.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			playerID = 0L;
			index = 0;
			isWin = false;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						playerID = reader.ReadInt64();
						continue;
					case 16:
						index = reader.ReadInt32();
						continue;
					case 24:
						isWin = reader.ReadBool();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			playerID = 0L;
			index = 0;
			isWin = false;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// Two nested MailGvGPlayerInfo messages sit at fields 2 and 3 (tags 18 and 26), and the other
	/// four properties are varints. Each player is written by its own Encode between message start
	/// and end.
	/// </summary>
	public sealed class MailGvGExtraInfo : IMessage
	{
		public long activityId { get; set; }
		public MailGvGPlayerInfo leftPlayerInfo { get; set; }
		public MailGvGPlayerInfo rightPlayerInfo { get; set; }
		public GvGDir dir { get; set; }
		public long battleUniqueID { get; set; }
		public int battleIndex { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}

			if (leftPlayerInfo != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (leftPlayerInfo != null) leftPlayerInfo.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (rightPlayerInfo != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (rightPlayerInfo != null) rightPlayerInfo.Encode(writer);
				writer.WriteMessageEnd();
			}

			// dir is skipped when its numeric value is 0. Decode starts dir at GvGDir.Left, so an
			// omitted dir is read back as GvGDir.Left.
			if (dir != 0)
			{
				writer.WriteTag(32);
				writer.WriteEnum((int)dir);
			}

			if (battleUniqueID != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(battleUniqueID);
			}

			if (battleIndex != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt32(battleIndex);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0L;
			leftPlayerInfo = null;
			rightPlayerInfo = null;
			dir = GvGDir.Left;
			battleUniqueID = 0L;
			battleIndex = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						activityId = reader.ReadInt64();
						continue;
					case 18:
						leftPlayerInfo = new MailGvGPlayerInfo();
						if (reader.ReadMessageStart())
						{
							leftPlayerInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 26:
						rightPlayerInfo = new MailGvGPlayerInfo();
						if (reader.ReadMessageStart())
						{
							rightPlayerInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 32:
						// The int from ReadEnum is cast directly. A number that names no GvGDir
						// member is kept as that number.
						dir = (GvGDir)reader.ReadEnum();
						continue;
					case 40:
						battleUniqueID = reader.ReadInt64();
						continue;
					case 48:
						battleIndex = reader.ReadInt32();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			activityId = 0L;
			leftPlayerInfo = null;
			rightPlayerInfo = null;
			dir = GvGDir.Left;
			battleUniqueID = 0L;
			battleIndex = 0;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// Six fields. replayInfo is length-delimited field 5 (5*8+2=42), and showMail is varint field
	/// 6 (48).
	/// </summary>
	public sealed class MailRouteExtraInfo : IMessage
	{
		public long playerId { get; set; }
		public int routeCfgID { get; set; }
		public int level { get; set; }
		public bool isWin { get; set; }
		public ReplayInfos replayInfo { get; set; }
		public bool showMail { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (playerId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(playerId);
			}

			if (routeCfgID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(routeCfgID);
			}

			if (level != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(level);
			}

			if (isWin)
			{
				writer.WriteTag(32);
				writer.WriteBool(isWin);
			}

			if (replayInfo != null)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (replayInfo != null) replayInfo.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (showMail)
			{
				writer.WriteTag(48);
				writer.WriteBool(showMail);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			playerId = 0L;
			routeCfgID = 0;
			level = 0;
			isWin = false;
			replayInfo = null;
			showMail = false;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						playerId = reader.ReadInt64();
						continue;
					case 16:
						routeCfgID = reader.ReadInt32();
						continue;
					case 24:
						level = reader.ReadInt32();
						continue;
					case 32:
						isWin = reader.ReadBool();
						continue;
					case 42:
						// The ReplayInfos is created before ReadMessageStart is checked, so a
						// tag-42 field always leaves replayInfo non-null.
						replayInfo = new ReplayInfos();
						if (reader.ReadMessageStart())
						{
							replayInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 48:
						showMail = reader.ReadBool();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			playerId = 0L;
			routeCfgID = 0;
			level = 0;
			isWin = false;
			replayInfo = null;
			showMail = false;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// The repeated list at field 2 (tag 18) and the single item at field 3 (tag 26) share the
	/// RankSlotItemData type. Decode tells them apart only by tag.
	/// </summary>
	public sealed class MailTypeRankExtraInfo : IMessage
	{
		public int rankType { get; set; }
		public List<RankSlotItemData> totalRanklist { get; private set; } = new List<RankSlotItemData>();
		public RankSlotItemData selfRankSlotItemData { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (rankType != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(rankType);
			}

			foreach (var item in totalRanklist)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (item != null) item.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (selfRankSlotItemData != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (selfRankSlotItemData != null) selfRankSlotItemData.Encode(writer);
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			rankType = 0;
			totalRanklist.Clear();
			selfRankSlotItemData = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						rankType = reader.ReadInt32();
						continue;
					case 18:
						// Each tag-18 occurrence appends one element, so list order follows stream
						// order.
						RankSlotItemData item_0 = null;
						item_0 = new RankSlotItemData();
						if (reader.ReadMessageStart())
						{
							item_0.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						totalRanklist.Add(item_0);
						continue;
					case 26:
						selfRankSlotItemData = new RankSlotItemData();
						if (reader.ReadMessageStart())
						{
							selfRankSlotItemData.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			rankType = 0;
			totalRanklist.Clear();
			selfRankSlotItemData = null;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// unionInfo is the only nested message, at field 1 (tag 10). The other properties are varints
	/// plus one string at field 6 (tag 50).
	/// </summary>
	public sealed class MailKvkTowerExtraInfo : IMessage
	{
		public MailSummaryUnionInfo unionInfo { get; set; }
		public int level { get; set; }
		public int typeID { get; set; }
		public long damage { get; set; }
		public int unitType { get; set; }
		public string playerName { get; set; } = "";
		public bool isBombTroop { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (unionInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (unionInfo != null) unionInfo.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (level != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(level);
			}

			if (typeID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(typeID);
			}

			if (damage != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(damage);
			}

			if (unitType != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(unitType);
			}

			// IsNullOrEmpty skips both null and empty names. Decode then leaves playerName as "",
			// so a null name comes back as the empty string.
			if (!string.IsNullOrEmpty(playerName))
			{
				writer.WriteTag(50);
				writer.WriteString(playerName);
			}

			if (isBombTroop)
			{
				writer.WriteTag(56);
				writer.WriteBool(isBombTroop);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			unionInfo = null;
			level = 0;
			typeID = 0;
			damage = 0L;
			unitType = 0;
			playerName = "";
			isBombTroop = false;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						unionInfo = new MailSummaryUnionInfo();
						if (reader.ReadMessageStart())
						{
							unionInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 16:
						level = reader.ReadInt32();
						continue;
					case 24:
						typeID = reader.ReadInt32();
						continue;
					case 32:
						damage = reader.ReadInt64();
						continue;
					case 40:
						unitType = reader.ReadInt32();
						continue;
					case 50:
						playerName = reader.ReadString();
						continue;
					case 56:
						isBombTroop = reader.ReadBool();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			unionInfo = null;
			level = 0;
			typeID = 0;
			damage = 0L;
			unitType = 0;
			playerName = "";
			isBombTroop = false;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// Two strings at tags 18 and 26 use the same null-or-empty omission as playerName. The nested
	/// Vec3 is field 5 (tag 42).
	/// </summary>
	public sealed class MailSummaryUnionInfo : IMessage
	{
		public long unionID { get; set; }
		public string unionName { get; set; } = "";
		public string unionNickName { get; set; } = "";
		public int unionFlag { get; set; }
		public Vec3 pos { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (unionID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(unionID);
			}

			if (!string.IsNullOrEmpty(unionName))
			{
				writer.WriteTag(18);
				writer.WriteString(unionName);
			}

			if (!string.IsNullOrEmpty(unionNickName))
			{
				writer.WriteTag(26);
				writer.WriteString(unionNickName);
			}

			if (unionFlag != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(unionFlag);
			}

			if (pos != null)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (pos != null) pos.Encode(writer);
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			unionID = 0L;
			unionName = "";
			unionNickName = "";
			unionFlag = 0;
			pos = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						unionID = reader.ReadInt64();
						continue;
					case 18:
						unionName = reader.ReadString();
						continue;
					case 26:
						unionNickName = reader.ReadString();
						continue;
					case 32:
						unionFlag = reader.ReadInt32();
						continue;
					case 42:
						pos = new Vec3();
						if (reader.ReadMessageStart())
						{
							pos.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			unionID = 0L;
			unionName = "";
			unionNickName = "";
			unionFlag = 0;
			pos = null;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// Four 64-bit varint fields, each left out when 0. A value of 0 and an absent field decode the
	/// same way.
	/// </summary>
	public sealed class MailBossExtraInfo : IMessage
	{
		public long bossTotalPower { get; set; }
		public long bossStartPower { get; set; }
		public long bossCurPower { get; set; }
		public long hurt { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (bossTotalPower != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(bossTotalPower);
			}

			if (bossStartPower != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(bossStartPower);
			}

			if (bossCurPower != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(bossCurPower);
			}

			if (hurt != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(hurt);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			bossTotalPower = 0L;
			bossStartPower = 0L;
			bossCurPower = 0L;
			hurt = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						bossTotalPower = reader.ReadInt64();
						continue;
					case 16:
						bossStartPower = reader.ReadInt64();
						continue;
					case 24:
						bossCurPower = reader.ReadInt64();
						continue;
					case 32:
						hurt = reader.ReadInt64();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			bossTotalPower = 0L;
			bossStartPower = 0L;
			bossCurPower = 0L;
			hurt = 0L;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// exploreTime is a 64-bit varint at field 1, and troop is one nested MailTroopInfo at field 2.
	/// </summary>
	public sealed class MailExploreExtraInfo : IMessage
	{
		public long exploreTime { get; set; }
		public MailTroopInfo troop { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (exploreTime != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(exploreTime);
			}

			if (troop != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (troop != null) troop.Encode(writer);
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			exploreTime = 0L;
			troop = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						exploreTime = reader.ReadInt64();
						continue;
					case 18:
						troop = new MailTroopInfo();
						if (reader.ReadMessageStart())
						{
							troop.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			exploreTime = 0L;
			troop = null;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// troops is repeated field 3 (tag 26), placed between scalar fields. Decode dispatches only on
	/// tag, so its elements may appear anywhere in the stream.
	/// </summary>
	public sealed class MailScoutExtraInfo : IMessage
	{
		public long scoutPlayerID { get; set; }
		public long curPower { get; set; }
		public List<MailTroopInfo> troops { get; private set; } = new List<MailTroopInfo>();
		public int unitType { get; set; }
		public int typeID { get; set; }
		public int skinId { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (scoutPlayerID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(scoutPlayerID);
			}

			if (curPower != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(curPower);
			}

			foreach (var item in troops)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (item != null) item.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (unitType != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(unitType);
			}

			if (typeID != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(typeID);
			}

			if (skinId != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt32(skinId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			scoutPlayerID = 0L;
			curPower = 0L;
			troops.Clear();
			unitType = 0;
			typeID = 0;
			skinId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						scoutPlayerID = reader.ReadInt64();
						continue;
					case 16:
						curPower = reader.ReadInt64();
						continue;
					case 26:
						MailTroopInfo item_0 = null;
						item_0 = new MailTroopInfo();
						if (reader.ReadMessageStart())
						{
							item_0.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						// Elements are appended, so several tag-26 entries build the list in
						// stream order. An element whose ReadMessageStart returns false is still
						// added, empty.
						troops.Add(item_0);
						continue;
					case 32:
						unitType = reader.ReadInt32();
						continue;
					case 40:
						typeID = reader.ReadInt32();
						continue;
					case 48:
						skinId = reader.ReadInt32();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			scoutPlayerID = 0L;
			curPower = 0L;
			troops.Clear();
			unitType = 0;
			typeID = 0;
			skinId = 0;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// Two nested messages, target (tag 10) and replayInfo (tag 26), sit alongside varint fields 2,
	/// 4, 5 and 6.
	/// </summary>
	public sealed class MailArenaReportExtraInfo : IMessage
	{
		public ArenaPlayer target { get; set; }
		public int obtainScore { get; set; }
		public ReplayInfos replayInfo { get; set; }
		public bool showRevenge { get; set; }
		public int seasonNum { get; set; }
		public bool showMail { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (target != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (target != null) target.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (obtainScore != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(obtainScore);
			}

			if (replayInfo != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (replayInfo != null) replayInfo.Encode(writer);
				writer.WriteMessageEnd();
			}

			if (showRevenge)
			{
				writer.WriteTag(32);
				writer.WriteBool(showRevenge);
			}

			if (seasonNum != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(seasonNum);
			}

			if (showMail)
			{
				writer.WriteTag(48);
				writer.WriteBool(showMail);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			target = null;
			obtainScore = 0;
			replayInfo = null;
			showRevenge = false;
			seasonNum = 0;
			showMail = false;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
						target = new ArenaPlayer();
						if (reader.ReadMessageStart())
						{
							target.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 16:
						obtainScore = reader.ReadInt32();
						continue;
					case 26:
						replayInfo = new ReplayInfos();
						if (reader.ReadMessageStart())
						{
							replayInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						continue;
					case 32:
						showRevenge = reader.ReadBool();
						continue;
					case 40:
						seasonNum = reader.ReadInt32();
						continue;
					case 48:
						showMail = reader.ReadBool();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			target = null;
			obtainScore = 0;
			replayInfo = null;
			showRevenge = false;
			seasonNum = 0;
			showMail = false;
		}
	}
}
namespace alteria
{
	/// <summary>
	/// Two int varints at fields 1 and 2, each left out when 0. A change from 0 to 3 is written as
	/// only the tag-16 value and decodes back to fromStar 0, toStar 3.
	/// </summary>
	public sealed class MailGvGStarChangeInfo : IMessage
	{
		public int fromStar { get; set; }
		public int toStar { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (fromStar != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(fromStar);
			}

			if (toStar != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(toStar);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			fromStar = 0;
			toStar = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						fromStar = reader.ReadInt32();
						continue;
					case 16:
						toStar = reader.ReadInt32();
						continue;
					default:
						reader.SkipLastField();
						continue;
				}
			}
		}

		public void Reset()
		{
			fromStar = 0;
			toStar = 0;
		}
	}
}
