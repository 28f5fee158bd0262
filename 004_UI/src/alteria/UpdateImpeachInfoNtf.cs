/*
 * Message carrying impeachment state, with a nested ImpeachInfo in field 1 and an
 * ImpeachResultType in field 2. It implements IMessage rather than IRequest or IResponse and has
 * no ResponseType pairing. Encode leaves out a null info and a None result, and Decode resets both
 * fields to those values first.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;
/// <summary>
/// 推送弹劾信息
/// </summary>

namespace alteria
{
    public sealed class UpdateImpeachInfoNtf : IMessage
    {
        public ImpeachInfo impeachInfo { get; set; }

        public ImpeachResultType result { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (impeachInfo != null)
            {
                // Tag 10 is field 1 with length-delimited wire type. ImpeachInfo writes its own
                // fields between the frame calls.
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (impeachInfo != null)
                {
                    impeachInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (result != ImpeachResultType.None)
            {
                writer.WriteTag(16u);
                writer.WriteEnum((int)this.result);
            }


        }

        public void Decode(CodedInputStream reader)
        {

            this.impeachInfo = null;

            this.result = ImpeachResultType.None;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 10u:
                        impeachInfo = new ImpeachInfo();
                        if (reader.ReadMessageStart())
                        {
                            impeachInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16u:
                        // The enum value is cast directly, so a number with no named member is
                        // kept as its raw value.
                        result = (ImpeachResultType)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }


        }

        public void Reset()
        {

            this.impeachInfo = null;
            this.result = ImpeachResultType.None;


        }


    }

}
