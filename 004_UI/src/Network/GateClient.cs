/*
 * Client for a gate connection that frames protobuf messages through a channel, encrypting
 * outgoing frames and decrypting incoming ones with AES. On connect it generates an AES key and
 * IV, encrypts them with an RSA public key and sends them in a ClientExchangeKeyReq. The
 * ClientExchangeKeyAck reply supplies the key used from then on, and only then is OnConnectedEvent
 * raised. Send and receive each keep a frame index that cycles from 0 to 30 and is passed to the
 * packet codec.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GARBEZO;
using alteria;
using GARBEZO.Google.Protobuf;
using GameCommon;
using GameCommon.Pool;
using Crypto;

namespace Network
{
    public class GateClient
    {
        public string RsaPub { get; private set; }
        public Action OnConnectedEvent;
        public Action<SocketError> OnDisconnectedEvent;
        public Action<int> OnErrorEvent;
        public Action<IMessage> OnReadEvent;
        public ThreadSynchronizationContext ThreadSynchronizationContext { get; private set; }

        private int _sendIdx;
        private int _recvIdx;
        private byte _cCCFlag;
        public IPEndPoint RemoteEndPoint { get; private set; }

        AesDecryptor _aesDecryptor;
        AesEncryptor _aesEncryptor;
        TChannel _channel;
        /// <summary>
        /// A null or empty pubKey falls back to the built-in default key, and the channel is
        /// created here with a freshly generated id.
        /// </summary>
        public GateClient(IPEndPoint endPoint, string pubKey, bool useUdp, bool enableMsgCache)
        {
            RemoteEndPoint = endPoint;
            if (string.IsNullOrEmpty(pubKey))
            {
                pubKey = DefaultRsaPub;
            }
            RsaPub = pubKey;
            ThreadSynchronizationContext = new ThreadSynchronizationContext();
            _cCCFlag = 224;
            _channel = new TChannel(Singleton<IdGenerater>.Instance.GenerateId(), RemoteEndPoint, this);
        }

        public void Disconnect()
        {
            _channel?.Disconnect();
        }

        public void Send(IMessage msg)
        {
            PooledMemoryStream messageStream = MemoryStreamPool.Get();
            ProtoUtility.MsgToStream(msg, messageStream, false, true);
            PooledMemoryStream frameStream = MemoryStreamPool.Get();
            // GetBuffer may be longer than the written data, so the message length is passed
            // explicitly.
            PacketParser.Encode(messageStream.GetBuffer(), frameStream, 0, (int)messageStream.Length, _aesEncryptor, _sendIdx, _cCCFlag);
            ++_sendIdx;
            // The index wraps after 30: 30 increments to 31, and 31 % 31 gives 0.
            _sendIdx = _sendIdx % 31;
            // Rewind so the channel reads the frame from its start.
            frameStream.Seek(0, SeekOrigin.Begin);
            _channel?.Send(frameStream, 0, (int)frameStream.Length);
            // Both pooled streams are returned only after the channel's Send call has returned.
            MemoryStreamPool.Release(frameStream);
            MemoryStreamPool.Release(messageStream);
        }

        public void UpdateInNetThread()
        {
            ThreadSynchronizationContext?.Update();
            _channel?.Update();
        }

        public void OnConnected()
        {
            D.I?.Info($"GateClient OnConnected: {RemoteEndPoint}");
            Singleton<NetManager>.Instance.CancelTimeoutTimerInNetThread();
            SendAesKeyIVAes();
        }

        public void OnDisconnected(SocketError error)
        {

            D.I?.Info($"GateClient OnDisconnected: {RemoteEndPoint} {error}");
            OnDisconnectedEvent?.Invoke(error);
        }

        public void OnError(int error)
        {
            OnErrorEvent?.Invoke(error);
        }

        public void OnRead(MemoryStream stream)
        {
            PooledMemoryStream frameStream = null;
            try
            {
                frameStream = MemoryStreamPool.Get();
                // If Decode throws, the catch logs the error and the receive index is not
                // advanced.
                PacketParser.Decode(stream.GetBuffer(), frameStream, 0, (int)stream.Length, _aesDecryptor, _recvIdx);
                ++_recvIdx;
                _recvIdx = _recvIdx % 31;
                IMessage msg = ProtoUtility.StreamToMsg(frameStream);
                // The key exchange ack is handled here and is not forwarded to OnReadEvent; its
                // data replaces the local key and IV before OnConnectedEvent fires.
                if (msg is ClientExchangeKeyAck ack)
                {
                    D.I?.Info($"GateClient OnRead: {RemoteEndPoint} {ack.data}");
                    SetKIV(ack.data);
                    OnConnectedEvent?.Invoke();
                }
                else
                {
                    OnReadEvent?.Invoke(msg);
                }
            }
            catch (Exception e)
            {
                D.I?.Error($"{RemoteEndPoint} {stream.Length} {e}", true);
            }
            finally
            {
                if (null != frameStream)
                {
                    MemoryStreamPool.Release(frameStream);
                }
            }
        }

        /// <summary>
        /// The same bytes serve as both the key and the IV for the decryptor and the encryptor.
        /// </summary>
        void SetKIV(byte[] kiv)
        {
            _aesDecryptor = new AesDecryptor(kiv, kiv);
            _aesEncryptor = new AesEncryptor(kiv, kiv);
        }

        void SendAesKeyIVAes()
        {
            var keyiv = AesKeyIV.GenKeyIV();
            byte[] b;
            if (!Crypto.Rsa.Encrypt(RsaPub, keyiv, out b))
            {
                throw new Exception("Rsa Encrypt error");
            }
            var req = new ClientExchangeKeyReq { data = b };
            // The request is encoded with whatever encryptor was set before this call, so the
            // newly generated key applies only to frames sent after it.
            Send(req);
            SetKIV(keyiv);
            D.I?.Info($"GateClient SendAesKeyIVAes: {RemoteEndPoint} {keyiv.Length}");
        }

        /// <summary>
        /// Clearing the events stops further callbacks, and nulling the channel turns later Send,
        /// Update and Disconnect calls into no-ops.
        /// </summary>
        public void Dispose()
        {
            OnErrorEvent = null;
            OnReadEvent = null;
            OnConnectedEvent = null;
            OnDisconnectedEvent = null;
            _channel?.Dispose();
            _channel = null;
            ThreadSynchronizationContext = null;
        }
        const string DefaultRsaPub = @"<RSAKeyValue><Modulus>3xzU8e+jSKtePBcKoZjqfAlU3OAYmJhaCrm3WRmibuiGXNOIW/QnsFu/2wCSii556fT/kNcvcCKu8TEZ9MbVdOJ0B+4SpLcy1akLvu5qEPtZvOftei1lxiPYbjg0l5Akos7t5gpF6uxflIN18kBcE2QPLZ/o7JuLwYvgH7lHyNE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    }
}
