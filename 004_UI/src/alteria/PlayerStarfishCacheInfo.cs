/*
 * Holds an int32 at field 1 and an int64 at field 2, and converts them to and from protobuf wire
 * format. Encode leaves out whichever is 0. Decode sets both to 0 before reading, so a missing
 * field decodes as 0. Reset assigns the same zeros.
 */
using UnityEngine;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PlayerStarfishCacheInfo : IMessage
    {
        // optional int32 starfishPriceMultiple = 1;
        public int starfishPriceMultiple
        {
            get;
            set;
        }

        // optional int64 acquirerRefreshTime = 2;
        public long acquirerRefreshTime
        {
            get;
            set;
        }


        /// <summary>
        /// Both fields use the varint wire type: tag 8 is (1 &lt;&lt; 3) | 0 and tag 16 is (2
        /// &lt;&lt; 3) | 0. With both values at 0, nothing is written.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (starfishPriceMultiple != (int)0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(starfishPriceMultiple);
            }
            if (acquirerRefreshTime != (long)0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(acquirerRefreshTime);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            starfishPriceMultiple = 0;
            acquirerRefreshTime = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            starfishPriceMultiple = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            acquirerRefreshTime = reader.ReadInt64();
                            break;
                        }
                    // Tags other than 8 and 16 are skipped, so extra fields in the stream are
                    // ignored rather than ending the read.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }
        public void Reset()
        {
            starfishPriceMultiple = 0;
            acquirerRefreshTime = 0L;
        }
    }
}
