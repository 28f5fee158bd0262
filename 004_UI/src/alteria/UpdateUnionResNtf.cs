/*
 * Message reporting one union resource amount, with a resource ID in field 1 (int32) and a count
 * in field 2 (int64). Zeros are left out on encode and restored by the resets in Decode.
 */
using GARBEZO.Google.Protobuf;

//// 推送资源更新信息

namespace alteria
{
    public sealed class UpdateUnionResNtf : IMessage
    {
        public int resId { get; set; }

        public long count { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (resId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.resId);
            }
            // A count of 0 is not sent, so such a message carries only the resource ID.
            if (count != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(count);
            }

        }

        public void Decode(CodedInputStream reader)
        {

            this.resId = 0;

            this.count = 0L;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        resId = reader.ReadInt32();
                        break;
                    case 16u:
                        count = reader.ReadInt64();
                        break;
                    default:
                        // Any other field is skipped.
                        reader.SkipLastField();
                        break;
                }
            }


        }

        public void Reset()
        {



            this.resId = 0;
            this.count = 0L;

        }

    }

}
