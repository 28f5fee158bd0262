/*
 * Reply carrying an error code and an int64 combatPower. Encode writes errCode at tag 8032 and
 * combatPower at tag 8 (field 1), each only when non-zero. Decode zeroes both and fills them from
 * the stream in any order.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class SetArenaTroopAck : IResponse
    {
        public int errCode { get; set; }
        public long combatPower { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); writer.WriteInt32(errCode);
            }
            if (combatPower != 0L)
            {
                writer.WriteTag(8); writer.WriteInt64(combatPower);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            combatPower = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        // A zero combatPower is never written, so it decodes as 0 only through the
                        // reset above.
                        combatPower = reader.ReadInt64();
                        break;
                    }
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    default:
                        // Tags other than 8 and 8032 are skipped rather than treated as errors.
                        reader.SkipLastField();
                        break;
				}
			}
        }

        public void Reset()
        {
            errCode = 0;
            combatPower = 0L;
        }
    }
}
