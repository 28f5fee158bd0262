/*
 * Keeps one gateway connection and passes work between a background net thread and whoever calls
 * UpdateInMainThread, using two concurrent queues of NetOperator records. Connect builds a
 * GateClient whose connect, read, error and disconnect events only enqueue operators.
 * UpdateInMainThread drains those operators, updates IsConnected and IsConnecting, manages the
 * connect timeout and fires gateway events. Send enqueues onto the net-thread queue, which the
 * NetThread loop drains every 5 ms after pumping the client, both under _gateClientLock. Received
 * messages reach HandleMessage, which dispatches by runtime type to the single callback registered
 * for that type in static tables.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace Network
{
    public partial class NetManager : Singleton<NetManager>
    {
        /// <summary>
        /// Default gate key in RSA XML form, handed to GateClient when the GATE_PUB_KEY player
        /// preference is absent.
        /// </summary>
        private const string PUB_KEY = "<RSAKeyValue><Modulus>4YPtUG7mIxI3RdWZvlaCJuOfrfI4YvemtmBsHvpmpEs/OWg7qvJWUEYEMbk1nXd7dU73vQx8MivAT+C2xMn2bbe5x/2SecXArHe6QYdH3+oelBzWx/3BbL+9JjeLDRDyZzIBmMzP6GKVmjoXBc/eBK6uFuWeJ1yrbqRXxfj7mF8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        private GateClient _gateClient;
        /// <summary>
        /// Held around pumping and sending on the net thread and around disposal in the
        /// OnDisconnected handling, so the client is not used while it is being torn down.
        /// </summary>
        private readonly object _gateClientLock = new object();

        /// <summary>
        /// Filled by Send and drained only by RunNetThreadOperator on the net thread.
        /// </summary>
        private readonly ConcurrentQueue<NetOperator> _netThreadOperators = new ConcurrentQueue<NetOperator>();
        /// <summary>
        /// Filled by the client callbacks, the timeout timer and Connect/Disconnect, and drained by
        /// UpdateInMainThread; clearing it on disconnect drops every event still waiting.
        /// </summary>
        private readonly ConcurrentQueue<NetOperator> _mainThreadOperators = new ConcurrentQueue<NetOperator>();

        private Thread _thread;
        /// <summary>
        /// Volatile so the net thread's loop sees OnDestroy setting it to false and exits, letting
        /// Join return.
        /// </summary>
        private volatile bool _running;

        private string _address;
        private int _port;

        /// <summary>
        /// Set up in Awake to route every message delivered by UpdateInMainThread to HandleMessage.
        /// </summary>
        private Action<IMessage> OnReadEvent;

        /// <summary>
        /// Id of the pending connect timeout; 0 means none, which CancelConnectTimeoutTimer relies
        /// on to skip DelTimer.
        /// </summary>
        private long mConnectTimeoutTimer;

        private const int CONNECT_TIMEOUT = 20000;
        
        /// <summary>
        /// Start of the current attempt, used by both trace methods to report elapsed time.
        /// </summary>
        private long mTcpConnectStartTime;

        private string mConnectReason;
        /// <summary>
        /// Only Disconnect sets this, so disconnects from errors or timeouts are traced with the
        /// last stored reason.
        /// </summary>
        private string mDisconnectReason;

        protected override void Awake()
        {
            _running = true;
            // The net thread starts here and runs until OnDestroy clears _running.
            _thread = new Thread(NetThreadUpdate) {Name = "NetThread"};
            _thread.Start();
            // Removing before adding keeps HandleMessage subscribed once even if Awake runs again.
            OnReadEvent -= HandleMessage;
            OnReadEvent += HandleMessage;
        }

        public void Connect(IPEndPoint endPoint, string reason)
        {
            // A second Connect while one is in flight is dropped, so the first attempt keeps its
            // timer and client.
            if (IsConnecting)
            {
                D.I?.InfoFormat("Connect : {0} isConnecting {1}", endPoint?.Address, reason);
                return;
            }

            if (endPoint is null)
            {
                TraceExceptionUtils.TraceWithCaptureStacktrace("NetManagerConnectEndPointNull");
                D.I?.Error("endPoint is null");
                return;
            }

            mConnectReason = reason;
            CancelConnectTimeoutTimer();
            // Reconnecting over a live link disposes the old client and drops its queued work
            // before the new client is built.
            if (IsConnected)
            {
                _gateClient?.Dispose();
                _netThreadOperators.Clear();
                _mainThreadOperators.Clear();
                IsConnected = false;
            }
            
            mTcpConnectStartTime = GameTime.LocalTime;
            // If OnConnected does not arrive first, OnConnectTimeout enqueues a timeout that
            // UpdateInMainThread turns into a TimedOut disconnect.
            mConnectTimeoutTimer = G.Timer.AddTimer(CONNECT_TIMEOUT, OnConnectTimeout);
            IsConnecting = true;
            try
            {
                D.I?.InfoFormat("Connect gateway {0} {1}", endPoint.Address, endPoint.Port);

                // A host string from TgsHelper is preferred for tracing; the literal IP is the
                // fallback when it is null or empty.
                _address = Singleton<TgsHelper>.Instance.GetHostAddress(endPoint);

                if (string.IsNullOrEmpty(_address))
                {
                    _address = endPoint.Address.ToString();
                }

                _port = endPoint.Port;

                // The GATE_PUB_KEY setting, where given, names the gate's key (the stand-in server's).
                _gateClient = new GateClient(endPoint, UnityEngine.PlayerPrefs.GetString("GATE_PUB_KEY", PUB_KEY), false, false);
                // Every handler below only enqueues, so client events are acted on later, during
                // UpdateInMainThread.
                _gateClient.OnErrorEvent += OnError;
                _gateClient.OnReadEvent += OnRead;
                _gateClient.OnConnectedEvent += OnConnected;
                _gateClient.OnDisconnectedEvent += OnDisconnected;
            }
            catch (Exception e)
            {
                TraceExceptionUtils.TraceWithException("NetManagerConnectException", e);
                D.I?.Error(e.ToString());
                // IsConnecting is already true, so the drained disconnect disposes any half-built
                // client, fires GatewayDisconnect and resets IsConnecting.
                OnDisconnected(SocketError.Fault);
                UpdateInMainThread();
            }
        }

        public void Disconnect(string reason)
        {
            // Calls made while only connecting or already disconnected are ignored.
            if (!IsConnected)
                return;

            mDisconnectReason = reason;
            D.I?.Info("Disconnect Server: " + mDisconnectReason);
            // Queues a Shutdown disconnect and drains immediately, so IsConnected is false and
            // GatewayDisconnect has fired by the time this returns.
            OnDisconnected(SocketError.Shutdown);
            UpdateInMainThread();
        }

        public bool IsConnected { get; private set; }
        public bool IsConnecting { get; private set; }

        public bool AutoReconnect(IPEndPoint endPoint)
        {
            // Returns false without acting when a link exists or is being made, and true once a
            // new Connect is started.
            if (IsConnected || IsConnecting)
                return false;

            D.I?.InfoFormat("AutoReconnect gateway {0}", endPoint.Address);
            Connect(endPoint, "reconnect");
            return true;
        }

        public void Send(IMessage msg)
        {
            // Messages sent before OnConnected is processed are not buffered; they are dropped and
            // reported through MessageSendFailed.
            if (!IsConnected || IsConnecting)
            {
                D.I?.ErrorFormat("Send message failed: not connected: msg: {0}", GameCommon.ProtoUtility.GetMsgName(msg));
                EventMgr.I.FireEvent(TEventType.MessageSendFailed, msg);
                return;
            }

            NetOperator op = new NetOperator(){ Op = NetOp.SendMessage, Message = msg };
            // 在网络线程中发送消息
            _netThreadOperators.Enqueue(op);
        }

        public void UpdateInMainThread()
        {
            // Drains until empty, so operators enqueued while draining, such as the TimedOut
            // disconnect from the timeout case, run in the same call.
            while (_mainThreadOperators.TryDequeue(out var op))
            {
                // Each operator has its own try, so one failing case is logged and the rest of the
                // queue is still processed.
                try
                {
                    switch (op.Op)
                    {
                        case NetOp.CancelTimeoutTimer:
                            D.I?.Info("CancelConnectTimer");
                            Singleton<SdkManager>.Instance.TraceApplicationLog("CancelConnectTimer");
                            CancelConnectTimeoutTimer();
                            // The timer is restarted with 10000 rather than dropped, so even after
                            // this point a stalled attempt still ends in OnConnectTimeout.
                            mConnectTimeoutTimer = G.Timer.AddTimer(10000, OnConnectTimeout);
                            break;
                        case NetOp.OnConnected:
                            D.I?.Info($"OnGatewayConnected {IsConnected} {IsConnecting}");
                            TraceClientTCPConnect("Connected");
                            CancelConnectTimeoutTimer();
                            IsConnecting = false;
                            // GatewayConnected fires only on the transition from disconnected, not
                            // again for a repeated OnConnected.
                            if (!IsConnected)
                            {
                                IsConnected = true;
                                // 发送连接上的消息
                                EventMgr.I.FireEvent(TEventType.GatewayConnected);
                            }

                            break;
                        case NetOp.OnDisconnected:
                            SocketError error = (SocketError)op.ErrCode;
                            D.I?.Info($"OnGatewayDisconnected {error} {_mainThreadOperators.Count}");
                            TraceClientTCPDisconnect(error);
                            CancelConnectTimeoutTimer();
                            
                            // Teardown and GatewayDisconnect happen only once per link; a
                            // disconnect arriving when already idle just resets IsConnecting.
                            if (IsConnected || IsConnecting)
                            {
                                lock (_gateClientLock)
                                {
                                    _gateClient?.Dispose();
                                    _gateClient = null;
                                }
                                // Clearing both queues discards any reads and pending sends that
                                // belonged to the dropped link.
                                _mainThreadOperators.Clear();
                                _netThreadOperators.Clear();
                                IsConnected = false;
                                // 发送连接断开消息
                                EventMgr.I.FireEvent(TEventType.GatewayDisconnect, error);
                            }

                            IsConnecting = false;
                            break;
                        case NetOp.OnRead:
                            // Reads that arrive after the link is marked down are logged and
                            // discarded instead of dispatched.
                            if (!IsConnected)
                                D.I?.InfoFormat("OnRead, but not connected, msg: {0}",GameCommon.ProtoUtility.GetMsgName(op.Message));
                            else
                            {
                                OnReadEvent?.Invoke(op.Message);
                            }

                            break;
                        case NetOp.OnError:
                            D.I?.InfoFormat("OnError, errCode: {0}", op.ErrCode);
                            break;
                        case NetOp.OnConnectTimeout:
                            D.I?.Info("OnConnectTimeout");
                            CancelConnectTimeoutTimer();

                            // A timeout that fires after connecting is ignored; otherwise the
                            // attempt is turned into a TimedOut disconnect processed later in this
                            // same drain.
                            if (IsConnected)
                            {
                                D.I?.Info("OnConnectTimeout, but already connected, ignore");
                            }
                            else
                            {
                                TraceClientTCPDisconnect(SocketError.TimedOut);
                                OnDisconnected(SocketError.TimedOut);
                            }

                            break;

                        default:
                            throw new Exception(string.Format("not found net operator: {0}", op.Op));
                    }
                }
                catch (Exception e)
                {
                    D.I?.Error(e.ToString());
                }
            }
        }

        private void TraceClientTCPConnect(string message = null)
        {
            // Elapsed time since Connect recorded mTcpConnectStartTime, cast to int for the trace
            // call.
            long costMS = GameTime.LocalTime - mTcpConnectStartTime;
            string ipEndPoint = _gateClient?.RemoteEndPoint.Address.ToString() ?? string.Empty;
            
            Singleton<TgsHelper>.Instance.TraceClientTCPConnect(mConnectReason, _address, _port, message, ipEndPoint, (int)costMS);
        }
        
        private void TraceClientTCPDisconnect(SocketError errorCode)
        {
            long costMS = GameTime.LocalTime  - mTcpConnectStartTime;
            Singleton<TgsHelper>.Instance.TraceClientTCPDisconnect(mDisconnectReason, costMS, errorCode.ToString());
        }

        private void NetThreadUpdate()
        {
            // Runs on the NetThread, polling about every 5 ms until OnDestroy clears _running.
            while (_running)
            {
                RunNetThreadOperator();
                Thread.Sleep(5);
            }
        }

        private void RunNetThreadOperator()
        {
            lock (_gateClientLock)
            {
                // The client is pumped under the lock so the main thread cannot dispose it
                // mid-update.
                _gateClient?.UpdateInNetThread();
            }
            while (_netThreadOperators.TryDequeue(out var op))
            {
                try
                {
                    if (op.Op == NetOp.SendMessage)
                    {
                        // Sends queued before a disconnect was processed are skipped here rather
                        // than written to a closed link.
                        if (!IsConnected)
                            continue;

                        lock (_gateClientLock)
                        {
                            _gateClient?.Send(op.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    D.I?.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Callable from any thread; the real timer change happens in UpdateInMainThread.
        /// </summary>
        public void CancelTimeoutTimerInNetThread()
        {
            NetOperator op = new NetOperator(){Op = NetOp.CancelTimeoutTimer};
            _mainThreadOperators.Enqueue(op);
        }

        public void OnConnected()
        {
            NetOperator op = new NetOperator(){Op = NetOp.OnConnected};
            _mainThreadOperators.Enqueue(op);
        }

        /// <summary>
        /// Also used directly by Connect, Disconnect and the timeout case to inject a disconnect
        /// with a chosen SocketError.
        /// </summary>
        public void OnDisconnected(SocketError error)
        {
            D.I?.Info($"NetManager OnDisconnected: {error}");
            NetOperator op = new NetOperator(){Op = NetOp.OnDisconnected, ErrCode = (int) error};
            _mainThreadOperators.Enqueue(op);
        }

        public void OnRead(IMessage message)
        {
            NetOperator op = new NetOperator(){Op = NetOp.OnRead, Message = message};
            _mainThreadOperators.Enqueue(op);
        }

        public void OnError(int error)
        {
            D.I?.Info($"OnError: {error}");
            NetOperator op = new NetOperator(){Op = NetOp.OnError, ErrCode = error};
            _mainThreadOperators.Enqueue(op);
        }

        protected override void OnDestroy()
        {
            CancelConnectTimeoutTimer();
            
            // A second call only cancels the timer; the thread join and client teardown run once.
            if (!_running)
                return;

            _running = false;

            // Join blocks until the loop sees _running false, at most one pass plus the 5 ms
            // sleep.
            _thread?.Join();
            _thread = null;

            if (_gateClient != null)
            {
                // Handlers are detached before disposal so late client events cannot enqueue into
                // a destroyed manager.
                _gateClient.OnReadEvent -= OnRead;
                _gateClient.OnErrorEvent -= OnError;
                _gateClient.OnConnectedEvent -= OnConnected;
                _gateClient.OnDisconnectedEvent -= OnDisconnected;
            }

            _gateClient?.Dispose();
            _gateClient = null;

            OnReadEvent = null;
        }

        private void OnConnectTimeout(float a)
        {
            D.I?.Info("OnConnectTimeout");
            NetOperator op = new NetOperator(){Op = NetOp.OnConnectTimeout};
            _mainThreadOperators.Enqueue(op);
        }

        private void CancelConnectTimeoutTimer()
        {
            // 0 marks no timer, so repeated calls are harmless.
            if (mConnectTimeoutTimer == 0)
                return;

            G.Timer.DelTimer(mConnectTimeoutTimer);
            mConnectTimeoutTimer = 0;
        }
    }

    public partial class NetManager
    {
        #region 消息处理

        /// <summary>
        /// 存放关于消息的信息
        /// </summary>
        static Dictionary<Type, MessageHandler> sMsgHandlers = new Dictionary<Type, MessageHandler>();

        /// <summary>
        /// 哪一个对象，有哪些消息,便于注销
        /// </summary>
        static Dictionary<object, HashSet<Type>> sMsgRegisterTypes = new Dictionary<object, HashSet<Type>>();

        /// <summary>
        /// 注册底层消息处理函数
        /// </summary>
        /// <param name="listener"></param>
        /// <param name="callback"></param>
        /// <typeparam name="T">消息类型</typeparam>
        public void RegisterMsg<T>(object listener, Action<T> callback) where T : IMessage
        {
            if (callback == null)
            {
                LogMonitor.MonitorErrorToDeveloper(typeof(T).Name + " MessageMgr.RegisterMsg Failed, Check Params [listener or hook], May be NULL.");
                return;
            }

            Type msgId = typeof(T);

            // One handler per message type: a second registration is refused, not replaced, and
            // the listener is not recorded for it.
            if (sMsgHandlers.ContainsKey(msgId))
            {
                D.I?.Error(string.Format("Already Registered. msgId = {0}", msgId), true);
                return;
            }
            else
            {
                // The wrapper casts back to T so HandleMessage can call every handler through one
                // IMessage signature.
                sMsgHandlers[msgId] = new MessageHandler() { callback = (msg) => { callback((T)msg); } };
            }

            // 记录一下有哪些消息被注册，以便将来清除该消息的时候使用
            if (!sMsgRegisterTypes.TryGetValue(listener, out var registerTypes))
            {
                sMsgRegisterTypes[listener] = new HashSet<Type>();
            }

            sMsgRegisterTypes[listener].Add(msgId);
        }

        /// <summary>
        /// 取消底层消息处理监听
        /// </summary>
        /// <param name="type"></param>
        private void UnregisterMsg(Type type)
        {
            // Logs through LogMonitor when the type has no handler, for example if it was already
            // removed.
            if (!sMsgHandlers.Remove(type, out _))
            {
                LogMonitor.MonitorErrorToDeveloper($"[MessageMgr] Unregister Message '{type}' handle not found");
            }
        }

        /// <summary>
        /// 注销一个类型的所有监听
        /// </summary>
        /// <param name="listener"></param>
        public void UnregisterMsg(object listener)
        {
            if (listener == null)
            {
                return;
            }

            // Removing the listener's entry first means a second call for the same listener does
            // nothing.
            if (sMsgRegisterTypes.Remove(listener, out var registerTypes))
            {
                // 取消注册消息处理函数
                foreach (var type in registerTypes)
                {
                    UnregisterMsg(type);
                }
            }
        }

        /// <summary>
        /// 申请消息处理函数
        /// </summary>
        /// <param name="msg"></param>
        private void HandleMessage(IMessage msg)
        {
            if (msg == null)
                return;

            // 获取消息名称检查是否存在handler
            var msgId = msg.GetType();
            // Lookup uses the exact runtime type, so a handler registered for a base type does not
            // receive derived messages.
            if (!sMsgHandlers.TryGetValue(msgId, out var handler))
            {
                D.I?.InfoFormat("HandleMessage: {0} is not handler", msgId);
                return;
            }

            try
            {
                handler.callback?.Invoke(msg);
            }
            catch (Exception e)
            {
                // Handler exceptions are reported and swallowed so the rest of
                // UpdateInMainThread's queue still runs.
                Singleton<SdkManager>.Instance.LogException(e);
            }
        }

        #endregion
    }
}
