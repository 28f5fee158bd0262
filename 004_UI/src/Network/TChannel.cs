/*
 * Runs one TCP connection through SocketAsyncEventArgs, with _innArgs for receives and _outArgs
 * for the connect and then for sends. Socket completions can arrive on any thread, so OnComplete
 * only posts the matching handler to the owner's ThreadSynchronizationContext. Connecting, parsing
 * received data, send progress and teardown therefore all run when that queue is drained. Received
 * bytes fill chunks of _recvBuffer, PacketParser cuts them into messages for GateClient.OnRead,
 * and outgoing bytes wait in _sendBuffer until Update starts the send loop. Socket failures end in
 * OnDisconnected, which notifies the owner and then disposes the channel.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GARBEZO;

namespace Network
{
    public sealed class TChannel : AChannel
    {
        /// <summary>
        /// Gets the connect, read, error and disconnect callbacks and supplies the queue every
        /// handler runs on; Dispose sets it to null, after which completions are dropped.
        /// </summary>
        private GateClient _owner;

        /// <summary>
        /// Used only for receives; before each ReceiveAsync its buffer is pointed at the free tail
        /// of the last receive chunk.
        /// </summary>
        private SocketAsyncEventArgs _innArgs = new SocketAsyncEventArgs();

        /// <summary>
        /// Used first for the connect and afterwards for every send, so sending can only begin once
        /// the connect has completed.
        /// </summary>
        private SocketAsyncEventArgs _outArgs = new SocketAsyncEventArgs();

        private CircularBuffer _recvBuffer = new CircularBuffer();

        private CircularBuffer _sendBuffer = new CircularBuffer();

        private Socket _socket;

        /// <summary>
        /// True while a send is in flight on _outArgs; it stops StartSend from issuing a second
        /// overlapping SendAsync with the same args.
        /// </summary>
        private bool _isSending;

        private bool _isConnected;

        private readonly PacketParser _parser;

        /// <summary>
        /// Set when Send queues data while no send is running, so the next Update starts the send
        /// loop on the queue's thread.
        /// </summary>
        private bool _needUpdate;

        public TChannel(long id, IPEndPoint ipEndPoint, GateClient gateClient)
        {
            Id = id;
            _socket = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp)
                      {
                          NoDelay = true,
                          SendTimeout = 10000,
                          ReceiveTimeout = 10000
                      };
            // The parser reads the same _recvBuffer that HandleRecv fills, so both must keep
            // sharing this instance.
            _parser = new PacketParser(_recvBuffer);
            _innArgs.Completed += OnComplete;
            _outArgs.Completed += OnComplete;
            RemoteAddress = ipEndPoint;
            _isConnected = false;
            _isSending = false;
            _owner = gateClient;
            // The connect is deferred to the owner's queue, so nothing happens until that
            // context's Update runs.
            _owner.ThreadSynchronizationContext.Post(ConnectAsync);
        }

        /// <summary>
        /// Disconnects directly on the caller's thread; unlike CloseSocket it neither clears
        /// _socket nor disposes the channel.
        /// </summary>
        public void Disconnect()
        {
            _socket?.Disconnect(false);
        }

        /// <summary>
        /// Forwards the args to the handler for the finished operation through the owner's queue.
        /// After Dispose has cleared _owner, completions are logged and dropped. Any other
        /// operation type is handled as a disconnect.
        /// </summary>
        private void OnComplete(object sender, SocketAsyncEventArgs e)
        {
            if (_owner?.ThreadSynchronizationContext == null)
            {
                D.I?.Error("TChannel OnComplete: _owner or e is null");
                return;
            }

            switch (e.LastOperation)
            {
                case SocketAsyncOperation.Connect:
                    _owner?.ThreadSynchronizationContext.Post(() => OnConnectComplete(e));
                    break;
                case SocketAsyncOperation.Receive:
                    _owner?.ThreadSynchronizationContext.Post(() => OnRecvComplete(e));
                    break;
                case SocketAsyncOperation.Send:
                    _owner?.ThreadSynchronizationContext.Post(() => OnSendComplete(e));
                    break;
                case SocketAsyncOperation.Disconnect:
                    _owner?.ThreadSynchronizationContext.Post(() => OnDisconnectComplete(e));
                    break;
                default:
                    D.I?.WarnFormat("_socket error: {0}", e.LastOperation);
                    _owner?.ThreadSynchronizationContext.Post(() => OnDisconnectComplete(e));
                    break;
            }
        }

        /// <summary>
        /// _socket is cleared first, so later handlers see null and treat the channel as disposed.
        /// The old socket is then disconnected, shut down and closed on a new thread, so a blocking
        /// Disconnect does not stall the caller. Failures there are only logged.
        /// </summary>
        private void CloseSocket()
        {
            if (_socket == null)
                return;

            var tmpSocket = _socket;
            _socket = null;

            new Thread(() =>
                       {
                           D.I?.InfoFormat("CloseSocket: channel disconnect: {0} {1}, Connected: {2}",
                                           Id,
                                           RemoteAddress,
                                           tmpSocket.Connected);
                           try
                           {
                               tmpSocket.Disconnect(false);
                               // 取消没发完的数据
                               try
                               {
                                   tmpSocket.Shutdown(SocketShutdown.Both);
                               }
                               catch (Exception e)
                               {
                                   D.I?.InfoFormat("CloseSocket: channel disconnect shutdown error: {0} {1} {2}",
                                                   Id,
                                                   RemoteAddress,
                                                   e);
                               } finally
                               {
                                   if (tmpSocket.Connected)
                                       tmpSocket.Close();
                               }
                           }
                           catch (Exception e)
                           {
                               D.I?.InfoFormat("CloseSocket: channel disconnect error: {0} {1} {2}",
                                               Id,
                                               RemoteAddress,
                                               e);
                           }

                           D.I?.InfoFormat("CloseSocket: channel disconnect finish: {0} {1}", Id, RemoteAddress);
                       })
                   .Start();
        }

        /// <summary>
        /// Unhooks and frees both event args and drops the buffers and the owner before closing the
        /// socket. It does not notify the owner; OnDisconnected does that before calling it.
        /// </summary>
        public override void Dispose()
        {
            if (IsDisposed)
                return;

            Id = default;

            D.I?.InfoFormat("channel dispose: {0} {1}", Id, RemoteAddress);

            _isConnected = false;
            _isSending = false;
            _needUpdate = false;
            _recvBuffer?.Clear();
            _recvBuffer = null;
            _sendBuffer?.Clear();
            _sendBuffer = null;

            if (_innArgs != null)
            {
                _innArgs.Completed -= OnComplete;
                _innArgs.Dispose();
                _innArgs = null;
            }

            if (_outArgs != null)
            {
                _outArgs.Completed -= OnComplete;
                _outArgs.Dispose();
                _outArgs = null;
            }

            _owner = null;

            CloseSocket();
        }

        // 发送数据
        public override void Send(System.IO.MemoryStream stream, int offset, int length)
        {
            if (IsDisposed)
            {
                D.I?.Warn("TChannel已经被Dispose, 不能发送消息");
                return;
            }

            // 检查消息大小
            if (length > 1024 * 1024 - 16)
            {
                // Anything over 1024 * 1024 - 16 = 1048560 bytes is logged and dropped rather than
                // queued.
                D.I?.ErrorFormat("send packet too large: {0} {1}", stream.Length, stream.Position);
                return;
            }

            // Only queues the bytes. SendAsync happens in StartSend, called from Update or from
            // the loop after a previous send completes.
            _sendBuffer.Write(stream.GetBuffer(), offset, length);
            if (!_isSending)
                _needUpdate = true;
        }

        /// <summary>
        /// When ConnectAsync returns false, the connect finished synchronously and Completed will
        /// not fire, so the result is handled inline.
        /// </summary>
        private void ConnectAsync()
        {
            D.I?.InfoFormat("ConnectAsync: {0}", RemoteAddress);
            _outArgs.RemoteEndPoint = RemoteAddress;
            if (!_socket.ConnectAsync(_outArgs))
            {
                OnConnectComplete(_outArgs);
                return;
            }

            if (_outArgs.SocketError != SocketError.Success)
            {
                OnDisconnected((int)_outArgs.SocketError);
            }
        }

        /// <summary>
        /// On success it marks the channel connected, tells the owner, and starts both loops;
        /// StartSend flushes anything Send queued before the connect. A failure or a disposed
        /// socket goes to OnDisconnected with the error code.
        /// </summary>
        private void OnConnectComplete(object o)
        {
            if (_socket == null)
            {
                // Dispose了
                OnDisconnected(-1);
                return;
            }

            var e = (SocketAsyncEventArgs)o;
            if (e.SocketError != SocketError.Success)
            {
                OnDisconnected((int)e.SocketError);
                return;
            }

            _isConnected = true;
            _owner?.OnConnected();
            StartRecv();
            StartSend();
        }

        private void OnDisconnectComplete(object o)
        {
            var e = (SocketAsyncEventArgs)o;
            OnDisconnected((int)e.SocketError);
        }

        /// <summary>
        /// Keeps one receive pending. If ReceiveAsync completes synchronously, the data is handled
        /// inline and the loop asks again. If it goes pending, the loop exits and OnRecvComplete
        /// resumes it.
        /// </summary>
        private void StartRecv()
        {
            while (true)
            {
                if (!_isConnected)
                {
                    OnDisconnected(-1);
                    return;
                }

                try
                {
                    if (_socket == null)
                    {
                        // Dispose了
                        OnDisconnected(-1);
                        break;
                    }

                    // This is the space left in the current chunk; HandleRecv starts a fresh chunk
                    // once one is full.
                    var size = _recvBuffer.ChunkSize - _recvBuffer.LastIndex;

                    _innArgs.SetBuffer(_recvBuffer.Last, _recvBuffer.LastIndex, size);
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("TChannel error: {0}\n{1}", Id, e);
                    OnError(1); // 出现任何异常都断开连接,防止傻等服务器超时
                    break;
                }

                if (!_socket.ReceiveAsync(_innArgs))
                {
                    HandleRecv(_innArgs);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Continues the receive loop after a pending receive, unless handling the data disposed
        /// the channel.
        /// </summary>
        private void OnRecvComplete(object o)
        {
            HandleRecv(o);
            if (_socket == null)
            {
                // Dispose了
                OnDisconnected(-1);
                return;
            }
            StartRecv();
        }

        /// <summary>
        /// A receive with no error and zero bytes means the peer closed the connection, and it is
        /// reported as SocketError.Disconnecting.
        /// </summary>
        private void HandleRecv(object o)
        {
            if (_socket == null)
            {
                // Dispose了
                OnDisconnected(-1);
                return;
            }
            var e = (SocketAsyncEventArgs)o;
            if (e.SocketError != SocketError.Success)
            {
                D.I?.ErrorFormat("ip: {0} {1}", RemoteAddress, e.SocketError);
                OnDisconnected((int)e.SocketError);
                return;
            }

            if (e.BytesTransferred == 0)
            {
                OnDisconnected((int)SocketError.Disconnecting);
                return;
            }

            // Commits the received bytes. When the chunk is full, a new chunk is appended at index
            // zero, and the next StartRecv fills it.
            _recvBuffer.LastIndex += e.BytesTransferred;
            if (_recvBuffer.LastIndex == _recvBuffer.ChunkSize)
            {
                _recvBuffer.AddLast();
                _recvBuffer.LastIndex = 0;
            }

            // 收到消息回调
            while (true)
            {
                // These checks run before every packet, so dispatch stops as soon as the channel
                // is disconnected or disposed.
                if (!_isConnected)
                {
                    OnDisconnected(-1);
                    return;
                }

                if (_socket == null)
                {
                    // Dispose了
                    OnDisconnected(-1);
                    return;
                }

                try
                {
                    // False means only a partial packet remains and must wait for the next
                    // receive. Otherwise one complete message goes to the owner and the loop looks
                    // for another.
                    if (!_parser.Parse())
                    {
                        break;
                    }

                    _owner?.OnRead(_parser.MemoryStream);
                }
                catch (Exception exception)
                {
                    D.I?.ErrorFormat("ip: {0} {1}", RemoteAddress, exception);
                    OnError(2); // 出现任何异常都断开连接,防止傻等服务器超时
                    break;
                }
            }
        }

        /// <summary>
        /// Starts sending when Send queued data while idle; StartSend ignores the call before the
        /// connect or while a send is pending.
        /// </summary>
        public override void Update()
        {
            if (_needUpdate)
            {
                StartSend();
                _needUpdate = false;
            }
        }

        /// <summary>
        /// Sends the queue chunk by chunk and continues inline while SendAsync completes
        /// synchronously. It stops once a send goes pending, the buffer is empty or the channel is
        /// no longer connected.
        /// </summary>
        private void StartSend()
        {
            if (!_isConnected)
                return;

            if (_isSending)
                return;

            while (true)
            {
                try
                {
                    if (!_isConnected)
                    {
                        break;
                    }

                    if (_socket == null)
                    {
                        _isSending = false;
                        break;
                    }

                    if (_sendBuffer.Length == 0)
                    {
                        _isSending = false;
                        break;
                    }

                    // 找出来真正可发的字节数
                    _isSending = true;
                    // At most the rest of the first chunk is sent. For example, if FirstIndex is
                    // 100 bytes short of ChunkSize and only 40 bytes are queued, sendSize becomes
                    // 40.
                    int sendSize = _sendBuffer.ChunkSize - _sendBuffer.FirstIndex;
                    if (sendSize > _sendBuffer.Length)
                        sendSize = (int)_sendBuffer.Length;

                    _outArgs.SetBuffer(_sendBuffer.First, _sendBuffer.FirstIndex, sendSize);

                    if (!_socket.SendAsync(_outArgs))
                    {
                        HandleSend(_outArgs);
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    // OnDisconnected leaves _isConnected false, so the next pass breaks out of the
                    // loop.
                    OnDisconnected(-1);
                }
            }
        }

        /// <summary>
        /// The pending send is over, so the flag is cleared and the loop goes on with whatever is
        /// left in _sendBuffer.
        /// </summary>
        private void OnSendComplete(object o)
        {
            HandleSend(o);
            _isSending = false;
            StartSend();
        }

        private void HandleSend(object o)
        {
            if (_socket == null)
            {
                D.I?.Info("HandleSend _socket == null");
                OnDisconnected(-1);
                return;
            }

            var e = (SocketAsyncEventArgs)o;
            if (e.SocketError != SocketError.Success)
            {
                OnDisconnected((int)e.SocketError);
                return;
            }

            // With zero bytes sent the position stays put, so the same range is offered again on
            // the next StartSend pass.
            if (e.BytesTransferred == 0)
            {
                return;
            }

            // Moves past the sent bytes. A fully sent first chunk is removed, and the next chunk
            // starts at index zero.
            _sendBuffer.FirstIndex += e.BytesTransferred;
            if (_sendBuffer.FirstIndex == _sendBuffer.ChunkSize)
            {
                _sendBuffer.FirstIndex = 0;
                _sendBuffer.RemoveFirst();
            }
        }


        /// <summary>
        /// 发生错误 回调
        /// </summary>
        /// <param name="error"></param>
        private void OnError(int error)
        {
            // Only reports the error to the owner; unlike OnDisconnected it neither resets the
            // flags nor disposes the channel.
            D.I?.InfoFormat("TChannel OnError: {0} {1}", error, RemoteAddress);
            _owner?.OnError(error);
        }

        /// <summary>
        /// 远端连接关闭 回调
        /// </summary>
        /// <param name="error"></param>
        private void OnDisconnected(int error)
        {
            // Codes come from a real SocketError or are -1, which maps to SocketError.SocketError.
            var socketError = (SocketError)error;
            
            D.I?.InfoFormat("TChannel OnDisconnected: SocketError:{0} RemoteAddress: {1} IsDisposed: {2}, IsConnected: {3}",
                           socketError,
                           RemoteAddress,
                           IsDisposed,
                           _isConnected);
            // Skips the owner callback and Dispose when the channel already reports IsDisposed.
            if (IsDisposed)
                return;
            
            _isConnected = false;
            _isSending = false;
            _needUpdate = false;
            _owner?.OnDisconnected(socketError);
            // The owner is told first, before Dispose releases the buffers, args and socket.
            Dispose();
        }
    }
}
