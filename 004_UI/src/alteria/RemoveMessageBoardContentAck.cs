/*
 * Holds the reply to removing message board content and converts it to and from protobuf. An error
 * code sits at field 1004, and the identifying values unitID, sceneMode, authorID and timestamp
 * sit at fields 1 to 4, all as varints. Encode writes only non-default values. Decode resets
 * everything and then reads tags until ReadTag returns 0, so absent fields stay 0 or Unknown.
 */
namespace alteria
{
    using System;
    using GARBEZO.Google.Protobuf;
    
    public sealed class RemoveMessageBoardContentAck :
        IResponse, IMessage
    {
        // begin public field 
        public int errCode { get; set; }
        
        public Int64 unitID { get; set; }
        
        public SceneMode sceneMode { get; set; }
        
        public Int64 authorID { get; set; }
        
        public Int64 timestamp { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // 1004 << 3 | 0 gives tag 8032; an error code of 0 is not written.
                writer.WriteTag((1004 << 3) | 0);
                writer.WriteInt32(errCode);
            }

            if (unitID != 0)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteInt64(unitID);
            }
            
            if (sceneMode != SceneMode.Unknown)
            {
                // The enum travels as its integer; Decode casts it back without checking that the
                // integer is a defined member.
                writer.WriteTag((2 << 3) | 0);
                writer.WriteEnum((int)sceneMode);
            }
            
            if (authorID != 0)
            {
                writer.WriteTag((3 << 3) | 0);
                writer.WriteInt64(authorID);
            }
            
            if (timestamp != 0)
            {
                writer.WriteTag((4 << 3) | 0);
                writer.WriteInt64(timestamp);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Resetting first keeps values from a previous decode on the same instance from
            // leaking into this one.
            errCode = 0;
            unitID = 0;
            sceneMode = SceneMode.Unknown;
            authorID = 0;
            timestamp = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1004 << 3) | 0:
                        errCode = reader.ReadInt32();
                        break;
                    case (1 << 3) | 0:
                        unitID = reader.ReadInt64();
                        break;
                    case (2 << 3) | 0:
                        sceneMode = (SceneMode)reader.ReadEnum();
                        break;
                    case (3 << 3) | 0:
                        authorID = reader.ReadInt64();
                        break;
                    case (4 << 3) | 0:
                        // If field 4 appears more than once, the last value read wins.
                        timestamp = reader.ReadInt64();
                        break;
                    default:
                        // Tags not handled above are skipped.
                        reader.SkipLastField();
                        break;
                }

            }

        }

        public void Reset()
        {
            errCode = 0;
            unitID = 0;
            sceneMode = SceneMode.Unknown;
            authorID = 0;
            timestamp = 0;
        }
    }
    // end public field
}
