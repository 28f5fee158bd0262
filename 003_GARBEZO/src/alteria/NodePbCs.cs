/*
 * Declares the wire messages for GM server commands, center data sync and version queries, server
 * connection, adding and removing tags, and service calls. Most of these are request and ack pairs
 * tied together by the ResponseType attribute, and the rest are one-way notifications about server
 * time, client disconnects and entities. Every class keeps the same contract. Encode writes each
 * non-default field as a tag followed by its value. Decode resets all wire fields and then reads
 * tags until ReadTag returns 0, skipping unknown ones, and Reset restores those same defaults so
 * an instance can be reused. Acks put errCode under the shared tag 8032, and ID and sessionID
 * reuse tags 8016 and 8025 in every class that carries them.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
[ResponseType("GmServerCmdAck")]
public sealed partial class GmServerCmdReq:IRequest
{
    /// <summary>
    /// cmd is field 1 as a string (tag 10 = 1 &lt;&lt; 3 | 2), entityID is field 2, cmdName is
    /// field 3 (tag 26) and isPlayer is field 4 (tag 32).
    /// </summary>
    public string cmd { get; set; } = "";

    public long entityID { get; set; }

    public bool isPlayer { get; set; }

    public string cmdName { get; set; } = "";

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        // A null or empty cmd is omitted, so Decode returns it as an empty string and never as
        // null.
        if (!string.IsNullOrEmpty(cmd))
        {
            writer.WriteTag(10);
            writer.WriteString(cmd);

        }
        if(entityID != 0)
        {
            writer.WriteTag(16);
            writer.WriteInt64(entityID);

        }
        if (!string.IsNullOrEmpty(cmdName))
        {
            writer.WriteTag(26);
            writer.WriteString(cmdName);

        }
        // Only a true isPlayer is written; false is the value Decode starts from.
        if(isPlayer)
        {
            writer.WriteTag(32);
            writer.WriteBool(isPlayer);

        }
        #endregion
    }
    /// <summary>
    /// Resetting before the loop means any field the sender omitted decodes to its default rather
    /// than to a value left over from an earlier use of this instance.
    /// </summary>
    public void Decode(CodedInputStream reader)
    {
        cmd = "";
        entityID = 0;
        cmdName = "";
        isPlayer = false;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 10:
                {
                    cmd = reader.ReadString();
                    break;
                }
                case 16:
                {
                   entityID = reader.ReadInt64();
                   break;
                }
                case 26:
                {
                    cmdName = reader.ReadString();
                    break;
                }
                case 32:
                {
                   isPlayer = reader.ReadBool();
                   break;
                }
                #endregion
                // Unrecognized tags are passed over, so a sender with extra fields does not break
                // this reader.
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
        cmd = "";
        entityID = 0;
        cmdName = "";
        isPlayer = false;
        #endregion
        #endregion
    }
}
public sealed partial class GmServerCmdAck:IResponse
{
    /// <summary>
    /// errCode sits at field 1004 (1004 &lt;&lt; 3 | 0 = 8032), far from the payload fields 1 and
    /// 2. Because of that gap, every ack can carry it without clashing with its own fields.
    /// </summary>
    public int errCode { get; set; }

    /// <summary>
    /// ackData is field 1 (tag 10) and cmdName is field 2 (tag 18). Both are length-delimited
    /// strings that are omitted when null or empty.
    /// </summary>
    public string ackData { get; set; } = "";

    public string cmdName { get; set; } = "";

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        if (!string.IsNullOrEmpty(ackData))
        {
            writer.WriteTag(10);
            writer.WriteString(ackData);

        }
        if (!string.IsNullOrEmpty(cmdName))
        {
            writer.WriteTag(18);
            writer.WriteString(cmdName);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        ackData = "";
        cmdName = "";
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
                case 10:
                {
                    ackData = reader.ReadString();
                    break;
                }
                case 18:
                {
                    cmdName = reader.ReadString();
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
        ackData = "";
        cmdName = "";
        #endregion
        #endregion
    }
}
public sealed partial class SetServerTimeNtf:IMessage
{
    /// <summary>
    /// timeStr is sent as plain text, and this class neither parses nor checks its format.
    /// </summary>
    public string timeStr { get; set; } = "";

    public bool needPersistent { get; set; }

    public bool allBetaServer { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if (!string.IsNullOrEmpty(timeStr))
        {
            writer.WriteTag(10);
            writer.WriteString(timeStr);

        }
        // The two flags are independent and each is written only when true. A message with both
        // flags false and an empty timeStr therefore encodes to zero bytes, and Decode turns it
        // back into an all-default instance.
        if(needPersistent)
        {
            writer.WriteTag(16);
            writer.WriteBool(needPersistent);

        }
        if(allBetaServer)
        {
            writer.WriteTag(24);
            writer.WriteBool(allBetaServer);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        timeStr = "";
        needPersistent = false;
        allBetaServer = false;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 10:
                {
                    timeStr = reader.ReadString();
                    break;
                }
                case 16:
                {
                   needPersistent = reader.ReadBool();
                   break;
                }
                case 24:
                {
                   allBetaServer = reader.ReadBool();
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
        timeStr = "";
        needPersistent = false;
        allBetaServer = false;
        #endregion
        #endregion
    }
}
[ResponseType("CenterSyncDataAck")]
public sealed partial class CenterSyncDataReq:IRequest
{
    /// <summary>
    /// centerName is the only field (tag 10). An empty name encodes to an empty message, which
    /// Decode reads back with centerName set to an empty string.
    /// </summary>
    public string centerName { get; set; } = "";

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if (!string.IsNullOrEmpty(centerName))
        {
            writer.WriteTag(10);
            writer.WriteString(centerName);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        centerName = "";
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 10:
                {
                    centerName = reader.ReadString();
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
        centerName = "";
        #endregion
        #endregion
    }
}
public sealed partial class CenterSyncDataAck:IResponse, IWrapperMessage
{
    /// <summary>
    /// msgData is raw bytes at field 1 (tag 10) and dataVersion is an int64 varint at field 2 (tag
    /// 16), alongside the shared errCode.
    /// </summary>
    public int errCode { get; set; }

    public byte[] msgData { get; set; }

    public long dataVersion { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        // Null msgData is skipped, but an empty array is still written as a zero-length field.
        if(msgData!= null)
        {
            writer.WriteTag(10);
            writer.WriteBytes(msgData);

        }
        // A dataVersion of 0 is not written, so a zero version and a missing one look the same to
        // the receiver.
        if(dataVersion != 0)
        {
            writer.WriteTag(16);
            writer.WriteInt64(dataVersion);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        msgData = null;
        dataVersion = 0;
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
                case 10:
                {
                   msgData = reader.ReadBytes();
                   break;
                }
                case 16:
                {
                   dataVersion = reader.ReadInt64();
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
        msgData = null;
        dataVersion = 0;
        #endregion
        #endregion
    }
}
[ResponseType("GetCenterDataVersionAck")]
public sealed partial class GetCenterDataVersionReq:IRequest
{
    /// <summary>
    /// Same layout as CenterSyncDataReq: a single centerName string at tag 10.
    /// </summary>
    public string centerName { get; set; } = "";

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if (!string.IsNullOrEmpty(centerName))
        {
            writer.WriteTag(10);
            writer.WriteString(centerName);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        centerName = "";
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 10:
                {
                    centerName = reader.ReadString();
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
        centerName = "";
        #endregion
        #endregion
    }
}
public sealed partial class GetCenterDataVersionAck:IResponse
{
    public int errCode { get; set; }

    /// <summary>
    /// dataVersion is field 1 here (tag 8), whereas in CenterSyncDataAck the same name is field 2
    /// (tag 16). The two acks are not interchangeable on the wire.
    /// </summary>
    public long dataVersion { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        if(dataVersion != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(dataVersion);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        dataVersion = 0;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                // Decode lists dataVersion before errCode while Encode writes errCode first. The
                // order of cases has no effect because each tag is matched independently.
                case 8:
                {
                   dataVersion = reader.ReadInt64();
                   break;
                }
                case 8032:
                {
                   errCode = reader.ReadInt32();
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
        dataVersion = 0;
        #endregion
        #endregion
    }
}
public sealed partial class ClientLoseConnectionNtf:IMessage
{
    /// <summary>
    /// ID is field 1002 as a varint (1002 &lt;&lt; 3 | 0 = 8016).
    /// </summary>
    public long ID { get; set; }

    /// <summary>
    /// sessionID is field 1003 with wire type 1, fixed64 (1003 &lt;&lt; 3 | 1 = 8025). It always
    /// takes 8 bytes, so large or negative values do not grow into a 10-byte varint.
    /// </summary>
    public long sessionID { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(ID != 0)
        {
            writer.WriteTag(8016);
            writer.WriteInt64(ID);

        }
        if(sessionID != 0)
        {
            writer.WriteTag(8025);
            // WriteSFixed64 and ReadSFixed64 must stay paired. A sessionID written as a varint
            // would arrive as tag 8024 and be skipped by the default branch.
            writer.WriteSFixed64(sessionID);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        ID = 0;
        sessionID = 0;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 8016:
                {
                   ID = reader.ReadInt64();
                   break;
                }
                case 8025:
                {
                   sessionID = reader.ReadSFixed64();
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
        sessionID = 0;
        #endregion
        #endregion
    }
}
public sealed partial class DisconnectClientNtf:IMessage
{
    /// <summary>
    /// reason is an int at field 1 (tag 8). Zero is omitted, so a zero reason and an absent one
    /// decode alike.
    /// </summary>
    public int reason { get; set; }

    /// <summary>
    /// ID and sessionID reuse tags 8016 and 8025 from ClientLoseConnectionNtf, so both messages lay
    /// these two values out the same way.
    /// </summary>
    public long ID { get; set; }

    public long sessionID { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(reason != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt32(reason);

        }
        if(ID != 0)
        {
            writer.WriteTag(8016);
            writer.WriteInt64(ID);

        }
        if(sessionID != 0)
        {
            writer.WriteTag(8025);
            writer.WriteSFixed64(sessionID);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        reason = 0;
        ID = 0;
        sessionID = 0;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 8:
                {
                   reason = reader.ReadInt32();
                   break;
                }
                case 8016:
                {
                   ID = reader.ReadInt64();
                   break;
                }
                case 8025:
                {
                   sessionID = reader.ReadSFixed64();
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
        reason = 0;
        ID = 0;
        sessionID = 0;
        #endregion
        #endregion
    }
}
[ResponseType("ConnectServerAck")]
public sealed partial class ConnectServerReq:IRequest
{
    /// <summary>
    /// sessionID again uses the fixed64 tag 8025. serverID and debugFlag are varints at the low
    /// fields 1 and 2 (tags 8 and 16).
    /// </summary>
    public long sessionID { get; set; }

    public long serverID { get; set; }

    public int debugFlag { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(sessionID != 0)
        {
            writer.WriteTag(8025);
            writer.WriteSFixed64(sessionID);

        }
        if(serverID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(serverID);

        }
        if(debugFlag != 0)
        {
            writer.WriteTag(16);
            writer.WriteInt32(debugFlag);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        sessionID = 0;
        serverID = 0;
        debugFlag = 0;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                // Decode handles serverID first while Encode writes sessionID first; matching by
                // tag makes that difference harmless.
                case 8:
                {
                   serverID = reader.ReadInt64();
                   break;
                }
                case 8025:
                {
                   sessionID = reader.ReadSFixed64();
                   break;
                }
                case 16:
                {
                   debugFlag = reader.ReadInt32();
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
        sessionID = 0;
        serverID = 0;
        debugFlag = 0;
        #endregion
        #endregion
    }
}
public sealed partial class ConnectServerAck:IResponse
{
    public int errCode { get; set; }

    /// <summary>
    /// serverTS and maintainEndTime are int64 varints at fields 1 and 2. A value of 0 is omitted
    /// and decodes back as 0.
    /// </summary>
    public long serverTS { get; set; }

    public long maintainEndTime { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        if(serverTS != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(serverTS);

        }
        if(maintainEndTime != 0)
        {
            writer.WriteTag(16);
            writer.WriteInt64(maintainEndTime);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        serverTS = 0;
        maintainEndTime = 0;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 8:
                {
                   serverTS = reader.ReadInt64();
                   break;
                }
                case 16:
                {
                   maintainEndTime = reader.ReadInt64();
                   break;
                }
                // errCode is read from the shared tag 8032 even though it is listed last here.
                case 8032:
                {
                   errCode = reader.ReadInt32();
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
        serverTS = 0;
        maintainEndTime = 0;
        #endregion
        #endregion
    }
}
public sealed partial class CreateEntityNtf:IMessage
{
    /// <summary>
    /// The field numbers, not the declaration order, fix the tags. entityType is declared before
    /// entityData but is field 3 (tag 26), while entityData is field 2 (tag 18) and is written
    /// first.
    /// </summary>
    public long ID { get; set; }

    public string entityType { get; set; } = "";

    /// <summary>
    /// entityData is opaque bytes; this class does not decide how they are interpreted.
    /// </summary>
    public byte[] entityData { get; set; }

    public long serviceID { get; set; }

    /// <summary>
    /// bindAndAuthorize is field 5 (tag 40 = 5 &lt;&lt; 3 | 0) and is written only when true.
    /// </summary>
    public bool bindAndAuthorize { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(ID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(ID);

        }
        if(entityData!= null)
        {
            writer.WriteTag(18);
            writer.WriteBytes(entityData);

        }
        if (!string.IsNullOrEmpty(entityType))
        {
            writer.WriteTag(26);
            writer.WriteString(entityType);

        }
        // serviceID is field 4 as a varint (tag 32) and is omitted when 0.
        if(serviceID != 0)
        {
            writer.WriteTag(32);
            writer.WriteInt64(serviceID);

        }
        if(bindAndAuthorize)
        {
            writer.WriteTag(40);
            writer.WriteBool(bindAndAuthorize);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        // Every wire field is reset before reading, including entityData back to null, so an
        // omitted payload does not keep bytes from an earlier message.
        ID = 0;
        entityData = null;
        entityType = "";
        serviceID = 0;
        bindAndAuthorize = false;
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
                   entityData = reader.ReadBytes();
                   break;
                }
                case 26:
                {
                    entityType = reader.ReadString();
                    break;
                }
                case 32:
                {
                   serviceID = reader.ReadInt64();
                   break;
                }
                case 40:
                {
                   bindAndAuthorize = reader.ReadBool();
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
        entityData = null;
        entityType = "";
        serviceID = 0;
        bindAndAuthorize = false;
        #endregion
        #endregion
    }
}
public sealed partial class DestroyEntityNtf:IMessage
{
    /// <summary>
    /// The only field is ID at tag 8. An ID of 0 encodes to an empty message, which cannot be told
    /// apart from one with no ID set.
    /// </summary>
    public long ID { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(ID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(ID);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        ID = 0;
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
        #endregion
        #endregion
    }
}
public sealed partial class EntityMessageNtf:IMessage, IWrapperMessage
{
    /// <summary>
    /// ID is field 1 (tag 8), msgType is an enum sent as its integer value at field 2 (tag 16), and
    /// msgData is field 3 (tag 26).
    /// </summary>
    public long ID { get; set; }

    public MessageType msgType { get; set; }

    public byte[] msgData { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(ID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(ID);

        }
        // The enum is omitted when its integer value is 0.
        if((int)msgType != 0)
        {
            writer.WriteTag(16);
            writer.WriteEnum((int)msgType);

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
        ID = 0;
        // When tag 16 is absent, Decode falls back to MessageType.ClientMsg. AsyncCallReq differs
        // here: its property initializer starts msgType as ServerMsg.
        msgType = MessageType.ClientMsg;
        msgData = null;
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
                case 16:
                {
                   // The cast does not check that the number is a defined MessageType member, so
                   // an unknown value is kept as its raw integer.
                   msgType = (MessageType)reader.ReadEnum();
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
        ID = 0;
        msgType = MessageType.ClientMsg;
        msgData = null;
        #endregion
        #endregion
    }
}
[ResponseType("AddTagsAck")]
public sealed partial class AddTagsReq:IRequest
{
    /// <summary>
    /// The list has a private setter, so callers fill this same instance. Decode and Reset clear it
    /// in place rather than replacing it.
    /// </summary>
    public List<string>
        tags { get; private set; } = new List<string>();

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        // Each element is written as its own tag 10 entry (repeated field 1), keeping order and
        // writing duplicates and empty strings too. For ["a","b"] the output is tag 10, "a", tag
        // 10, "b".
        foreach (var elem in tags)
        {
            writer.WriteTag(10);
            writer.WriteString(elem);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        // Decode appends, so clearing first is required. Without it, a reused instance would pile
        // up tags from every message it decoded.
        tags.Clear();
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 10:
                {
                    // Each tag 10 occurrence appends one string, so the decoded list has as many
                    // entries, in wire order, as the sender wrote.
                    string tmp = reader.ReadString();
                    tags.Add(tmp);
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
        tags.Clear();
        #endregion
        #endregion
    }
}
public sealed partial class AddTagsAck:IResponse
{
    /// <summary>
    /// errCode is the only field. An ack with errCode 0 encodes to zero bytes and decodes back as
    /// 0.
    /// </summary>
    public int errCode { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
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
        #endregion
        #endregion
    }
}
[ResponseType("RemoveTagsAck")]
public sealed partial class RemoveTagsReq:IRequest
{
    /// <summary>
    /// Same wire shape as AddTagsReq: repeated strings at tag 10, held in a list that is cleared
    /// and never replaced.
    /// </summary>
    public List<string>
        tags { get; private set; } = new List<string>();

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        foreach (var elem in tags)
        {
            writer.WriteTag(10);
            writer.WriteString(elem);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        // Clearing keeps tags from a previous decode from mixing into this one.
        tags.Clear();
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 10:
                {
                    string tmp = reader.ReadString();
                    tags.Add(tmp);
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
        tags.Clear();
        #endregion
        #endregion
    }
}
public sealed partial class RemoveTagsAck:IResponse
{
    /// <summary>
    /// Same layout as AddTagsAck: errCode alone at tag 8032.
    /// </summary>
    public int errCode { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(errCode != 0)
        {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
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
        #endregion
        #endregion
    }
}
[ResponseType("ServiceMessageAck")]
public sealed partial class ServiceMessageReq:IRequest, IWrapperMessage
{
    /// <summary>
    /// requestID is field 1001 as sfixed64 (1001 &lt;&lt; 3 | 1 = 8009), apart from reqID, which is
    /// field 1 as a varint (tag 8). They are separate values on the wire.
    /// </summary>
    public long requestID { get; set; }

    public long reqID { get; set; }

    public string serviceName { get; set; } = "";

    /// <summary>
    /// The @ prefix escapes the C# keyword so that the property can be named namespace.
    /// </summary>
    public string @namespace { get; set; } = "";

    public byte[] msgData { get; set; }

    public string responseTopic { get; set; } = "";

    public long playerID { get; set; }

    /// <summary>
    /// msgType is field 7 (tag 56 = 7 &lt;&lt; 3 | 0). It has no initializer, so a new instance
    /// holds (MessageType)0 until Decode or Reset sets it to ClientMsg.
    /// </summary>
    public MessageType msgType { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        #region Codegen
        if(requestID != 0)
        {
            writer.WriteTag(8009);
            writer.WriteSFixed64(requestID);

        }
        if(reqID != 0)
        {
            writer.WriteTag(8);
            writer.WriteInt64(reqID);

        }
        if (!string.IsNullOrEmpty(serviceName))
        {
            writer.WriteTag(18);
            writer.WriteString(serviceName);

        }
        if (!string.IsNullOrEmpty(@namespace))
        {
            writer.WriteTag(26);
            writer.WriteString(@namespace);

        }
        if(msgData!= null)
        {
            writer.WriteTag(34);
            writer.WriteBytes(msgData);

        }
        if (!string.IsNullOrEmpty(responseTopic))
        {
            writer.WriteTag(42);
            writer.WriteString(responseTopic);

        }
        // playerID is field 6 (tag 48) and is omitted when 0.
        if(playerID != 0)
        {
            writer.WriteTag(48);
            writer.WriteInt64(playerID);

        }
        if((int)msgType != 0)
        {
            writer.WriteTag(56);
            writer.WriteEnum((int)msgType);

        }
        #endregion
    }
    public void Decode(CodedInputStream reader)
    {
        requestID = 0;
        reqID = 0;
        serviceName = "";
        @namespace = "";
        msgData = null;
        responseTopic = "";
        playerID = 0;
        msgType = MessageType.ClientMsg;
        uint flag;
        while ((flag = reader.ReadTag()) != 0)
        {
            switch (flag)
            {
                #region Codegen
                case 8009:
                {
                   // ReadSFixed64 must match WriteSFixed64. A requestID written as a varint would
                   // carry tag 8008 and fall through to SkipLastField.
                   requestID = reader.ReadSFixed64();
                   break;
                }
                case 8:
                {
                   reqID = reader.ReadInt64();
                   break;
                }
                case 18:
                {
                    serviceName = reader.ReadString();
                    break;
                }
                case 26:
                {
                    @namespace = reader.ReadString();
                    break;
                }
                case 34:
                {
                   msgData = reader.ReadBytes();
                   break;
                }
                case 42:
                {
                    responseTopic = reader.ReadString();
                    break;
                }
                case 48:
                {
                   playerID = reader.ReadInt64();
                   break;
                }
                case 56:
                {
                   msgType = (MessageType)reader.ReadEnum();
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
        // These are the same defaults Decode starts from, so a reset instance and one decoded from
        // empty input are equal.
        requestID = 0;
        reqID = 0;
        serviceName = "";
        @namespace = "";
        msgData = null;
        responseTopic = "";
        playerID = 0;
        msgType = MessageType.ClientMsg;
        #endregion
        #endregion
    }
}
}
