/*
 * Runs the login handshake once the boot entity's data arrives: InitFromData calls Login, which
 * builds a LoginReq from TgsHelper's account session plus device and client details, then sends it
 * as a game message. If the request lacks a server or player ID, it disconnects and restarts app
 * startup instead of sending. OnLoginAckMsg records trace and debug info, then reacts to specific
 * error codes or, for a new player, traces registration. The constructor and OnDestroy set and
 * clear G.Boot.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GMDebug;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using Network;
using GARBEZO;
using GARBEZO.Localization;
using TGS;
using UI;
using Utils;
using BIAccountType = alteria.BIAccountType;
using ClientInfo = alteria.ClientInfo;

namespace Logic
{
    public class ClientBoot : ClientEntity
    {
        public ClientBoot()
        {
            // G.Boot points at this instance until OnDestroy clears it, which happens after
            // base.OnDestroy has marked the entity destroyed.
            G.Boot = this;
            D.I?.Info("Create ClientBoot");
        }

        public override void InitFromData(byte[] entityData)
        {
            base.InitFromData(entityData);
            // Login runs after base initialization, and its send goes through SendGameMsg, which
            // drops the message if the entity is already destroyed.
            Login();
        }

        public override void OnDestroy()
        {
            D.I?.Info("Destroy ClientBoot");
            base.OnDestroy();
            G.Boot = null;
        }

        LoginReq CreateLoginReq()
        {
            LoginReq req = new LoginReq
            {
                accountToken = Singleton<TgsHelper>.Instance.AccountToken,
                accountID = Singleton<TgsHelper>.Instance.GetAccountID(),
                jwt = Singleton<TgsHelper>.Instance.Jwt,
                serverID = Singleton<TgsHelper>.Instance.GetLoginServerID(),
                playerID = Singleton<TgsHelper>.Instance.GetLoginPlayerID(),
            };
            // Outside production, a non-empty FastLoginPlayerID preference replaces the player ID
            // from TgsHelper. An empty value keeps the TgsHelper ID.
            if (AppInfos.EnvType != EnvironmentType.Production)
            {
                var playerID = UnityEngine.PlayerPrefs.GetString("FastLoginPlayerID", "");
                if (!string.IsNullOrEmpty(playerID))
                {
                    req.playerID = long.Parse(playerID);
                }
            }

            req.cInfo = GetClientInfo();
            // Each request gets a fresh session ID, formatted as 32 hex digits with no hyphens.
            req.cInfo.sessionID = System.Guid.NewGuid().ToString("N");
            // msgVer and tableDataVer are repeated in the literal that OnLoginAckMsg writes to
            // DevelopTools.ClientInfoStr, so changing one means changing both.
            req.cInfo.scriptVer = 7;
            req.cInfo.msgVer = 2578;
            req.cInfo.tableDataVer = 17021;
            req.cInfo.accountID = req.accountID;
            req.biAccountType = this.GetBIAccountType(Singleton<TgsHelper>.Instance.LoginPlatform);
            // PatchVersion is used when it parses as an int. Otherwise BuildVersion is tried, and
            // if neither parses, TryParse leaves 0. For example, "12" gives 12, while "1.2" falls
            // back to BuildVersion.
            if (!int.TryParse(AppInfos.PatchVersion, out var izieInt))
            {
                int.TryParse(AppInfos.BuildVersion, out izieInt);
            }

            req.cInfo.patchVer = izieInt;

            D.I?.Info($"CreateLoginReq: playerId: {req.playerID}, serverId: {req.serverID}");
            // The SDK user ID is the final player ID, including any fast-login override.
            Singleton<SdkManager>.Instance.SetUserID(req.playerID.ToString());
            var info = req.cInfo;
            // The network trace gets login type 0 and the same client IP for both IP arguments.
            var loginType = 0;
            var ip1 = info.IP;
            var ip2 = ip1;
            Singleton<TgsHelper>.Instance.TraceClientNetworkInfo(info.platform, info.osVersion, info.localCountry, info.localLanguage, info.networkType, loginType, ip1, ip2);
            return req;
        }

        /// <summary>
        /// Guest and any platform not listed both map to Default.
        /// </summary>
        BIAccountType GetBIAccountType(Login.Platform platform)
        {
            switch (platform)
            {
                case TGS.Login.Platform.Apple: return BIAccountType.Apple;
                case TGS.Login.Platform.Guest: return BIAccountType.Default;
                case TGS.Login.Platform.Google: return BIAccountType.Google;
                case TGS.Login.Platform.Facebook: return BIAccountType.Facebook;
                default: return BIAccountType.Default;
            }
        }

        ClientInfo GetClientInfo()
        {
            // The debug fields default to 0 and empty, so in production flags, flagSecret and
            // loginPlayerId are always sent as 0, empty and 0.
            var flags = 0;
            var fastLoginKey = "";
            long fastLoginPlayerID = 0;
            if (AppInfos.EnvType != EnvironmentType.Production)
            {
                flags = UnityEngine.PlayerPrefs.GetInt("LoginFlag", flags);
                fastLoginKey = UnityEngine.PlayerPrefs.GetString("FastLoginKey", fastLoginKey);

                // The bit with value 2 in LoginFlag makes loginPlayerId the TgsHelper login player
                // ID. All flag bits are still sent unchanged in flags.
                if ((flags & 2) != 0)
                {
                    fastLoginPlayerID = Singleton<TgsHelper>.Instance.GetLoginPlayerID();
                }
            }
            var entranceInfo = Singleton<TgsHelper>.Instance.GetEntranceInfo();
            // The log shows the fast-login key only as "***" when one is set.
            D.I?.Info($"GetClientInfo: bundleID: {AppInfos.BundleID}, clientIP: {entranceInfo.ClientIP}, isoCode: {entranceInfo.IsoCode}, loginPlayerId: {fastLoginPlayerID}, flagSecret: {(string.IsNullOrEmpty(fastLoginKey) ? "" : "***")}, debugFlags: {flags}");
            // localCountry falls back to the device locale when the entrance IsoCode is null, and
            // on a simulator androidID is a fixed string instead of the device value.
            return new ClientInfo
            {
                openUDID = Singleton<TgsHelper>.Instance.GetUdid(),
                platform = PlatformUtil.GetPlatformName(),
                bundleID = AppInfos.BundleID,
                version = AppInfos.Version,
                osVersion = Foundation.OSVersion(),
                deviceName = Foundation.DeviceInfo(),
                publisherChannel = PlatformUtil.GetPublishChannelCode().ToString(),
                localCountry = entranceInfo.IsoCode ?? Foundation.LocaleCountryCode(),
                localLanguage = LocalizationMgr.CurrentLanguage.ToLower(),
                deviceState = PlatformUtil.GetDeviceState().ToString(),
                isSimulator = Singleton<TgsHelper>.Instance.IsSimulator ? 1 : 0,
                IP = entranceInfo.ClientIP,
                idfa = Foundation.IOSAdvertisingID(),
                idfv = Foundation.IOSVendorID(),
                googleAid = TFOpenUDID.GetGAID(),
                androidID = Singleton<TgsHelper>.Instance.IsSimulator ? "FakeWin32AndroidID" : TFOpenUDID.GetAndroidID(),
                deviceID = UnityEngine.SystemInfo.deviceUniqueIdentifier,
                macAddr = NetHelper.GetMacAddress(),
                latitude = Foundation.Latitude(),
                longitude = Foundation.Longitude(),
                altitude = Foundation.Altitude(),
                networkType = Foundation.CurrentNetworkName(),
                thirdPartDeviceID = Singleton<SdkManager>.Instance.GetAdid() ?? string.Empty,
                build = AppInfos.Version,
                newOpenUDID = string.Empty,
                deviceToken = Singleton<SdkManager>.Instance.DevicePushToken ?? string.Empty,
                deviceType = Singleton<SdkManager>.Instance.DevicePushType ?? string.Empty,
                flagSecret = fastLoginKey,
                flags = flags,
                loginPlayerId = fastLoginPlayerID,
                firebaseInstanceID = Singleton<SdkManager>.Instance.FirebaseInstanceID,
            };
        }

        void Login()
        {
            Singleton<SdkManager>.Instance.TraceApplicationLog("ClientBoot_Login", null);
            var req = CreateLoginReq();
            // A zero server ID or a zero player ID aborts the login: the request is not sent, the
            // connection is closed and startup runs again.
            if (req.serverID == 0 || req.playerID == 0)
            {
                D.I?.Error($"Login serverID is 0", true);
                Singleton<NetManager>.Instance.Disconnect("LoginFailed_ServerIDIs0");
                GameApp.I.StartupAsync().Forget();
                return;
            }
            SendGameMsg(req);
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnLoginAckMsg(LoginAck ack)
        {
            D.I?.Info($"OnLoginAckMsg {ack.errCode}");
            Dictionary<string, string> traceData = new Dictionary<string, string>
            {
                {"errCode", ack.errCode.ToString()},
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("ClientBoot_OnLoginAck", traceData);

            // This literal repeats the msgVer and tableDataVer values set in CreateLoginReq.
            DevelopTools.ClientInfoStr = "dataVer: 17021, msgVer: 2578";
            DevelopTools.ServerInfoStr = ack.serverInfo.ServerInfoStr;
            // GM command info is applied before the error code is checked, so it is set even on a
            // failed login.
            if (ack.cmdInfos != null)
            {
                Singleton<GMDebug.GMDebug>.Instance.SetServerGMInfos(ack.cmdInfos);
            }
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                // On a version or patch mismatch, a message box offers a game restart and the
                // ReconnectedManager singleton is destroyed.
                if ((ErrorCode)ack.errCode == ErrCode.ErrCodeVersionNotMatchErr || (ErrorCode)ack.errCode == ErrCode.ErrCodePatchVersionNotMatch)
                {
                    UIHelper.ShowMsgBoxSingle("Text_System_Promot_title",
                        "Text_Update_Tips", PlatformUtil.RestartGame);
                    Singleton<ReconnectedManager>.Destroy();
                }

                if ((ErrorCode)ack.errCode == ErrCode.ErrCodeRobotLoginForbidden)
                {
                    M.ClearFastLoginFlags(true);
                }

                // JWT failure is the only branch that returns early: it logs out, disconnects and
                // runs startup again.
                if ((ErrorCode)ack.errCode == ErrCode.ErrCodeJWTVerifyFail)
                {
                    Singleton<TgsHelper>.Instance.Logout(null);
                    Singleton<NetManager>.Instance.Disconnect($"LoginFailed_{ack.errCode}");
                    GameApp.I.StartupAsync().Forget();
                    return;
                }

                if ((ErrorCode)ack.errCode == ErrCode.ErrCodeIpNotInWhiteList)
                {
                    UIHelper.ShowMsgBoxSingle("", "Text_ErrCodeIpNotInWhiteList");
                }
            }
            else
            {
                // New-player tracing runs only on a successful login.
                if (ack.isNewPlayer)
                {
                    Singleton<SdkManager>.Instance.TraceRegister();
                    Singleton<FirebaseEventHelper>.Instance.CheckFirstLogin5MinEvent();
                }
            }
        }
    }
}
