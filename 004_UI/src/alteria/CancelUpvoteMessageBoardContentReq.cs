/*
 * Holds a request to cancel an upvote on message board content and converts it to and from
 * protobuf. It identifies the content by unitID, sceneMode, authorID and timestamp at fields 1 to
 * 4 and adds operatorID at field 5, all as varints. Encode omits zero and Unknown values, and
 * Decode resets all five before reading them, so omitted values come back as defaults.
 */
namespace alteria
{
    using System;
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// The attribute names the response class by string rather than by type, so renaming that class
    /// is not caught by the compiler here.
    /// </summary>
    [ResponseType("CancelUpvoteMessageBoardContentAck")] 
    public sealed class CancelUpvoteMessageBoardContentReq :
        IRequest, IMessage
    {
        // begin public field 
        public Int64 unitID { get; set; }
        
        public SceneMode sceneMode { get; set; }
        
        public Int64 authorID { get; set; }
        
        public Int64 timestamp { get; set; }
        
        /// <summary>
        /// Field 5, tag 5 &lt;&lt; 3 | 0 = 40; unlike the reply, this request carries no error
        /// code.
        /// </summary>
        public Int64 operatorID { get; set; }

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
                // Written as the enum's integer value; Unknown is not sent.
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
            
            if (operatorID != 0)
            {
                writer.WriteTag((5 << 3) | 0);
                writer.WriteInt64(operatorID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Defaults are set first so that fields absent from the input end as 0 or Unknown.
            unitID = 0;
            sceneMode = SceneMode.Unknown;
            authorID = 0;
            timestamp = 0;
            operatorID = 0;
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
                    case (5 << 3) | 0:
                        operatorID = reader.ReadInt64();
                        break;
                    // Any other tag is skipped, so extra fields from a sender do not stop
                    // decoding.
                    default:
                        reader.SkipLastField();
                        break;
                }

            }

        }

        /// <summary>
        /// Brings the object to the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            unitID = 0;
            sceneMode = SceneMode.Unknown;
            authorID = 0;
            timestamp = 0;
            operatorID = 0;
        }
    }
    // end public field
}
