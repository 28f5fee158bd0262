/*
 * Defines a request and acknowledgement pair that sends one unit ID and gets back an error code, a
 * unit ID and an optional Vec3 position. GoToWorldByUnitIDReq names GoToWorldByUnitIDAck as its
 * paired response through the ResponseType attribute. Each class writes only its non-default
 * fields as protobuf-style tag and value pairs. Each reads the pairs back in any order and skips
 * tags it does not know. Decode first resets every field, so a reused instance keeps nothing from
 * earlier input.
 */
namespace alteria
{
    [GARBEZO.Google.Protobuf.ResponseType(nameof(GoToWorldByUnitIDAck))]
    public sealed class GoToWorldByUnitIDReq : GARBEZO.Google.Protobuf.IRequest
    {
        public long unitID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                // Tag 8 is (1 << 3) | 0, meaning field 1 with varint wire type. A zero ID is never
                // written, so the reader gets 0 whether the ID was zero or absent.
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.unitID = 0L;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.unitID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.unitID = 0L;
        }
    }

    public sealed class GoToWorldByUnitIDAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }
        public long unitID { get; set; }
        public Vec3 worldPos { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                // Tag 8032 is (1004 << 3) | 0, a varint in field 1004. It is written before field
                // 1, but the decoder matches tags by value, so wire order does not matter.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }
            if (this.worldPos != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.worldPos != null)
                {
                    this.worldPos.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.errCode = 0;
           this.unitID = 0L;
           this.worldPos = null;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.unitID = reader.ReadInt64();
                        break;
                    case 18: 
                        // The Vec3 is created before ReadMessageStart is checked. If that call
                        // returns false, worldPos stays an empty Vec3 rather than null.
                        this.worldPos = new Vec3(); 
                        if (reader.ReadMessageStart())
                        {
                            this.worldPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 8032: 
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.unitID = 0L;
            this.worldPos = null;
        }
    }
}
