/*
 * Holds a request to remove message board content and converts it to and from protobuf. The
 * content is identified by unitID, sceneMode, authorID and timestamp at varint fields 1 to 4.
 * Encode omits zero and Unknown values, and Decode resets all four before reading, so omitted
 * values come back as defaults.
 */
namespace alteria
{
    using System;
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// The response class is named here by string, so renaming it is not caught by the compiler.
    /// </summary>
    [ResponseType("RemoveMessageBoardContentAck")] 
    public sealed class RemoveMessageBoardContentReq :
        IRequest, IMessage
    {
        // begin public field 
        public Int64 unitID { get; set; }
        
        public SceneMode sceneMode { get; set; }
        
        public Int64 authorID { get; set; }
        
        public Int64 timestamp { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (unitID != 0)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteInt64(unitID);
            }
            
            if (sceneMode != SceneMode.Unknown)
            {
                writer.WriteTag((2 << 3) | 0);
                // Sent as the enum's integer value; Unknown is the default and is not written.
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
            // Defaults are set first so fields absent from the input end as 0 or Unknown.
            unitID = 0;
            sceneMode = SceneMode.Unknown;
            authorID = 0;
            timestamp = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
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
                    default:
                        // Unknown tags are skipped.
                        reader.SkipLastField();
                        break;
                }

            }

        }

        public void Reset()
        {
            unitID = 0;
            sceneMode = SceneMode.Unknown;
            authorID = 0;
            timestamp = 0;
        }
    }
    // end public field
}
