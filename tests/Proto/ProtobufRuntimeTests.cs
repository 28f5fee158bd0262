using System;
using System.IO;
using alteria;
using GARBEZO.Google.Protobuf;
using Xunit;

namespace Tests.Proto
{
    /// <summary>
    /// The project's protobuf runtime through its own generated messages.
    /// </summary>
    public class ProtobufRuntimeTests
    {
        private static byte[] Encode(IMessage msg)
        {
            var ms = new MemoryStream();
            var writer = new CodedOutputStream(ms, true);
            msg.Encode(writer);
            writer.Flush();
            return ms.ToArray();
        }

        private static T Decode<T>(byte[] data) where T : IMessage, new()
        {
            var msg = new T();
            msg.Decode(new CodedInputStream(new MemoryStream(data), true));
            return msg;
        }

        [Fact]
        public void WrapperMessageRoundTripsWithPackedListAndNestedBody()
        {
            var entity = new CreateEntityNtf { ID = 42, entityType = "ClientBoot", entityData = new byte[] { 1, 2, 3 }, bindAndAuthorize = true };
            var ntf = new BroadcastNtf { bcTag = "world", msgData = Encode(entity) };
            ntf.playerIDs.AddRange(new[] { 1L, 300L, -7L, long.MaxValue });

            var back = Decode<BroadcastNtf>(Encode(ntf));

            Assert.Equal("world", back.bcTag);
            Assert.Equal(ntf.playerIDs, back.playerIDs);
            var inner = Decode<CreateEntityNtf>(back.msgData);
            Assert.Equal(42, inner.ID);
            Assert.Equal("ClientBoot", inner.entityType);
            Assert.Equal(new byte[] { 1, 2, 3 }, inner.entityData);
            Assert.True(inner.bindAndAuthorize);

            // An empty packed list is still written, as a zero-length block, and reads back empty;
            // the field after it is read from the right place.
            var empty = Decode<BroadcastNtf>(Encode(new BroadcastNtf { msgData = new byte[0] }));
            Assert.Empty(empty.playerIDs);
            Assert.Equal(new byte[0], empty.msgData);
        }

        [Fact]
        public void NestedMessagesMapsAndPackedListsRoundTrip()
        {
            var req = new CreateTroopReq
            {
                // A nested message with every field at its default has a zero-length body.
                targetInfo = new TargetInfoData(),
                rallyInfo = new TroopRallyInfo { readyTimeIndex = 2, targetName = "fort", rallyPos = new Vec3 { x = 1.5f, y = -2f } },
                shipID = 9,
                distance = 0.25f,
            };
            req.heroIDs.AddRange(new[] { 10L, 20L, 30L });
            req.soldiers.Add(101, 20);
            req.soldiers.Add(202, 0);

            var back = Decode<CreateTroopReq>(Encode(req));

            Assert.NotNull(back.targetInfo);
            Assert.Equal(0, back.targetInfo.unitType);
            Assert.Equal(2, back.rallyInfo.readyTimeIndex);
            Assert.Equal("fort", back.rallyInfo.targetName);
            Assert.Equal(1.5f, back.rallyInfo.rallyPos.x);
            Assert.Equal(-2f, back.rallyInfo.rallyPos.y);
            Assert.Equal(req.heroIDs, back.heroIDs);
            Assert.Equal(2, back.soldiers.Count);
            Assert.Equal(20, back.soldiers[101]);
            Assert.Equal(0, back.soldiers[202]);
            Assert.Equal(9, back.shipID);
            Assert.Equal(0.25f, back.distance);
            Assert.Null(back.joinRallyTarget);
        }

        [Fact]
        public void UnknownFieldsOfEveryWireTypeAreSkipped()
        {
            var ms = new MemoryStream();
            var writer = new CodedOutputStream(ms, true);
            writer.WriteTag(99, WireFormat.WireType.Varint);
            writer.WriteInt64(-1);
            writer.WriteTag(8);
            writer.WriteInt64(77);
            writer.WriteTag(98, WireFormat.WireType.Fixed64);
            writer.WriteDouble(3.5);
            writer.WriteTag(97, WireFormat.WireType.LengthDelimited);
            writer.WriteMessageStart();
            writer.WriteTag(1, WireFormat.WireType.Varint);
            writer.WriteInt32(5);
            writer.WriteMessageEnd();
            writer.WriteTag(96, WireFormat.WireType.Fixed32);
            writer.WriteFloat(1f);
            writer.WriteTag(8032);
            writer.WriteInt32(-3);
            writer.WriteTag(34);
            writer.WriteString("bad");
            writer.Flush();

            var ack = Decode<types.MQAck>(ms.ToArray());

            Assert.Equal(77, ack.reqID);
            Assert.Equal(-3, ack.errCode);
            Assert.Equal("bad", ack.err);
            Assert.Null(ack.ack);
        }

        [Fact]
        public void NegativeInt32TakesTenBytesAndReadsBack()
        {
            var data = Encode(new types.MQAck { errCode = -1 });

            // Tag 8032 takes two bytes; the sign-extended value takes ten.
            Assert.Equal(12, data.Length);
            Assert.Equal(-1, Decode<types.MQAck>(data).errCode);
        }

        [Fact]
        public void TruncatedDataThrows()
        {
            var data = Encode(new types.MQAck { err = "truncated" });

            Assert.Throws<InvalidDataException>(() => Decode<types.MQAck>(data.AsSpan(0, data.Length - 2).ToArray()));
        }
    }
}
