/*
 * Carries no fields. Encode writes nothing, Decode reads and skips every field until ReadTag
 * returns 0, and Reset has nothing to clear, so any input decodes to the same empty object.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class BossUnitInfo : IMessage
    {
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        public void Reset()
        {
        }
    }
}
