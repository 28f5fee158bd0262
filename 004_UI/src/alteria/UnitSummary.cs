/*
 * Summarizes one map unit: its id, a Coord position, type ids, and the owner's id and type ids,
 * converted to and from the tagged stream. Encode writes fields 1 to 7 in order. Position goes in
 * as a nested Coord block between start and end markers, and every other field is a varint skipped
 * when zero. Decode resets everything and reads tags until ReadTag returns 0, skipping unknown
 * ones, and Reset applies the same defaults without reading.
 */
#pragma warning disable CS0169, CS414, CS0109, CS1591

namespace alteria
{
    
    
    #region message classes

    public sealed class UnitSummary : global::GARBEZO.Google.Protobuf.IMessage
    {
        public UnitSummary()
        {
            
        }
        
        
        #region property and fields
        public long unitID { get; set; }
        public alteria.Coord position { get; set; }
        public int typeID { get; set; }
        public int unitType { get; set; }
        public long ownerID { get; set; }
        public int ownerUnitType { get; set; }
        public int ownerTypeID { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Example: a unit whose only nonzero field is unitID 7 encodes as tag 8 followed by 7. A
        /// null position adds nothing.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }
            
            // Coord writes its own fields. The start and end markers frame those bytes so they are
            // kept apart from fields 3 to 7.
            if (this.position != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.position != null)
                {
                    this.position.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.typeID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.typeID);
            }
            
            if (this.unitType != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.unitType);
            }
            
            if (this.ownerID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.ownerID);
            }
            
            if (this.ownerUnitType != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(this.ownerUnitType);
            }
            
            if (this.ownerTypeID != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(this.ownerTypeID);
            }
        }

        /// <summary>
        /// Resets all seven fields, then reads until ReadTag returns 0. A field repeated in the
        /// stream keeps its last value.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unitID = 0L;
            this.position = null;
            this.typeID = 0;
            this.unitType = 0;
            this.ownerID = 0L;
            this.ownerUnitType = 0;
            this.ownerTypeID = 0;
            
            
            uint __tag__;
            while ((__tag__ = reader.ReadTag()) != 0)
            {
                switch (__tag__)
                {
                    case 8: // tag: (1 << 3) | WireType.Varint
                    {
                        this.unitID = reader.ReadInt64();
                        break;
                    }
                    case 18: // tag: (2 << 3) | WireType.LengthDelimited
                    {
                        // Any field-2 tag leaves position non-null, even if ReadMessageStart
                        // returns false and no coordinates are read.
                        this.position = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            this.position.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 24: // tag: (3 << 3) | WireType.Varint
                    {
                        this.typeID = reader.ReadInt32();
                        break;
                    }
                    case 32: // tag: (4 << 3) | WireType.Varint
                    {
                        this.unitType = reader.ReadInt32();
                        break;
                    }
                    case 40: // tag: (5 << 3) | WireType.Varint
                    {
                        this.ownerID = reader.ReadInt64();
                        break;
                    }
                    case 48: // tag: (6 << 3) | WireType.Varint
                    {
                        this.ownerUnitType = reader.ReadInt32();
                        break;
                    }
                    case 56: // tag: (7 << 3) | WireType.Varint
                    {
                        this.ownerTypeID = reader.ReadInt32();
                        break;
                    }
                    
                    // Unknown field numbers, or known ones with another wire type, are skipped so
                    // later fields still decode.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// position is set to null rather than reset in place, so a Coord referenced elsewhere is
        /// left unchanged.
        /// </summary>
        public void Reset()
        {
            this.unitID = 0L;
            this.position = null;
            this.typeID = 0;
            this.unitType = 0;
            this.ownerID = 0L;
            this.ownerUnitType = 0;
            this.ownerTypeID = 0;
        }
        #endregion
    }
    #endregion
}

#pragma warning restore CS0169, CS414, CS0109, CS1591
