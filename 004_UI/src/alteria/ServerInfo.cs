/*
 * Carries a server's id and version numbers, converts them to and from protobuf wire format, and
 * gives a short summary string for display. The summary is formatted on first read from
 * serverBranch, serverID, tableDataVer and msgVer and then cached; scriptVer and serverCreateTs
 * are not part of it. Encode, Decode and Reset handle the six wire fields in the same order.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ServerInfo : IMessage
    {
        /// <summary>
        /// Cache for ServerInfoStr. Decode and Reset do not clear it, so a summary built before the
        /// fields change keeps the old values.
        /// </summary>
        string mServerInfoStr;
        [BsonIgnore]
        public string ServerInfoStr
        {
            get
            {
                // Only an empty cache triggers formatting, so once built the string is reused for
                // the life of the instance.
                if (string.IsNullOrEmpty(this.mServerInfoStr))
                {
                    // The format puts a line break after the server id, so the summary spans two
                    // lines.
                    this.mServerInfoStr = string.Format("serverBranch: {0}, serverID: {1}\n, dataVer: {2}, msgVer: {3}", serverBranch, serverID, tableDataVer, msgVer);
                }
                return this.mServerInfoStr;
            }
        }
        /// <summary>编辑器属性 (int)GameCommon.Account.Prop.ServerId  不可为0  实际type=int值域比较大编辑器时限制改下</summary>
        public int serverID { get; set; }
        /// <summary>编辑器属性 (int)GameCommon.Account.Prop.ScriptVer  不可为0  实际type=int值域比较大编辑器时限制改下</summary>
        public int scriptVer { get; set; }
        /// <summary>编辑器属性 (int)GameCommon.Account.Prop.MsgVer  不可为0  实际type=int值域比较大编辑器时限制改下</summary>
        public int msgVer { get; set; }
        /// <summary>编辑器属性 (int)GameCommon.Account.Prop.TableDataVer  不可为0  实际type=int值域比较大编辑器时限制改下</summary>
        public int tableDataVer { get; set; }
        /// <summary>编辑器属性 (int)GameCommon.Account.Prop.ServerCreateTs</summary>
        public long serverCreateTs { get; set; }
        /// <summary>编辑器属性 (int)GameCommon.Account.Prop.ServerBranch</summary>
        public string serverBranch { get; set; } = "";


        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (serverID != 0)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteInt32(serverID);
            }
            if (scriptVer != 0)
            {
                writer.WriteTag((2 << 3) | 0);
                writer.WriteInt32(scriptVer);
            }
            if (msgVer != 0)
            {
                writer.WriteTag((3 << 3) | 0);
                writer.WriteInt32(msgVer);
            }
            if (tableDataVer != 0)
            {
                writer.WriteTag((4 << 3) | 0);
                writer.WriteInt32(tableDataVer);
            }
            if (serverCreateTs != 0)
            {
                writer.WriteTag((5 << 3) | 0);
                writer.WriteInt64(serverCreateTs);
            }
            // serverBranch is the only length-delimited field here. Null and empty are both left
            // out, and Decode reads an absent branch back as an empty string, not null.
            if(!string.IsNullOrEmpty(serverBranch))
            {
                writer.WriteTag((6 << 3) | 2);//Fixed32:5, Fixed64:1, LengthDelimited:2
                writer.WriteString(serverBranch);
            }
        }

        /// <summary>
        /// Resets all six fields before reading, so absent fields come back as 0 or an empty
        /// string. Unknown tags are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            serverID = 0;
            scriptVer = 0;
            msgVer = 0;
            tableDataVer = 0;
            serverCreateTs = 0;
            serverBranch = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)//VarInt=0 Fixed64=1 LengthDelimited=2 StartGroup=3 EndGroup=4 Fixed32=5
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            serverID = reader.ReadInt32();
                            break;
                        }
                    case (2 << 3) | 0:
                        {
                            scriptVer = reader.ReadInt32();
                            break;
                        }
                    case (3 << 3) | 0:
                        {
                            msgVer = reader.ReadInt32();
                            break;
                        }
                    case (4 << 3) | 0:
                        {
                            tableDataVer = reader.ReadInt32();
                            break;
                        }
                    case (5 << 3) | 0:
                        {
                            serverCreateTs = reader.ReadInt64();
                            break;
                        }
                    case (6 << 3) | 2:
                        {
                            serverBranch = reader.ReadString();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Same defaults as the start of Decode; the cached summary string is kept.
        /// </summary>
        public void Reset()
        {
            serverID = 0;
            scriptVer = 0;
            msgVer = 0;
            tableDataVer = 0;
            serverCreateTs = 0;
            serverBranch = "";
        }
    }

}
