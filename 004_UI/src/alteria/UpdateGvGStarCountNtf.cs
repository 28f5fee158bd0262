/*
 * Carries a single star count as field 1 (tag 8), which is omitted when it is 0. The class
 * implements IMessage only and carries no ResponseTypeAttribute, so nothing here pairs it with a
 * request. Decode zeroes the count before reading, so an empty message yields 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class UpdateGvGStarCountNtf : IMessage
    {
        public int gvgStarCount
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(gvgStarCount != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(gvgStarCount);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            gvgStarCount = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                // Other tags are skipped, and a repeated tag 8 keeps the last value.
                if(tag == 8)
                {
                    gvgStarCount = reader.ReadInt32();
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            gvgStarCount = 0;
        }
    }
}
