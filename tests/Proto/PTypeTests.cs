using alteria;
using GARBEZO.Google.Protobuf;
using ProtoBuf;
using Xunit;

namespace Tests.Proto
{
    /// <summary>
    /// The message registry as the game's own registrations fill it.
    /// </summary>
    public class PTypeTests
    {
        public PTypeTests()
        {
            ILRuntime_Framework_base.Initialize();
            ILRuntime_Framework_gate.Initialize();
        }

        [Fact]
        public void IdFromMessageAndFromInstantiateAgree()
        {
            uint id = PType.Msg2ID(new ConnectServerReq());

            IMessage msg = PType.InstantiateMsg(id);

            Assert.IsType<ConnectServerReq>(msg);
            Assert.Equal(id, PType.Msg2ID(msg));
            Assert.Equal("alteria.ConnectServerReq", PType.MsgID2Name(id));
            Assert.NotEqual(id, PType.Msg2ID(new ConnectServerAck()));
        }

        [Fact]
        public void ResponseIdComesFromTheResponseTypeAttribute()
        {
            Assert.Equal(PType.Msg2ID(new AsyncCallAck()), PType.MsgType2ResponseMsgID(typeof(AsyncCallReq)));
            Assert.Equal(0u, PType.MsgType2ResponseMsgID(typeof(CreateEntityNtf)));
        }

        [Fact]
        public void UnknownIdIsRefused()
        {
            Assert.Null(PType.MsgID2Name(12345));
            Assert.Throws<System.InvalidOperationException>(() => PType.InstantiateMsg(12345));
        }
    }
}
