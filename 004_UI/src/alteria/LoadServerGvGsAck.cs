//csharp
namespace alteria
{
    /// <summary>
    /// Reply to LoadServerGvGsReq with an error code, the activity id, a success flag and a map
    /// server id; each field is skipped on encode when it holds its default.
    /// </summary>
    public sealed class LoadServerGvGsAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public long activityID { get; set; }
        public bool success { get; set; }
        public int mapServerID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            // Only true is written (tag 16, field 2), so a decoder that sees no tag 16 leaves
            // success false.
            if(success != false)
            {
                writer.WriteTag(16u);
                writer.WriteBool(success);
            }
            if(mapServerID != 0)
            {
                // mapServerID uses field 3; a server id of 0 can't be told apart from an absent
                // one.
                writer.WriteTag(24u);
                writer.WriteInt32(mapServerID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // All four fields are reset before the loop; if the same tag arrives twice, the later
            // value wins.
            errCode = 0;
            activityID = 0L;
            success = false;
            mapServerID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    errCode = reader.ReadInt32();
                    break;
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 16:
                    success = reader.ReadBool();
                    break;
                    case 24:
                    mapServerID = reader.ReadInt32();
                    break;
                    default:
                    // Unrecognised tags are skipped rather than rejected.
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            activityID = 0L;
            success = false;
            mapServerID = 0;
        }
    }
}
