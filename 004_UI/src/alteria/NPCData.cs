/*
 * Holds one NPC record (id, kind enum, configuration id and linked id) and converts it to and from
 * the protobuf wire format. The fields are varints under tags 8, 16, 24 and 32. Encode omits any
 * field equal to its default, and Decode and Reset restore all four defaults, so round trips keep
 * nonzero values and turn absent ones into 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class NPCData : GARBEZO.Google.Protobuf.IMessage
    {
       
        public long id
        {
            get;
            set;
        }
        public NPCKind kind
        {
            get;
            set;
        }
        public int cfgID
        {
            get;
            set;
        }
        public long linkID
        {
            get;
            set;
        }
        
        public void Encode(CodedOutputStream writer)
        {
            if (id != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(id);
            }
            // A kind whose value converts to 0 is not written, and a reader gets 0 back.
            if (kind != default)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)kind);
            }
            if (cfgID != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(cfgID);
            }
            if (linkID != default)
            {
                writer.WriteTag(32);
                writer.WriteInt64(linkID);
            }
        }

        /// <summary>
        /// Fields are cleared first so a reused instance does not keep values from an earlier
        /// Decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            id = default;
            kind = default;
            cfgID = default;
            linkID = default;
            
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
                            id = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            // Cast with no range check: a number that matches no named NPCKind
                            // member is stored unchanged.
                            kind = (global::alteria.NPCKind)reader.ReadEnum();
                            break;
                        }
                    case 24:
                        {
                            cfgID = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            linkID = reader.ReadInt64();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns every field to the state Decode begins with.
        /// </summary>
        public void Reset()
        {
            id = default;
            kind = default;
            cfgID = default;
            linkID = default;
            
        }
    }
}
