using System;
using System.Net.Sockets;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameBootInstall;
using UI;
using GARBEZO;
using Framework;
using GameCommon;
using GameEvent;
using Network;
using UnityEngine;
using Utils;
using alteria;
using ErrCodeCommon = GameCommon.ErrCodeCommon;

namespace Logic
{
    [Order(2)]
    public sealed class LoginModule : GameFlowModule
    {
        private UniTaskCompletionSource<SocketError> mConnectGatewayTcs;
        private bool mIsConnecting;
        long mRetryTimer;
        long mRetryCount;
        private CancellationTokenSource mCtsProgress;
        private CancellationTokenSource mCtsMaintain;

        public override bool OnInit()
        {
            EventMgr.I.RegisterEvent(TEventType.GatewayConnected, OnGatewayConnected, this);
            EventMgr.I.RegisterEvent<SocketError>(TEventType.GatewayDisconnect, OnGatewayDisconnect, this);
            EventMgr.I.RegisterEvent<long>(TEventType.UpdateServerMaintainTime, OnUpdateServerMaintainTime, this);
            NetManager.I.RegisterMsg<ConnectServerAck>(this, OnConnectServerAck);
            return base.OnInit();
        }

        public override void OnPreDestroy()
        {
            CancelTimer();
            mConnectGatewayTcs = null;
            NetManager.I.UnregisterMsg(this);
            EventMgr.I.UnregisterEvent(this);
            base.OnPreDestroy();
        }

        public override async UniTask<bool> StartupAsync(CancellationToken cancellationToken)
        {
            GameBoot.UILogo.SetProgressPhase(GameBootPhase.ConnectionProgress);

            CancelProgress();
            mCtsProgress = new CancellationTokenSource();
            UIHelper.DoTweenGameBootProgressSliderAsync(
                GameBootPhase.Login,
                mCtsProgress.Token,
                maxT: 0.5f).Forget();

            SdkManager.I.TraceApplicationLog("LoginModule_LoginSDKAsync");
            GameAudio.PlayBgm(100001);
            while (true)
            {
                try
                {
                    await LoginSDKAsync();
                    cancellationToken.ThrowIfCancellationRequested();

                    var socketError = SocketError.Success;
                    if (!NetManager.I.IsConnected)
                    {
                        SdkManager.I.TraceApplicationLog("LoginModule_ConnectGateway");
                        mConnectGatewayTcs = new UniTaskCompletionSource<SocketError>();
                        NetManager.I.Connect(ServerConf.GateEndPoint, "init");
                        socketError = await mConnectGatewayTcs.Task;
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    mConnectGatewayTcs = null;

                    if (socketError == SocketError.Success)
                    {
                        GameBoot.UILogo.HideNetworkFailedMsg();
                        return true;
                    }
                }
                catch (OperationCanceledException)
                {
                    CancelProgress();
                    throw;
                }
                catch (Exception e)
                {
                    D.I?.InfoFormat("LoginFailedMessage: {0}", e.ToString());
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        GameBoot.UILogo.ShowNetworkFailedMsg("Text_Network_Not_Reachable");
                    }
                }

                await UniTask.Delay(TimeSpan.FromSeconds(5), false, PlayerLoopTiming.Update, cancellationToken);
            }
        }

        public override UniTask OnPlayerCreatedAsync(bool isReconnected, CancellationToken cancellationToken)
        {
            // 玩家角色已创建完成
            CancelProgress();
            return base.OnPlayerCreatedAsync(isReconnected, cancellationToken);
        }

        public async UniTask<bool> SwitchServerAsync(int serverId, long playerId)
        {
            D.I?.InfoFormat("LoginModule_SwitchServerAsync: serverId={0}, playerId={1}", serverId, playerId);
            var code = await TgsHelper.I.SwitchServerAsync(serverId, playerId);
            if (code == TGS.SDKAuth.AuthV3CallbackCode.eOperateCancel)
            {
                return false;
            }
            GameBoot.UILogo.SetActive(true);
            M.ClearFastLoginFlags();
            ReconnectedManager.I.NeedAutoReconnect = false;
            NetManager.I.Disconnect("SwitchServer");
            GameApp.I.StartupAsync().Forget();
            return true;
        }

        public async UniTask<bool> SwitchAccountAsync()
        {
            try
            {
                D.I?.Info("SwitchAccountAsync");
                var code = await TgsHelper.I.AutoSwitchAccountAsync();
                if (code == TGS.SDKAuth.AuthV3CallbackCode.eSuccess)
                {
                    GameBoot.UILogo.SetActive(true);
                    ReconnectedManager.I.NeedAutoReconnect = false;
                    NetManager.I.Disconnect("SwitchAccount");
                    GameApp.I.StartupAsync().Forget();
                }
                return code == TGS.SDKAuth.AuthV3CallbackCode.eSuccess;
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("SwitchAccountAsync: {0}", e.ToString());
            }
            return false;
        }

        static async UniTask LoginSDKAsync()
        {
            if (!TgsHelper.I.HasLogin())
            {
                var serverId = TgsHelper.I.ForceServerId();
                Preload.PreloadForLogin();
                await TgsHelper.I.LoginAsync(serverId);
                Preload.PreloadForLogin();
            }
        }

        private void OnGatewayConnected()
        {
            mConnectGatewayTcs?.TrySetResult(SocketError.Success);
            mIsConnecting = false;
            ConnectServer();
        }

        private void OnGatewayDisconnect(SocketError socketError)
        {
            mConnectGatewayTcs?.TrySetResult(socketError);
        }

        private void ConnectServer()
        {
            // 先关闭超时弹框
            WndMgr.Hide<UITimeOutPopup>();

            if (!NetManager.I.IsConnected)
            {
                return;
            }

            if (mIsConnecting)
            {
                return;
            }

            var serverId = TgsHelper.I.GetLoginServerID();
            var mergedServerld = M.GetServerId(serverId);
            D.I?.InfoFormat("ConnectServer: serverId={0} mergedServerId: {1}", serverId, mergedServerld);
            SdkManager.I.TraceApplicationLog("LoginModule_ConnectServer");
#if UNITY_EDITOR
            D.I.InfoFormat("ConnectServer LoginServerId={0} DataLocalPath={1}", TgsHelper.I.GetLoginServerID(), UnityPathHelper.DataLocalPath);
#endif
            ConnectServerReq msg = new()
            {
                serverID = mergedServerld
            };
            if (AppInfos.IsDebug || TgsHelper.I.IsAppleReview())
            {
                msg.debugFlag |= 1;
            }
            NetManager.I.Send(msg);
            mIsConnecting = true;
        }

        private void OnConnectServerAck(ConnectServerAck ack)
        {
            D.I?.InfoFormat("OnConnectServerAck: {0}", ack.errCode);
            SdkManager.I.TraceApplicationLog("LoginModule_OnConnectServerAck");
            mIsConnecting = false;
            CancelTimer();
            if (UIHelper.CheckErrorCode((ErrorCode)ack.errCode, true))
            {
                mRetryCount = 0;
                GameTime.UpdateTime(ack.serverTS, 0L);
                WndMgr.Hide<UITimeOutPopup>();
                WndMgr.Hide<UIReconnect>();
            }
            else if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeServerMaintaining)
            {
                UpdateMaintainEndTime(ack.maintainEndTime);
            }
            else if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeDuplicateConnect)
            {
                return;
            }
            else if (!TgsHelper.I.IsAppleReview())
            {
                var data = new UILoginConfirmData
                {
                    Title = "Text_System_Promot_title",
                    Content = "Text_Maintenance_Reconnect_Tips",
                    ConfirmText = "Text_Brn_Confirm",
                    ShowAICS = true,
                    ShowRoleBtn = true,
                    OnConfirm = () =>
                    {
                        CancelTimer();
                        mRetryTimer = G.Timer.AddTimer(3000, dt => ConnectServer());
                        mRetryCount++;
                    }
                };
                WndMgr.Show<UITimeOutPopup>(data);
            }
        }

        private void UpdateMaintainEndTime(long maintainEndTime)
        {
            try
            {
                if (AppInfos.IsDebug || TgsHelper.I.IsAppleReview())
                {
                    return;
                }

                CancelMaintain();
                mRetryCount = 0;
                CancelTimer();
                var remainingTime = maintainEndTime - GameTime.Time;
                if (remainingTime > 0)
                {
                    mCtsMaintain = new CancellationTokenSource();
                    mCtsMaintain.CancelAfterSlim(TimeSpan.FromSeconds((int)(remainingTime / 1000)));

                    CheckEntranceOpenTimeAsync(maintainEndTime, mCtsMaintain.Token).Forget();
                    mRetryTimer = G.Timer.AddTimer(remainingTime, dt => ConnectServer());
                }
                else
                {
                    ConnectServer();
                }
            }
            catch (Exception e)
            {
                D.I?.WarnFormat("UpdateMaintainEndTime: {0}", e.ToString());
            }
        }

        private void CancelTimer()
        {
            if (mRetryTimer != 0)
            {
                G.Timer.DelTimer(mRetryTimer);
                mRetryTimer = 0;
            }
        }

        private void OnUpdateServerMaintainTime(long maintainEndTime)
        {
            UpdateMaintainEndTime(maintainEndTime);
        }

        private async UniTask CheckEntranceOpenTimeAsync(long maintainTime, CancellationToken cancellationToken)
        {
            if (maintainTime <= 0 || maintainTime <= GameTime.Time)
                return;

            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                var delay = maintainTime - GameTime.Time;
                var tcs = new UniTaskCompletionSource<bool>();
                var data = new UILoginConfirmData
                {
                    Title = "Text_System_Maintain_Title",
                    Content = "Text_System_Maintain_Content",
                    OnConfirm = () => tcs.TrySetResult(true),
                    OnCancel = () => tcs.TrySetResult(false),
                    ConfirmText = "Text_Brn_Confirm",
                    CountDownTime = delay,
                    ShowCloseBtn = false,
                    ShowAnnouncement = true,
                };
                WndMgr.Show<UITimeOutPopup>(data);
                await tcs.Task;
                cancellationToken.ThrowIfCancellationRequested();
                if (delay > 5000)
                {
                    await UniTask.Delay(TimeSpan.FromSeconds(5), false, PlayerLoopTiming.Update, cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();
                    ConnectServer();
                }
            }
            catch (Exception e)
            {
                D.I?.InfoFormat("CheckEntranceOpenTimeAsync: {0}", e.ToString());
            }
        }

        private void CancelMaintain()
        {
            var cts = mCtsMaintain;
            if (cts != null)
            {
                mCtsMaintain = null;
                cts.Cancel();
                cts.Dispose();
            }
        }

        private void CancelProgress()
        {
            var cts = mCtsProgress;
            if (cts != null)
            {
                mCtsProgress = null;
                cts.Cancel();
                cts.Dispose();
            }
        }
    }
}
