/*
 * Request with no fields, paired with GetArenaFightInfoAck. Encode writes nothing, Decode skips
 * every tag it meets, and Reset has no state to clear.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("GetArenaFightInfoAck")]
    public sealed class GetArenaFightInfoReq : IRequest
    {

        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
				}
			}
        }

        public void Reset()
        {
        }
    }
}
