/*
 * Response to withdrawing an impeachment, carrying just an error code in field 1004, which is
 * written only when nonzero.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;
/// <summary>
/// 撤回弹劾响应
/// </summary>

namespace alteria
{
    public sealed class ImpeachWithdrawAck : IResponse
    {

        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }


        }

        public void Decode(CodedInputStream reader)
        {

            // Cleared first so that an empty body, which is how errCode 0 is encoded, decodes back
            // to 0.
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
                    // Unrecognised fields are skipped, and the loop continues until ReadTag
                    // returns 0.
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
