/*
 * Holds both the request to upvote message board content and its reply, and converts each to and
 * from protobuf. The request identifies the content by unitID, sceneMode, authorID and timestamp
 * at varint fields 1 to 4 and adds operatorID at field 5. The reply carries an error code at field
 * 1004 and echoes the four identifying values at fields 1 to 4. In both classes Encode omits zero
 * and Unknown values, Decode resets every property before reading tags until ReadTag returns 0,
 * and Reset restores those same defaults.
 */
namespace alteria
{
    using System;
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// The reply class is named by string, so a rename of UpvoteMessageBoardContentAck is not
    /// checked by the compiler here.
    /// </summary>
    [ResponseType("UpvoteMessageBoardContentAck")] 
    public sealed class UpvoteMessageBoardContentReq :
        IRequest, IMessage
    {
        // begin public field 
        public Int64 unitID { get; set; }
        
        public SceneMode sceneMode { get; set; }
        
        public Int64 authorID { get; set; }
        
        public Int64 timestamp { get; set; }
        
        /// <summary>
        /// Field 5, tag 5 &lt;&lt; 3 | 0 = 40; present only in the request, not in the reply.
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
                // The enum is written as its integer value.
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
            // Every property starts at its default, so a field missing from the input stays 0 or
            // Unknown.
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
                        // Fields may arrive in any order; a repeated tag keeps the last value
                        // read.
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
                    default:
                        // Tags this request does not know are skipped.
                        reader.SkipLastField();
                        break;
                }

            }

        }

        /// <summary>
        /// Matches the state Decode starts from.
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

    public sealed class UpvoteMessageBoardContentAck :
        IResponse, IMessage
    {
        // begin public field 
        public int errCode { get; set; }
        
        /// <summary>
        /// Reply fields 1 to 4 use the same numbers and tags as the request's, so the identifying
        /// values keep one layout in both directions.
        /// </summary>
        public Int64 unitID { get; set; }
        
        public SceneMode sceneMode { get; set; }
        
        public Int64 authorID { get; set; }
        
        public Int64 timestamp { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // Tag 1004 << 3 | 0 = 8032; a zero error code is not sent.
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
                writer.WriteTag((2 << 3) | 0);
                // Unknown is skipped here, matching the default Decode sets.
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
            // Reset before reading so a reused instance holds only this input's values.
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
                        // The integer is cast to SceneMode without checking that it names a
                        // defined member.
                        sceneMode = (SceneMode)reader.ReadEnum();
                        break;
                    case (3 << 3) | 0:
                        authorID = reader.ReadInt64();
                        break;
                    case (4 << 3) | 0:
                        timestamp = reader.ReadInt64();
                        break;
                    default:
                        // Other tags are skipped so unknown fields do not stop decoding.
                        reader.SkipLastField();
                        break;
                }

            }

        }

        /// <summary>
        /// Same defaults as the start of Decode.
        /// </summary>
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
