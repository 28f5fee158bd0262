/*
 * Holds a PullExpdLogReq, whose reply type is named PullExpdLogAck by its attribute, and converts
 * its three Int64 values to and from protobuf as varint fields 1 to 3. Encode leaves out any zero.
 * Decode resets all three to 0 before reading, so an omitted value comes back as 0.
 */
namespace alteria
{
    using System;
    using GARBEZO.Google.Protobuf;

    [ResponseType("PullExpdLogAck")] 
    public sealed class PullExpdLogReq :
        IRequest, IMessage
    {
        // begin public field 
        public Int64 playerID { get; set; }

        public Int64 unionID { get; set; }

        /// <summary>
        /// Field 3, tag 3 &lt;&lt; 3 | 0 = 24. A value of 0 cannot be told apart on the wire from
        /// not sending it.
        /// </summary>
        public Int64 lastEndTime { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (playerID != 0)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteInt64(playerID);
            }

            if (unionID != 0)
            {
                writer.WriteTag((2 << 3) | 0);
                writer.WriteInt64(unionID);
            }

            if (lastEndTime != 0)
            {
                writer.WriteTag((3 << 3) | 0);
                writer.WriteInt64(lastEndTime);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            playerID = 0;
            unionID = 0;
            lastEndTime = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        playerID = reader.ReadInt64();
                        break;
                    case (2 << 3) | 0:
                        unionID = reader.ReadInt64();
                        break;
                    case (3 << 3) | 0:
                        lastEndTime = reader.ReadInt64();
                        break;
                    // Unrecognised tags are skipped rather than rejected.
                    default:
                        reader.SkipLastField();
                        break;
                }

            }

        }

        public void Reset()
        {
            playerID = 0;
            unionID = 0;
            lastEndTime = 0;
        }
    }
    // end public field
}
