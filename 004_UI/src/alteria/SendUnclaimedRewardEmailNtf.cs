using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Registered for the union service; the client reads none of its fields, so all are skipped.
    /// </summary>
    public sealed class SendUnclaimedRewardEmailNtf : IMessage
    {
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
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

    /// <summary>
    /// Registered for the union service; the client reads none of its fields, so all are skipped.
    /// </summary>
    public sealed class UpdateUnionActivityInfosNtf : IMessage
    {
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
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
