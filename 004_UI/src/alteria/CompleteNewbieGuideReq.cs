/*
 * Request with no fields: Encode writes nothing, Decode skips every tag until the input ends, and
 * Reset has nothing to clear.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("CompleteNewbieGuideAck")]
    public sealed class CompleteNewbieGuideReq : IRequest, IMessage
    {
        public void Encode(CodedOutputStream writer)
        {
        }
        public void Decode(CodedInputStream reader)
        {
            while (reader.ReadTag() != 0U)
            {
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
        }
    }
}
