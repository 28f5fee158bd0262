/*
 * Pairs a PassiveSkillExtraData message with a start time and an end time, and converts them to
 * and from the tagged stream. Encode writes the nested message as field 1 inside start/end markers
 * and the two times as varint fields 2 and 3, skipping null and zero. Decode clears all three
 * before reading tags until 0 and skips unknown ones, and Reset clears them without a stream.
 */
#pragma warning disable CS0169, CS414, CS0109, CS1591

namespace alteria
{
    
    
    #region message classes

    public sealed class PassiveSkillCityData : global::GARBEZO.Google.Protobuf.IMessage
    {
        public PassiveSkillCityData()
        {
            
        }
        
        
        #region property and fields
        public PassiveSkillExtraData extraData { get; set; }
        public long startTime { get; set; }
        public long endTime { get; set; }
        #endregion

        #region methods

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.extraData != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.extraData != null)
                {
                    this.extraData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.startTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.startTime);
            }
            
            // Only zero is skipped. No ordering between startTime and endTime is checked, so each
            // is written as it stands.
            if (this.endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.endTime);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.extraData = null;
            this.startTime = 0L;
            this.endTime = 0L;
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 10: // tag: (1 << 3) | WireType.LengthDelimited
                    {
                        // extraData is created before the start marker is read, so a field-1 tag
                        // always leaves it non-null.
                        this.extraData = new PassiveSkillExtraData();
                        if (reader.ReadMessageStart())
                        {
                            this.extraData.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 16: // tag: (2 << 3) | WireType.Varint
                    {
                        this.startTime = reader.ReadInt64();
                        break;
                    }
                    case 24: // tag: (3 << 3) | WireType.Varint
                    {
                        this.endTime = reader.ReadInt64();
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
            // extraData is dropped to null rather than reset in place, so an instance held
            // elsewhere is not altered.
            this.extraData = null;
            this.startTime = 0L;
            this.endTime = 0L;
        }
        #endregion
    }
    #endregion
}

#pragma warning restore CS0169, CS414, CS0109, CS1591
