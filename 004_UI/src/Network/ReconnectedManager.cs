/*
 * Keeps the game's gateway connection alive and rebuilds it after it drops, and this manager
 * outlives the player. Gateway connect and disconnect events, network reachability changes, app
 * pause and resume, and server disconnect notices all feed a shared set of retry fields: the retry
 * timer id, the retry count, the backoff interval and the reconnecting and auto-reconnect flags. A
 * disconnect schedules AutoReconnect on a timer with an interval that doubles up to a cap, and a
 * successful connect resets that state and restarts the heartbeat. The heartbeat's acks are
 * buffered as ping samples and flushed periodically, and again whenever the heartbeat stops, as
 * latency statistics.
 */
using alteria;
using GameEvent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using THelper;
using GARBEZO;
using UI;
using Logic;
using Cysharp.Threading.Tasks;
using GameCommon;
using Utils;

namespace Network {
    /// <summary>
    /// 网络断开重连管理器
    /// </summary>
    // 特殊的单例，重连管理器会持续工作，不会随着Player的死亡而消失
    public class ReconnectedManager : Singleton<ReconnectedManager> {
        /// <summary>
        /// Round-trip ping samples gathered from heartbeat acks since the last latency flush;
        /// OnRecordBiTimer sorts and then clears it.
        /// </summary>
        private List<int> mPingList = new List<int>();
        /// <summary>
        /// Id of the repeating latency-flush timer; 0 means no timer is running, which
        /// CancelRecordBiTimer relies on.
        /// </summary>
        private long mRecordBiTimer;

        private const int RECONNECT_INTERVAL_TIME = 500;                // 重连间隔
        /// <summary>
        /// Current backoff delay, doubled after each scheduled retry and reset to the base value on
        /// connect or when reachability returns.
        /// </summary>
        private int mReconnectInterval = RECONNECT_INTERVAL_TIME;
        private const int MAX_RETRY_TIMES = 20;                         // 重连最大次数
        private const int MAX_INTERVAL = 10000;                         // 两次重连最大间隔时间

        /// <summary>
        /// Id of the pending AutoReconnect timer; 0 means none is pending.
        /// </summary>
        private long mRetryTimer;                                       // 重试计时器
        private long mRetryTimes;                                       // 重试次数
        /// <summary>
        /// True from the moment a retry is scheduled until AutoReconnect runs, so that a repeated
        /// disconnect event does not stack a second timer.
        /// </summary>
        private bool mIsReconnecting;
        private bool mInForeground = true;                              // 是否在前台

        private long mEnterBackgroundTime;

        /// <summary>
        /// Compared against DateTime ticks, which are 100 ns each, so 3,000,000,000 ticks is 300
        /// seconds of background time.
        /// </summary>
        private const long SERVER_HEART_INTERVAL = 3000000000L;         // 服务端强制退出时间
        private const long RECORD_BI_INTERVAL = 300000L;                // 记录回调BI的时间间隔

        private HeartBeat mClientHeartBeat;
        private C2GateHeartBeatReq mHBReq;
        private bool mNeedAutoReconnect;
        /// <summary>
        /// Set when a reconnect starts on resume from background; while true, send failures do not
        /// trigger OnLoseServer, and the next player creation refreshes the player instead of
        /// running the full creation flow.
        /// </summary>
        private bool mBackgroundReconnecting;
        /// <summary>
        /// Set by HeartbeatTimeout so that the first heartbeat sent after the forced reconnect is
        /// traced once.
        /// </summary>
        private bool mHeartbeatTimeout;
        /// <summary>
        /// 是否已经Ready可以开始自动重连，避免其他地方出现收到了错误的系统信息
        /// 导致游戏被弹窗
        /// </summary>
        public bool NeedAutoReconnect { get => mNeedAutoReconnect; set => mNeedAutoReconnect = value; }

        protected override void Awake() {
            EventMgr.I.RegisterEvent(TEventType.GatewayConnected, OnGatewayConnected, this);
            EventMgr.I.RegisterEvent<SocketError>(TEventType.GatewayDisconnect, OnGatewayDisconnect, this);
            EventMgr.I.RegisterEvent<GARBEZO.Google.Protobuf.IMessage>(TEventType.MessageSendFailed, OnMessageSendFailed, this);
            EventMgr.I.RegisterEvent(TEventType.ClientPlayerCreated, OnPlayerCreated, this);
            EventMgr.I.RegisterEvent(TEventType.ClientPlayerDestroyed, OnPlayerDestroyed, this);
            EventMgr.I.RegisterEvent<UnityEngine.NetworkReachability>(TEventType.NetworkStatusChanged, OnNetworkStatusChanged, this);
            EventMgr.I.RegisterEvent<bool>(TEventTypeCCommon.ApplicationPause, OnApplicationPause, this);

            // The heartbeat object gets SendHeartbeat for each beat and HeartbeatTimeout for when
            // acks stop arriving.
            mClientHeartBeat = new HeartBeat(20000L, 5, SendHeartbeat, HeartbeatTimeout);
            mHBReq = new C2GateHeartBeatReq();

            Singleton<NetManager>.Instance.RegisterMsg<C2GateHeartBeatAck>(this, OnC2GateHeartBeatAck);
            Singleton<NetManager>.Instance.RegisterMsg<DisconnectClientNtf>(this, OnDisconnectClientNtf);
        }

        protected override void OnDestroy() {
            CancelRetryTimer();
            // 移除ping回调
            EventMgr.I.UnregisterEvent(this);
            Singleton<NetManager>.Instance.UnregisterMsg(this);
            CancelRecordBiTimer();
            mClientHeartBeat?.Destroy();
            mClientHeartBeat = null;
        }

        private void OnGatewayConnected() {
            Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(OnGatewayConnected));
            D.I?.Info(nameof(OnGatewayConnected));
            WndMgr.Hide<UIReconnect>();
            // A successful connect ends any pending retry and resets the backoff, so the next
            // outage starts again from the base interval and zero retries.
            CancelRetryTimer();
            mRetryTimes = 0;
            mIsReconnecting = false;
            mReconnectInterval = RECONNECT_INTERVAL_TIME;
            StartHeartbeat();
            // Auto reconnect is enabled only once a connection has succeeded, which keeps stray
            // disconnect signals before that point from opening the reconnect window.
            mNeedAutoReconnect = true;
        }

        private void StartHeartbeat() {
            D.I?.Info(nameof(StartHeartbeat));
            if (mClientHeartBeat == null) { 
                return;
            }
            mClientHeartBeat.StartHeartbeat();
            // The trace below records the heartbeat's working flag and remaining retries right
            // after it starts.
            mClientHeartBeat.NextHbTimeout = 120000L;
            bool isWork = mClientHeartBeat.IsWork;
            int remainTimes = mClientHeartBeat.RetryRemainTimes;
            long time = GameTime.Time;
            var dict = new Dictionary<string, string> { { "isWork", isWork.ToString() }, { "remainTimes", remainTimes.ToString() }, { "time", time.ToString() } };
            Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(StartHeartbeat), dict);
            StartRecordBiTimer();
        }

        private void StopHeartbeat() {
            D.I?.Info(nameof(StopHeartbeat));
            mClientHeartBeat?.StopHeartbeat();
            bool isWork = mClientHeartBeat?.IsWork ?? false;
            int remainTimes = mClientHeartBeat?.RetryRemainTimes ?? 0;
            long time = GameTime.Time;
            var dict = new Dictionary<string, string> { { "isWork", isWork.ToString() }, { "remainTimes", remainTimes.ToString() }, { "time", time.ToString() } };
            Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(StopHeartbeat), dict);
            // Stopping the heartbeat also flushes the buffered ping samples through
            // CancelRecordBiTimer.
            CancelRecordBiTimer();
        }

        private void CancelRetryTimer() {
            if (mRetryTimer == 0) {
                return;
            }
            G.Timer.DelTimer(mRetryTimer);
            mRetryTimer = 0;
        }

        /// <summary>
        /// When the network comes back while disconnected, retry state is reset and one attempt is
        /// scheduled after the base interval, without doubling the interval or counting a retry.
        /// When the network is lost, only the reconnect window is shown.
        /// </summary>
        private void OnNetworkStatusChanged(UnityEngine.NetworkReachability status) {
            var dict = new Dictionary<string, string> { { "status", status.ToString() } };
            Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(OnNetworkStatusChanged), dict);
            bool isConnected = Singleton<NetManager>.Instance.IsConnected;
            D.I?.InfoFormat("OnNetworkStatusChanged: status: {0}, {1}", status.ToString(), isConnected);
            if (status != UnityEngine.NetworkReachability.NotReachable) {
                if (isConnected) {
                    WndMgr.Hide<UIReconnect>();
                    return;
                } else if (mNeedAutoReconnect && mInForeground) {
                    CancelRetryTimer();
                    mRetryTimes = 0;
                    mReconnectInterval = RECONNECT_INTERVAL_TIME;
                    mIsReconnecting = true;
                    mRetryTimer = G.Timer.AddTimer(mReconnectInterval, AutoReconnect);
                }
            } else {
                // UIReconnect在show的过程中会处理游戏暂停的情况
                WndMgr.Show<UIReconnect>();
            }
        }

        /// <summary>
        /// Drives the backoff. Each call that passes the guards schedules AutoReconnect and then
        /// doubles the interval, giving delays of 500, 1000, 2000, 4000, 8000, and then 10000 for
        /// each later attempt, until 20 attempts have been scheduled.
        /// </summary>
        private void OnGatewayDisconnect(SocketError socketError) {
            Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(OnGatewayDisconnect));
            mBackgroundReconnecting = false;
            D.I?.InfoFormat("OnGatewayDisconnect: mIsReconnecting: {0} mRetryTimes: {1}, InForeground: {2}", mIsReconnecting, mRetryTimes, mInForeground);
            StopHeartbeat();
            // In the background nothing else happens here; the resume path in OnApplicationPause
            // decides how to reconnect.
            if (!mInForeground) {
                return;
            }
            GameApp.I.OnLoseServer();
            // Returns while a retry is already pending or auto reconnect is disabled, for example
            // after a server disconnect notice.
            if (mIsReconnecting || !mNeedAutoReconnect) {
                return;
            }            
            WndMgr.Show<UIReconnect>();

            // Once the retry limit is reached or there is no network, the window stays shown but
            // nothing is scheduled; OnNetworkStatusChanged can restart retries when reachability
            // returns.
            if (mRetryTimes >= MAX_RETRY_TIMES || UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
                return;
            }
            mIsReconnecting = true;
            mRetryTimer = G.Timer.AddTimer(mReconnectInterval, AutoReconnect);
            mReconnectInterval *= 2;
            mReconnectInterval = System.Math.Min(mReconnectInterval, MAX_INTERVAL);
            mRetryTimes++;
        }

        /// <summary>
        /// Timer callback, and also called directly on resume. It clears the pending markers first,
        /// so a later disconnect event can schedule the next retry, and then tries to reconnect
        /// only if the network is reachable and the user is logged in.
        /// </summary>
        private void AutoReconnect(float deltaTime) {
            UnityEngine.NetworkReachability networkReachability = UnityEngine.Application.internetReachability;
            D.I?.InfoFormat("AutoReconnect: mRetryTimes: {0}, {1}", mRetryTimes, networkReachability);
            mIsReconnecting = false;
            mRetryTimer = 0;
            if (networkReachability == UnityEngine.NetworkReachability.NotReachable) {
                return;
            }
            if (!Singleton<TgsHelper>.Instance.HasLogin()) {
                D.I?.Info("AutoReconnect: No login");
                return;
            }
            if (Singleton<NetManager>.Instance.AutoReconnect(ServerConf.GateEndPoint)) {
                Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(AutoReconnect));
            }
        }

        #region 断开处理
        private void OnDisconnectClientNtf(DisconnectClientNtf ntf) {
            D.I?.InfoFormat("OnDisconnectClientNtf: reason: {0}", ntf.reason);
            OnDisconnectClientNtfAsync(ntf).Forget();
        }

        /// <summary>
        /// Handles a server-initiated disconnect by reason code. Auto reconnect is turned off
        /// before disconnecting, so if OnGatewayDisconnect runs as a result, it returns before
        /// showing the reconnect window or scheduling a retry.
        /// </summary>
        private async UniTask OnDisconnectClientNtfAsync(DisconnectClientNtf ntf) {
            mNeedAutoReconnect = false;
            Singleton<NetManager>.Instance.Disconnect(((DisconnectClientReason)ntf.reason).ToString());
            switch ((DisconnectClientReason)ntf.reason) {
                case DisconnectClientReason.DCR_SERVER_MAINTENANCE:
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.ServerMaintenance);
                    GameApp.I.OnLoseServer();
                    GameApp.I.StartupAsync().Forget();
                    break;
                // The task does not finish until the user confirms the popup. The confirm handler
                // logs out, turns auto reconnect back on and restarts the game startup flow.
                case DisconnectClientReason.DCR_ANOTHER_CONNNECTION: {
                    var onConfirm = new UniTaskCompletionSource();
                    WndMgr.Show<UITimeOutPopup>(new UILoginConfirmData {
                        Title = "Text_Other_Device_Login_Title",
                        Content = "Text_Other_Device_Login_Content",
                        OnConfirm = () => {
                            onConfirm.TrySetResult();
                            Singleton<TgsHelper>.Instance.Logout(null);
                            mNeedAutoReconnect = true;
                            GameApp.I.OnLoseServer();
                            GameApp.I.StartupAsync().Forget();
                        },
                        ConfirmText = "Text_Brn_Confirm"
                    });
                    await onConfirm.Task;
                    break;
                }
                case DisconnectClientReason.DCR_VERSION_TOO_LOW:
                    // 版本号过低需要重启
                    UIHelper.ShowMsgBoxSingle("Text_System_Promot_title", "Text_Update_Tips", PlatformUtil.RestartGame);
                    // On this reason the manager's singleton is destroyed, so automatic
                    // reconnecting ends until the game is restarted.
                    Singleton<ReconnectedManager>.Destroy();
                    break;
                case DisconnectClientReason.DCR_LOGOUT:
                    // 原逻辑回登陆界面，现改为回选服界面
                    mNeedAutoReconnect = false;
                    GameApp.I.OnLoseServer();
                    Singleton<TgsHelper>.Instance.Logout(() => {
                        GameApp.I.StartupAsync().Forget();
                    });
                    break;
                case DisconnectClientReason.DCR_SWITCH_SERVICE:
                    // 原逻辑回登陆界面，现改为回选服界面
                    // ClearFastLoginFlag需要放在Logout之前调用
                    M.ClearFastLoginFlags(true);
                    Singleton<TgsHelper>.Instance.Logout(null);
                    // Unlike the logout case, auto reconnect is turned back on here before startup
                    // restarts.
                    mNeedAutoReconnect = true;
                    GameApp.I.OnLoseServer();
                    GameApp.I.StartupAsync().Forget();
                    break;
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Tracks foreground state and handles the switch between background and foreground.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus) {
            bool hasLogin = Singleton<TgsHelper>.Instance.HasLogin();
            var dict = new Dictionary<string, string> {
                {"pauseStatus", pauseStatus.ToString() },
                {"mInForeground", mInForeground.ToString() },
                {"mBackgroundReconnecting", mBackgroundReconnecting.ToString() },
                {"hasLogin", hasLogin.ToString() }
            };
            Singleton<TgsHelper>.Instance.TraceApplicationLog("ReconnectedManagerOnApplicationPause", dict);
            // Ignores repeated notifications: with mInForeground true, a resume (false) returns
            // here and only a pause (true) passes, and the reverse holds once in the background.
            if (mInForeground != pauseStatus) {
                return;
            }
            mInForeground = !pauseStatus;
            
            // 只有从后台回到前台需要UpdateInMainThread
            // 前台到后台，该模块没有在Update中执行逻辑
            if (!pauseStatus) {
                Singleton<NetManager>.Instance.UpdateInMainThread();
            } else {
                // Records when the app entered the background, used on resume to measure how long
                // the app was away.
                mEnterBackgroundTime = System.DateTime.UtcNow.Ticks;
            }
            D.I?.InfoFormat("OnApplicationPause: pauseStatus: {0}, IsConnected: {1}, HasLogin: {2}", pauseStatus, Singleton<NetManager>.Instance.IsConnected, hasLogin);
            // If the user is not logged in, only the foreground flag and the timestamp are
            // updated.
            if (!hasLogin) {
                return;
            }
            if (pauseStatus) {
                // 1、前台到后台
                StopHeartbeat();
            } else {
                // 2、后台到前台
                if (Singleton<NetManager>.Instance.IsConnected) {
                    StartHeartbeat();
                } else {
                    // 当后台进行网络重连的时候，可能会有一些原因导致本地FIN被服务器丢弃掉了，那么此时我们认为，本地处于连接，
                    // 服务器已经断连的状况。此时用本地连接去发送会话二状态一app切到后台的话，有可能会导致长达11分钟的没反应时间
                    StopHeartbeat();
                    if (!mNeedAutoReconnect) {
                        return;
                    }
                    // The time check runs only if a background entry was recorded.
                    if (mEnterBackgroundTime > 0) {
                        // If the app was away longer than 300 seconds and no retry is pending, the
                        // backoff is reset and the normal disconnect path runs, which shows the
                        // reconnect window and schedules retries.
                        if (System.DateTime.UtcNow.Ticks - mEnterBackgroundTime > SERVER_HEART_INTERVAL) {
                            if (mIsReconnecting) {
                                return;
                            }
                            mRetryTimes = 0;
                            mNeedAutoReconnect = true;
                            mReconnectInterval = RECONNECT_INTERVAL_TIME;
                            OnGatewayDisconnect(SocketError.Shutdown);
                            return;
                        }
                    }
                    // 后台锁屏情况下运行会出现网络状态判断错误，使发包后收不到返回
                    mBackgroundReconnecting = true;
                    CancelRetryTimer();
                    AutoReconnect(0f);
                }
            }
        }

        private void OnMessageSendFailed(GARBEZO.Google.Protobuf.IMessage msg) {
            D.I?.InfoFormat("OnMessageSendFailed: mBackgroundReconnecting {0}", mBackgroundReconnecting);
            // Send failures during a background reconnect are expected and do not trigger a
            // lost-server transition.
            if (mBackgroundReconnecting) {
                return;
            }
            Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(OnMessageSendFailed));
            GameApp.I.OnLoseServer();
        }

        private void OnPlayerCreated() {
            WndMgr.Hide<UIReconnect>();
            WndMgr.Hide<UIConfirmPopup>();
            // A player created during a background reconnect, after the first creation already
            // finished, only refreshes the existing player. Every other creation runs the full
            // creation flow and turns auto reconnect on.
            if (mBackgroundReconnecting && GameApp.I.CompletedPlayerCreated) {
                // PlayerRefresh不能发生在PlayerCreated和PlayerDestroyed之间
                mBackgroundReconnecting = false;
                GameApp.I.OnPlayerRefresh();
            } else {
                GameApp.I.OnPlayerCreatedAsync().Forget();
                mNeedAutoReconnect = true;
                mBackgroundReconnecting = false;
            }
        }

        /// <summary>
        /// The reconnect window is shown only when the game does not report that it needs a
        /// reconnect, and then the game's own player-destroyed handling runs.
        /// </summary>
        private void OnPlayerDestroyed() {
            if (!GameApp.I.NeedReconnected) {
                WndMgr.Show<UIReconnect>();
            }
            GameApp.I.OnPlayerDestroyed();
        }

        private void SendHeartbeat() {
            // Stamps the request with a client timestamp, which the ack returns so that
            // OnC2GateHeartBeatAck can compute the round trip.
            mHBReq.clientTS = Singleton<PingHelper>.Instance.GetPingTimeStamp();
            Singleton<NetManager>.Instance.Send(mHBReq);
            // 从丢包重连中
            if (mHeartbeatTimeout) {
                Singleton<SdkManager>.Instance.TraceApplicationLog(nameof(SendHeartbeat));
                mHeartbeatTimeout = false;
            }
        }

        /// <summary>
        /// Does nothing unless heartbeats are enabled. Otherwise it forces a disconnect so that the
        /// disconnect handling and reconnect logic can take over.
        /// </summary>
        private void HeartbeatTimeout() {
            D.I?.Info(nameof(HeartbeatTimeout));
            // 如果心跳超时，强制重连
            if (ClientConst.HBEnabled) {
                mHeartbeatTimeout = true;
                Singleton<NetManager>.Instance.Disconnect(nameof(HeartbeatTimeout));
            }
        }

        /// <summary>
        /// Each ack adds one ping sample, reports it under the "gate_ping" tag and tells the
        /// heartbeat that an ack has arrived.
        /// </summary>
        private void OnC2GateHeartBeatAck(C2GateHeartBeatAck ack) {
            int pingTime = Singleton<PingHelper>.Instance.GetPingTimeStampDiff(ack.clientTS);
            mPingList.Add(pingTime);
            Singleton<PingHelper>.Instance.AddByTag("gate_ping", pingTime);
            mClientHeartBeat?.OnHeartbeatAck();
        }

        private void StartRecordBiTimer() {
            CancelRecordBiTimer();
            // The timer is cancelled first, which flushes any samples left over and ensures only
            // one repeating timer exists.
            mRecordBiTimer = G.Timer.AddRepeatForeverTimer(RECORD_BI_INTERVAL, RECORD_BI_INTERVAL, OnRecordBiTimer);
        }

        /// <summary>
        /// Sends the sorted samples as count, sum, min, max and percentiles, then clears the
        /// buffer; an empty buffer sends nothing.
        /// </summary>
        private void OnRecordBiTimer(float _) {
            int count = mPingList.Count;
            if (count == 0) {
                return;
            }
            mPingList.Sort();
            ClientHeartbeatLatency latency = new ClientHeartbeatLatency();
            latency.HeartBeatTimes = count; // 时间段内心跳次数
            latency.TimeSum = mPingList.Sum(); // 时间段总和
            latency.TimeMin = mPingList[0]; // 最短一次
            latency.TimeMax = mPingList[count - 1]; // 最长一次

            // The percentile index is floor(p × count / 100), which always stays below count. With
            // 4 samples the indices are 1, 2, 3 and 3 for p25, p50, p75 and p99; with 1 sample
            // every index is 0.
            int idx = (int)(25 * count / 100f);
            latency.TimeP25 = mPingList[idx]; // 心跳25分位

            idx = (int)(50 * count / 100f);
            latency.TimeP50 = mPingList[idx]; // 心跳50分位

            idx = (int)(75 * count / 100f);
            latency.TimeP75 = mPingList[idx]; // 心跳75分位

            idx = (int)(99 * count / 100f);
            latency.TimeP99 = mPingList[idx]; // 心跳99分位
            Singleton<TgsHelper>.Instance.TraceHeartbeatLatency(latency);
            mPingList.Clear();
        }

        /// <summary>
        /// Returns without flushing when no timer is running, so samples are sent on stop only
        /// while the heartbeat was recording them.
        /// </summary>
        private void CancelRecordBiTimer() {
            if (mRecordBiTimer == 0) {
                return;
            }
            // 结束时需要将缓冲的记录发送出去
            OnRecordBiTimer(0);
            G.Timer.DelTimer(mRecordBiTimer);
            mRecordBiTimer = 0;
        }
    }
}
