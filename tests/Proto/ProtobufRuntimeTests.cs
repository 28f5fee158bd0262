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
            req.heroIDs.AddRange(new[] { 10L, -7L, long.MaxValue });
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

            // An empty packed list is still written, as a zero-length block, and reads back empty;
            // the field after it is read from the right place.
            var empty = Decode<CreateTroopReq>(Encode(new CreateTroopReq { shipID = 4 }));
            Assert.Empty(empty.heroIDs);
            Assert.Equal(4, empty.shipID);
        }
    }
}
