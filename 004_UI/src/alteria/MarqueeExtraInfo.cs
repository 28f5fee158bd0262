/*
 * Holds the location and identity data attached to a notice: a position, unit and scene
 * identifiers, and an optional nested monument record. It converts all of this to and from the
 * protobuf wire format. Encode writes fields in field-number order, skipping defaults and nulls.
 * Decode clears all nine members and then fills in those found in the stream. Reset leaves the
 * same cleared state, with both nested messages set to null.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MarqueeExtraInfo : GARBEZO.Google.Protobuf.IMessage
    {
       
        /// <summary>
        /// Null means no position was sent. A non-null Vec3 is always written, even if its own
        /// fields are all default.
        /// </summary>
        public Vec3 pos
        {
            get;
            set;
        }
        public int unitType
        {
            get;
            set;
        }
        public int typeId
        {
            get;
            set;
        }
        public long unitID
        {
            get;
            set;
        }
        public int seasonNum
        {
            get;
            set;
        }
        public long sceneID
        {
            get;
            set;
        }
        public int tileID
        {
            get;
            set;
        }
        public long unionID
        {
            get;
            set;
        }
        public MarqueeMonumentExtraInfo monumentExtraInfo
        {
            get;
            set;
        }
        
        /// <summary>
        /// Tags and fields: 10 is field 1 (pos, nested), 16 to 64 are fields 2 to 8 (varints), and
        /// 74 is field 9 (9 &lt;&lt; 3 | 2, nested monument data).
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (pos != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (pos != null)
                {
                    pos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Numeric fields are left out when 0. A sender cannot tell a reader the difference
            // between 0 and "not set" for these.
            if (unitType != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(unitType);
            }
            if (typeId != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(typeId);
            }
            if (unitID != default)
            {
                writer.WriteTag(32);
                writer.WriteInt64(unitID);
            }
            if (seasonNum != default)
            {
                writer.WriteTag(40);
                writer.WriteInt32(seasonNum);
            }
            if (sceneID != default)
            {
                writer.WriteTag(48);
                writer.WriteInt64(sceneID);
            }
            if (tileID != default)
            {
                writer.WriteTag(56);
                writer.WriteInt32(tileID);
            }
            if (unionID != default)
            {
                writer.WriteTag(64);
                writer.WriteInt64(unionID);
            }
            // Written last because it is field 9. Decode does not depend on this order.
            if (monumentExtraInfo != null)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();
                if (monumentExtraInfo != null)
                {
                    monumentExtraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Resetting first means a field missing from this stream cannot keep a value from an
        /// earlier Decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            pos = null;
            unitType = default;
            typeId = default;
            unitID = default;
            seasonNum = default;
            sceneID = default;
            tileID = default;
            unionID = default;
            monumentExtraInfo = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    case 10:
                        {
                            // pos is assigned before ReadMessageStart is checked. If that call
                            // returns false, pos stays a fresh, empty Vec3 rather than null.
                            pos = new Vec3();
                            if (reader.ReadMessageStart())
                            {
                                pos.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 16:
                        {
                            unitType = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            typeId = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            unitID = reader.ReadInt64();
                            break;
                        }
                    case 40:
                        {
                            seasonNum = reader.ReadInt32();
                            break;
                        }
                    case 48:
                        {
                            sceneID = reader.ReadInt64();
                            break;
                        }
                    case 56:
                        {
                            tileID = reader.ReadInt32();
                            break;
                        }
                    case 64:
                        {
                            unionID = reader.ReadInt64();
                            break;
                        }
                    case 74:
                        {
                            // Same pattern as pos: the nested object exists whenever tag 74
                            // appears, even if its body could not be started.
                            monumentExtraInfo = new MarqueeMonumentExtraInfo();
                            if (reader.ReadMessageStart())
                            {
                                monumentExtraInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Matches Decode's starting state, so a reset instance encodes to no bytes.
        /// </summary>
        public void Reset()
        {
            pos = null;
            unitType = default;
            typeId = default;
            unitID = default;
            seasonNum = default;
            sceneID = default;
            tileID = default;
            unionID = default;
            monumentExtraInfo = null;
            
        }
    }
}
