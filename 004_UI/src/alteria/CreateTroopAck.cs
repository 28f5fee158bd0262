/*
 * Reply to CreateTroopReq carrying an error code as field 1004 (tag 8032) and the created troop's
 * data as nested field 1 (tag 10). Encode writes each only when it is nonzero or non-null, and
 * Decode resets both before reading tags in any order. Encode and Decode treat the two fields
 * independently of each other.
 */
namespace alteria
{
    public sealed class CreateTroopAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; } // 错误码
        public TroopInfoData troopInfo { get; set; } // 部队信息（错误码非0时为nil）
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (troopInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (troopInfo != null)
                {
                    troopInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            troopInfo = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // The object is created before ReadMessageStart, so if that returns false,
                        // troopInfo is an empty instance rather than null.
                        troopInfo = new TroopInfoData();
                        if (reader.ReadMessageStart())
                        {
                            troopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            errCode = default(int);
            troopInfo = null;
        }
    }
}
