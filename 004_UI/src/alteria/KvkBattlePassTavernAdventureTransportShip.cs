/*
 * Request, response and notification message classes for a battle pass level grant, a tavern
 * "adventure" glass-opening activity and a transport-ship escort and plunder activity, each
 * encoded to and decoded from a protobuf-style tagged stream. Each class pairs an Encode that
 * writes only non-default fields with a Decode that first resets every field and then reads tags
 * in any order, skipping unknown ones. Every response type carries its error code at field number
 * 1004, apart from the low payload field numbers. Request classes carry an attribute naming their
 * Ack class. Nested messages, repeated fields and maps are bracketed with WriteMessageStart and
 * WriteMessageEnd, and read back with ReadMessageStart and ReadMessageEnd.
 */
#pragma warning disable CS0162
#pragma warning disable CS0168
#pragma warning disable CS1591
#pragma warning disable CS1587
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using MongoDB;
using MongoDB.Bson;
using alteria;
namespace alteria
{
    /// <summary>
    /// No request class in this file carries an attribute naming this response. All five fields are
    /// varints, so a fully default instance encodes to zero bytes, and a receiver decoding zero
    /// bytes gets back the same all-zero state.
    /// </summary>
    public sealed class AddKvkBattlePassLevelAck : IResponse
    { 
    	/// <summary>
    	/// 错误码
    	/// </summary>
        public int errCode { get; set; }
    
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 当前等级
    	/// </summary>
        public int level { get; set; }
    
    	/// <summary>
    	/// 已领取超出等级奖励
    	/// </summary>
        public int receivedExtraLevel { get; set; }
    
    	/// <summary>
    	/// 已领取超出等级奖励基础礼包
    	/// </summary>
        public int receivedExtraPackLevel { get; set; }
    
        /// <summary>
        /// Writes errCode first and then fields 1 to 4, each only when non-zero. A success response
        /// with errCode 0 therefore carries no error field at all. Decode accepts these fields in
        /// any order, so the write order here is not a rule of the format.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                // The tag is field 1004 shifted left by three with wire type 0: 1004 * 8 = 8032.
                // Since 8032 is above 127 it takes two varint bytes, whereas fields 1 to 15 give
                // tags of at most 127 and fit in one byte.
                writer.WriteTag(8032);  //1004 << 3 | WireType.Varint
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            if (this.level != (default(int)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt32(this.level);
            }
            if (this.receivedExtraLevel != (default(int)))
            {
                writer.WriteTag(24);  //3 << 3 | WireType.Varint
                writer.WriteInt32(this.receivedExtraLevel);
            }
            if (this.receivedExtraPackLevel != (default(int)))
            {
                writer.WriteTag(32);  //4 << 3 | WireType.Varint
                writer.WriteInt32(this.receivedExtraPackLevel);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            // Clearing comes before the read loop because Encode leaves zero-valued fields out of
            // the stream. Without it, a reused instance would keep a value from its previous
            // message whenever the sender's value was zero.
            this.errCode = 0;
            this.activityId = 0L;
            this.level = 0;
            this.receivedExtraLevel = 0;
            this.receivedExtraPackLevel = 0;
            
            uint tag;
            // The loop ends when ReadTag yields 0, which this code takes to mean no more fields.
            // Any other tag, known or not, is consumed inside the switch before the next read.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:  // 1004 << 3 | WireType.Varint
                        this.errCode = reader.ReadInt32();
                        // continue returns to the loop to fetch the next tag. If the same tag
                        // appears twice, the later value overwrites the earlier one.
                        continue;
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.level = reader.ReadInt32();
                        continue;
                    case 24:  // 3 << 3 | WireType.Varint
                        this.receivedExtraLevel = reader.ReadInt32();
                        continue;
                    case 32:  // 4 << 3 | WireType.Varint
                        this.receivedExtraPackLevel = reader.ReadInt32();
                        continue;
                    // Unknown tags, including known field numbers arriving with a different wire
                    // type, are passed to SkipLastField so that extra fields from a sender do not
                    // stop decoding. The break only leaves the switch, and the while loop then
                    // reads the next tag.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        /// <summary>
        /// Sets exactly the values that Decode sets before its loop. After Reset, Encode writes
        /// nothing, because every field equals its default.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.level = 0;
            this.receivedExtraLevel = 0;
            this.receivedExtraPackLevel = 0;
        }
    }

    /// <summary>
    /// The attribute names ActivityTavernAdventureRefreshAck, the response class declared next, as
    /// the reply type for this request.
    /// </summary>
    [ResponseType("ActivityTavernAdventureRefreshAck")]
    public sealed class ActivityTavernAdventureRefreshReq : IRequest
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
        /// <summary>
        /// An activityId of 0 is never written. The receiver's Decode then leaves it at 0, so a
        /// zero id and a missing id cannot be told apart.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
        }
        
        /// <summary>
        /// Only field 1 is understood here. Every other tag goes through SkipLastField.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
        }
    }

    /// <summary>
    /// Reply to the refresh request. It carries two counters, the reward list as a repeated nested
    /// message at field 3, and errCode at 1004.
    /// </summary>
    public sealed class ActivityTavernAdventureRefreshAck : IResponse
    { 
    	/// <summary>
    	/// 错误码
    	/// </summary>
        public int errCode { get; set; }
    
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 已刷新次数
    	/// </summary>
        public int dayRefreshCount { get; set; }
    
    	/// <summary>
    	/// 奖励信息
    	/// </summary>
    	public List<ActivityTavernAdventureRewardInfo> rewardInfos { get; private set; } = new List<ActivityTavernAdventureRewardInfo>();
    
    	/// <summary>
    	/// 历史刷新次数
    	/// </summary>
        public int refreshCount { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);  //1004 << 3 | WireType.Varint
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            if (this.dayRefreshCount != (default(int)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt32(this.dayRefreshCount);
            }
            
            // A repeated message field is written as one tag 26 per element: (3 << 3) | 2 = 26. An
            // empty list writes nothing. A null element still gets a tag and an empty nested
            // message, and Decode turns that into a fresh default
            // ActivityTavernAdventureRewardInfo, so nulls come back as instances.
            foreach (var element in this.rewardInfos)
            {
                writer.WriteTag(26);  //3 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (element != null) element.Encode(writer);
                writer.WriteMessageEnd();
            }
            
            // refreshCount is written after the list because of its field number 4, not because
            // Decode needs it there. Decode matches it by tag wherever it appears.
            if (this.refreshCount != (default(int)))
            {
                writer.WriteTag(32);  //4 << 3 | WireType.Varint
                writer.WriteInt32(this.refreshCount);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.dayRefreshCount = 0;
            // The list must be cleared here because the tag-26 case only appends. Without this, a
            // second Decode on the same instance would add to the old rewards.
            this.rewardInfos.Clear();
            this.refreshCount = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:  // 1004 << 3 | WireType.Varint
                        this.errCode = reader.ReadInt32();
                        continue;
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.dayRefreshCount = reader.ReadInt32();
                        continue;
                    case 26:  // 3 << 3 | WireType.LengthDelimited
                        // The item is created and added even when ReadMessageStart returns false.
                        // The list length therefore always equals the number of tag-26 entries
                        // read, and such an item keeps its default values.
                        ActivityTavernAdventureRewardInfo item = null;
                        item = new ActivityTavernAdventureRewardInfo();
                        // ReadMessageEnd is called only when ReadMessageStart succeeded, which
                        // keeps every start paired with its end. A failed start leaves the item
                        // undecoded.
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.rewardInfos.Add(item);
                        continue;
                    case 32:  // 4 << 3 | WireType.Varint
                        this.refreshCount = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.dayRefreshCount = 0;
            this.rewardInfos.Clear();
            this.refreshCount = 0;
        }
    }

    /// <summary>
    /// The attribute names ActivityTavernAdventureOpenGlassAck, declared after this class, as the
    /// reply type.
    /// </summary>
    [ResponseType("ActivityTavernAdventureOpenGlassAck")]
    public sealed class ActivityTavernAdventureOpenGlassReq : IRequest
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 酒杯索引
    	/// </summary>
        public int index { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            // An index of 0 is left out of the stream and decodes as 0. A request for glass 0 and
            // a request with no index therefore produce the same bytes.
            if (this.index != (default(int)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt32(this.index);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            this.index = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.index = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
            this.index = 0;
        }
    }

    /// <summary>
    /// Reply to opening one glass. It echoes activityId and index, and adds the single reward as a
    /// nested message at field 3 and the count at field 4.
    /// </summary>
    public sealed class ActivityTavernAdventureOpenGlassAck : IResponse
    { 
    	/// <summary>
    	/// 错误码
    	/// </summary>
        public int errCode { get; set; }
    
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 酒杯索引
    	/// </summary>
        public int index { get; set; }
    
    	/// <summary>
    	/// 自己开的杯子奖励
    	/// </summary>
        public ActivityTavernAdventureRewardInfo rewardInfo { get; set; }
    
    	/// <summary>
    	/// 全服开杯数
    	/// </summary>
        public int count { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);  //1004 << 3 | WireType.Varint
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            if (this.index != (default(int)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt32(this.index);
            }
            // A null rewardInfo omits field 3, and the receiver's Decode then leaves it null. A
            // non-null one is always written, even when all of its own fields are default, in
            // which case it encodes as tag 26 followed by an empty nested message.
            if (this.rewardInfo != null)
            {
                writer.WriteTag(26);  //3 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (this.rewardInfo != null) this.rewardInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.count != (default(int)))
            {
                writer.WriteTag(32);  //4 << 3 | WireType.Varint
                writer.WriteInt32(this.count);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.index = 0;
            // Resetting to null rather than to an empty instance lets callers tell "no reward
            // sent" (null) from "reward sent with default values" (non-null).
            this.rewardInfo = null;
            this.count = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:  // 1004 << 3 | WireType.Varint
                        this.errCode = reader.ReadInt32();
                        continue;
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.index = reader.ReadInt32();
                        continue;
                    case 26:  // 3 << 3 | WireType.LengthDelimited
                        // A new instance is assigned as soon as tag 26 is seen, so rewardInfo is
                        // non-null even if ReadMessageStart then fails. A second tag 26 in the
                        // same stream replaces the first reward rather than merging with it.
                        this.rewardInfo = new ActivityTavernAdventureRewardInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.rewardInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        continue;
                    case 32:  // 4 << 3 | WireType.Varint
                        this.count = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.index = 0;
            this.rewardInfo = null;
            this.count = 0;
        }
    }

    /// <summary>
    /// The attribute names ActivityTavernAdventureOpenAllGlassAck as the reply. The request body is
    /// only the activity id.
    /// </summary>
    [ResponseType("ActivityTavernAdventureOpenAllGlassAck")]
    public sealed class ActivityTavernAdventureOpenAllGlassReq : IRequest
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
        }
    }

    /// <summary>
    /// Reply to opening all glasses. Unlike ActivityTavernAdventureRefreshAck, its reward list sits
    /// at field 2 (tag 18) and its count at field 3 (tag 24). Encode and Decode of this class must
    /// keep using these same numbers.
    /// </summary>
    public sealed class ActivityTavernAdventureOpenAllGlassAck : IResponse
    { 
    	/// <summary>
    	/// 错误码
    	/// </summary>
        public int errCode { get; set; }
    
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 新开酒杯奖励
    	/// </summary>
    	public List<ActivityTavernAdventureRewardInfo> rewardInfos { get; private set; } = new List<ActivityTavernAdventureRewardInfo>();
    
    	/// <summary>
    	/// 全服开杯数
    	/// </summary>
        public int count { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);  //1004 << 3 | WireType.Varint
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            
            // One tag 18 is written per element: (2 << 3) | 2 = 18. Three rewards give three
            // separate tag-18 fields, and an empty list writes none.
            foreach (var element in this.rewardInfos)
            {
                writer.WriteTag(18);  //2 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (element != null) element.Encode(writer);
                writer.WriteMessageEnd();
            }
            
            if (this.count != (default(int)))
            {
                writer.WriteTag(24);  //3 << 3 | WireType.Varint
                writer.WriteInt32(this.count);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0L;
            // Clearing is needed because the tag-18 case appends. A reused instance would
            // otherwise return the previous call's rewards as well.
            this.rewardInfos.Clear();
            this.count = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:  // 1004 << 3 | WireType.Varint
                        this.errCode = reader.ReadInt32();
                        continue;
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 18:  // 2 << 3 | WireType.LengthDelimited
                        // As in the refresh reply, the element is added even if ReadMessageStart
                        // fails, keeping one list entry per tag-18 field read.
                        ActivityTavernAdventureRewardInfo item = null;
                        item = new ActivityTavernAdventureRewardInfo();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.rewardInfos.Add(item);
                        continue;
                    case 24:  // 3 << 3 | WireType.Varint
                        this.count = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.rewardInfos.Clear();
            this.count = 0;
        }
    }

    /// <summary>
    /// The attribute names PullServerActivityTavernAdventureBestRecordsAck as the reply type. The
    /// request itself holds only the activity id at field 1.
    /// </summary>
    [ResponseType("PullServerActivityTavernAdventureBestRecordsAck")]
    public sealed class PullServerActivityTavernAdventureBestRecordsReq : IRequest
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
        }
    }

    /// <summary>
    /// A notification message that implements IMessage rather than IRequest or IResponse. It has no
    /// errCode field and no ResponseType attribute.
    /// </summary>
    public sealed class UpdateServerActivityTavernAdventureBestRecordNtf : IMessage
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 单条排行榜数据
    	/// </summary>
        public ServerActivityTavernAdventureBestRecordItem record { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            // When record is null, field 2 is omitted and the notification carries only the
            // activity id. A receiver then decodes record as null.
            if (this.record != null)
            {
                writer.WriteTag(18);  //2 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (this.record != null) this.record.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            this.record = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 18:  // 2 << 3 | WireType.LengthDelimited
                        // record becomes a new instance as soon as tag 18 arrives, before
                        // ReadMessageStart is checked. A present but unreadable field therefore
                        // still yields a non-null record with default values.
                        this.record = new ServerActivityTavernAdventureBestRecordItem();
                        if (reader.ReadMessageStart())
                        {
                            this.record.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
            this.record = null;
        }
    }

    /// <summary>
    /// The attribute names RefreshTransportShipAck as the reply. index is the position in the list,
    /// and a position of 0 is not written to the stream.
    /// </summary>
    [ResponseType("RefreshTransportShipAck")]
    public sealed class RefreshTransportShipReq : IRequest
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 镖车列表中的下标
    	/// </summary>
        public int index { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            if (this.index != (default(int)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt32(this.index);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            this.index = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.index = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
            this.index = 0;
        }
    }

    /// <summary>
    /// Reply to a transport-ship refresh. Its payload is a map from int to ActivityTransportInfo,
    /// encoded as repeated key/value entry messages at field 2.
    /// </summary>
    public sealed class RefreshTransportShipAck : IResponse
    { 
    	/// <summary>
    	/// 错误码
    	/// </summary>
        public int errCode { get; set; }
    
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// <id, ActivityTransportInfo>
    	/// </summary>
    	public Dictionary<int, ActivityTransportInfo> transportShipIds { get; private set; } = new Dictionary<int, ActivityTransportInfo>();
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);  //1004 << 3 | WireType.Varint
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            
            // Each map entry is written as tag 18 holding a nested message whose key is at inner
            // field 1 (tag 8) and whose value is at inner field 2 (tag 18). For key 3 with a
            // value, the output is: tag 18, start, tag 8, 3, tag 18, start, value bytes, end, end.
            // A key of 0 or a null value is left out of its entry.
            foreach (var element in this.transportShipIds)
            {
                writer.WriteTag(18);  //2 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                // A key of 0 is skipped just like any other default field. Decode starts each
                // entry's key at 0, so key 0 still comes back correctly.
                if (element.Key != (default(int)))
                {
                    writer.WriteTag(8);  //1 << 3 | WireType.Varint
                    writer.WriteInt32(element.Key);
                }
                if (element.Value != null)
                {
                    writer.WriteTag(18);  //2 << 3 | WireType.LengthDelimited
                    writer.WriteMessageStart();
                    if (element.Value != null) element.Value.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        
        /// <summary>
        /// The errCode case sits after the map case in the switch. The order of cases does not
        /// affect decoding, because each tag is matched on its own.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.transportShipIds.Clear();
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 18:  // 2 << 3 | WireType.LengthDelimited
                        // If the entry cannot be opened, the whole entry is dropped, and
                        // ReadMessageEnd is not called since no start succeeded.
                        if (!reader.ReadMessageStart())
                            continue;
                        // The defaults 0 and null match what Encode leaves out. An entry with no
                        // key field maps to key 0, and an entry with no value field maps to a null
                        // value.
                        int key = 0;
                        ActivityTransportInfo value = null;
                        uint entryTag;
                        // This inner loop reads only the entry's own fields until ReadTag yields 0
                        // at the entry's end. Inside the entry, tags 8 and 18 mean key and value,
                        // not activityId and map entry as in the outer switch.
                        while ((entryTag = reader.ReadTag()) != 0)
                        {
                            switch (entryTag)
                            {
                                case 8:  // 1 << 3 | WireType.Varint
                                    key = reader.ReadInt32();
                                    continue;
                                case 18:  // 2 << 3 | WireType.LengthDelimited
                                    // A second value field in one entry replaces the first. The
                                    // last value read is the one stored for the key.
                                    value = new ActivityTransportInfo();
                                    if (reader.ReadMessageStart())
                                    {
                                        value.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    continue;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException when the key is already present.
                        // The stream must therefore hold each key at most once. The entry is
                        // stored before its end marker is consumed.
                        this.transportShipIds.Add(key, value);
                        reader.ReadMessageEnd(false);
                        continue;
                    case 8032:  // 1004 << 3 | WireType.Varint
                        this.errCode = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.transportShipIds.Clear();
        }
    }

    /// <summary>
    /// The attribute names EscortTransportShipAck as the reply. The request combines the list
    /// position, hero ids, per-troop soldier values, a ship id and a nested troop record.
    /// </summary>
    [ResponseType("EscortTransportShipAck")]
    public sealed class EscortTransportShipReq : IRequest
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 镖车列表中的下标
    	/// </summary>
        public int index { get; set; }
    
    	/// <summary>
    	/// 将领ID数组
    	/// </summary>
    	public List<long> heroIDs { get; private set; } = new List<long>();
    
    	/// <summary>
    	/// 分队兵力 「解释」外层key=分队索引、值=TroopSoldierTypesInExitMap
    	/// </summary>
    	public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
    
    	/// <summary>
    	/// 镖车ID
    	/// </summary>
        public int shipID { get; set; }
    
    	/// <summary>
    	/// 分队数据
    	/// </summary>
        public TroopInfoData troopData { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            if (this.index != (default(int)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt32(this.index);
            }
            // heroIDs is written as one packed field. Tag 26 is always written, even for an empty
            // list, followed by the raw int64 varints with no tag before each value. For ids [5,
            // 7] the output is: tag 26, start, 5, 7, end. For an empty list it is: tag 26, start,
            // end.
            writer.WriteTag(26);  //3 << 3 | WireType.LengthDelimited
            writer.WriteMessageStart();
            foreach (var element in this.heroIDs)
                writer.WriteInt64(element);
            writer.WriteMessageEnd();
            
            // The soldiers map uses the same entry layout as the transport-ship map, but its value
            // is a varint at inner tag 16 rather than a nested message. A key or value of 0 is
            // left out of the entry.
            foreach (var element in this.soldiers)
            {
                writer.WriteTag(34);  //4 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (element.Key != (default(int)))
                {
                    writer.WriteTag(8);  //1 << 3 | WireType.Varint
                    writer.WriteInt32(element.Key);
                }
                if (element.Value != (default(int)))
                {
                    writer.WriteTag(16);  //2 << 3 | WireType.Varint
                    writer.WriteInt32(element.Value);
                }
                writer.WriteMessageEnd();
            }
            
            // shipID 0 is not written, so the receiver sees 0 for both "ship 0" and "no ship
            // given".
            if (this.shipID != (default(int)))
            {
                writer.WriteTag(40);  //5 << 3 | WireType.Varint
                writer.WriteInt32(this.shipID);
            }
            // troopData is sent as a nested message only when it is non-null. The receiver
            // otherwise decodes it as null.
            if (this.troopData != null)
            {
                writer.WriteTag(50);  //6 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (this.troopData != null) this.troopData.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            this.index = 0;
            this.heroIDs.Clear();
            this.soldiers.Clear();
            this.shipID = 0;
            this.troopData = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.index = reader.ReadInt32();
                        continue;
                    case 26:  // 3 << 3 | WireType.LengthDelimited
                        // A packed list that cannot be opened is skipped. This leaves heroIDs
                        // empty, as Decode set it before the loop.
                        if (!reader.ReadMessageStart())
                            continue;
                        // Int64 values are read back to back until the reader reports ReachedLimit
                        // at the end of the field opened by ReadMessageStart. An empty packed
                        // field, as Encode writes for an empty list, runs the body zero times.
                        while (!reader.ReachedLimit)
                        {
                            long heroId = reader.ReadInt64();
                            this.heroIDs.Add(heroId);
                        }
                        reader.ReadMessageEnd(false);
                        continue;
                    // Each soldiers entry is decoded as its own small message. key and value both
                    // start at 0, so fields that Encode left out come back as 0.
                    case 34:  // 4 << 3 | WireType.LengthDelimited
                        if (!reader.ReadMessageStart())
                            continue;
                        int key = 0;
                        int value = 0;
                        uint entryTag;
                        while ((entryTag = reader.ReadTag()) != 0)
                        {
                            switch (entryTag)
                            {
                                case 8:  // 1 << 3 | WireType.Varint
                                    key = reader.ReadInt32();
                                    continue;
                                case 16:  // 2 << 3 | WireType.Varint
                                    value = reader.ReadInt32();
                                    continue;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Add throws on a troop index that is already present, so each index may
                        // appear only once. The entry is stored before ReadMessageEnd closes it.
                        this.soldiers.Add(key, value);
                        reader.ReadMessageEnd(false);
                        continue;
                    case 40:  // 5 << 3 | WireType.Varint
                        this.shipID = reader.ReadInt32();
                        continue;
                    case 50:  // 6 << 3 | WireType.LengthDelimited
                        // troopData becomes non-null as soon as tag 50 arrives, since (6 << 3) | 2
                        // = 50, even when the nested start fails.
                        this.troopData = new TroopInfoData();
                        if (reader.ReadMessageStart())
                        {
                            this.troopData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
            this.index = 0;
            this.heroIDs.Clear();
            this.soldiers.Clear();
            this.shipID = 0;
            this.troopData = null;
        }
    }

    /// <summary>
    /// Reply to an escort request. It echoes activityId and index and adds the transport result as
    /// a nested message at field 3 and the total at field 4.
    /// </summary>
    public sealed class EscortTransportShipAck : IResponse
    { 
    	/// <summary>
    	/// 错误码
    	/// </summary>
        public int errCode { get; set; }
    
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 镖车列表中的下标
    	/// </summary>
        public int index { get; set; }
    
    	/// <summary>
    	/// 运送结果
    	/// </summary>
        public ActivityTransportInfo transportInfo { get; set; }
    
    	/// <summary>
    	/// 所有玩家的总运送次数
    	/// </summary>
        public int escortNum { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);  //1004 << 3 | WireType.Varint
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            if (this.index != (default(int)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt32(this.index);
            }
            // A null transportInfo omits field 3 entirely. A non-null one is written even when its
            // own fields are all default.
            if (this.transportInfo != null)
            {
                writer.WriteTag(26);  //3 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (this.transportInfo != null) this.transportInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.escortNum != (default(int)))
            {
                writer.WriteTag(32);  //4 << 3 | WireType.Varint
                writer.WriteInt32(this.escortNum);
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.index = 0;
            this.transportInfo = null;
            this.escortNum = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:  // 1004 << 3 | WireType.Varint
                        this.errCode = reader.ReadInt32();
                        continue;
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.index = reader.ReadInt32();
                        continue;
                    case 26:  // 3 << 3 | WireType.LengthDelimited
                        // A new instance is assigned before ReadMessageStart is checked, so any
                        // tag 26 leaves transportInfo non-null. A repeated tag 26 replaces the
                        // earlier value.
                        this.transportInfo = new ActivityTransportInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.transportInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        continue;
                    case 32:  // 4 << 3 | WireType.Varint
                        this.escortNum = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        /// <summary>
        /// Resets to the same state Decode starts from, so a reset instance encodes to zero bytes.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.index = 0;
            this.transportInfo = null;
            this.escortNum = 0;
        }
    }

    /// <summary>
    /// The attribute names RefreshPlunderListAck as the reply. The request carries four int64
    /// varints at fields 1 to 4, and each is omitted when 0.
    /// </summary>
    [ResponseType("RefreshPlunderListAck")]
    public sealed class RefreshPlunderListReq : IRequest
    { 
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 玩家ID
    	/// </summary>
        public long playerId { get; set; }
    
    	/// <summary>
    	/// 玩家战力
    	/// </summary>
        public long power { get; set; }
    
    	/// <summary>
    	/// 玩家联盟ID
    	/// </summary>
        public long unionId { get; set; }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            if (this.playerId != (default(long)))
            {
                writer.WriteTag(16);  //2 << 3 | WireType.Varint
                writer.WriteInt64(this.playerId);
            }
            if (this.power != (default(long)))
            {
                writer.WriteTag(24);  //3 << 3 | WireType.Varint
                writer.WriteInt64(this.power);
            }
            if (this.unionId != (default(long)))
            {
                writer.WriteTag(32);  //4 << 3 | WireType.Varint
                writer.WriteInt64(this.unionId);
            }
        }
        
        /// <summary>
        /// All four fields are cleared first, so values left out by the sender decode as 0 rather
        /// than as leftovers from an earlier message.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0L;
            this.playerId = 0L;
            this.power = 0L;
            this.unionId = 0L;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 16:  // 2 << 3 | WireType.Varint
                        this.playerId = reader.ReadInt64();
                        continue;
                    case 24:  // 3 << 3 | WireType.Varint
                        this.power = reader.ReadInt64();
                        continue;
                    case 32:  // 4 << 3 | WireType.Varint
                        this.unionId = reader.ReadInt64();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            this.activityId = 0L;
            this.playerId = 0L;
            this.power = 0L;
            this.unionId = 0L;
        }
    }

    /// <summary>
    /// Reply to a plunder-list refresh. It carries a repeated nested troop record at field 2
    /// alongside errCode and activityId.
    /// </summary>
    public sealed class RefreshPlunderListAck : IResponse
    { 
    	/// <summary>
    	/// 错误码
    	/// </summary>
        public int errCode { get; set; }
    
    	/// <summary>
    	/// 活动ID
    	/// </summary>
        public long activityId { get; set; }
    
    	/// <summary>
    	/// 分队信息
    	/// </summary>
    	public List<ServerActivityTransportPlayerTroopInfo> troopInfos { get; private set; } = new List<ServerActivityTransportPlayerTroopInfo>();
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);  //1004 << 3 | WireType.Varint
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != (default(long)))
            {
                writer.WriteTag(8);  //1 << 3 | WireType.Varint
                writer.WriteInt64(this.activityId);
            }
            
            // One tag 18 is written per troop record, and an empty list writes nothing. A null
            // element is written as an empty nested message and returns from Decode as a default
            // instance.
            foreach (var element in this.troopInfos)
            {
                writer.WriteTag(18);  //2 << 3 | WireType.LengthDelimited
                writer.WriteMessageStart();
                if (element != null) element.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.troopInfos.Clear();
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:  // 1 << 3 | WireType.Varint
                        this.activityId = reader.ReadInt64();
                        continue;
                    case 18:  // 2 << 3 | WireType.LengthDelimited
                        // The record is added whether or not ReadMessageStart succeeds, so
                        // troopInfos gets exactly one element per tag-18 field in the stream.
                        ServerActivityTransportPlayerTroopInfo troopInfo = null;
                        troopInfo = new ServerActivityTransportPlayerTroopInfo();
                        if (reader.ReadMessageStart())
                        {
                            troopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.troopInfos.Add(troopInfo);
                        continue;
                    // errCode is matched after the list case here. Its position in the switch does
                    // not matter, because cases are chosen by tag value.
                    case 8032:  // 1004 << 3 | WireType.Varint
                        this.errCode = reader.ReadInt32();
                        continue;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        /// <summary>
        /// Clears the list object in place rather than replacing it, because its setter is private
        /// and outside code may hold the same reference.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0L;
            this.troopInfos.Clear();
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS0168
#pragma warning restore CS1591
#pragma warning restore CS1587
