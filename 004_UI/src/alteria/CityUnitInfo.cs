/*
 * Holds one city's state: owner id, union info, level, home-city HP and its recovery times, battle
 * flag, rally capacities and rewards, skin, destruction count, defending troop and two
 * long-to-long maps. It converts that state to and from a protobuf-style tagged stream. Encode
 * writes each field as a tag and then its value, in ascending field-number order, and skips zero,
 * false and null values. Each map entry is written as its own nested block. Decode resets every
 * field and clears both maps before reading tags until ReadTag returns 0, so anything absent from
 * the input stays at its default, and Reset restores the same defaults without reading.
 */
#pragma warning disable CS0169, CS414, CS0109, CS1591

namespace alteria
{
    
    
    #region message classes

    /// <summary>
    ///CityUnitInfo defines the internal data structure(could be restore when server process kill).
    /// </summary>
    public sealed class CityUnitInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// All scalar fields start at their type defaults and both dictionaries are created by
        /// their initializers, so a fresh instance matches one after Reset.
        /// </summary>
        public CityUnitInfo()
        {
            
        }
        
        
        #region property and fields
        
        /// <summary>
        /// 玩家id
        ///       gogo:moretags="bson:\"pid,omitempty\""
        ///       
        /// </summary>
        public long playerID { get; set; }
        
        /// <summary>
        /// 联盟信息
        ///       gogo:moretags="bson:\"uni,omitempty\""
        ///       
        /// </summary>
        public PlayerSummaryUnionInfo unionInfo { get; set; }
        
        /// <summary>
        /// 玩家等级
        /// </summary>
        public int playerLevel { get; set; }
        
        /// <summary>
        /// 主堡当前血量
        /// </summary>
        public int homeCityHP { get; set; }
        
        /// <summary>
        /// 主城回血时间戳(回完时间戳)
        /// </summary>
        public long homeCityHPRecoveTime { get; set; }
        
        /// <summary>
        /// 是否处于战斗
        /// </summary>
        public bool inBattle { get; set; }
        
        /// <summary>
        /// 开始回血时间戳
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long startRecoverHpTime { get; set; }
        
        /// <summary>
        /// 集结士兵容量
        /// </summary>
        public long rallySoldierCapacity { get; set; }
        
        /// <summary>
        /// 集结成员数量上限
        ///       （客户端用）
        ///       gogo:moretags="bson:\"rmc,omitempty\""
        ///       
        /// </summary>
        public int rallyMemberCapacity { get; set; }
        
        /// <summary>
        ///sync type(config = 4)
        /// 
        ///    gogo:moretags="bson:\"rmrrt,omitempty\""
        ///    
        /// </summary>
        [global::GARBEZO.Google.Protobuf.OwnerClientAttribute]
        public int rallyMonsterReceiveRewardTimes { get; set; }
        
        /// <summary>
        ///sync type(config = 4)
        /// 
        ///    gogo:moretags="bson:\"rmfrt,omitempty\""
        ///    
        /// </summary>
        [global::GARBEZO.Google.Protobuf.OwnerClientAttribute]
        public long rallyMonsterFirstRewardTime { get; set; }
        
        /// <summary>
        /// 被摧毁次数
        /// </summary>
        public int cityBeDestroyedCount { get; set; }
        
        /// <summary>
        /// 皮肤ID
        /// </summary>
        public int citySkinId { get; set; }
        
        /// <summary>
        /// 皮肤过期时间
        /// </summary>
        public long citySkinExpireTime { get; set; }
        
        /// <summary>
        /// 驻防参与集结玩家队伍
        ///       gogo:moretags="bson:\"_,omitempty\""
        ///       
        /// </summary>
        public global::System.Collections.Generic.Dictionary<long, long> rallyAssistancePlayerTroopIds { get; private set; } = new global::System.Collections.Generic.Dictionary<long, long>();
        
        /// <summary>
        /// 驻防增加的额外属性
        ///      
        /// </summary>
        public global::System.Collections.Generic.Dictionary<long, long> defendCityExtraAttrs { get; private set; } = new global::System.Collections.Generic.Dictionary<long, long>();
        
        /// <summary>
        /// 防守士兵
        ///       gogo:moretags="bson:\"_,omitempty\""
        ///       
        /// </summary>
        public long defendTroopId { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// A tag value is the field number times 8 plus the wire type. So 8 is field 1 varint, 18
        /// is field 2 length-delimited and 218 is field 27 length-delimited (27*8+2). Zero scalars,
        /// false, null messages and empty maps produce no bytes, and Decode turns their absence
        /// back into the same defaults.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // This flag is set to true here and never changed in the method, so the two fields
            // marked with OwnerClientAttribute are written under the same nonzero check as the
            // rest.
            bool __owner_client__ = true;
            
            // Example: playerID 0 writes nothing and Decode leaves it at 0. playerID 42 writes tag
            // 8 and then 42 as a varint.
            if (this.playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
            
            // The union info is wrapped in a start/end marker pair so its own fields are framed
            // apart from this message's fields. A null reference writes no tag at all.
            if (this.unionInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.unionInfo != null)
                {
                    this.unionInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.playerLevel != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.playerLevel);
            }
            
            if (this.homeCityHP != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.homeCityHP);
            }
            
            if (this.homeCityHPRecoveTime != 0L)
            {
                writer.WriteTag(48);
                writer.WriteInt64(this.homeCityHPRecoveTime);
            }
            
            // defendTroopId is field 10, so it is written here between fields 6 and 11 even though
            // it is declared last, which keeps the output in field-number order.
            if (this.defendTroopId != 0L)
            {
                writer.WriteTag(80);
                writer.WriteInt64(this.defendTroopId);
            }
            
            if (this.inBattle != false)
            {
                writer.WriteTag(88);
                writer.WriteBool(this.inBattle);
            }
            
            // startRecoverHpTime is excluded from MongoDB BSON mapping by BsonIgnore but is still
            // written here as field 12, so it travels in this binary form.
            if (this.startRecoverHpTime != 0L)
            {
                writer.WriteTag(96);
                writer.WriteInt64(this.startRecoverHpTime);
            }
            
            // Each dictionary entry becomes a separate field-14 block holding the key as inner
            // field 1 and the value as inner field 2. An entry with key 0 and value 0 still writes
            // the tag and an empty block, which Decode reads back as 0 and 0. Dictionary
            // enumeration order decides the order of the blocks.
            foreach (var __pair__ in this.rallyAssistancePlayerTroopIds)
            {
                writer.WriteTag(114);
                writer.WriteMessageStart();
                if (__pair__.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(__pair__.Key);
                }
                if (__pair__.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(__pair__.Value);
                }
                writer.WriteMessageEnd();
            }
            
            // Fields 16 and above have tags of 128 or more (16*8+0 = 128), so as varints their
            // tags take two bytes instead of one.
            if (this.rallySoldierCapacity != 0L)
            {
                writer.WriteTag(128);
                writer.WriteInt64(this.rallySoldierCapacity);
            }
            
            if (this.rallyMemberCapacity != 0)
            {
                writer.WriteTag(136);
                writer.WriteInt32(this.rallyMemberCapacity);
            }
            
            // Both OwnerClient fields check the flag from the top of the method as well as their
            // own value.
            if (__owner_client__ && this.rallyMonsterReceiveRewardTimes != 0)
            {
                writer.WriteTag(144);
                writer.WriteInt32(this.rallyMonsterReceiveRewardTimes);
            }
            
            if (__owner_client__ && this.rallyMonsterFirstRewardTime != 0L)
            {
                writer.WriteTag(152);
                writer.WriteInt64(this.rallyMonsterFirstRewardTime);
            }
            
            if (this.cityBeDestroyedCount != 0)
            {
                writer.WriteTag(168);
                writer.WriteInt32(this.cityBeDestroyedCount);
            }
            
            if (this.citySkinId != 0)
            {
                writer.WriteTag(176);
                writer.WriteInt32(this.citySkinId);
            }
            
            if (this.citySkinExpireTime != 0L)
            {
                writer.WriteTag(184);
                writer.WriteInt64(this.citySkinExpireTime);
            }
            
            // Same entry layout as the field-14 map, but under field 27.
            foreach (var __pair__ in this.defendCityExtraAttrs)
            {
                writer.WriteTag(218);
                writer.WriteMessageStart();
                if (__pair__.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(__pair__.Key);
                }
                if (__pair__.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(__pair__.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Fills this instance from the stream until ReadTag returns 0. Every field is reset first,
        /// so a reused instance keeps nothing from an earlier decode. A scalar field that appears
        /// twice keeps the last value read.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = 0L;
            this.unionInfo = null;
            this.playerLevel = 0;
            this.homeCityHP = 0;
            this.homeCityHPRecoveTime = 0L;
            this.defendTroopId = 0L;
            this.inBattle = false;
            this.startRecoverHpTime = 0L;
            // The maps are cleared in place because their setters are private. Any caller holding
            // a reference to them sees them emptied.
            this.rallyAssistancePlayerTroopIds.Clear();
            this.rallySoldierCapacity = 0L;
            this.rallyMemberCapacity = 0;
            this.rallyMonsterReceiveRewardTimes = 0;
            this.rallyMonsterFirstRewardTime = 0L;
            this.cityBeDestroyedCount = 0;
            this.citySkinId = 0;
            this.citySkinExpireTime = 0L;
            this.defendCityExtraAttrs.Clear();
            
            
            uint __tag__;
            // Field numbers start at 1, so a real tag is never 0, and ReadTag returning 0 ends the
            // loop.
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 8: // tag: (1 << 3) | WireType.Varint
                    {
                        this.playerID = reader.ReadInt64();
                        break;
                    }
                    case 18: // tag: (2 << 3) | WireType.LengthDelimited
                    {
                        // A new PlayerSummaryUnionInfo is assigned before the start marker is
                        // checked, so any field-2 tag leaves unionInfo non-null even when
                        // ReadMessageStart returns false.
                        this.unionInfo = new PlayerSummaryUnionInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.unionInfo.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 32: // tag: (4 << 3) | WireType.Varint
                    {
                        this.playerLevel = reader.ReadInt32();
                        break;
                    }
                    case 40: // tag: (5 << 3) | WireType.Varint
                    {
                        this.homeCityHP = reader.ReadInt32();
                        break;
                    }
                    case 48: // tag: (6 << 3) | WireType.Varint
                    {
                        this.homeCityHPRecoveTime = reader.ReadInt64();
                        break;
                    }
                    case 80: // tag: (10 << 3) | WireType.Varint
                    {
                        this.defendTroopId = reader.ReadInt64();
                        break;
                    }
                    case 88: // tag: (11 << 3) | WireType.Varint
                    {
                        this.inBattle = reader.ReadBool();
                        break;
                    }
                    case 96: // tag: (12 << 3) | WireType.Varint
                    {
                        this.startRecoverHpTime = reader.ReadInt64();
                        break;
                    }
                    case 114: // tag: (14 << 3) | WireType.LengthDelimited
                    {
                        // Each field-14 block is one entry. Key and value start at 0, so a key or
                        // value missing from the block comes back as 0, matching Encode's omission
                        // of zeros.
                        if (reader.ReadMessageStart())
                        {
                            long key = 0L;
                            long value = 0L;
                            
                            uint msgTag;
                            while ((msgTag = reader.ReadTag()) != 0)
                            {
                                switch (msgTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        // Unknown inner tags are skipped. The continue returns to
                                        // the inner loop just as break would.
                                        reader.SkipLastField();
                                        continue;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if the same key arrives in
                            // two blocks, which ends the whole Decode with later fields unread.
                            this.rallyAssistancePlayerTroopIds.Add(key, value);
                            
                            reader.ReadMessageEnd();
                        }
                        
                        break;
                    }
                    case 128: // tag: (16 << 3) | WireType.Varint
                    {
                        this.rallySoldierCapacity = reader.ReadInt64();
                        break;
                    }
                    case 136: // tag: (17 << 3) | WireType.Varint
                    {
                        this.rallyMemberCapacity = reader.ReadInt32();
                        break;
                    }
                    case 144: // tag: (18 << 3) | WireType.Varint
                    {
                        this.rallyMonsterReceiveRewardTimes = reader.ReadInt32();
                        break;
                    }
                    case 152: // tag: (19 << 3) | WireType.Varint
                    {
                        this.rallyMonsterFirstRewardTime = reader.ReadInt64();
                        break;
                    }
                    case 168: // tag: (21 << 3) | WireType.Varint
                    {
                        this.cityBeDestroyedCount = reader.ReadInt32();
                        break;
                    }
                    case 176: // tag: (22 << 3) | WireType.Varint
                    {
                        this.citySkinId = reader.ReadInt32();
                        break;
                    }
                    case 184: // tag: (23 << 3) | WireType.Varint
                    {
                        this.citySkinExpireTime = reader.ReadInt64();
                        break;
                    }
                    case 218: // tag: (27 << 3) | WireType.LengthDelimited
                    {
                        if (reader.ReadMessageStart())
                        {
                            long key = 0L;
                            long value = 0L;
                            
                            uint msgTag;
                            while ((msgTag = reader.ReadTag()) != 0)
                            {
                                switch (msgTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        continue;
                                }
                            }
                            // The same duplicate-key rule applies here: a repeated key makes Add
                            // throw.
                            this.defendCityExtraAttrs.Add(key, value);
                            
                            reader.ReadMessageEnd();
                        }
                        
                        break;
                    }
                    
                    // Field numbers with no case (3, 7 to 9, 13, 15, 20 and 24 to 26), and known
                    // numbers arriving with another wire type, are skipped so the rest still
                    // decodes.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Puts every field back to the value Decode starts from without touching a stream. The
        /// maps are cleared in place, not replaced.
        /// </summary>
        public void Reset()
        {
            this.playerID = 0L;
            this.unionInfo = null;
            this.playerLevel = 0;
            this.homeCityHP = 0;
            this.homeCityHPRecoveTime = 0L;
            this.defendTroopId = 0L;
            this.inBattle = false;
            this.startRecoverHpTime = 0L;
            this.rallyAssistancePlayerTroopIds.Clear();
            this.rallySoldierCapacity = 0L;
            this.rallyMemberCapacity = 0;
            this.rallyMonsterReceiveRewardTimes = 0;
            this.rallyMonsterFirstRewardTime = 0L;
            this.cityBeDestroyedCount = 0;
            this.citySkinId = 0;
            this.citySkinExpireTime = 0L;
            this.defendCityExtraAttrs.Clear();
        }
        #endregion
    }
    #endregion
}

#pragma warning restore CS0169, CS414, CS0109, CS1591
