/*
 * Serializes several activity data records to and from a protobuf wire format: a paid pack with
 * per-day items, a large battle-state record, a wonder entry, an activity item record, and a
 * request that carries a list of activity ids. Every class implements IMessage with matching
 * Encode, Decode and Reset. Encode writes each non-default field as a tag, computed as (field
 * number << 3) | wire type, followed by its value. Decode first resets every field, then reads
 * tags until ReadTag returns zero and skips any tag it does not know. Maps are written as one
 * nested entry per pair, with the key as field 1 and the value as field 2. Integer lists are
 * written as one packed block, which Decode reads until ReachedLimit.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	/// <summary>
	/// 通天塔活动赠礼付费档数据
	/// </summary>
	public sealed class ActivityProgressPackDayItem : GARBEZO.Google.Protobuf.IMessage
	{
		public int day { get; set; }

		public long giftId { get; set; }

		public int packCfgId { get; set; }


		/// <summary>
		/// Only non-zero fields are written, so a default instance encodes to nothing. Tag 8 is
		/// field 1 as a varint ((1 &lt;&lt; 3) | 0), tag 16 is field 2 and tag 24 is field 3.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (day != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(day);
			}
			if (giftId != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(giftId);
			}
			if (packCfgId != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(packCfgId);
			}
		}

		/// <summary>
		/// All three fields are zeroed before reading, so fields missing from the input come back
		/// as zero, which matches Encode leaving zeros out. If a tag appears twice, the later value
		/// overwrites the earlier one.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			day = 0;
			giftId = 0L;
			packCfgId = 0;
			uint num;
			// ReadTag returns zero at the end of the input or of the current nested block, and
			// that ends the loop.
			while ((num = reader.ReadTag()) != 0u)
				switch (num)
				{
					default:
						// Unknown tags are skipped instead of rejected, so input with extra fields
						// still decodes.
						reader.SkipLastField();
						break;
					case 8u:
						day = reader.ReadInt32();
						break;
					case 16u:
						giftId = reader.ReadInt64();
						break;
					case 24u:
						packCfgId = reader.ReadInt32();
						break;
				}
		}

		/// <summary>
		/// Sets the same defaults that Decode starts from.
		/// </summary>
		public void Reset()
		{
			day = 0;
			giftId = 0L;
			packCfgId = 0;
		}
	}

	/// <summary>
	/// Holds a flag and a map of day items keyed by int. The map key is written as entry field 1
	/// and is separate from the item's own day field; nothing here keeps the two equal.
	/// </summary>
	public sealed class ActivityProgressPackData : GARBEZO.Google.Protobuf.IMessage
	{
		public bool finalRewardReceived { get; set; }

		/// <summary>
		/// 通天塔活动赠礼付费档数据
		/// </summary>
		public Dictionary<int, ActivityProgressPackDayItem> dayItems { get; private set; } = new();


		/// <summary>
		/// Map entries are written first, under tag 10 (field 1, length-delimited), then the flag
		/// under tag 16 only when it is true. Example: the map {3: day=3, giftId=0, packCfgId=7}
		/// writes tag 10, entry start, tag 8 with 3, tag 18, item start, tag 8 with 3, tag 24 with
		/// 7, then two ends. giftId is left out because it is 0.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			foreach (var item in dayItems)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				// A zero key is omitted. Decode's key starts at 0, so the key still reads back as
				// 0.
				if (item.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				// A null value writes the entry with no field 2, and Decode then stores null under
				// that key.
				if (item.Value != null)
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if (item.Value != null)
						item.Value.Encode(writer);
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
			// The flag is written after the map, but Decode accepts fields in any order.
			if (finalRewardReceived)
			{
				writer.WriteTag(16);
				writer.WriteBool(finalRewardReceived);
			}
		}

		/// <summary>
		/// The existing dictionary is cleared in place rather than replaced, because its setter is
		/// private. Any reference to dayItems therefore sees the decoded contents.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			dayItems.Clear();
			finalRewardReceived = false;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
				switch (num)
				{
					default:
						reader.SkipLastField();
						break;
					case 10u:
					{
						// If the entry body cannot be entered, the entry is dropped and
						// ReadMessageEnd is not called for it.
						if (!reader.ReadMessageStart())
							break;
						// Key and value start as 0 and null, so an entry missing either field
						// still produces a pair.
						var key = 0;
						ActivityProgressPackDayItem value = default;
						uint num2;
						while ((num2 = reader.ReadTag()) != 0)
							switch (num2)
							{
								default:
									reader.SkipLastField();
									break;
								case 8u:
									key = reader.ReadInt32();
									break;
								case 18u:
									// A fresh item is created for each field 2. If field 2 appears
									// twice in one entry, the later item replaces the earlier one.
									value = new ActivityProgressPackDayItem();
									if (reader.ReadMessageStart())
									{
										value.Decode(reader);
										reader.ReadMessageEnd();
									}
									break;
							}
						// Dictionary.Add throws on a duplicate key, so input that repeats a key
						// makes the decode fail instead of overwriting.
						dayItems.Add(key, value);
						// Closes the entry opened by ReadMessageStart, so the outer loop resumes
						// after it.
						reader.ReadMessageEnd();
						break;
					}
					case 16u:
						finalRewardReceived = reader.ReadBool();
						break;
				}
		}

		/// <summary>
		/// Mirrors the reset at the start of Decode.
		/// </summary>
		public void Reset()
		{
			dayItems.Clear();
			finalRewardReceived = false;
		}
	}

	/// <summary>
	/// 跨服战 活动信息
	/// </summary>
	public sealed class ActivityGvGData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 报名次数 该值在开启巅峰战地报名时会清零，对应巅峰战活动修改
        /// @bson-key(signNum4)
        /// </summary>
        public int signNum { get; set; }

        /// <summary>
        /// 为空潜规则：
        /// 如果是4种类型的话，说明没有报名，就是选择报备类型；
        /// 如果还有10种类型，将前4种类型加后10种类型的才是已经报名的地块类型(给客户端用的)
        /// @bson-key(troopInfos4)
        /// </summary>
        [ClientOnly]
        public Dictionary<int, GvGDirSimpleTroopInfos> troopInfos { get; private set; } = new();

        /// <summary>
        /// 上一阶段 报名地块阵容 为空潜规则 和troopInfos
        /// @bson-key(lastHostileStageTroopInfo4)
        /// </summary>
        [ClientOnly]
        public Dictionary<int, GvGDirSimpleTroopInfos> lastHostileStageTroopInfo { get; private set; } = new();

        /// <summary>
        /// 战斗中的敌对联盟id
        /// @bson-key(hostileUnionID4)
        /// </summary>
        [ClientOnly]
        public long hostileUnionID { get; set; }

        /// <summary>
        /// 格子玩家数量 用于判断当前是左侧胜利还是右侧胜利
        /// @bson-key(dirCount4)
        /// </summary>
        [ClientOnly]
        public Dictionary<int, int> dirCount { get; private set; } = new();

        /// <summary>
        /// 当前参与匹配的联盟ID
        /// @bson-key(matchUnionIDs4)
        /// </summary>
        [ClientOnly]
        public List<long> matchUnionIDs { get; private set; } = new();

        /// <summary>
        /// 巅峰战联盟 段位
        /// @bson-key(rank4)
        /// </summary>
        [ClientOnly]
        public int rank { get; set; }

        /// <summary>
        /// @bson-key(scheduleBattleInfos4)
        /// </summary>
        [ClientOnly]
        public List<GvGScheduleBattleResultInfo> scheduleBattleInfos { get; private set; } = new();

        /// <summary>
        /// 是否预约成功锚点
        /// @bson-key(hasSign4)
        /// </summary>
        public bool hasSign { get; set; }

        /// <summary>
        /// @bson-key(operationLogs4)
        /// </summary>
        [ClientOnly]
        public List<GvGOperationLogInfo> operationLogs { get; private set; } = new();

        /// <summary>
        /// 上次选择的旗舰等级
        /// @bson-key(flagshipLevel4)
        /// </summary>
        [ClientOnly]
        public int flagshipLevel { get; set; }

        /// <summary>
        /// 上次选择的旗舰方向
        /// @bson-key(flagshipDir4)
        /// </summary>
        [ClientOnly]
        public GvGDir flagshipDir { get; set; }

        /// <summary>
        /// 全活动抽奖次数
        /// @bson-key(totalLotteryCount4)
        /// </summary>
        [ClientOnly]
        public int totalLotteryCount { get; set; }

        /// <summary>
        /// 已拿S权限数量
        /// 策划要求 设计不合理导致前后端不得不保留此数据
        /// @bson-key(obtainSRewardCount4)
        /// </summary>
        public int obtainSRewardCount { get; set; }

        /// <summary>
        /// 联盟已抽奖的普通幸运币
        /// @bson-key(lotteryCount4)
        /// </summary>
        public int lotteryCount { get; set; }

        /// <summary>
        /// 阶段抽奖
        /// @bson-key(lotteryInfos4)
        /// </summary>
        public Dictionary<long, int> lotteryInfos { get; private set; } = new();

        /// <summary>
        /// 礼物buff
        /// @bson-key(giftBuffs4)
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.HotFixClient)]
        public List<MapNumericData> giftBuffs { get; private set; } = new();

        /// <summary>
        /// 联盟礼物需要保留使用次数，现在无法从配置表中得到已被使用的次数
        /// @bson-key(giftIDs4)
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.HotFixClient)]
        public List<long> giftIDs { get; private set; } = new();

        /// <summary>
        /// 上个阶段对方的旗舰等级
        /// @bson-key(lastHostileStageFlagshipLevel4)
        /// </summary>
        [ClientOnly]
        public int lastHostileStageFlagshipLevel { get; set; }

        /// <summary>
        /// 上个阶段对方的旗舰方向
        /// @bson-key(lastHostileStageFlagshipDir4)
        /// </summary>
        [ClientOnly]
        public GvGDir lastHostileStageFlagshipDir { get; set; }

        /// <summary>
        /// @bson-key(affixInfos4)
        /// </summary>
        public Dictionary<int, long> affixInfos { get; private set; } = new();

        /// <summary>
        /// 当日是否已领取每日免费抽奖
        /// </summary>
        public bool receivedDailyFreeReward { get; set; }

        /// <summary>
        /// 报名时的阵容数据
        /// @bson-key(signTroopData4)
        /// </summary>
        [BsonIgnore]
        public Dictionary<long, GvGTroopInfo> signTroopData { get; private set; } = new();

        /// <summary>
        /// 报名后增加的可用额外阵容数量
        /// @bson-key(extraBattleTroopCount4)
        /// </summary>
        public int extraBattleTroopCount { get; set; }

        /// <summary>
        /// Fields are written in order 1 through 24. Scalars and enums are skipped when zero and
        /// bools when false. Maps produce one entry per pair, message lists one nested block per
        /// item, and each long list a single packed block. Tags above 127, such as 130 for field 16
        /// ((16 &lt;&lt; 3) | 2), are still passed to WriteTag as one uint.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (signNum != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(signNum);
			}
			// troopInfos entries go under tag 18 (field 2), with an int key as entry field 1 and a
			// nested GvGDirSimpleTroopInfos as entry field 2.
			foreach (var item in troopInfos)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (item.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != null)
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if (item.Value != null)
						item.Value.Encode(writer);
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
			// Uses the same entry layout as troopInfos, under tag 26 (field 3).
			foreach (var item2 in lastHostileStageTroopInfo)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (item2.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item2.Key);
				}
				if (item2.Value != null)
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if (item2.Value != null)
						item2.Value.Encode(writer);
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
			if (hostileUnionID != 0L) {
				writer.WriteTag(32);
				writer.WriteInt64(hostileUnionID);
			}
			// In this int-to-int map, key and value are both varints (entry tags 8 and 16), and
			// each is omitted when zero.
			foreach (var item3 in dirCount)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (item3.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item3.Key);
				}
				if (item3.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(item3.Value);
				}
				writer.WriteMessageEnd();
			}
			// The packed block is written even when matchUnionIDs is empty, which produces an
			// empty field 6. Decode then enters the block and adds nothing.
			writer.WriteTag(50);
			writer.WriteMessageStart();
			foreach (var item4 in matchUnionIDs)
				writer.WriteInt64(item4);
			writer.WriteMessageEnd();
			if (rank != 0) {
				writer.WriteTag(56);
				writer.WriteInt32(rank);
			}
			// Each item gets its own tag 66 block. A null item writes an empty block, which Decode
			// turns into a new default GvGScheduleBattleResultInfo rather than null.
			foreach (var item5 in scheduleBattleInfos)
			{
				writer.WriteTag(66);
				writer.WriteMessageStart();
				if (item5 != null)
					item5.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (hasSign) {
				writer.WriteTag(72);
				writer.WriteBool(hasSign);
			}
			foreach (var item6 in operationLogs)
			{
				writer.WriteTag(82);
				writer.WriteMessageStart();
				if (item6 != null)
					item6.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (flagshipLevel != 0) {
				writer.WriteTag(88);
				writer.WriteInt32(flagshipLevel);
			}
			// The enum is compared with zero and written as its int value.
			if (flagshipDir != 0) {
				writer.WriteTag(96);
				writer.WriteEnum((int)flagshipDir);
			}
			if (totalLotteryCount != 0) {
				writer.WriteTag(104);
				writer.WriteInt32(totalLotteryCount);
			}
			if (obtainSRewardCount != 0) {
				writer.WriteTag(112);
				writer.WriteInt32(obtainSRewardCount);
			}
			if (lotteryCount != 0) {
				writer.WriteTag(120);
				writer.WriteInt32(lotteryCount);
			}
			// lotteryInfos has a long key, written with WriteInt64 under entry tag 8, and an int
			// value under entry tag 16.
			foreach (var item7 in lotteryInfos)
			{
				writer.WriteTag(130);
				writer.WriteMessageStart();
				if (item7.Key != 0L)
				{
					writer.WriteTag(8);
					writer.WriteInt64(item7.Key);
				}
				if (item7.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(item7.Value);
				}
				writer.WriteMessageEnd();
			}
			// Uses the same per-item block layout as scheduleBattleInfos, under tag 138 (field
			// 17).
			foreach (var item8 in giftBuffs)
			{
				writer.WriteTag(138);
				writer.WriteMessageStart();
				if (item8 != null)
					item8.Encode(writer);
				writer.WriteMessageEnd();
			}
			// Like matchUnionIDs, giftIDs is always written as a packed block, even when it is
			// empty.
			writer.WriteTag(146);
			writer.WriteMessageStart();
			foreach (var item9 in giftIDs)
				writer.WriteInt64(item9);
			writer.WriteMessageEnd();
			if (lastHostileStageFlagshipLevel != 0) {
				writer.WriteTag(152);
				writer.WriteInt32(lastHostileStageFlagshipLevel);
			}
			if (lastHostileStageFlagshipDir != 0) {
				writer.WriteTag(160);
				writer.WriteEnum((int)lastHostileStageFlagshipDir);
			}
			// affixInfos is the reverse of lotteryInfos: an int key with a long value.
			foreach (var item10 in affixInfos)
			{
				writer.WriteTag(170);
				writer.WriteMessageStart();
				if (item10.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item10.Key);
				}
				if (item10.Value != 0L)
				{
					writer.WriteTag(16);
					writer.WriteInt64(item10.Value);
				}
				writer.WriteMessageEnd();
			}
			if (receivedDailyFreeReward) {
				writer.WriteTag(176);
				writer.WriteBool(receivedDailyFreeReward);
			}
			// The BsonIgnore attribute keeps signTroopData out of MongoDB BSON mapping, but it is
			// still written here under tag 186 (field 23).
			foreach (var item11 in signTroopData)
			{
				writer.WriteTag(186);
				writer.WriteMessageStart();
				if (item11.Key != 0L)
				{
					writer.WriteTag(8);
					writer.WriteInt64(item11.Key);
				}
				if (item11.Value != null)
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if (item11.Value != null)
						item11.Value.Encode(writer);
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
			// Field 24 is a varint: (24 << 3) | 0 gives tag 192.
			if (extraBattleTroopCount != 0) {
				writer.WriteTag(192);
				writer.WriteInt32(extraBattleTroopCount);
			}
		}

        /// <summary>
        /// Every field is reset to the values Reset uses before reading, so omitted fields read
        /// back as defaults and the same object can be decoded into again. Each tag is then handled
        /// in whatever order it arrives.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			signNum = 0;
			troopInfos.Clear();
			lastHostileStageTroopInfo.Clear();
			hostileUnionID = 0L;
			dirCount.Clear();
			matchUnionIDs.Clear();
			rank = 0;
			scheduleBattleInfos.Clear();
			hasSign = false;
			operationLogs.Clear();
			flagshipLevel = 0;
			// Both direction enums return to GvGDir.Left, which is the value kept when fields 12
			// and 20 are absent.
			flagshipDir = GvGDir.Left;
			totalLotteryCount = 0;
			obtainSRewardCount = 0;
			lotteryCount = 0;
			lotteryInfos.Clear();
			giftBuffs.Clear();
			giftIDs.Clear();
			lastHostileStageFlagshipLevel = 0;
			lastHostileStageFlagshipDir = GvGDir.Left;
			affixInfos.Clear();
			receivedDailyFreeReward = false;
			signTroopData.Clear();
			extraBattleTroopCount = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
				switch (num)
				{
					default:
						reader.SkipLastField();
						break;
					case 8u:
						signNum = reader.ReadInt32();
						break;
					case 18u:
					{
						// A block that cannot be entered is skipped without adding any entry.
						if (!reader.ReadMessageStart())
							break;
						var key = 0;
						GvGDirSimpleTroopInfos value = default;
						uint num2;
						while ((num2 = reader.ReadTag()) != 0)
							switch (num2)
							{
								default:
									reader.SkipLastField();
									break;
								case 8u:
									key = reader.ReadInt32();
									break;
								case 18u:
									value = new GvGDirSimpleTroopInfos();
									if (reader.ReadMessageStart())
									{
										value.Decode(reader);
										reader.ReadMessageEnd();
									}
									break;
							}
						// Add throws on a duplicate key, as it does for every map decoded here.
						troopInfos.Add(key, value);
						reader.ReadMessageEnd();
						break;
					}
					case 26u:
					{
						if (!reader.ReadMessageStart())
							break;
						var key2 = 0;
						GvGDirSimpleTroopInfos value2 = default;
						uint num3;
						while ((num3 = reader.ReadTag()) != 0)
							switch (num3)
							{
								default:
									reader.SkipLastField();
									break;
								case 8u:
									key2 = reader.ReadInt32();
									break;
								case 18u:
									value2 = new GvGDirSimpleTroopInfos();
									if (reader.ReadMessageStart())
									{
										value2.Decode(reader);
										reader.ReadMessageEnd();
									}
									break;
							}
						lastHostileStageTroopInfo.Add(key2, value2);
						reader.ReadMessageEnd();
						break;
					}
					case 32u:
						hostileUnionID = reader.ReadInt64();
						break;
					case 42u:
					{
						// dirCount entries default to 0 for both key and value when either field
						// is missing.
						if (!reader.ReadMessageStart())
							break;
						var key3 = 0;
						var value3 = 0;
						uint num4;
						while ((num4 = reader.ReadTag()) != 0)
							switch (num4)
							{
								default:
									reader.SkipLastField();
									break;
								case 8u:
									key3 = reader.ReadInt32();
									break;
								case 16u:
									value3 = reader.ReadInt32();
									break;
							}
						dirCount.Add(key3, value3);
						reader.ReadMessageEnd();
						break;
					}
					case 50u:
					{
						if (!reader.ReadMessageStart())
							break;
						// Longs are read until the packed block's limit, so the element count
						// comes from the block length, not from a stored count. Several field-6
						// blocks are appended one after another.
						while (!reader.ReachedLimit)
						{
							var item = reader.ReadInt64();
							matchUnionIDs.Add(item);
						}
						reader.ReadMessageEnd();
						break;
					}
					case 56u:
						rank = reader.ReadInt32();
						break;
					case 66u:
					{
						// Unlike the map cases, the item is created and added to the list whether
						// or not ReadMessageStart succeeds.
						GvGScheduleBattleResultInfo item3 = default;
						item3 = new GvGScheduleBattleResultInfo();
						if (reader.ReadMessageStart())
						{
							item3.Decode(reader);
							reader.ReadMessageEnd();
						}
						scheduleBattleInfos.Add(item3);
						break;
					}
					case 72u:
						hasSign = reader.ReadBool();
						break;
					case 82u:
					{
						GvGOperationLogInfo item4 = default;
						item4 = new GvGOperationLogInfo();
						if (reader.ReadMessageStart())
						{
							item4.Decode(reader);
							reader.ReadMessageEnd();
						}
						operationLogs.Add(item4);
						break;
					}
					case 88u:
						flagshipLevel = reader.ReadInt32();
						break;
					case 96u:
						// The raw int is cast to GvGDir without a range check, so an unlisted
						// number is kept as an undeclared enum value.
						flagshipDir = (GvGDir)reader.ReadEnum();
						break;
					case 104u:
						totalLotteryCount = reader.ReadInt32();
						break;
					case 112u:
						obtainSRewardCount = reader.ReadInt32();
						break;
					case 120u:
						lotteryCount = reader.ReadInt32();
						break;
					case 130u:
					{
						if (!reader.ReadMessageStart())
							break;
						// The long key matches the Dictionary<long, int> key type. An entry
						// without a key field is stored under 0.
						long key5 = 0;
						var value5 = 0;
						uint num6;
						while ((num6 = reader.ReadTag()) != 0)
							switch (num6)
							{
								default:
									reader.SkipLastField();
									break;
								case 8u:
									key5 = reader.ReadInt64();
									break;
								case 16u:
									value5 = reader.ReadInt32();
									break;
							}
						lotteryInfos.Add(key5, value5);
						reader.ReadMessageEnd();
						break;
					}
					case 138u:
					{
						MapNumericData item5 = default;
						item5 = new MapNumericData();
						if (reader.ReadMessageStart())
						{
							item5.Decode(reader);
							reader.ReadMessageEnd();
						}
						giftBuffs.Add(item5);
						break;
					}
					case 146u:
					{
						if (!reader.ReadMessageStart())
							break;
						// Works like the matchUnionIDs block: longs are appended until the limit
						// is reached.
						while (!reader.ReachedLimit)
						{
							var item2 = reader.ReadInt64();
							giftIDs.Add(item2);
						}
						reader.ReadMessageEnd();
						break;
					}
					case 152u:
						lastHostileStageFlagshipLevel = reader.ReadInt32();
						break;
					case 160u:
						lastHostileStageFlagshipDir = (GvGDir)reader.ReadEnum();
						break;
					case 170u:
					{
						if (!reader.ReadMessageStart())
							break;
						// The int key and long value mirror the writer's entry tags 8 and 16 for
						// affixInfos.
						var key7 = 0;
						long value7 = 0;
						uint num8;
						while ((num8 = reader.ReadTag()) != 0)
							switch (num8)
							{
								default:
									reader.SkipLastField();
									break;
								case 8u:
									key7 = reader.ReadInt32();
									break;
								case 16u:
									value7 = reader.ReadInt64();
									break;
							}
						affixInfos.Add(key7, value7);
						reader.ReadMessageEnd();
						break;
					}
					case 176u:
						receivedDailyFreeReward = reader.ReadBool();
						break;
					case 186u:
					{
						if (!reader.ReadMessageStart())
							break;
						long key8 = 0;
						// value8 stays null if the entry has no field 2, and signTroopData then
						// maps the key to null.
						GvGTroopInfo value8 = default;
						uint num9;
						while ((num9 = reader.ReadTag()) != 0)
							switch (num9)
							{
								default:
									reader.SkipLastField();
									break;
								case 8u:
									key8 = reader.ReadInt64();
									break;
								case 18u:
									value8 = new GvGTroopInfo();
									if (reader.ReadMessageStart())
									{
										value8.Decode(reader);
										reader.ReadMessageEnd();
									}
									break;
							}
						signTroopData.Add(key8, value8);
						reader.ReadMessageEnd();
						break;
					}
					// The last field that Encode writes, read back as a plain int.
					case 192u:
						extraBattleTroopCount = reader.ReadInt32();
						break;
				}
		}

        /// <summary>
        /// Must stay in step with the start of Decode and with the fields Encode writes. A field
        /// added to one of them but not the others would keep stale data across a Reset or Decode.
        /// </summary>
        public void Reset()
        {
            signNum = 0;
            troopInfos.Clear();
            lastHostileStageTroopInfo.Clear();
            hostileUnionID = 0L;
            dirCount.Clear();
            matchUnionIDs.Clear();
            rank = 0;
            scheduleBattleInfos.Clear();
            hasSign = false;
            operationLogs.Clear();
            flagshipLevel = 0;
            flagshipDir = GvGDir.Left;
            totalLotteryCount = 0;
            obtainSRewardCount = 0;
            lotteryCount = 0;
            lotteryInfos.Clear();
            giftBuffs.Clear();
            giftIDs.Clear();
            lastHostileStageFlagshipLevel = 0;
            lastHostileStageFlagshipDir = GvGDir.Left;
            affixInfos.Clear();
            receivedDailyFreeReward = false;
            signTroopData.Clear();
            extraBattleTroopCount = 0;
        }
    }

    /// <summary>
    /// Fifteen fields on the wire, numbered 1 to 15. pos is the only nested message and voteHours
    /// is the only packed list.
    /// </summary>
    public sealed class ActivityWonderInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public long wonderId { get; set; }

        public int typeId { get; set; }

        /// <summary>
        /// May be null. Encode then omits field 3, and Decode leaves pos null unless field 3 is
        /// present.
        /// </summary>
        public Vec3 pos { get; set; }

        public int distance { get; set; }

        public int wonderStatus { get; set; }

        public long signUpStartTime { get; set; }

        public long signUpEndTime { get; set; }

        public long protectEndTime { get; set; }

        public long battleEndTime { get; set; }

        public bool unionSignUp { get; set; }

        public long ownerUnionId { get; set; }

        public SeaAreaFlag seaArea { get; set; }

        public long battleStartTime { get; set; }

        public int signUpTimeCycle { get; set; }

        public List<int> voteHours { get; private set; } = new();


        /// <summary>
        /// Field numbers equal the tag divided by eight. For example, battleStartTime is field 13
        /// (tag 104) and is written after seaArea, field 12, even though the other time fields are
        /// 6 to 9.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (wonderId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(wonderId);
            }
            if (typeId != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(typeId);
            }
            // The nested Vec3 is written only when pos is set, between WriteMessageStart and
            // WriteMessageEnd, which pair with ReadMessageStart and ReadMessageEnd in Decode.
            if (pos != null) {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (pos != null)
                    pos.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (distance != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(distance);
            }
            if (wonderStatus != 0) {
                writer.WriteTag(40);
                writer.WriteInt32(wonderStatus);
            }
            if (signUpStartTime != 0L) {
                writer.WriteTag(48);
                writer.WriteInt64(signUpStartTime);
            }
            if (signUpEndTime != 0L) {
                writer.WriteTag(56);
                writer.WriteInt64(signUpEndTime);
            }
            if (protectEndTime != 0L) {
                writer.WriteTag(64);
                writer.WriteInt64(protectEndTime);
            }
            if (battleEndTime != 0L) {
                writer.WriteTag(72);
                writer.WriteInt64(battleEndTime);
            }
            if (unionSignUp) {
                writer.WriteTag(80);
                writer.WriteBool(unionSignUp);
            }
            if (ownerUnionId != 0L) {
                writer.WriteTag(88);
                writer.WriteInt64(ownerUnionId);
            }
            if (seaArea != 0) {
                writer.WriteTag(96);
                writer.WriteEnum((int)seaArea);
            }
            if (battleStartTime != 0L) {
                writer.WriteTag(104);
                writer.WriteInt64(battleStartTime);
            }
            if (signUpTimeCycle != 0) {
                writer.WriteTag(112);
                writer.WriteInt32(signUpTimeCycle);
            }
            // voteHours is always written as a packed block, whether or not it has items.
            writer.WriteTag(122);
            writer.WriteMessageStart();
            foreach (var item in voteHours)
                writer.WriteInt32(item);
            writer.WriteMessageEnd();
        }

        /// <summary>
        /// pos is set to null first, so input without field 3 decodes to a null pos instead of
        /// keeping the previous vector.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            wonderId = 0L;
            typeId = 0;
            pos = null;
            distance = 0;
            wonderStatus = 0;
            signUpStartTime = 0L;
            signUpEndTime = 0L;
            protectEndTime = 0L;
            battleEndTime = 0L;
            unionSignUp = false;
            ownerUnionId = 0L;
            seaArea = SeaAreaFlag.None;
            battleStartTime = 0L;
            signUpTimeCycle = 0;
            voteHours.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0u)
                switch (num)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8u:
                        wonderId = reader.ReadInt64();
                        break;
                    case 16u:
                        typeId = reader.ReadInt32();
                        break;
                    case 26u:
                        // A new Vec3 is assigned before the body is entered, so pos is non-null
                        // whenever tag 26 is seen, even if ReadMessageStart returns false.
                        pos = new Vec3();
                        if (reader.ReadMessageStart()) {
                            pos.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 32u:
                        distance = reader.ReadInt32();
                        break;
                    case 40u:
                        wonderStatus = reader.ReadInt32();
                        break;
                    case 48u:
                        signUpStartTime = reader.ReadInt64();
                        break;
                    case 56u:
                        signUpEndTime = reader.ReadInt64();
                        break;
                    case 64u:
                        protectEndTime = reader.ReadInt64();
                        break;
                    case 72u:
                        battleEndTime = reader.ReadInt64();
                        break;
                    case 80u:
                        unionSignUp = reader.ReadBool();
                        break;
                    case 88u:
                        ownerUnionId = reader.ReadInt64();
                        break;
                    case 96u:
                        // Cast without validation, like the other enums here. SeaAreaFlag.None is
                        // kept when the field is absent.
                        seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    case 104u:
                        battleStartTime = reader.ReadInt64();
                        break;
                    case 112u:
                        signUpTimeCycle = reader.ReadInt32();
                        break;
                    case 122u:
                        if (!reader.ReadMessageStart())
                            break;
                        // Each ReadInt32 consumes one varint until the block's limit is reached.
                        while (!reader.ReachedLimit) {
                            var item = reader.ReadInt32();
                            voteHours.Add(item);
                        }
                        reader.ReadMessageEnd();
                        break;
                }
        }

        /// <summary>
        /// Uses the same defaults as Decode, including a null pos.
        /// </summary>
        public void Reset()
        {
            wonderId = 0L;
            typeId = 0;
            pos = null;
            distance = 0;
            wonderStatus = 0;
            signUpStartTime = 0L;
            signUpEndTime = 0L;
            protectEndTime = 0L;
            battleEndTime = 0L;
            unionSignUp = false;
            ownerUnionId = 0L;
            seaArea = SeaAreaFlag.None;
            battleStartTime = 0L;
            signUpTimeCycle = 0;
            voteHours.Clear();
        }
    }
	
	/// <summary>
	/// One long, one int and five strings, as fields 1 to 7. The strings start as empty rather than
	/// null.
	/// </summary>
	public sealed class ArkActivityItemData : GARBEZO.Google.Protobuf.IMessage
	{
		public long id { get; set; }

		public string activityId { get; set; } = "";

		public string activityConfigId { get; set; } = "";

		public int status { get; set; }

		public string deploy { get; set; } = "";

		public string deployMsg { get; set; } = "";

		public string serverId { get; set; } = "";


		/// <summary>
		/// Strings use wire type 2 (tags 18, 26, 42, 50 and 58) and are skipped when null or empty.
		/// A string set to null is therefore not written and decodes back as empty.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (id != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(id);
			}
			if (!string.IsNullOrEmpty(activityId))
			{
				writer.WriteTag(18);
				writer.WriteString(activityId);
			}
			if (!string.IsNullOrEmpty(activityConfigId))
			{
				writer.WriteTag(26);
				writer.WriteString(activityConfigId);
			}
			if (status != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(status);
			}
			if (!string.IsNullOrEmpty(deploy))
			{
				writer.WriteTag(42);
				writer.WriteString(deploy);
			}
			if (!string.IsNullOrEmpty(deployMsg))
			{
				writer.WriteTag(50);
				writer.WriteString(deployMsg);
			}
			if (!string.IsNullOrEmpty(serverId))
			{
				writer.WriteTag(58);
				writer.WriteString(serverId);
			}
		}

		/// <summary>
		/// The strings are reset to empty before reading, so any string field missing from the
		/// input ends as an empty string, never null.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			id = 0L;
			activityId = "";
			activityConfigId = "";
			status = 0;
			deploy = "";
			deployMsg = "";
			serverId = "";
			uint num;
			while ((num = reader.ReadTag()) != 0u)
				switch (num)
				{
					default:
						reader.SkipLastField();
						break;
					case 8u:
						id = reader.ReadInt64();
						break;
					case 18u:
						activityId = reader.ReadString();
						break;
					case 26u:
						activityConfigId = reader.ReadString();
						break;
					case 32u:
						status = reader.ReadInt32();
						break;
					case 42u:
						deploy = reader.ReadString();
						break;
					case 50u:
						deployMsg = reader.ReadString();
						break;
					case 58u:
						serverId = reader.ReadString();
						break;
				}
		}

		/// <summary>
		/// Sets the same defaults as the start of Decode.
		/// </summary>
		public void Reset()
		{
			id = 0L;
			activityId = "";
			activityConfigId = "";
			status = 0;
			deploy = "";
			deployMsg = "";
			serverId = "";
		}
	}

	/// <summary>
	/// 查询活动状态
	/// </summary>
	[ResponseType(nameof(GetArkActivitiesStatusAck))]
	public sealed class GetArkActivitiesStatusReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// The only field, sent as packed field 1.
		/// </summary>
		public List<long> activityIds { get; private set; } = new();


		/// <summary>
		/// Tag 10 and a packed block are always written, so even an empty request carries one empty
		/// field.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			foreach (var item in activityIds)
				writer.WriteInt64(item);
			writer.WriteMessageEnd();
		}

		/// <summary>
		/// The list is cleared in place, then every long from each tag-10 block is appended. If
		/// several blocks arrive, their values are joined in arrival order.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityIds.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0u)
				switch (num)
				{
					default:
						reader.SkipLastField();
						break;
					case 10u:
					{
						if (!reader.ReadMessageStart())
							break;
						while (!reader.ReachedLimit)
						{
							var item = reader.ReadInt64();
							activityIds.Add(item);
						}
						reader.ReadMessageEnd();
						break;
					}
				}
		}

		/// <summary>
		/// Empties the list without replacing the instance.
		/// </summary>
		public void Reset()
		{
			activityIds.Clear();
		}
	}
}
