using System;

namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// The reply side of an asynchronous call (AsyncCallReq): a handler answers through it, and
    /// the reply goes back as an AsyncCallAck with the call's requestID.
    /// </summary>
    public class AsyncResponse
    {
        private readonly Action<IMessage> mSendReply;

        public long RequestID { get; }

        public AsyncResponse(long requestID, Action<IMessage> sendReply)
        {
            RequestID = requestID;
            mSendReply = sendReply;
        }

        public void ReplyErr(int errCode)
        {
            mSendReply?.Invoke(new alteria.AsyncCallAck { requestID = RequestID, errCode = errCode });
        }
    }
}
