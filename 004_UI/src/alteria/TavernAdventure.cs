/*
 * Two small messages for a tavern adventure activity: a reward info pairing a glass-type enum with
 * a nested EndowItemData, and a best-record item holding a player ID, an item config ID, a count
 * and a record-type enum. Enums travel as varints through WriteEnum and ReadEnum, with an int cast
 * in each direction, and the nested item goes through EndowItemData's own Encode and Decode. Each
 * Decode resets its fields before reading and skips unknown tags.
 */
using System;

namespace alteria
{
    public sealed class ActivityTavernAdventureRewardInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public ActivityTavernAdventureGlassType type {get; set;}
        public EndowItemData endowItemData {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Written only when type differs from the enum's default value, which in C# is the
            // member whose value is 0.
            if (type != default(ActivityTavernAdventureGlassType))
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)type);
            }

            // Field 2, length-delimited (tag 18 = 2 << 3 | 2); a null endowItemData writes nothing
            // and decodes back to null.
            if (endowItemData != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();

                if (endowItemData != null)
                {
                    endowItemData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.type = ActivityTavernAdventureGlassType.None;
            this.endowItemData = null;
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //type
                        this.type = (ActivityTavernAdventureGlassType)reader.ReadEnum();
                        break;
                    case 18: //endowItemData
                        // A new EndowItemData is assigned before ReadMessageStart, so the property
                        // is non-null once tag 18 appears, even if the nested message is not
                        // entered.
                        this.endowItemData = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            this.endowItemData.Decode(reader);
                            reader.ReadMessageEnd();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Reset drops the nested object reference instead of resetting it, so any other holder
            // of that EndowItemData keeps its contents.
            type = ActivityTavernAdventureGlassType.None;
            endowItemData = null;
        }
    }

    /// <summary>
    /// Best-record entry; num is Int64 here, and the record type travels as the enum in field 4
    /// (tag 32).
    /// </summary>
    public sealed class ServerActivityTavernAdventureBestRecordItem : GARBEZO.Google.Protobuf.IMessage
    {
        public Int64 playerId {get; set;}
        public Int32 itemCfgId {get; set;}
        public Int64 num {get; set;}
        public ServerActivityTavernAdventureBestRecordType type {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerId != default(Int64))
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }

            if (itemCfgId != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(itemCfgId);
            }

            if (num != default(Int64))
            {
                writer.WriteTag(24);
                writer.WriteInt64(num);
            }

            if (type != default(ServerActivityTavernAdventureBestRecordType))
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)type);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerId = default(Int64);
            this.itemCfgId = default(Int32);
            this.num = default(Int64);
            this.type = ServerActivityTavernAdventureBestRecordType.Item;
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //playerId
                        this.playerId = reader.ReadInt64();
                        break;
                    case 16: //itemCfgId
                        this.itemCfgId = reader.ReadInt32();
                        break;
                    case 24: //num
                        this.num = reader.ReadInt64();
                        break;
                    case 32: //type
                        // The cast is unchecked: an int read from the stream becomes the enum
                        // value even if it matches no named member.
                        this.type = (ServerActivityTavernAdventureBestRecordType)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.playerId = 0;
            this.itemCfgId = 0;
            this.num = 0;
            this.type = ServerActivityTavernAdventureBestRecordType.Item;
        }
    }
}
