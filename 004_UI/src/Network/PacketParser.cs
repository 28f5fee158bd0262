/*
 * Frames the stream as a 4-byte size followed by that many body bytes. Parse pulls one frame at a
 * time out of a shared CircularBuffer into a reused MemoryStream, while Encode writes a frame
 * either as plain data or as encrypted data with a back-filled size, and Decode just forwards to
 * the decryptor.
 */
using System;
using System.IO;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Settings;
using UnityEngine;


namespace Network
{
    public class PacketParser
    {
        private readonly CircularBuffer _buffer;
        private readonly byte[] _cache = new byte[8];
        /// <summary>
        /// Size read from the last header, kept across calls while waiting for the body.
        /// </summary>
        private int _packetSize;

        /// <summary>
        /// Reused for every packet, so its contents must be consumed before the next successful
        /// Parse.
        /// </summary>
        public MemoryStream MemoryStream { get; private set; }

        /// <summary>
        /// Remembers whether a header or a body is expected, so a partial packet resumes on the
        /// next call.
        /// </summary>
        private ParserState _state;

        public PacketParser(CircularBuffer buffer)
        {
            _buffer = buffer;
            MemoryStream = new MemoryStream();
        }

        /// <summary>
        /// Returns true with one body in MemoryStream, false when more bytes are needed. Example:
        /// size 10 with 6 body bytes buffered reads the header, switches to PacketBody and returns
        /// false; once 10 are buffered it returns true.
        /// </summary>
        public bool Parse()
        {
            while (true)
            {
                switch (_state)
                {
                    case ParserState.PacketSize:
                        if (_buffer.Length < 4)
                        {
                            return false;
                        }

                        _buffer.Read(_cache, 0, 4);
                        _packetSize = NetHelper.ToInt32(_cache, 0);
                        // A zero size is allowed and yields an empty body; a negative one aborts
                        // parsing.
                        if (_packetSize < 0)
                        {
                            throw new InvalidDataException(string.Format("invalid packet size: {0}", _packetSize));
                        }

                        _state = ParserState.PacketBody;
                        break;
                    case ParserState.PacketBody:
                        if (_buffer.Length < _packetSize)
                        {
                            return false;
                        }

                        //每次只从buffer中读出一个完整的包返回
                        MemoryStream.Position = 0;
                        MemoryStream.SetLength(0);
                        _buffer.Read(MemoryStream, _packetSize);
                        MemoryStream.Seek(0, SeekOrigin.Begin);

                        _state = ParserState.PacketSize;

                        return true;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public static void Encode(byte[] arr, MemoryStream output, int offset, int len, Crypto.AesEncryptor encryptor, int sidx, byte cccflag)
        {
            if (encryptor is null)
            {
                var tempOutput = MemoryStreamPool.Get();

                using (var writer = new BinaryWriter(tempOutput, new System.Text.UTF8Encoding(false, true), true))
                {
                    // The size prefix is the len bytes written below, starting at offset.
                    var packetSize = len;
                    var transferUInt = NetHelper.GetTransferUInt((uint) packetSize);
                    writer.Write(transferUInt);
                    writer.Write(arr, offset, len);
                    writer.Flush();

                    output.Write(tempOutput.GetBuffer(), 0, (int) tempOutput.Length);
                }

                MemoryStreamPool.Release(tempOutput);
            }
            else
            {
                // Skips 4 bytes as room for the size, filled in once the encrypted length is
                // known.
                output.Position += 4;

                var packetSize = encryptor.Encrypt(arr, offset, len, output);

                var currentPos = output.Position;
                // 覆盖4字节大小（大小为Payload大小）
                output.Position = output.Position - 4 - packetSize;
                // The size goes in low byte first, followed by the restore to the end so later
                // writes append.
                output.WriteByte((byte) packetSize);
                output.WriteByte((byte) (packetSize >> 8));
                output.WriteByte((byte) (packetSize >> 16));
                output.WriteByte((byte) (packetSize >> 24));
                output.Position = currentPos;
            }
        }

        public static void Decode(byte[] buffer, MemoryStream output, int offset, int size, Crypto.AesDecryptor decryptor, int ridx)
        {
            decryptor.Decrypt(buffer, output, offset, size);
        }
    }
}
