/*
 * Message holding one nested UnionExpdTpInfo in field 1. It is framed with the message start and
 * end calls on both sides, and UnionExpdTpInfo handles the inner fields.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;
//// 推送地图并行奖励信息

namespace alteria
{
    public sealed class UpdateUnionExpdTpInfoNtf : IMessage
    {
        public UnionExpdTpInfo expdTpInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (expdTpInfo != null)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (expdTpInfo != null)
                {
                    expdTpInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }


        }

        public void Decode(CodedInputStream reader)
        {

            // Reset to null so that a message without field 1 leaves expdTpInfo null.
            this.expdTpInfo = null;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 10u)
                {
                    // A new instance replaces any earlier one, so if field 1 appears twice the
                    // last occurrence wins.
                    expdTpInfo = new UnionExpdTpInfo();
                    if (reader.ReadMessageStart())
                    {
                        expdTpInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }


        }

        public void Reset()
        {

            this.expdTpInfo = null;

        }

    }

}
