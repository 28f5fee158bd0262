/*
 * Carries one optional UnionPlayerGiftChestInfo as field 1 (tag 10, length-delimited). It is
 * written only when it is non-null. Decode sets it to null first, so a message without the field
 * leaves it null.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class UpdateUnionGiftChestInfoNtf : IMessage
    {
        public UnionPlayerGiftChestInfo chestInfo
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(chestInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(chestInfo != null)
                {
                    chestInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            chestInfo = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                if(tag == 10)
                {
                    // The chest info is created before ReadMessageStart is called, so a false
                    // return leaves an empty instance rather than null.
                    chestInfo = new global::alteria.UnionPlayerGiftChestInfo();
                    if(reader.ReadMessageStart())
                    {
                        chestInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    continue;
                }
                // Every tag other than 10 is skipped.
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            chestInfo = null;
        }
    }
}
