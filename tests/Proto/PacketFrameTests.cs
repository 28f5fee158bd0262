/*
 * Checks the gate framing end to end. Messages are packed as msgID and body by ProtoUtility and
 * framed by PacketParser.Encode, with or without an AesEncryptor. The bytes are then written into
 * a CircularBuffer piece by piece, cut into frames by PacketParser.Parse, decrypted by
 * PacketParser.Decode and read back with StreamToMsg. xUnit builds a new instance for each test,
 * so the constructor's ILRuntime_Framework_gate.Initialize runs before every one.
 */
using System;
using System.IO;
using alteria;
using Crypto;
using GARBEZO.Google.Protobuf;
using Network;
using Xunit;

namespace Tests.Proto
{
    /// <summary>
    /// The gate's framing: [uint32 size][uint32 msgID][body], AES after the key exchange, read back
    /// through the receive buffer and PacketParser.
    /// </summary>
    public class PacketFrameTests
    {
        public PacketFrameTests()
        {
            ILRuntime_Framework_gate.Initialize();
        }

        // The client's own packing: [uint32 msgID][body], as GateClient.Send builds it.
        private static byte[] MessageBytes(IMessage msg)
        {
            var ms = new MemoryStream();
            GameCommon.ProtoUtility.MsgToStream(msg, ms);
            return ms.ToArray();
        }

        [Fact]
        public void EncryptedFramesSplitAcrossReceivesParseAndDecrypt()
        {
            // A 16-byte key from a seeded Random, so every run uses the same bytes; the same array
            // serves as both key and IV on both sides.
            byte[] kiv = new byte[16];
            new Random(7).NextBytes(kiv);
            var first = new ConnectServerReq { sessionID = 99, serverID = 3 };
            // 9000 bytes of entity data make this frame longer than the 1000-byte pieces below, so
            // it arrives over several writes.
            var second = new CreateEntityNtf { ID = 5, entityType = "ClientPlayer", entityData = new byte[9000] };

            var wire = new MemoryStream();
            foreach (var msg in new IMessage[] { first, second })
            {
                byte[] plain = MessageBytes(msg);
                PacketParser.Encode(plain, wire, 0, plain.Length, new AesEncryptor(kiv, kiv), 0, 224);
            }

            // The bytes arrive in small pieces, as a socket may hand them over; a frame is parsed
            // only once all of it is there.
            var buffer = new CircularBuffer();
            var parser = new PacketParser(buffer);
            var decryptor = new AesDecryptor(kiv, kiv);
            byte[] bytes = wire.ToArray();
            var received = new System.Collections.Generic.List<IMessage>();
            for (int offset = 0; offset < bytes.Length; offset += 1000)
            {
                buffer.Write(bytes, offset, Math.Min(1000, bytes.Length - offset));
                // A loop, because one piece can complete more than one frame; Parse returns false
                // while a frame is still incomplete.
                while (parser.Parse())
                {
                    var frame = new MemoryStream();
                    // GetBuffer returns the whole backing array, which can be longer than the
                    // data, so the length is taken from MemoryStream.Length.
                    PacketParser.Decode(parser.MemoryStream.GetBuffer(), frame, 0, (int)parser.MemoryStream.Length, decryptor, 0);
                    received.Add(GameCommon.ProtoUtility.StreamToMsg(frame));
                }
            }

            Assert.Equal(2, received.Count);
            var a = Assert.IsType<ConnectServerReq>(received[0]);
            Assert.Equal(99, a.sessionID);
            Assert.Equal(3, a.serverID);
            var b = Assert.IsType<CreateEntityNtf>(received[1]);
            Assert.Equal("ClientPlayer", b.entityType);
            Assert.Equal(9000, b.entityData.Length);
            // No bytes are left in the buffer once both frames are read.
            Assert.Equal(0, buffer.Length);
        }

        [Fact]
        public void PlainFrameBeforeKeyExchangeCarriesSizeLowByteFirst()
        {
            byte[] plain = MessageBytes(new ConnectServerReq { sessionID = 1 });
            var wire = new MemoryStream();

            PacketParser.Encode(plain, wire, 0, plain.Length, null, 0, 224);

            byte[] bytes = wire.ToArray();
            // The size field counts the body only: it equals the plain length, and the frame is
            // those four bytes followed by the unchanged body.
            Assert.Equal(plain.Length, NetHelper.ToInt32(bytes, 0));
            Assert.Equal(plain.Length + 4, bytes.Length);
            Assert.Equal(plain, bytes.AsSpan(4).ToArray());
        }

        [Fact]
        public void NegativeFrameSizeIsRejected()
        {
            var buffer = new CircularBuffer();
            // Four 0xFF bytes read as a signed 32-bit size give -1.
            buffer.Write(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0, 4);

            Assert.Throws<InvalidDataException>(() => new PacketParser(buffer).Parse());
        }
    }
}
