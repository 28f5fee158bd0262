/*
 * Carries the client's 32-bit timestamp for a heartbeat as protobuf field 1, omitted when zero,
 * and names C2GateHeartBeatAck as its reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 心跳请求
    /// </summary>
	[ResponseType("C2GateHeartBeatAck")]
    public sealed class C2GateHeartBeatReq: IRequest
	{
        /// <summary>
        /// 客户端発送時刻
        /// </summary>
		public int clientTS
		{
			get;
			set;
		}

        public void Encode(CodedOutputStream writer)
        {
            if(clientTS != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(clientTS);
            }
        }

        /// <summary>
        /// Resets clientTS to zero first, so an empty message decodes as zero; unknown tags are
        /// skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            clientTS = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    clientTS = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            clientTS = 0;
        }
    }
}
