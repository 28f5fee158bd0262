using GARBEZO.Google.Protobuf;
namespace types
{
/// <summary>
/// A request carried over the message queue; its reply is an MQAck with the same reqID. The
/// request itself travels serialized in msgData.
/// </summary>
[ResponseType("MQAck")]
public sealed partial class MQReq:IRequest, IWrapperMessage
{
    public long reqID { get; set; }

    public byte[] msgData { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if(reqID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(reqID);
        }
        if(msgData != null)
        {
            writer.WriteTag(18);
            writer.WriteBytes(msgData);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        reqID = 0;
        msgData = null;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                case 8:
                {
                   reqID = reader.ReadInt64();
                   break;
                }
                case 18:
                {
                   msgData = reader.ReadBytes();
                   break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }

    public void Reset()
    {
        reqID = 0;
        msgData = null;
    }
}
}
