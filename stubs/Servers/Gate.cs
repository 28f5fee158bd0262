// Stand-in for the game's gate and game server (a plain TCP server on 127.0.0.1), speaking the client's framing:
//   [uint32 length, low byte first][payload], payload = [uint32 msgID][protobuf body] as ProtoUtility writes it.
//   The first frame is plain: ClientExchangeKeyReq, its data the client's AES key (key = IV) under this server's RSA
//   public key. Every later frame both ways is AES-CBC under that key (Crypto.AesEncryptor/AesDecryptor).
// Requests are decoded with the game's own message classes, and answered from what they carry:
//   ClientExchangeKeyReq -> ClientExchangeKeyAck (the session key the client sent)
//   ConnectServerReq     -> ConnectServerAck (server time) + CreateEntityNtf("ClientBoot")
//   LoginReq (in EntityMessageNtf to the boot entity) -> LoginAck (serverInfo from the request's ids and versions;
//                           errCode from the setting STANDIN_LOGIN_ERRCODE, default 0) + CreateEntityNtf("ClientPlayer")
//                           with the player's data (BSON) when the login succeeded
//   C2GateHeartBeatReq   -> C2GateHeartBeatAck; C2GameHeartBeatReq (in EntityMessageNtf) -> C2GameHeartBeatAck
//   PullAnnouncementsReq -> PullAnnouncementsAck (no announcements: this server has none)
//   CompleteNewbieGuideReq (in EntityMessageNtf) -> CompleteNewbieGuideAck (Gate.Login.cs)
// The RSA key pair is made at start; its public half is printed as "gate public key <xml>" for the client's
// GATE_PUB_KEY setting.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using alteria;
using Crypto;
using GameCommon;
using GARBEZO.Google.Protobuf;

sealed partial class Gate
{
    readonly RSA mRsa = RSA.Create(1024);
    readonly int mLoginErrCode;
    long mNextEntityID = 1000;

    public string PublicKeyXml => mRsa.ToXmlString(false);

    public Gate(int loginErrCode)
    {
        mLoginErrCode = loginErrCode;
        // The message ids come from the game's own registrations (the ILRuntime_* classes).
        foreach (var type in typeof(ProtoUtility).Assembly.GetTypes())
        {
            if (type.Name.StartsWith("ILRuntime", StringComparison.Ordinal))
            {
                type.GetMethod("Initialize", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes)?.Invoke(null, null);
            }
        }
    }

    public void Start(IPEndPoint endPoint)
    {
        var listener = new TcpListener(endPoint);
        listener.Start();
        Console.WriteLine($"gate listening on {listener.LocalEndpoint}");
        Console.WriteLine($"gate public key {PublicKeyXml}");
        Console.Out.Flush();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }) { IsBackground = true }.Start();
    }

    void Serve(TcpClient client)
    {
        using var stream = client.GetStream();
        var session = new Session { Stream = stream };
        try
        {
            while (ReadFrame(stream) is { } payload)
            {
                byte[] plain = session.Decryptor == null ? payload : Decrypt(session, payload);
                var msg = ProtoUtility.BytesToMsg(plain);
                Console.WriteLine($"gate <- {ProtoUtility.GetMsgName(msg)}");
                Handle(session, msg);
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
        {
        }
        catch (Exception e)
        {
            Console.WriteLine($"gate error: {e}");
        }
        Console.WriteLine("gate: client gone");
        client.Close();
    }

    sealed class Session
    {
        public NetworkStream Stream;
        public AesEncryptor Encryptor;
        public AesDecryptor Decryptor;
    }

    void Handle(Session session, IMessage msg)
    {
        var nowMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        switch (msg)
        {
            case ClientExchangeKeyReq req:
                var key = mRsa.Decrypt(req.data, RSAEncryptionPadding.Pkcs1);
                session.Encryptor = new AesEncryptor(key, key);
                session.Decryptor = new AesDecryptor(key, key);
                Send(session, new ClientExchangeKeyAck { data = key });
                break;
            case ConnectServerReq req:
                Send(session, new ConnectServerAck { serverTS = nowMs });
                Send(session, new CreateEntityNtf { ID = Interlocked.Increment(ref mNextEntityID), entityType = "ClientBoot", serviceID = req.serverID });
                break;
            case C2GateHeartBeatReq req:
                Send(session, new C2GateHeartBeatAck { clientTS = req.clientTS, serverTS = nowMs });
                break;
            case PullAnnouncementsReq:
                Send(session, new PullAnnouncementsAck());
                break;
            case EntityMessageNtf wrapper:
                var inner = ProtoUtility.BytesToMsg(wrapper.msgData);
                HandleEntityMsg(session, wrapper.ID, inner, nowMs);
                break;
        }
    }

    void HandleEntityMsg(Session session, long entityID, IMessage msg, long nowMs)
    {
        switch (msg)
        {
            case C2GameHeartBeatReq req:
                SendToEntity(session, entityID, new C2GameHeartBeatAck { clientTS = req.clientTS, serverTS = nowMs });
                break;
            default:
                HandleLogin(session, entityID, msg, nowMs);
                break;
        }
    }

    /// <summary>The login, in Gate.Login.cs.</summary>
    partial void HandleLogin(Session session, long entityID, IMessage msg, long nowMs);

    void SendToEntity(Session session, long entityID, IMessage msg)
    {
        Send(session, new EntityMessageNtf { ID = entityID, msgType = MessageType.Entity, msgData = ProtoUtility.MsgToBytes(msg) });
    }

    void Send(Session session, IMessage msg)
    {
        var payload = ProtoUtility.MsgToBytes(msg);
        var body = new MemoryStream();
        if (session.Encryptor != null)
        {
            session.Encryptor.Encrypt(payload, 0, payload.Length, body);
        }
        else
        {
            body.Write(payload, 0, payload.Length);
        }
        var length = (int)body.Length;
        var frame = new byte[4 + length];
        frame[0] = (byte)length;
        frame[1] = (byte)(length >> 8);
        frame[2] = (byte)(length >> 16);
        frame[3] = (byte)(length >> 24);
        Array.Copy(body.GetBuffer(), 0, frame, 4, length);
        lock (session)
        {
            session.Stream.Write(frame, 0, frame.Length);
        }
        Console.WriteLine($"gate -> {ProtoUtility.GetMsgName(msg)}");
    }

    static byte[] Decrypt(Session session, byte[] payload)
    {
        var plain = new MemoryStream();
        session.Decryptor.Decrypt(payload, plain, 0, payload.Length);
        return plain.ToArray();
    }

    static byte[] ReadFrame(Stream stream)
    {
        var header = ReadExactly(stream, 4);
        if (header == null)
        {
            return null;
        }
        var length = header[0] | header[1] << 8 | header[2] << 16 | header[3] << 24;
        if (length < 0)
        {
            throw new InvalidDataException($"bad frame size {length}");
        }
        return ReadExactly(stream, length);
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        var read = 0;
        while (read < count)
        {
            var n = stream.Read(buffer, read, count - read);
            if (n == 0)
            {
                return null;
            }
            read += n;
        }
        return buffer;
    }
}
