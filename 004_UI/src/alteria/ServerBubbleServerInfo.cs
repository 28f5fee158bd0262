/*
 * A per-server summary record with level, best union ID, name and nickname, kvkID, a visibility
 * flag and a map name, carried as a protobuf message. IsSame compares every field except
 * serverMapName. Encode and Decode map the fields to field numbers 1 to 5 and 8 to 10, and omit
 * default values.
 */
using GameCommon;
using alteria;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class ServerBubbleServerInfo : IMessage
	{
        public int serverID { get; set; }
        public int level { get; set; }
        public long bestUnionID { get; set; }
        /// <summary>
        /// String fields default to "", and Decode and Reset restore "", so they are null only if a
        /// caller assigns null.
        /// </summary>
        public string bestUnionName { get; set; } = "";

        public long kvkID { get; set; }
        public bool visible { get; set; }
        public string bestUnionNickname { get; set; } = "";
        public string serverMapName { get; set; } = "";

		public bool IsSame(ServerBubbleServerInfo other)
        {
            // A null other gives false. serverMapName is not compared, so two infos that differ
            // only in map name count as the same.
            if (other == null) return false;
            return serverID == other.serverID
                   && visible == other.visible
                   && level == other.level
                   && kvkID == other.kvkID
                   && bestUnionID == other.bestUnionID
                   && bestUnionName == other.bestUnionName
                   && bestUnionNickname == other.bestUnionNickname;
        }
		public void Encode(CodedOutputStream writer)
		{
			// serverID
			if (serverID != default)
			{
				writer.WriteTag(8);
				writer.WriteInt32(serverID);
			}

			// level
			if (level != default)
			{
				writer.WriteTag(16);
				writer.WriteInt32(level);
			}

			// bestUnionID
			if (bestUnionID != default)
			{
				writer.WriteTag(24);
				writer.WriteInt64(bestUnionID);
			}

			// bestUnionName
			if (!string.IsNullOrEmpty(bestUnionName))
			{
				writer.WriteTag(34);
				writer.WriteString(bestUnionName);
			}
            
            // kvkID
            if (kvkID != default)
            {
                writer.WriteTag(40);
                writer.WriteInt64(kvkID);
            }
            // visible
            if (visible != default)
            {
                // visible is field 8 (tag 64, varint) and is omitted when false; Decode skips
                // fields 6 and 7 as unknown.
                writer.WriteTag(64);
                writer.WriteBool(visible);
            }
            
            // bestUnionNickname
            if (!string.IsNullOrEmpty(bestUnionNickname))
            {
                // Tags 74 and 82 are fields 9 and 10, length-delimited strings; empty strings are
                // not written.
                writer.WriteTag(74);
                writer.WriteString(bestUnionNickname);
            }
            
            // serverMapName
            if (!string.IsNullOrEmpty(serverMapName))
            {
                writer.WriteTag(82);
                writer.WriteString(serverMapName);
            }
		}

		public void Decode(CodedInputStream reader)
		{
			// Every field is cleared so that values missing from the stream come back as defaults.
			serverID = default;
            level = default;
            bestUnionID = default;
            bestUnionName = "";
            kvkID = default;
            visible = default;
            bestUnionNickname = "";
            serverMapName = "";

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					// case 8 : serverID
					case 8: serverID = reader.ReadInt32(); break;
					// case 16 : level
					case 16: level = reader.ReadInt32(); break;
					// case 24 : bestUnionID
					case 24: bestUnionID = reader.ReadInt64(); break;
					// case 34 : bestUnionName
					case 34: bestUnionName = reader.ReadString(); break;
                    // case 40 : kvkID
                    case 40: kvkID = reader.ReadInt64(); break;
                    // case 64 : visible
                    case 64: visible = reader.ReadBool(); break;
                    // case 74 : bestUnionNickname
                    case 74: bestUnionNickname = reader.ReadString(); break;
                    // case 82 : serverMapName
                    case 82: serverMapName = reader.ReadString(); break;
					default:
					{
						// Unknown tags are skipped, which keeps decoding going past fields this
						// class does not read.
						reader.SkipLastField();
						break;
					}
				}
			}
		}

		public void Reset()
		{
			serverID = 0;
			level = 0;
			bestUnionID = 0;
			bestUnionName = "";
            kvkID = 0;
            visible = false;
            bestUnionNickname = "";
            serverMapName = "";
		}
	}
}
