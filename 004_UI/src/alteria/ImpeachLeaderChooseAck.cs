/*
 * Response to the leader choice after an impeachment, holding only an error code in field 1004. It
 * writes the code only when it is nonzero, and on decode it resets the code before reading.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;


/// <summary>
/// 弹劾如果胜利，友盟馆长的选择响应
/// </summary>

namespace alteria
{
    public sealed class ImpeachLeaderChooseAck : IResponse
    {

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

            // Cleared before the loop so a response without field 1004 reads as 0.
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
                    // Any other field is skipped rather than failing the decode.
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
