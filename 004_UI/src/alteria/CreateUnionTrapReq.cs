/*
 * Builds the request that asks for a trap to be created. It holds a nested Coord, a SeaAreaFlag,
 * two long values named as create and finish times, and a union ID and a player ID. Encode writes
 * these in field order 1 to 6 and only when each is set, meaning non-null or nonzero. Decode
 * resets every property before reading, so a reused instance carries nothing over from an earlier
 * message. Reset performs the same clearing without reading anything.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// The reply class is named as a string literal, so renaming CreateUnionTrapAck does not update
    /// this argument automatically.
    /// </summary>
    [ResponseTypeAttribute("CreateUnionTrapAck")]
    public sealed class CreateUnionTrapReq : IRequest, IMessage
    {
        public Coord coord
        {
            get;set;
        }
        public SeaAreaFlag originSeaArea
        {
            get;set;
        }
        public long createTime
        {
            get;set;
        }
        public long finishTime
        {
            get;set;
        }
        public long unionID
        {
            get;set;
        }
        public long playerID
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(coord != null)
            {
                // Tag 10 is field 1 with length-delimited wire type (1 << 3 | 2 = 10). The Coord
                // writes its own fields between WriteMessageStart and WriteMessageEnd.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(coord != null)
                {
                    coord.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // The enum is compared with the integer 0, so a flag whose numeric value is 0 is not
            // written, and Decode then leaves the property at SeaAreaFlag.None.
            if(originSeaArea != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)originSeaArea);
            }
            if(createTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(createTime);
            }
            if(finishTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(finishTime);
            }
            if(unionID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(unionID);
            }
            if(playerID != 0L)
            {
                writer.WriteTag(48);
                writer.WriteInt64(playerID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Fields absent from the stream are never assigned in the loop below, so without this
            // reset a reused object would keep the values from its previous decode.
            coord = null;
            originSeaArea = global::alteria.SeaAreaFlag.None;
            createTime = 0L;
            finishTime = 0L;
            unionID = 0L;
            playerID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10:
                    {
                        // The Coord is created before ReadMessageStart is called, so if that call
                        // returns false, coord ends up as an empty Coord rather than null.
                        coord = new global::alteria.Coord();
                        if(reader.ReadMessageStart())
                        {
                            coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 16:
                    {
                        // The raw int is cast without any range check, so a value with no named
                        // member comes through as an unnamed SeaAreaFlag value.
                        originSeaArea = (global::alteria.SeaAreaFlag)reader.ReadEnum();
                        break;
                    }
                    case 24:
                    {
                        createTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        finishTime = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        unionID = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        // Any tag outside 10 to 48 is skipped, and a tag that repeats overwrites
                        // the value read earlier.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            coord = null;
            originSeaArea = global::alteria.SeaAreaFlag.None;
            createTime = 0L;
            finishTime = 0L;
            unionID = 0L;
            playerID = 0L;
        }
    }
}
