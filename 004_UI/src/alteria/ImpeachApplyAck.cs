/*
 * Carries the single error code returned for an impeachment application, stored as protobuf field
 * 1004 with varint wire type.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;
/// <summary>
/// 发起弹劾响应
/// </summary>

namespace alteria
{
    public sealed class ImpeachApplyAck : IResponse
    {

        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // Zero is the default and is left out of the stream. The tag 8032 is 1004 shifted left
            // by three, with wire type 0.
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }


        }

        public void Decode(CodedInputStream reader)
        {

            // Clearing first means an absent field decodes as 0, which matches what Encode leaves
            // out.
            this.errCode = 0;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 8032u)
                {
                    errCode = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }


        }

        public void Reset()
        {

            this.errCode = 0;


        }

    }

}
