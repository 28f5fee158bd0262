/*
 * Holds the reply to cancelling an upvote on message board content and converts it to and from
 * protobuf. Its layout matches the other message board replies: error code at field 1004, then
 * unitID, sceneMode, authorID and timestamp at fields 1 to 4, all varints. Encode skips defaults
 * and Decode resets before reading, so omitted fields decode as 0 or Unknown.
 */
namespace alteria
{
    using System;
    using GARBEZO.Google.Protobuf;

    public sealed class CancelUpvoteMessageBoardContentAck :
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
                // Tag 8032 comes from 1004 << 3 | 0; a zero error code is never written.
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
                // The enum is sent as its integer value, and Decode casts the integer back without
                // checking that it names a defined member.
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
            // Resetting before the loop makes the result depend only on this input, not on an
            // earlier Decode.
            errCode = 0;
            unitID = 0;
            sceneMode = SceneMode.Unknown;
            authorID = 0;
            timestamp = 0;
            uint tag;
            // The loop ends when ReadTag returns 0; fields may arrive in any order, and a repeated
            // tag keeps the last value read.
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
                    default:
                        // Tags not listed here are skipped rather than failing the whole message.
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
