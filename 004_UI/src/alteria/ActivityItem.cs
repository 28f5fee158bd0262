/*
 * Holds one activity record as a hand-written protobuf-style message: scalar fields, four
 * int-keyed maps of sub-records, a list of int reward ids and many optional nested data objects.
 * Encode writes the fields in ascending field-number order, emitting a tag and value only for
 * fields that differ from their default. Decode first clears every field and then reads tags until
 * the reader yields 0, sending each one to its field and skipping tags it does not know. Reset
 * clears the same fields without reading anything. A lazily built HashSet mirrors the reward-id
 * list for lookups; Decode and Reset drop it so it is rebuilt from the new list.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria {
    /// <summary>
    /// Encode, Decode and Reset are the three methods that walk the stored fields. The map and list
    /// properties have private setters and inline initializers, so they are never null; both Decode
    /// and Reset clear them in place rather than replacing them.
    /// </summary>
    public sealed class ActivityItem : GARBEZO.Google.Protobuf.IMessage		{
        #region Custom Field

        /// <summary>
        /// Cached set view of reviveGuideReward; null means it has not been built since
        /// construction or since the last Decode or Reset. BsonIgnore keeps it out of MongoDB
        /// documents, so only the list is persisted.
        /// </summary>
        [BsonIgnore]
        private HashSet<int> mReviveGuideRewardSet;

        /// <summary>
        /// Builds the set from the current list on first read and returns the same instance
        /// afterwards, which makes Contains checks constant-time. Changes made to reviveGuideReward
        /// directly, not through the two helpers below, do not reach a set that has already been
        /// built.
        /// </summary>
        [BsonIgnore]
        public HashSet<int> ReviveGuideRewardSet
        {
            get
            {
                // Lazy build: with list [3, 7, 3], the set becomes {3, 7}, because duplicates in
                // the list collapse.
                if (mReviveGuideRewardSet == null)
                {
                    mReviveGuideRewardSet = new HashSet<int>(reviveGuideReward);
                }

                return mReviveGuideRewardSet;
            }
        }
        /// <summary>
        /// Appends to the list first, since the list is what Encode serializes. Adding an id that
        /// is already present adds a second copy to the list, while the set keeps one entry.
        /// </summary>
        public void AddReviveGuideReward(int guideRewardId)
        {
            reviveGuideReward.Add(guideRewardId);
            // When the set has not been built yet, nothing more is needed, because the first read
            // of ReviveGuideRewardSet copies the already-updated list.
            if (mReviveGuideRewardSet != null)
            {
                mReviveGuideRewardSet.Add(guideRewardId);
            }
        }
        /// <summary>
        /// Removes one id from both collections. List.Remove drops only the first matching copy,
        /// while HashSet.Remove drops the id entirely. For example, with list [5, 5] the call
        /// leaves list [5] but a set without 5. A missing id changes nothing in either collection.
        /// </summary>
        public void ResetReviveGuideReward(int guideRewardId)
        {
            reviveGuideReward.Remove(guideRewardId);
            if (mReviveGuideRewardSet != null)
            {
                mReviveGuideRewardSet.Remove(guideRewardId);
            }
        }
        /// <summary>
        /// Prefers the stored groupID and falls back to the GroupId from
        /// GameCommon.Cfg.CActvOnline.I(cfgID) only when groupID is 0. Example: groupID 7 returns 7
        /// without any lookup. groupID 0 with a null lookup result returns 0 through the ?. and ??
        /// chain.
        /// </summary>
        public int RealGroupID => groupID == 0 ? GameCommon.Cfg.CActvOnline.I(cfgID)?.GroupId ?? 0 : groupID;
        #endregion
		//创建时间
		public long startTime
		{ 
			get; 
			set; 
		}
		//结束时间
		public long endTime
		{ 
			get; 
			set; 
		}
		//是否循环
		public bool needCycle
		{ 
			get; 
			set; 
		}
		//是否可领取完成
		public bool allSubActivityFinished
		{ 
			get; 
			set; 
		}
		//完成子任务
		public Dictionary<int, ActivitySubItem> finishSubItems { get; private set; } = new Dictionary<int, ActivitySubItem>();
		//活动ID
		public long activityId
		{ 
			get; 
			set; 
		}
		//当前阶段进度分数
		public long progressScore
		{ 
			get; 
			set; 
		}
		//当前阶段进度
		public int stage
		{ 
			get; 
			set; 
		}
		//进行中子项
		public Dictionary<int, ActivitySubProgressItem> progressSubItems { get; private set; } = new Dictionary<int, ActivitySubProgressItem>();
		//完成阶段奖励
		public Dictionary<int, ActivityProgressItem> finishProgressItems { get; private set; } = new Dictionary<int, ActivityProgressItem>();
		//是否已经查看
		public bool isNew
		{ 
			get; 
			set; 
		}
		//开启时间
		public long openTime
		{ 
			get; 
			set; 
		}
		//阶段解锁
		public Dictionary<int, ActivityStageItem> stageItems { get; private set; } = new Dictionary<int, ActivityStageItem>();
		//cfgId
		public int cfgID
		{ 
			get; 
			set; 
		}
		//幸运转盘活动信息
		public ActivityLuckyWheelData luckyWheelData
		{ 
			get; 
			set; 
		}
		//战令
		public ActivityBattlePassData battlePassData
		{ 
			get; 
			set; 
		}
		//方舟活动
		public ArkActivityData arkData
		{ 
			get; 
			set; 
		}
		//限时兑换活动
		public ActivityExchangeData exchangeData
		{ 
			get; 
			set; 
		}
		//合成活动
		public ActivityCraftingData craftData
		{ 
			get; 
			set; 
		}
		//钓鱼活动
		public ActivityFishingData fishingData
		{ 
			get; 
			set; 
		}
		//拆装活动
		public ActivityShipEquipExerciseData shipEquipData
		{ 
			get; 
			set; 
		}
		//活动结束时间展示
		public long actvEndShowTime
		{ 
			get; 
			set; 
		}
		//活动结束可领取
		public bool actvFinish
		{ 
			get; 
			set; 
		}
		//异虫来袭活动
		public ActivityInvadeData invadeData
		{ 
			get; 
			set; 
		}
		//战令积分
		public ActivityBattlePassScoreData battlePassScoreData
		{ 
			get; 
			set; 
		}
		//Kvk1v1活动
		public ActivityKvkData kvkData
		{ 
			get; 
			set; 
		}
		//复活活动数据
		public ActivityReviveData reviveData
		{ 
			get; 
			set; 
		}
		//寻奇探秘
		public ActivityWonderData wonderData
		{ 
			get; 
			set; 
		}
		//是否购买
		public bool isPurchased
		{ 
			get; 
			set; 
		}
		//使用额外触发次数
		public bool usedTriggerTime
		{ 
			get; 
			set; 
		}
		//已领取每日免费奖励（端上判断红点用）
		public bool receivedDailyFreeReward
		{ 
			get; 
			set; 
		}
		//航海宝典
		public ActivityVoyageData voyageData
		{ 
			get; 
			set; 
		}
		//等级成长
		public ActivityLevelGrowthInfo levelGrowthData
		{ 
			get; 
			set; 
		}
		//爆发卡池
		public ActivityProgressPackData progressPackData
		{ 
			get; 
			set; 
		}
		//捐赠活动
		public ActivityDonateData donateData
		{ 
			get; 
			set; 
		}
		//kvk淘汰赛战令
		public ActivityKvkBpData kvkBpData
		{ 
			get; 
			set; 
		}
		//押送活动
		public ActivityTransportData transportData
		{ 
			get; 
			set; 
		}
		//server活动
		public bool isServer
		{ 
			get; 
			set; 
		}
		//KVK赛季活动
		public ActivityKvkSeasonData kvkSeasonData
		{ 
			get; 
			set; 
		}
		//酒馆奇遇
		public ActivityTavernAdventureData tavernAdventureData
		{ 
			get; 
			set; 
		}
		//赏金任务
		public ActivityBountyData bountyData
		{ 
			get; 
			set; 
		}
		//钻石返道具
		public ActivityDiamondRebateData diamondRebateData
		{ 
			get; 
			set; 
		}
		//英雄登高新秘籍
		public ActivityHeroUpRouteData heroUpRouteData
		{ 
			get; 
			set; 
		}
		//英雄技能折旧优惠购
		public ActivityHeroSkillSellData heroSkillSellData
		{ 
			get; 
			set; 
		}
		//盟友荣光
		[BsonSerializationTargets(SerializationTargets.NonGameServerToClient)]
		public ActivityUnionMergeData unionMergeData
		{ 
			get; 
			set; 
		}
		//天赋科技赛季
		public ActivityDailyRankData dailyRankData
		{ 
			get; 
			set; 
		}
		//士兵换代内衣
		public ActivityUnderpantsData underpantsData
		{ 
			get; 
			set; 
		}
		//许愿池
		public ActivityWishingPoolData wishingPoolData
		{ 
			get; 
			set; 
		}
		//藏矮天骄
		public ActivityDwarfData dwarfData
		{ 
			get; 
			set; 
		}
		//复活引导奖励
		public List<int> reviveGuideReward { get; private set; } = new List<int>();
		//积分公会
		public ActivityScoreGuildInternalData scoreGuildInternalData
		{ 
			get; 
			set; 
		}
		//GVG活动
		public ActivityGvGData gvgData
		{ 
			get; 
			set; 
		}
		//英雄冠军之路
		public ActivityHeroChampionRoadData heroChampionRoadData
		{ 
			get; 
			set; 
		}
		//回访礼包
		public ActivityVisitPackData visitPackData
		{ 
			get; 
			set; 
		}
		//组id
		public int groupID
		{ 
			get; 
			set; 
		}
		//英雄登高鉴
		public ActivityHeroVerifyData heroVerifyData
		{ 
			get; 
			set; 
		}
		//寻奇探秘-积分折现
		public ActivityWonderScoreData wonderScoreData
		{ 
			get; 
			set; 
		}
		/// <summary>
		/// Each tag is (field number &lt;&lt; 3) | wire type. Wire type 0 carries varint scalars
		/// and wire type 2 carries length-delimited maps and nested messages. Fields equal to their
		/// default are omitted, and Decode restores them by clearing everything before reading.
		/// Nested bodies are written between WriteMessageStart and WriteMessageEnd under their tag.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// Tag 8 is field 1 with wire type 0. A zero startTime is not written, so a decoder
			// cannot tell zero apart from absent; both decode to 0.
			if (startTime != default) {
				writer.WriteTag(8u);
				writer.WriteInt64(startTime);
			}
			if (endTime != default) {
				writer.WriteTag(16u);
				writer.WriteInt64(endTime);
			}
			// Booleans are written only when true, so false and absent are the same on the wire.
			if (needCycle) {
				writer.WriteTag(24u);
				writer.WriteBool(needCycle);
			}
			if (allSubActivityFinished) {
				writer.WriteTag(32u);
				writer.WriteBool(allSubActivityFinished);
			}
			// Tag 42 is field 5, wire type 2. Each dictionary pair becomes one repeated entry
			// message holding the key as field 1 (tag 8) and the value as field 2 (tag 18), so an
			// empty dictionary writes nothing.
			foreach (KeyValuePair<int, alteria.ActivitySubItem> pair in finishSubItems) {
				writer.WriteTag(42u);
				writer.WriteMessageStart();
				// A zero key is left out of the entry; Decode starts key at 0, so the pair still
				// round-trips as key 0.
				if (pair.Key != default) {
				writer.WriteTag(8u);
				writer.WriteInt32(pair.Key);
				}
				// For a reference type, default is null, so a null value writes an entry with the
				// key only. Decode then adds that key with a null value. The inner null check
				// repeats the outer one.
				if (pair.Value != default) {
				writer.WriteTag(18u);
				writer.WriteMessageStart();
				alteria.ActivitySubItem value  = pair.Value;
				if (value != null) {
				value.Encode(writer);
				}
				writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}

			if (activityId != default) {
				writer.WriteTag(48u);
				writer.WriteInt64(activityId);
			}
			if (progressScore != default) {
				writer.WriteTag(56u);
				writer.WriteInt64(progressScore);
			}
			if (stage != default) {
				writer.WriteTag(64u);
				writer.WriteInt32(stage);
			}
			// Same entry layout as finishSubItems, under field 9 (tag 74).
			foreach (KeyValuePair<int, alteria.ActivitySubProgressItem> pair in progressSubItems) {
				writer.WriteTag(74u);
				writer.WriteMessageStart();
				if (pair.Key != default) {
				writer.WriteTag(8u);
				writer.WriteInt32(pair.Key);
				}
				if (pair.Value != default) {
				writer.WriteTag(18u);
				writer.WriteMessageStart();
				alteria.ActivitySubProgressItem value  = pair.Value;
				if (value != null) {
				value.Encode(writer);
				}
				writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}

			// Same entry layout under field 10 (tag 82).
			foreach (KeyValuePair<int, alteria.ActivityProgressItem> pair in finishProgressItems) {
				writer.WriteTag(82u);
				writer.WriteMessageStart();
				if (pair.Key != default) {
				writer.WriteTag(8u);
				writer.WriteInt32(pair.Key);
				}
				if (pair.Value != default) {
				writer.WriteTag(18u);
				writer.WriteMessageStart();
				alteria.ActivityProgressItem value  = pair.Value;
				if (value != null) {
				value.Encode(writer);
				}
				writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}

			if (isNew) {
				writer.WriteTag(88u);
				writer.WriteBool(isNew);
			}
			if (openTime != default) {
				writer.WriteTag(96u);
				writer.WriteInt64(openTime);
			}
			// Same entry layout under field 13 (tag 106).
			foreach (KeyValuePair<int, alteria.ActivityStageItem> pair in stageItems) {
				writer.WriteTag(106u);
				writer.WriteMessageStart();
				if (pair.Key != default) {
				writer.WriteTag(8u);
				writer.WriteInt32(pair.Key);
				}
				if (pair.Value != default) {
				writer.WriteTag(18u);
				writer.WriteMessageStart();
				alteria.ActivityStageItem value  = pair.Value;
				if (value != null) {
				value.Encode(writer);
				}
				writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}

			if (cfgID != default) {
				writer.WriteTag(112u);
				writer.WriteInt32(cfgID);
			}
			// Tag 122 is field 15, wire type 2. A non-null object is written even when it has no
			// set fields, which produces an empty body, so Decode yields an empty instance rather
			// than null.
			if (luckyWheelData != null) {
				writer.WriteTag(122u);
				writer.WriteMessageStart();
				if (luckyWheelData != null) {
				luckyWheelData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (battlePassData != null) {
				// Tag 130 is field 16, wire type 2. From field 16 on, the tag value exceeds 127
				// and takes two varint bytes, which WriteTag takes as a plain uint.
				writer.WriteTag(130u);
				writer.WriteMessageStart();
				if (battlePassData != null) {
				battlePassData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (arkData != null) {
				writer.WriteTag(138u);
				writer.WriteMessageStart();
				if (arkData != null) {
				arkData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (exchangeData != null) {
				writer.WriteTag(146u);
				writer.WriteMessageStart();
				if (exchangeData != null) {
				exchangeData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (craftData != null) {
				writer.WriteTag(154u);
				writer.WriteMessageStart();
				if (craftData != null) {
				craftData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (fishingData != null) {
				writer.WriteTag(162u);
				writer.WriteMessageStart();
				if (fishingData != null) {
				fishingData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (shipEquipData != null) {
				writer.WriteTag(170u);
				writer.WriteMessageStart();
				if (shipEquipData != null) {
				shipEquipData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// Field 22 varint. The fields here are not written in declaration order by kind; each
			// tag follows the field number, so scalars and nested messages interleave.
			if (actvEndShowTime != default) {
				writer.WriteTag(176u);
				writer.WriteInt64(actvEndShowTime);
			}
			if (actvFinish) {
				writer.WriteTag(184u);
				writer.WriteBool(actvFinish);
			}
			if (invadeData != null) {
				writer.WriteTag(194u);
				writer.WriteMessageStart();
				if (invadeData != null) {
				invadeData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (battlePassScoreData != null) {
				writer.WriteTag(202u);
				writer.WriteMessageStart();
				if (battlePassScoreData != null) {
				battlePassScoreData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (kvkData != null) {
				writer.WriteTag(210u);
				writer.WriteMessageStart();
				if (kvkData != null) {
				kvkData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (reviveData != null) {
				writer.WriteTag(218u);
				writer.WriteMessageStart();
				if (reviveData != null) {
				reviveData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (wonderData != null) {
				writer.WriteTag(226u);
				writer.WriteMessageStart();
				if (wonderData != null) {
				wonderData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// Tags 232, 240 and 248 are fields 29 to 31, wire type 0.
			if (isPurchased) {
				writer.WriteTag(232u);
				writer.WriteBool(isPurchased);
			}
			if (usedTriggerTime) {
				writer.WriteTag(240u);
				writer.WriteBool(usedTriggerTime);
			}
			if (receivedDailyFreeReward) {
				writer.WriteTag(248u);
				writer.WriteBool(receivedDailyFreeReward);
			}
			if (voyageData != null) {
				writer.WriteTag(258u);
				writer.WriteMessageStart();
				if (voyageData != null) {
				voyageData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (levelGrowthData != null) {
				writer.WriteTag(266u);
				writer.WriteMessageStart();
				if (levelGrowthData != null) {
				levelGrowthData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (progressPackData != null) {
				writer.WriteTag(282u);
				writer.WriteMessageStart();
				if (progressPackData != null) {
				progressPackData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (donateData != null) {
				writer.WriteTag(290u);
				writer.WriteMessageStart();
				if (donateData != null) {
				donateData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (kvkBpData != null) {
				writer.WriteTag(298u);
				writer.WriteMessageStart();
				if (kvkBpData != null) {
				kvkBpData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (transportData != null) {
				writer.WriteTag(306u);
				writer.WriteMessageStart();
				if (transportData != null) {
				transportData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// Tag 312 is field 39, wire type 0.
			if (isServer) {
				writer.WriteTag(312u);
				writer.WriteBool(isServer);
			}
			if (kvkSeasonData != null) {
				writer.WriteTag(322u);
				writer.WriteMessageStart();
				if (kvkSeasonData != null) {
				kvkSeasonData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (tavernAdventureData != null) {
				writer.WriteTag(330u);
				writer.WriteMessageStart();
				if (tavernAdventureData != null) {
				tavernAdventureData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (bountyData != null) {
				writer.WriteTag(338u);
				writer.WriteMessageStart();
				if (bountyData != null) {
				bountyData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (diamondRebateData != null) {
				writer.WriteTag(346u);
				writer.WriteMessageStart();
				if (diamondRebateData != null) {
				diamondRebateData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (heroUpRouteData != null) {
				writer.WriteTag(354u);
				writer.WriteMessageStart();
				if (heroUpRouteData != null) {
				heroUpRouteData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (heroSkillSellData != null) {
				writer.WriteTag(362u);
				writer.WriteMessageStart();
				if (heroSkillSellData != null) {
				heroSkillSellData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (unionMergeData != null) {
				writer.WriteTag(370u);
				writer.WriteMessageStart();
				if (unionMergeData != null) {
				unionMergeData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (dailyRankData != null) {
				writer.WriteTag(378u);
				writer.WriteMessageStart();
				if (dailyRankData != null) {
				dailyRankData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (underpantsData != null) {
				writer.WriteTag(386u);
				writer.WriteMessageStart();
				if (underpantsData != null) {
				underpantsData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (wishingPoolData != null) {
				writer.WriteTag(394u);
				writer.WriteMessageStart();
				if (wishingPoolData != null) {
				wishingPoolData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (dwarfData != null) {
				writer.WriteTag(402u);
				writer.WriteMessageStart();
				if (dwarfData != null) {
				dwarfData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// Tag 410 is field 51, wire type 2. Unlike the other fields, it is written every time,
			// as one packed block of int32 values without per-element tags. An empty list still
			// writes the tag and an empty body, which Decode reads back as no ids.
			writer.WriteTag(410u);
			writer.WriteMessageStart();
			foreach (int val in reviveGuideReward)
			{
				writer.WriteInt32(val);
			}
			writer.WriteMessageEnd();
			if (scoreGuildInternalData != null) {
				writer.WriteTag(418u);
				writer.WriteMessageStart();
				if (scoreGuildInternalData != null) {
				scoreGuildInternalData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (gvgData != null) {
				writer.WriteTag(426u);
				writer.WriteMessageStart();
				if (gvgData != null) {
				gvgData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (heroChampionRoadData != null) {
				writer.WriteTag(434u);
				writer.WriteMessageStart();
				if (heroChampionRoadData != null) {
				heroChampionRoadData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (visitPackData != null) {
				writer.WriteTag(442u);
				writer.WriteMessageStart();
				if (visitPackData != null) {
				visitPackData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// Writes the stored groupID, not RealGroupID, so the config fallback is never
			// serialized. Tag 448 is field 56, wire type 0.
			if (groupID != default) {
				writer.WriteTag(448u);
				writer.WriteInt32(groupID);
			}
			if (heroVerifyData != null) {
				writer.WriteTag(458u);
				writer.WriteMessageStart();
				if (heroVerifyData != null) {
				heroVerifyData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (wonderScoreData != null) {
				writer.WriteTag(466u);
				writer.WriteMessageStart();
				if (wonderScoreData != null) {
				wonderScoreData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		/// <summary>
		/// Decoding replaces the whole state instead of merging into it. The switch accepts fields
		/// in any order. If a scalar tag repeats, the last value read wins; repeated map entries
		/// and reward blocks accumulate.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{

			// Clearing every field first makes any field missing from the input end up at its
			// default. This pairs with Encode, which omits default values.
			startTime = default;
			endTime = default;
			needCycle = default;
			allSubActivityFinished = default;
			// Collections are cleared in place because their setters are private. Any caller
			// holding a reference to one of these dictionaries sees it emptied.
			finishSubItems.Clear();
			activityId = default;
			progressScore = default;
			stage = default;
			progressSubItems.Clear();
			finishProgressItems.Clear();
			isNew = default;
			openTime = default;
			stageItems.Clear();
			cfgID = default;
			luckyWheelData = default;
			battlePassData = default;
			arkData = default;
			exchangeData = default;
			craftData = default;
			fishingData = default;
			shipEquipData = default;
			actvEndShowTime = default;
			actvFinish = default;
			invadeData = default;
			battlePassScoreData = default;
			kvkData = default;
			reviveData = default;
			wonderData = default;
			isPurchased = default;
			usedTriggerTime = default;
			receivedDailyFreeReward = default;
			voyageData = default;
			levelGrowthData = default;
			progressPackData = default;
			donateData = default;
			kvkBpData = default;
			transportData = default;
			isServer = default;
			kvkSeasonData = default;
			tavernAdventureData = default;
			bountyData = default;
			diamondRebateData = default;
			heroUpRouteData = default;
			heroSkillSellData = default;
			unionMergeData = default;
			dailyRankData = default;
			underpantsData = default;
			wishingPoolData = default;
			dwarfData = default;
			reviveGuideReward.Clear();
			// Drops the cached set so the next ReviveGuideRewardSet read rebuilds it from the
			// freshly decoded list instead of returning stale ids.
			mReviveGuideRewardSet = null;
			scoreGuildInternalData = default;
			gvgData = default;
			heroChampionRoadData = default;
			visitPackData = default;
			groupID = default;
			heroVerifyData = default;
			wonderScoreData = default;
			uint tag;
			// ReadTag returning 0 ends the loop, which is the end of this message's bytes when
			// called for a nested body.
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						startTime = reader.ReadInt64();
						break;
					}
					case 16: {
						endTime = reader.ReadInt64();
						break;
					}
					case 24: {
						needCycle = reader.ReadBool();
						break;
					}
					case 32: {
						allSubActivityFinished = reader.ReadBool();
						break;
					}
					case 42: {
						// Each tag-42 occurrence is one map entry. Its key and value are read by
						// an inner tag loop bounded by the entry, so they may arrive in either
						// order.
						if (reader.ReadMessageStart()) {
							int key = 0;
							alteria.ActivitySubItem value = default;
							uint tag2;
							// Inside the entry, tag 8 is the key and tag 18 is the value; any
							// other tag in the entry is skipped.
							while ((tag2 = reader.ReadTag()) != 0) {
								switch (tag2) {
									case 8: {
										key = reader.ReadInt32();
										break;
									}
									case 18: {
										// The value object exists before its body is read. If
										// ReadMessageStart returns false, the entry keeps an empty
										// instance rather than null.
										value = new alteria.ActivitySubItem();
										if (reader.ReadMessageStart()) {
											value.Decode(reader);
										reader.ReadMessageEnd();
										}
										break;
									}
									default: {
										reader.SkipLastField();
										break;
									}
								}
							}
							// Dictionary.Add throws ArgumentException if the same key appears in
							// two entries of one message. A null value, from an entry without tag
							// 18, is stored as is.
							finishSubItems.Add(key, value);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 48: {
						activityId = reader.ReadInt64();
						break;
					}
					case 56: {
						progressScore = reader.ReadInt64();
						break;
					}
					case 64: {
						stage = reader.ReadInt32();
						break;
					}
					case 74: {
						if (reader.ReadMessageStart()) {
							int key = 0;
							alteria.ActivitySubProgressItem value = default;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0) {
								switch (tag2) {
									case 8: {
										key = reader.ReadInt32();
										break;
									}
									case 18: {
										value = new alteria.ActivitySubProgressItem();
										if (reader.ReadMessageStart()) {
											value.Decode(reader);
										reader.ReadMessageEnd();
										}
										break;
									}
									default: {
										reader.SkipLastField();
										break;
									}
								}
							}
							// Same entry handling as finishSubItems, with the same Add behavior on
							// repeated keys.
							progressSubItems.Add(key, value);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 82: {
						if (reader.ReadMessageStart()) {
							int key = 0;
							alteria.ActivityProgressItem value = default;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0) {
								switch (tag2) {
									case 8: {
										key = reader.ReadInt32();
										break;
									}
									case 18: {
										value = new alteria.ActivityProgressItem();
										if (reader.ReadMessageStart()) {
											value.Decode(reader);
										reader.ReadMessageEnd();
										}
										break;
									}
									default: {
										reader.SkipLastField();
										break;
									}
								}
							}
							// Same entry handling for the tag-82 map.
							finishProgressItems.Add(key, value);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 88: {
						isNew = reader.ReadBool();
						break;
					}
					case 96: {
						openTime = reader.ReadInt64();
						break;
					}
					case 106: {
						if (reader.ReadMessageStart()) {
							int key = 0;
							alteria.ActivityStageItem value = default;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0) {
								switch (tag2) {
									case 8: {
										key = reader.ReadInt32();
										break;
									}
									case 18: {
										value = new alteria.ActivityStageItem();
										if (reader.ReadMessageStart()) {
											value.Decode(reader);
										reader.ReadMessageEnd();
										}
										break;
									}
									default: {
										reader.SkipLastField();
										break;
									}
								}
							}
							// Same entry handling for the tag-106 map.
							stageItems.Add(key, value);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 112: {
						cfgID = reader.ReadInt32();
						break;
					}
					case 122: {
						// A new instance replaces any earlier one for each occurrence of the tag,
						// so a repeated tag keeps only the last body. When ReadMessageStart
						// returns false, the field keeps the fresh, empty instance and
						// ReadMessageEnd is not called.
						luckyWheelData = new alteria.ActivityLuckyWheelData();
						if (reader.ReadMessageStart()) {
							luckyWheelData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 130: {
						battlePassData = new alteria.ActivityBattlePassData();
						if (reader.ReadMessageStart()) {
							battlePassData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 138: {
						arkData = new alteria.ArkActivityData();
						if (reader.ReadMessageStart()) {
							arkData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 146: {
						exchangeData = new alteria.ActivityExchangeData();
						if (reader.ReadMessageStart()) {
							exchangeData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 154: {
						craftData = new alteria.ActivityCraftingData();
						if (reader.ReadMessageStart()) {
							craftData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 162: {
						fishingData = new alteria.ActivityFishingData();
						if (reader.ReadMessageStart()) {
							fishingData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 170: {
						shipEquipData = new alteria.ActivityShipEquipExerciseData();
						if (reader.ReadMessageStart()) {
							shipEquipData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					// Fields 22 and 23 are plain varints read straight into their properties.
					case 176: {
						actvEndShowTime = reader.ReadInt64();
						break;
					}
					case 184: {
						actvFinish = reader.ReadBool();
						break;
					}
					case 194: {
						invadeData = new alteria.ActivityInvadeData();
						if (reader.ReadMessageStart()) {
							invadeData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 202: {
						battlePassScoreData = new alteria.ActivityBattlePassScoreData();
						if (reader.ReadMessageStart()) {
							battlePassScoreData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 210: {
						kvkData = new alteria.ActivityKvkData();
						if (reader.ReadMessageStart()) {
							kvkData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 218: {
						reviveData = new alteria.ActivityReviveData();
						if (reader.ReadMessageStart()) {
							reviveData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 226: {
						wonderData = new alteria.ActivityWonderData();
						if (reader.ReadMessageStart()) {
							wonderData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 232: {
						isPurchased = reader.ReadBool();
						break;
					}
					case 240: {
						usedTriggerTime = reader.ReadBool();
						break;
					}
					case 248: {
						receivedDailyFreeReward = reader.ReadBool();
						break;
					}
					case 258: {
						voyageData = new alteria.ActivityVoyageData();
						if (reader.ReadMessageStart()) {
							voyageData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 266: {
						levelGrowthData = new alteria.ActivityLevelGrowthInfo();
						if (reader.ReadMessageStart()) {
							levelGrowthData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 282: {
						progressPackData = new alteria.ActivityProgressPackData();
						if (reader.ReadMessageStart()) {
							progressPackData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 290: {
						donateData = new alteria.ActivityDonateData();
						if (reader.ReadMessageStart()) {
							donateData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 298: {
						kvkBpData = new alteria.ActivityKvkBpData();
						if (reader.ReadMessageStart()) {
							kvkBpData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 306: {
						transportData = new alteria.ActivityTransportData();
						if (reader.ReadMessageStart()) {
							transportData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					// Field 39 is a varint bool; it stays false when absent, matching Encode,
					// which writes it only when true.
					case 312: {
						isServer = reader.ReadBool();
						break;
					}
					case 322: {
						kvkSeasonData = new alteria.ActivityKvkSeasonData();
						if (reader.ReadMessageStart()) {
							kvkSeasonData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 330: {
						tavernAdventureData = new alteria.ActivityTavernAdventureData();
						if (reader.ReadMessageStart()) {
							tavernAdventureData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 338: {
						bountyData = new alteria.ActivityBountyData();
						if (reader.ReadMessageStart()) {
							bountyData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 346: {
						diamondRebateData = new alteria.ActivityDiamondRebateData();
						if (reader.ReadMessageStart()) {
							diamondRebateData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 354: {
						heroUpRouteData = new alteria.ActivityHeroUpRouteData();
						if (reader.ReadMessageStart()) {
							heroUpRouteData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 362: {
						heroSkillSellData = new alteria.ActivityHeroSkillSellData();
						if (reader.ReadMessageStart()) {
							heroSkillSellData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 370: {
						unionMergeData = new alteria.ActivityUnionMergeData();
						if (reader.ReadMessageStart()) {
							unionMergeData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 378: {
						dailyRankData = new alteria.ActivityDailyRankData();
						if (reader.ReadMessageStart()) {
							dailyRankData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 386: {
						underpantsData = new alteria.ActivityUnderpantsData();
						if (reader.ReadMessageStart()) {
							underpantsData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 394: {
						wishingPoolData = new alteria.ActivityWishingPoolData();
						if (reader.ReadMessageStart()) {
							wishingPoolData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 402: {
						dwarfData = new alteria.ActivityDwarfData();
						if (reader.ReadMessageStart()) {
							dwarfData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 410: {
						if (reader.ReadMessageStart()) {
							// Reads packed int32 values until the block's limit is reached.
							// Several tag-410 blocks append to the same list, since the list was
							// cleared only once at the top. Example: blocks [1, 2] and [3] give
							// [1, 2, 3].
							while (!reader.ReachedLimit) {
								int val2 = reader.ReadInt32();
								reviveGuideReward.Add(val2);
							}
						reader.ReadMessageEnd();
						}
						break;
					}
					case 418: {
						scoreGuildInternalData = new alteria.ActivityScoreGuildInternalData();
						if (reader.ReadMessageStart()) {
							scoreGuildInternalData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 426: {
						gvgData = new alteria.ActivityGvGData();
						if (reader.ReadMessageStart()) {
							gvgData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 434: {
						heroChampionRoadData = new alteria.ActivityHeroChampionRoadData();
						if (reader.ReadMessageStart()) {
							heroChampionRoadData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 442: {
						visitPackData = new alteria.ActivityVisitPackData();
						if (reader.ReadMessageStart()) {
							visitPackData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					// Field 56, stored raw. RealGroupID applies its config fallback only when this
					// is 0.
					case 448: {
						groupID = reader.ReadInt32();
						break;
					}
					case 458: {
						heroVerifyData = new alteria.ActivityHeroVerifyData();
						if (reader.ReadMessageStart()) {
							heroVerifyData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					case 466: {
						wonderScoreData = new alteria.ActivityWonderScoreData();
						if (reader.ReadMessageStart()) {
							wonderScoreData.Decode(reader);
						reader.ReadMessageEnd();
						}
						break;
					}
					// Unknown tags, including ones from newer field numbers, are skipped by wire
					// type, so extra fields do not break decoding.
					default: {
						reader.SkipLastField();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Clears the same fields as the top of Decode, without reading input. Collections are
		/// emptied in place and nested data objects become null.
		/// </summary>
		public void Reset()
		{
			startTime = 0L;
			endTime = 0L;
			needCycle = false;
			allSubActivityFinished = false;
			finishSubItems.Clear();
			activityId = 0L;
			progressScore = 0L;
			stage = 0;
			progressSubItems.Clear();
			finishProgressItems.Clear();
			isNew = false;
			openTime = 0L;
			stageItems.Clear();
			cfgID = 0;
			luckyWheelData = null;
			battlePassData = null;
			arkData = null;
			exchangeData = null;
			craftData = null;
			fishingData = null;
			shipEquipData = null;
			actvEndShowTime = 0L;
			actvFinish = false;
			invadeData = null;
			battlePassScoreData = null;
			kvkData = null;
			reviveData = null;
			wonderData = null;
			isPurchased = false;
			usedTriggerTime = false;
			receivedDailyFreeReward = false;
			voyageData = null;
			levelGrowthData = null;
			progressPackData = null;
			donateData = null;
			kvkBpData = null;
			transportData = null;
			isServer = false;
			kvkSeasonData = null;
			tavernAdventureData = null;
			bountyData = null;
			diamondRebateData = null;
			heroUpRouteData = null;
			heroSkillSellData = null;
			unionMergeData = null;
			dailyRankData = null;
			underpantsData = null;
			wishingPoolData = null;
			dwarfData = null;
			reviveGuideReward.Clear();
			// As in Decode, the cached set is dropped so it is rebuilt from the now-empty list on
			// its next read.
			mReviveGuideRewardSet = null;
			scoreGuildInternalData = null;
			gvgData = null;
			heroChampionRoadData = null;
			visitPackData = null;
			groupID = 0;
			heroVerifyData = null;
			wonderScoreData = null;
		}
	} // ActivityItem

} // alteria
