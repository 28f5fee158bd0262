/*
 * Holds one shop gift record read from a protobuf stream and derives display and purchase values
 * from it. GiftInfo reads plain fields such as cfgID and isArk directly. It reaches nested weekly,
 * chain and recommend data through extraInfo with null-propagating accessors that fall back to 0,
 * false or the top-level endTime. For isArk gifts, prices, limits, names and rewards come from
 * extraInfo.arkGiftTemplateInfo and are assembled into a cached BuyGiftExtraInfo; other gifts read
 * prices from the CPack table by cfgID. Decode and Reset clear these caches, so the derived
 * getters reflect new data only after one of them runs. GiftWeeklyCardExtraInfo carries the
 * weekly-card fields and counts elapsed days from the purchase date.
 */
using System.Collections.Generic;

namespace alteria
{
    public sealed class GiftInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        public long ID { get; set; }

        public long startTime { get; set; }

        public long endTime { get; set; }

        public int purchaseNum { get; set; }

        public int cfgID { get; set; }

        public alteria.GiftExtraInfo extraInfo { get; set; }

        public long previewEndTime { get; set; }

        public bool isArk { get; set; }

        public long activityId { get; set; }

        /// <summary>
        /// Days elapsed since a weekly-card purchase, or 0 when extraInfo or its weeklyInfo is
        /// absent; GiftWeeklyCardExtraInfo.GetPassDay does the counting.
        /// </summary>
        public int GetPassDay()
        {
            return extraInfo?.weeklyInfo?.GetPassDay() ?? 0;
        }

        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int AlreadyReceivedDay
        {
            get { return extraInfo?.weeklyInfo?.receivedDay ?? 0; }
        }

        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int TotalDay
        {
            get { return extraInfo?.weeklyInfo?.totalDay ?? 0; }
        }

        // GiftExtraInfo{周卡额外信息}
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long BuyTime
        {
            get { return extraInfo?.weeklyInfo?.buyTime ?? 0L; }
        }

        /// <summary>
        /// Falls back to this message's own endTime only when extraInfo or weeklyInfo is null; a
        /// weeklyInfo whose endTime is 0 still yields 0, not the top-level value.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long EndTime
        {
            get { return extraInfo?.weeklyInfo?.endTime ?? endTime; }
        }

        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public int ChainCfgID
        {
            get { return extraInfo?.chainInfo?.chainCfgID ?? 0; }
        }

        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public bool ReceivedFreeReward
        {
            get { return extraInfo?.recommendInfo?.receivedFreeReward ?? false; }
        }

        /// <summary>
        /// Purchase count for one chain config ID; 0 when no chain info exists or when the ID has
        /// no entry in purchaseNums.
        /// </summary>
        public int GetBuyChainCount(int chainCfgID)
        {
            return extraInfo?.chainInfo?.purchaseNums.GetValueOrDefault(chainCfgID) ?? 0;
        }

        /// <summary>
        /// Cached on first use and cleared by Decode and Reset, so a reused instance rebuilds the
        /// values from its current data.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        private BuyGiftExtraInfo mArkGiftExtraInfo;

        /// <summary>
        /// Language-to-name map built from the ark template's languagesDesc on the first
        /// GetArkGiftName call; a language listed twice keeps the last name seen, because the
        /// indexer overwrites.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        private System.Collections.Generic.Dictionary<string, string> mArkGiftNames;

        /// <summary>
        /// The ?: operator binds looser than ??, so the empty-string fallback applies only to the
        /// CPack branch. An ark gift reads its price straight from the template, which needs
        /// extraInfo and arkGiftTemplateInfo to be present.
        /// </summary>
        public string GetPackPrice()
        {
            return isArk ? extraInfo.arkGiftTemplateInfo.price.giftPackageLevelId : GameCommon.Cfg.CPack.I(cfgID)?.Price ?? string.Empty;
        }

        /// <summary>
        /// Same split as GetPackPrice: the template diamond price for ark gifts, else the CPack gem
        /// price, or 0 when the table has no row for cfgID.
        /// </summary>
        public int GetGemPrice()
        {
            return isArk ? extraInfo.arkGiftTemplateInfo.price.diamondPrice : GameCommon.Cfg.CPack.I(cfgID)?.GemPrice ?? 0;
        }

        /// <summary>
        /// Purchase limit, defined by the template for ark gifts and by CPack BuyCount otherwise,
        /// with 0 when there is no row.
        /// </summary>
        public int GetLimitBuyCount()
        {
            return isArk ? extraInfo.arkGiftTemplateInfo.price.purchaseLimitedCount : GameCommon.Cfg.CPack.I(cfgID)?.BuyCount ?? 0;
        }

        /// <summary>
        /// Returns null for non-ark gifts, while an ark gift with no languages gets an empty map,
        /// so callers can tell the two apart. The map is cached and handed out by reference, so a
        /// caller's changes persist until Decode or Reset.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetArkGiftName()
        {
            if (!isArk) return null;
            if (mArkGiftNames == null)
            {
                mArkGiftNames = new System.Collections.Generic.Dictionary<string, string>();
                foreach (var item in extraInfo.arkGiftTemplateInfo.languagesDesc)
                {
                    var lang = item.language;
                    mArkGiftNames[lang] = item.name;
                }
            }

            return mArkGiftNames;
        }

        /// <summary>
        /// Combines the three price getters, the template gift id, the localized names and the
        /// rewards into one object; returns null for non-ark gifts.
        /// </summary>
        public BuyGiftExtraInfo GetBuyArkGiftExtraInfo()
        {
            if (!isArk) return null;
            if (mArkGiftExtraInfo == null)
            {
                // Built once per Decode or Reset; later calls return the same object until then.
                mArkGiftExtraInfo = new BuyGiftExtraInfo
                {
                    arkGiftExtraInfo = new GiftArkExtraInfo
                    {
                        packPriceId = GetPackPrice(),
                        gemPrice = GetGemPrice(),
                        buyCount = GetLimitBuyCount()
                    }
                };
                var archExtraInfo = mArkGiftExtraInfo.arkGiftExtraInfo;
                archExtraInfo.packTemplateId = extraInfo.arkGiftTemplateInfo.giftId;
                var arkGiftNames = GetArkGiftName();
                if (arkGiftNames != null)
                {
                    foreach (var item in arkGiftNames)
                    {
                        archExtraInfo.giftNames[item.Key] = item.Value;
                    }
                }

                var awards = extraInfo.arkGiftTemplateInfo.award;
                if (awards != null)
                {
                    // Only the first union award asset id becomes the guild gift; the id string
                    // must parse as an int, or int.Parse throws.
                    if (awards.unionAwardAssetIds.Count > 0)
                    {
                        archExtraInfo.guildGift = int.Parse(awards.unionAwardAssetIds[0]);
                    }

                    // Amounts for repeated ids accumulate: assets ("7", 2) and ("7", 3) give
                    // items[7] = 5. itemTypeIds lists 7 once and keeps the order in which ids
                    // first appear.
                    foreach (ArkGiftRewardItem item in awards.assets)
                    {
                        var itemId = int.Parse(item.id);
                        archExtraInfo.items[itemId] = archExtraInfo.items.GetValueOrDefault(itemId) + item.amount;
                        if (!archExtraInfo.itemTypeIds.Contains(itemId))
                        {
                            archExtraInfo.itemTypeIds.Add(itemId);
                        }
                    }
                }
            }

            return mArkGiftExtraInfo;
        }

        /// <summary>
        /// Writes each field only when it differs from its default, so a zero or false value and an
        /// absent field read back the same. Each tag is the field number times 8 plus the wire
        /// type, per the protobuf wire format; for example, 74 is field 9 with wire type 2 for the
        /// nested message.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.ID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.ID);
            }

            if (this.startTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.startTime);
            }

            if (this.endTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.endTime);
            }

            if (this.purchaseNum != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.purchaseNum);
            }

            if (this.cfgID != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(this.cfgID);
            }

            if (this.extraInfo != null)
            {
                // The nested extraInfo is framed by WriteMessageStart and WriteMessageEnd, which
                // Decode pairs with ReadMessageStart and ReadMessageEnd.
                writer.WriteTag(74);
                writer.WriteMessageStart();
                if (this.extraInfo != null)
                {
                    this.extraInfo.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (this.previewEndTime != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt64(this.previewEndTime);
            }

            if (this.isArk)
            {
                writer.WriteTag(88);
                writer.WriteBool(this.isArk);
            }

            if (this.activityId != 0)
            {
                writer.WriteTag(96);
                writer.WriteInt64(this.activityId);
            }
        }

        /// <summary>
        /// Clears every field and both caches before reading, so fields missing from the stream end
        /// as defaults and the ark getters rebuild from the new data. Unknown tags are skipped, so
        /// data carrying extra fields still decodes.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.ID = 0L;
            this.startTime = 0L;
            this.endTime = 0L;
            this.purchaseNum = 0;
            this.cfgID = 0;
            this.extraInfo = null;
            this.previewEndTime = 0L;
            this.isArk = false;
            this.activityId = 0L;
            this.mArkGiftExtraInfo = null;
            this.mArkGiftNames = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.ID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        this.startTime = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        this.endTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        this.purchaseNum = reader.ReadInt32();
                        break;
                    }
                    case 64:
                    {
                        this.cfgID = reader.ReadInt32();
                        break;
                    }
                    case 74:
                    {
                        // A fresh object is assigned even when ReadMessageStart returns false,
                        // which leaves extraInfo non-null but empty. A second tag 74 replaces the
                        // first rather than merging into it.
                        global::alteria.GiftExtraInfo val = null;
                        val = new alteria.GiftExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            val.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        this.extraInfo = val;
                        break;
                    }
                    case 80:
                    {
                        this.previewEndTime = reader.ReadInt64();
                        break;
                    }
                    case 88:
                    {
                        this.isArk = reader.ReadBool();
                        break;
                    }
                    case 96:
                    {
                        this.activityId = reader.ReadInt64();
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

        /// <summary>
        /// Returns the instance to the state Decode starts from, including dropping both ark
        /// caches, so it can be reused.
        /// </summary>
        public void Reset()
        {
            this.ID = 0L;
            this.startTime = 0L;
            this.endTime = 0L;
            this.purchaseNum = 0;
            this.cfgID = 0;
            this.extraInfo = null;
            this.previewEndTime = 0L;
            this.isArk = false;
            this.activityId = 0L;
            this.mArkGiftExtraInfo = null;
            this.mArkGiftNames = null;
        }
    }

    public sealed class GiftWeeklyCardExtraInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Counts days since the purchase date in UTC, with the purchase day itself as day 1. The
        /// purchase time is truncated to midnight and the elapsed time rounded up. For example,
        /// bought at 10:00 and checked at 09:00 the next day gives 33 hours, 1.375 days, ceiling 2.
        /// The result is capped at totalDay, and a current time earlier than buyTime gives 0.
        /// </summary>
        public int GetPassDay()
        {
            var time = GameCommon.GameTime.Time;
            if (time < buyTime) return 0;
            var dt = GameCommon.GameTime.GetUtcDateTime(buyTime);
            var date = new System.DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, System.DateTimeKind.Utc);
            return System.Math.Min((int)System.Math.Ceiling((GameCommon.GameTime.GetUtcDateTime() - date).TotalDays), totalDay);
        }

        public long buyTime { get; set; }

        public int receivedDay { get; set; }

        public long endTime { get; set; }

        public int totalDay { get; set; }

        /// <summary>
        /// Same non-default rule as GiftInfo.Encode, covering the four weekly-card fields.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.buyTime != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.buyTime);
            }

            if (this.receivedDay != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.receivedDay);
            }

            if (this.endTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.endTime);
            }

            if (this.totalDay != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.totalDay);
            }
        }

        /// <summary>
        /// Resets all four fields before reading, so any field absent from the stream decodes as 0;
        /// unknown tags are skipped.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.buyTime = 0L;
            this.receivedDay = 0;
            this.endTime = 0L;
            this.totalDay = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.buyTime = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        this.receivedDay = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        this.endTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        this.totalDay = reader.ReadInt32();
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
            this.buyTime = 0L;
            this.receivedDay = 0;
            this.endTime = 0L;
            this.totalDay = 0;
        }
    }
}
