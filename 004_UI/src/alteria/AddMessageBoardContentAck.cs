/*
 * Holds the reply to adding message board content and converts it to and from protobuf. Encode
 * writes each property under its own field tag only when it is not its default. Decode first
 * resets every property and then fills them from whichever tags arrive. Reset restores the same
 * defaults without reading, so a value of zero or Unknown round-trips as "not sent".
 */
namespace alteria
{
    using System;
    using GARBEZO.Google.Protobuf;

    public sealed class AddMessageBoardContentAck :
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
                // The error code is field 1004 with varint wire type 0, so its tag is 1004 << 3 |
                // 0 = 8032, well away from payload fields 1 to 4.
                writer.WriteTag((1004 << 3) | 0);
                writer.WriteInt32(errCode);
            }

            if (unitID != 0)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteInt64(unitID);
            }
            
            // Unknown is the enum default; it is left off the wire, matching what Decode assigns
            // before reading.
            if (sceneMode != SceneMode.Unknown)
            {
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
            // Clearing first lets one instance be decoded again; a field missing from the input
            // keeps this default.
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
                        timestamp = reader.ReadInt64();
                        break;
                    // Unrecognised tags are skipped, including a known field number arriving with
                    // another wire type, since its tag value then differs.
                    default:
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
