/*
 * Defines three messages that pass an opaque msgData payload: AsyncCallReq with its AsyncCallAck
 * reply, and Map2PlayerMessageNtf. Each class turns itself into protobuf-style bytes with Encode,
 * which writes a tag and a value only for fields that differ from their default. Decode rebuilds
 * an instance by first resetting every wire field and then reading tags until ReadTag returns 0,
 * skipping any tag it does not recognize. Reset puts an instance back to the same defaults Decode
 * starts from, so one instance can be reused for several messages. Tags follow protobuf's (field
 * number << 3) | wire type layout.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
[ResponseType("AsyncCallAck")]
public sealed partial class AsyncCallReq:IRequest, IWrapperMessage
{
    /// <summary>
    /// requestID goes out as field 1 (tag 8 = 1 &lt;&lt; 3 with varint wire type 0). reqID,
    /// playerID and msgType below are not written by Encode or touched by Decode or Reset, so they
    /// keep whatever local code sets on them.
    /// </summary>
    public long requestID { get; set; }
    public string replyTopic { get; set; } = "";
    public long reqID { get; set; }
    public long playerID { get; set; }
    public MessageType msgType { get; set; } = MessageType.ServerMsg;

    public long callerSID { get; set; }

    public long callerID { get; set; }

    /// <summary>
    /// msgData is carried as raw bytes, and this class never looks inside them.
    /// </summary>
    public byte[] msgData { get; set; }

    public bool needLoadFromDB { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        // Zero is the default and is left off the wire. Decode restores it by resetting before it
        // reads, so a missing field and a zero value decode the same way.
        if(requestID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(requestID);

        }
        if(callerSID != 0)
        {
            writer.WriteTag(16);
            writer.WriteInt64(callerSID);

        }
        if(callerID != 0)
        {
            writer.WriteTag(24);
            writer.WriteInt64(callerID);

        }
        // Only null is skipped. An empty array is still written, as a zero-length field under tag
        // 34 (field 4, length-delimited wire type 2).
        if(msgData!= null)
        {
            writer.WriteTag(34);
            writer.WriteBytes(msgData);

        }
        // Null and empty strings are both omitted, so a null replyTopic comes back from Decode as
        // an empty string.
        if (!string.IsNullOrEmpty(replyTopic))
        {
            writer.WriteTag(42);
            writer.WriteString(replyTopic);

        }
        if(needLoadFromDB)
        {
            writer.WriteTag(48);
            writer.WriteBool(needLoadFromDB);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        // Defaults are set first because the loop never visits fields that are absent from the
        // input. Without this step a reused instance would keep values from the previous message.
        requestID = 0;
        callerSID = 0;
        callerID = 0;
        msgData = null;
        replyTopic = "";
        needLoadFromDB = false;
        uint flag;
        // ReadTag yields 0 at the end of input, which ends the loop. Fields may arrive in any
        // order because each tag is matched on its own.
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 8:
                {
                   requestID = reader.ReadInt64();
                   break;
                }
                case 16:
                {
                   callerSID = reader.ReadInt64();
                   break;
                }
                case 24:
                {
                   callerID = reader.ReadInt64();
                   break;
                }
                case 34:
                {
                   msgData = reader.ReadBytes();
                   break;
                }
                case 42:
                {
                    replyTopic = reader.ReadString();
                    break;
                }
                case 48:
                {
                   needLoadFromDB = reader.ReadBool();
                   break;
                }
                #endregion
                // Unknown tags are skipped so that input from newer senders stays readable. This
                // includes a known field sent with a different wire type: field 1 sent as fixed64
                // arrives as tag 9, not 8.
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
        requestID = 0;
        callerSID = 0;
        callerID = 0;
        msgData = null;
        replyTopic = "";
        needLoadFromDB = false;
        #endregion
        #endregion
    }
}
public sealed partial class AsyncCallAck:IResponse, IWrapperMessage
{
    /// <summary>
    /// errCode is field 1004 as a varint (1004 &lt;&lt; 3 | 0 = 8032), kept well apart from the
    /// payload fields 1 to 3.
    /// </summary>
    public int errCode { get; set; }

    public long requestID { get; set; }

    public long ID { get; set; }

    public byte[] msgData { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        // Encode writes errCode ahead of the lower-numbered fields, but Decode does not depend on
        // that order.
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        if(requestID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(requestID);

        }
        if(ID != 0)
        {
            writer.WriteTag(16);
            writer.WriteInt64(ID);

        }
        if(msgData!= null)
        {
            writer.WriteTag(26);
            writer.WriteBytes(msgData);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        requestID = 0;
        ID = 0;
        msgData = null;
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
                   requestID = reader.ReadInt64();
                   break;
                }
                case 16:
                {
                   ID = reader.ReadInt64();
                   break;
                }
                case 26:
                {
                   msgData = reader.ReadBytes();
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
        requestID = 0;
        ID = 0;
        msgData = null;
        #endregion
        #endregion
    }
}
public sealed partial class Map2PlayerMessageNtf:IMessage, IWrapperMessage
{
    /// <summary>
    /// ID, msgData and needLoadFromDB are fields 1, 2 and 3 (tags 8, 18 and 24). msgData is the
    /// only length-delimited field of the three.
    /// </summary>
    public long ID { get; set; }

    public byte[] msgData { get; set; }

    public bool needLoadFromDB { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(ID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(ID);

        }
        if(msgData!= null)
        {
            writer.WriteTag(18);
            writer.WriteBytes(msgData);

        }
        // A false flag is omitted, so only true is ever written. Decode reads an absent flag as
        // false.
        if(needLoadFromDB)
        {
            writer.WriteTag(24);
            writer.WriteBool(needLoadFromDB);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        ID = 0;
        msgData = null;
        needLoadFromDB = false;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 8:
                {
                   ID = reader.ReadInt64();
                   break;
                }
                case 18:
                {
                   msgData = reader.ReadBytes();
                   break;
                }
                case 24:
                {
                   needLoadFromDB = reader.ReadBool();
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
        ID = 0;
        msgData = null;
        needLoadFromDB = false;
        #endregion
        #endregion
    }
}
}
