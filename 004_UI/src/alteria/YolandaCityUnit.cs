/*
 * Defines three message types. QuestTroopInfo wraps a list of troop ids, QuestUnitInfo maps
 * resource ids both to a single troop id and to a QuestTroopInfo and counts unlocked resources,
 * and UpdateUnitPosNtf carries one Vec3 position. QuestUnitInfo nests QuestTroopInfo: each
 * resId2Troops entry writes its value through QuestTroopInfo.Encode inside an inner field-2 block,
 * and Decode builds a new QuestTroopInfo for each entry. Every Decode clears its fields first and
 * reads tags until ReadTag returns 0, skipping unknown ones, and Reset gives the same defaults
 * without a stream.
 */
#pragma warning disable CS0169, CS414, CS0109, CS1591

namespace alteria
{
    
    
    #region message classes

    /// <summary>
    /// The troop id list has a private setter and is cleared, not replaced, by Decode and Reset.
    /// </summary>
    public sealed class QuestTroopInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        public QuestTroopInfo()
        {
            
        }
        
        
        #region property and fields
        public global::System.Collections.Generic.List<long> troopIds { get; private set; } = new global::System.Collections.Generic.List<long>();
        #endregion

        #region methods

        /// <summary>
        /// Field 1 is always written, even for an empty list, as tag 10 and an empty block. The ids
        /// inside are untagged varints.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            
            foreach (var __pair__ in this.troopIds)
            {
                writer.WriteInt64(__pair__);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopIds.Clear();
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 10: // tag: (1 << 3) | WireType.LengthDelimited
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Ids are appended until the block's limit is reached. Several field-1
                            // blocks all add to the same list.
                            while (!reader.ReachedLimit)
                            {
                                long tmp = reader.ReadInt64();
                                this.troopIds.Add(tmp);
                            }
                            reader.ReadMessageEnd();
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
            this.troopIds.Clear();
        }
        #endregion
    }
    #endregion
    
    
    #region message classes

    /// <summary>
    ///QuestUnitInfo defines the internal data structure(could be restore when server process kill).
    /// </summary>
    public sealed class QuestUnitInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        public QuestUnitInfo()
        {
            
        }
        
        
        #region property and fields
        
        /// <summary>
        /// 资源id 与 对应阵容id. 作为阵容的唯一标识
        /// </summary>
        public global::System.Collections.Generic.Dictionary<int, long> resId2TroopId { get; private set; } = new global::System.Collections.Generic.Dictionary<int, long>();
        
        /// <summary>
        /// 已解锁的（从配置解锁）资源数量
        /// </summary>
        public int resUnlockedNum { get; set; }
        
        /// <summary>
        /// 资源id与阵容
        /// </summary>
        public global::System.Collections.Generic.Dictionary<int, QuestTroopInfo> resId2Troops { get; private set; } = new global::System.Collections.Generic.Dictionary<int, QuestTroopInfo>();
        #endregion

        #region methods

        /// <summary>
        /// Writes resId2TroopId entries as field-1 blocks, then resUnlockedNum as field 2, then
        /// each resId2Troops entry as a field-3 block. Empty dictionaries and a zero count write
        /// nothing.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var __pair__ in this.resId2TroopId)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (__pair__.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(__pair__.Key);
                }
                if (__pair__.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(__pair__.Value);
                }
                writer.WriteMessageEnd();
            }
            
            // This tag 16 is top-level field 2. The tag 16 inside entry blocks is an entry's value
            // field and is read by the inner loop, so the two never meet.
            if (this.resUnlockedNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.resUnlockedNum);
            }
            
            foreach (var __pair__ in this.resId2Troops)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (__pair__.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(__pair__.Key);
                }
                // A null QuestTroopInfo writes the key only, and Decode then stores null for that
                // key.
                if (__pair__.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (__pair__.Value != null)
                    {
                        // The nested Encode always writes its field-1 block, so a non-null but
                        // empty QuestTroopInfo still adds tag 10 and an empty block.
                        __pair__.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.resId2TroopId.Clear();
            this.resUnlockedNum = 0;
            this.resId2Troops.Clear();
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 10: // tag: (1 << 3) | WireType.LengthDelimited
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            long value = 0L;
                            
                            uint msgTag;
                            while ((msgTag = reader.ReadTag()) != 0)
                            {
                                switch (msgTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        continue;
                                }
                            }
                            // A key already present makes Dictionary.Add throw, which stops Decode
                            // with the later fields unread.
                            this.resId2TroopId.Add(key, value);
                            
                            reader.ReadMessageEnd();
                        }
                        
                        break;
                    }
                    case 16: // tag: (2 << 3) | WireType.Varint
                    {
                        this.resUnlockedNum = reader.ReadInt32();
                        break;
                    }
                    case 26: // tag: (3 << 3) | WireType.LengthDelimited
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            // value stays null unless the entry contains tag 18, so the dictionary
                            // can hold null values after Decode.
                            alteria.QuestTroopInfo value = null;
                            
                            uint msgTag;
                            while ((msgTag = reader.ReadTag()) != 0)
                            {
                                switch (msgTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // Each entry value is a fresh QuestTroopInfo decoded
                                        // inside its own start/end markers. If an entry repeats
                                        // tag 18, the last one read is kept.
                                        value = new QuestTroopInfo(); if (reader.ReadMessageStart()) { value.Decode(reader); reader.ReadMessageEnd(); }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        continue;
                                }
                            }
                            // Same duplicate-key rule: a repeated resource id makes Add throw.
                            this.resId2Troops.Add(key, value);
                            
                            reader.ReadMessageEnd();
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

        /// <summary>
        /// Clears both dictionaries in place and zeroes the unlocked count.
        /// </summary>
        public void Reset()
        {
            this.resId2TroopId.Clear();
            this.resUnlockedNum = 0;
            this.resId2Troops.Clear();
        }
        #endregion
    }
    #endregion
    
    
    #region message classes

    /// <summary>
    /// A single optional Vec3. When it is null, Encode writes nothing at all.
    /// </summary>
    public sealed class UpdateUnitPosNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public UpdateUnitPosNtf()
        {
            
        }
        
        
        #region property and fields
        public alteria.Vec3 pos { get; set; }
        #endregion

        #region methods

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.pos != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.pos != null)
                {
                    this.pos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.pos = null;
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 10: // tag: (1 << 3) | WireType.LengthDelimited
                    {
                        // pos becomes a new Vec3 whenever tag 10 appears, even if ReadMessageStart
                        // returns false and no coordinates are read.
                        this.pos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            this.pos.Decode(reader);
                            reader.ReadMessageEnd();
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

        /// <summary>
        /// pos is set to null rather than reset in place, so a Vec3 referenced elsewhere is left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            this.pos = null;
        }
        #endregion
    }
    #endregion
}

#pragma warning restore CS0169, CS414, CS0109, CS1591
