/*
 * Holds the heartbeat reply: an error code, a 32-bit client timestamp and a 64-bit server
 * timestamp. They are encoded field by field in protobuf wire format, with zero values omitted.
 * Decode clears all three before reading, so a reply that lacks a timestamp reports zero for it.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class C2GateHeartBeatAck: IResponse
	{
        /// <summary>
        /// 错误码
        /// </summary>
		public int errCode
		{
			get;
			set;
		}

        /// <summary>
        /// 客户端現在時刻
        /// </summary>
		public int clientTS
		{
			get;
			set;
		}

        /// <summary>
        /// 服务器現在時刻
        /// </summary>
		public long serverTS
		{
			get;
			set;
		}

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(clientTS != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(clientTS);
            }
            // serverTS is field 2 as a varint (tag 16), written with WriteInt64, so it can hold
            // values beyond the 32-bit range of clientTS.
            if(serverTS != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(serverTS);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            clientTS = 0;
            serverTS = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    clientTS = reader.ReadInt32();
                    break;
                case 16:
                    serverTS = reader.ReadInt64();
                    break;
                // The error code sits on field 1004 (8032 = 1004 << 3), the same tag the other
                // replies here use.
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            clientTS = 0;
            serverTS = 0L;
        }
    }
}
