/*
 * Carries one union help request: ids for the help, player, config and activity, a UnionHelpType,
 * a target level, maximum and used help counts, and creation and expiry times. All ten members are
 * varint protobuf fields numbered 1 to 10 in declaration order, with tags equal to the field
 * number times 8 (8 through 80). Encode omits zero values and enum value 0. Decode resets every
 * member, setting type to UnionHelpType.None, then reads tags until ReadTag returns 0 and skips
 * any it does not know.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionHelpInfo : IMessage
    {
        public long helpID { get; set; }

        public long playerID { get; set; }

        public UnionHelpType type { get; set; }

        public int cfgID { get; set; }

        public int toLevel { get; set; }

        public int maxTimes { get; set; }

        public int helpedTimes { get; set; }

        public long createTime { get; set; }

        public long expireTime { get; set; }

        public long activityID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (helpID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(helpID);
            }
            if (playerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(playerID);
            }
            // The enum is compared through its int value, so whichever UnionHelpType member is
            // numbered 0 is never written. When the field is absent, Decode leaves type at
            // UnionHelpType.None.
            if ((int)type != 0)
            {
                writer.WriteTag(24);
                writer.WriteEnum((int)type);
            }
            if (cfgID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(cfgID);
            }
            if (toLevel != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(toLevel);
            }
            // Both counts are written only when non-zero, so a request with no helps yet sends no
            // helpedTimes field at all.
            if (maxTimes != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(maxTimes);
            }
            if (helpedTimes != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(helpedTimes);
            }
            if (createTime != 0L)
            {
                // Times are int64 values passed through unchanged, and this class does not set
                // their unit.
                writer.WriteTag(64);
                writer.WriteInt64(createTime);
            }
            if (expireTime != 0L)
            {
                writer.WriteTag(72);
                writer.WriteInt64(expireTime);
            }
            if (activityID != 0L)
            {
                writer.WriteTag(80);
                writer.WriteInt64(activityID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Resetting first means a field the sender left out, because it held its default,
            // reads back as that default.
            helpID = 0L;
            playerID = 0L;
            type = UnionHelpType.None;
            cfgID = 0;
            toLevel = 0;
            maxTimes = 0;
            helpedTimes = 0;
            createTime = 0L;
            expireTime = 0L;
            activityID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        helpID = reader.ReadInt64();
                        break;
                    case 16:
                        playerID = reader.ReadInt64();
                        break;
                    case 24:
                        // ReadEnum returns an int that is cast straight to UnionHelpType. A number
                        // with no named member still decodes, as that raw value.
                        type = (UnionHelpType)reader.ReadEnum();
                        break;
                    case 32:
                        cfgID = reader.ReadInt32();
                        break;
                    case 40:
                        toLevel = reader.ReadInt32();
                        break;
                    case 48:
                        maxTimes = reader.ReadInt32();
                        break;
                    case 56:
                        helpedTimes = reader.ReadInt32();
                        break;
                    case 64:
                        createTime = reader.ReadInt64();
                        break;
                    case 72:
                        expireTime = reader.ReadInt64();
                        break;
                    case 80:
                        activityID = reader.ReadInt64();
                        break;
                }
            }
        }

        public void Reset()
        {
            helpID = 0L;
            playerID = 0L;
            type = UnionHelpType.None;
            cfgID = 0;
            toLevel = 0;
            maxTimes = 0;
            helpedTimes = 0;
            createTime = 0L;
            expireTime = 0L;
            activityID = 0L;
        }

    }

}
