/*
 * Carries one added troop's data as a notification. Encode writes troopInfo only when it is set,
 * as nested field 1 (tag 10, wire type 2), through TroopInfoData's own Encode. Decode clears it
 * and then rebuilds it from the stream, skipping any other field, and Reset returns it to null so
 * an instance can be reused.
 */
namespace alteria
{
    public sealed class AddTroopNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public TroopInfoData troopInfo { get; set; } // 增加的部队信息
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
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
            // Cleared first so a reused instance ends as null when the stream has no field 1.
            troopInfo = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        troopInfo = new TroopInfoData();
                        if (reader.ReadMessageStart())
                        {
                            troopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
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
            troopInfo = null;
        }
    }
}
