/*
 * Serializes a request holding an activity id and a union id as two varint fields, and names the
 * response type that answers it. Encode leaves out zero ids. Decode therefore starts both at 0 and
 * fills only the tags it finds before ReadTag returns 0.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{
    [ResponseType("GetKvkSeasonUnionAccessDataAck")]
    public sealed class GetKvkSeasonUnionAccessDataReq : IRequest
    {
        #region 成员

        public long activityID { get; set; }

        public long unionID { get; set; }

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (activityID != 0)
            {
                // Tag 8 is field 1 and tag 16 is field 2, both with varint wire type.
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (unionID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unionID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityID = 0;
            unionID = 0;

            uint tagOrKey;
            while ((tagOrKey = reader.ReadTag()) != 0)
            {
                switch (tagOrKey)
                {
                    case 8:
                        {
                            activityID = reader.ReadInt64();
                        }
                        break;
                    case 16:
                        {
                            unionID = reader.ReadInt64();
                        }
                        break;
                    // Skipping unknown tags lets input with extra fields still decode.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            activityID = 0;
            unionID = 0;

        }
    }
}
