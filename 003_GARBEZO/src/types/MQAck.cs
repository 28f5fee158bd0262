/*
 * Defines MQAck, a reply with the same Encode, Decode and Reset contract as the alteria messages.
 * Encode writes only non-default fields; Decode resets them and then reads tags until ReadTag
 * returns 0, skipping unknown ones.
 */
using GARBEZO.Google.Protobuf;
namespace types
{
public sealed partial class MQAck:IResponse
{
    /// <summary>
    /// errCode uses tag 8032 (field 1004, varint) like the other acks, while reqID, ack and err
    /// take fields 1, 2 and 4 (tags 8, 18 and 34).
    /// </summary>
    public int errCode { get; set; }

    public string err { get; set; } = "";
    public long reqID { get; set; }

    public byte[] ack { get; set; }
    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        if(reqID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(reqID);

        }
        // A null ack is omitted, but an empty array is still written as a zero-length field.
        if(ack!= null)
        {
            writer.WriteTag(18);
            writer.WriteBytes(ack);

        }
        // err is written last but matched by tag in Decode, so its position does not matter. A
        // null err decodes back as an empty string.
        if (!string.IsNullOrEmpty(err))
        {
            writer.WriteTag(34);
            writer.WriteString(err);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        reqID = 0;
        ack = null;
        err = "";
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 8032:
                {
                   errCode = reader.ReadInt32();
                   break;
                }
                case 8:
                {
                   reqID = reader.ReadInt64();
                   break;
                }
                case 18:
                {
                   ack = reader.ReadBytes();
                   break;
                }
                case 34:
                {
                    err = reader.ReadString();
                    break;
                }
                #endregion
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }

    public void Reset()
    {
        #region Codegen
        #region Codegen
        errCode = 0;
        reqID = 0;
        ack = null;
        err = "";
        #endregion
        #endregion
    }
}
}
