/*
 * A GM command request and its reply. GmCmdReq carries a 64-bit player id, a command string, a
 * uid, a flag and a command name. GmCmdAck returns an error code, the command name and a result
 * string. Both classes write non-default fields as protobuf tag/value pairs, and both reset to
 * defaults before decoding.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// Names the reply type by the string "GmCmdAck" rather than by a type reference, so renaming
    /// GmCmdAck does not update this attribute.
    /// </summary>
    [ResponseType("GmCmdAck")]
    public sealed class GmCmdReq : IRequest
    {
        public long playerID { get; set; }

        public string cmd { get; set; } = "";

        public int uid { get; set; }

        public bool isPlayerGM { get; set; }

        public string cmdName { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            if (!string.IsNullOrEmpty(cmd))
            {
                writer.WriteTag(18);
                writer.WriteString(cmd);
            }
            if (uid != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32((int)uid);
            }
            // Only true is written; an absent field 4 reads back as false.
            if (isPlayerGM)
            {
                writer.WriteTag(32);
                writer.WriteBool(isPlayerGM);
            }
            if (!string.IsNullOrEmpty(cmdName))
            {
                writer.WriteTag(42);
                writer.WriteString(cmdName);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            playerID = 0;
            cmd = "";
            uid = 0;
            isPlayerGM = false;
            cmdName = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        playerID = (long)reader.ReadInt64();
                        break;
                    case 18:
                        cmd = reader.ReadString();
                        break;
                    case 24:
                        uid = (int)reader.ReadInt32();
                        break;
                    case 32:
                        isPlayerGM = (bool)reader.ReadBool();
                        break;
                    case 42:
                        cmdName = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            playerID = 0;
            cmd = "";
            uid = 0;
            isPlayerGM = false;
            cmdName = "";
        }
    }
    /// <summary>
    /// errCode uses field 1004 (tag 8032 = 1004 × 8 + 0, a varint), well apart from this message's
    /// own fields 1 and 2.
    /// </summary>
    public sealed class GmCmdAck : IResponse
    {
        public int errCode { get; set; }

        public string cmdName { get; set; } = "";

        public string ackData { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // errCode is written before the lower-numbered fields; Decode accepts fields in
                // any order, so this ordering does not matter when reading.
                writer.WriteTag(8032);
                writer.WriteInt32((int)errCode);
            }
            if (!string.IsNullOrEmpty(cmdName))
            {
                writer.WriteTag(10);
                writer.WriteString(cmdName);
            }
            if (!string.IsNullOrEmpty(ackData))
            {
                writer.WriteTag(18);
                writer.WriteString(ackData);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            cmdName = "";
            ackData = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        cmdName = reader.ReadString();
                        break;
                    case 18:
                        ackData = reader.ReadString();
                        break;
                    default:
                        // Tag 8032 is matched here in the default branch rather than in its own
                        // case, and any other unknown tag is skipped. An errCode of 12 arrives as
                        // tag 8032 followed by varint 12.
                        if(tag == 8032)
                        {
                            errCode = (int)reader.ReadInt32();
                        }
                        else{
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            cmdName = "";
            ackData = "";
        }
    }
}
