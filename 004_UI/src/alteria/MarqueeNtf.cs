/*
 * Holds one scrolling-notice notification: a configuration id, the notice detail, a sea-area enum
 * and an id. It converts these to and from the protobuf wire format. Encode and Decode use the
 * same tags (8, 18, 24 and 32 for fields 1 to 4). Decode hands the tag-18 bytes to
 * MarqueeDetailInfo.Decode, which in turn can reach MarqueeExtraInfo and MarqueeMonumentExtraInfo.
 * Reset clears the same members Decode clears.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MarqueeNtf : GARBEZO.Google.Protobuf.IMessage
    {
       
        public int cfgID
        {
            get;
            set;
        }
        public MarqueeDetailInfo detailInfo
        {
            get;
            set;
        }
        public SeaAreaFlag seaArea
        {
            get;
            set;
        }
        public long ID
        {
            get;
            set;
        }
        
        public void Encode(CodedOutputStream writer)
        {
            if (cfgID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(cfgID);
            }
            // The nested detail is bracketed by WriteMessageStart and WriteMessageEnd so its
            // fields stay separate from this message's own tags.
            if (detailInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (detailInfo != null)
                {
                    detailInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // A sea area whose value converts to 0 is left out, and Decode sets seaArea to that
            // same zero value first.
            if (seaArea != default)
            {
                writer.WriteTag(24);
                writer.WriteEnum((int)seaArea);
            }
            if (ID != default)
            {
                writer.WriteTag(32);
                writer.WriteInt64(ID);
            }
        }

        /// <summary>
        /// Later fields with the same tag overwrite earlier ones. A second tag-18 field replaces
        /// detailInfo with a new object.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            cfgID = default;
            detailInfo = null;
            seaArea = default;
            ID = default;
            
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
                    case 8:
                        {
                            cfgID = reader.ReadInt32();
                            break;
                        }
                    case 18:
                        {
                            // detailInfo becomes a new, empty object even when ReadMessageStart
                            // returns false.
                            detailInfo = new MarqueeDetailInfo();
                            if (reader.ReadMessageStart())
                            {
                                detailInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 24:
                        {
                            // The integer is cast with no range check, so an unknown number is
                            // kept as an unnamed SeaAreaFlag value.
                            seaArea = (global::alteria.SeaAreaFlag)reader.ReadEnum();
                            break;
                        }
                    case 32:
                        {
                            ID = reader.ReadInt64();
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            cfgID = default;
            detailInfo = null;
            seaArea = default;
            ID = default;
            
        }
    }
}
