/*
 * Notification of a troop's server and scene IDs: troopID as int64 field 1, serverID as int32
 * field 2 and sceneID as int64 field 3, all varints (tags 8, 16, 24). Encode writes each only when
 * it is nonzero. Decode zeroes all three, then reads tags in any order, so a zero ID and a missing
 * one decode alike.
 */
namespace alteria
{
    public sealed class UpdateTroopSoulSceneInfoNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long troopID { get; set; } // 部队ID
        public int serverID { get; set; } // 离开的服务器ID
        public long sceneID { get; set; } // 部队所在的地图Id
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (troopID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(troopID);
            }
            if (serverID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(serverID);
            }
            if (sceneID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(sceneID);
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            troopID = 0L;
            serverID = 0;
            sceneID = 0L;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        troopID = reader.ReadInt64();
                        break;
                    case 16:
                        // ReadInt32 for field 2, and ReadInt64 for fields 1 and 3, match the
                        // writer's types so the values round-trip.
                        serverID = reader.ReadInt32();
                        break;
                    case 24:
                        sceneID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            troopID = default(long);
            serverID = default(int);
            sceneID = default(long);
        }
    }
}
