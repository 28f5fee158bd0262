/*
 * Response to an impeachment vote. The error code is the only field and is stored under field
 * number 1004, so its tag is 1004 * 8 = 8032.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;

/// <summary>
/// 弹劾投票响应
/// </summary>

namespace alteria
{
    public sealed class ImpeachVoteAck : IResponse
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // A zero code produces an empty message body.
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }


        }

        public void Decode(CodedInputStream reader)
        {

            this.errCode = 0;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // If tag 8032 appears more than once, each read overwrites the last, so the final
                // value wins.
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
