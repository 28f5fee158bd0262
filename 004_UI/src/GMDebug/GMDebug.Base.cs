/*
 * Turns typed debug commands into actions. Methods marked with GMHandler are found by scanning
 * this class. DispatchGM parses a command line and normalizes its name to a lowercase gm-prefixed
 * key. Depending on the scope recorded for that name, it then runs the local handler, forwards the
 * raw text to the server, or does both. Awake seeds every scanned command with the Client scope,
 * and SetServerGMInfos later adds or overrides entries with Server or Admin scope, so it only
 * takes effect after Awake. The two command dictionaries are filled together and also feed the
 * help text rebuilt by InitHelp.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.GM;
using GameEvent;
using GameState;
using Logic;
using alteria;
using GARBEZO;
using GameCommon.Cfg;
using UI;
using UI.Guide;
using GARBEZO.Google.Protobuf;
using Newtonsoft.Json;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Map;
using Cinemachine;
using Render;
using Extend;
using EasyBuildSystem.Features;
using GameCommon.Const;
using Render.Effect;
using Render.Expedition;
using Network;
using TGS;
using GameCommon.Numeric;
using System.Reflection;
using Announce;
using Render.Expedition.Tile;
using Render.Expedition.Mist;
using GameCommon.Task;
using UnityEngine.Pool;
using Firebase.Analytics;
using GARBEZO.Feval;
using UnityEngine.Diagnostics;
using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine.Profiling;
using Unity.Profiling;
using GameCommon.Pool;
using GameCommon.Troop;
using GARBEZO.Optimization;
using UnityEngine.Rendering;
using Utils;

namespace GMDebug {
    public partial class GMDebug : Singleton<GMDebug>, IScannable {
        /// <summary>
        /// Parameter description per command name. Awake replaces it with the dictionary returned
        /// by the handler manager, and server entries are merged in later. DispatchGM also uses
        /// membership here to decide whether a command may be forwarded to the server.
        /// </summary>
        private Dictionary<string, string> mCmdParamInfos = new Dictionary<string, string>();
        /// <summary>
        /// Where each command runs. Client runs the local handler only, ClientSendOnly runs it and
        /// also forwards, and Server or Admin are only forwarded to the server.
        /// </summary>
        private Dictionary<string, GMScopeType> mGMScopes = new Dictionary<string, GMScopeType>();
        /// <summary>
        /// Tab-separated listing printed by the help command; InitHelp rebuilds it whenever the
        /// command set changes.
        /// </summary>
        private string mHelpInfo = "";
        /// <summary>
        /// Maps a fragment of a UI root child's name to the child paths that GMHideUIMainNode and
        /// GMShowUIMainNode fade out or back in. A key matches the first root child whose name
        /// contains it.
        /// </summary>
        private Dictionary<string, List<string>> HidePathList = new Dictionary<string, List<string>>
        {
            { "UIMain", new List<string>() { "content/RechargeBtn", "content/Left_list" } },
            { "UITopResource", new List<string>() { "content" } }
        };


        /// <summary>
        /// Works only in a debug build outside the Product environment. It clears fast-login flags,
        /// gives the SDK a new device-ID suffix from a fresh GUID in N format (32 hex digits, no
        /// hyphens), logs out, resets the universal UDID and disconnects. Startup then runs again
        /// under the new identifier.
        /// </summary>
        [GMHandler(GMMenuType.Character, "[角色_账号]随机新建账号")]
        private void GMCreateNewAccount() {
            if (!AppInfos.IsDebug || AppInfos.EnvType == EnvironmentType.Product) {
                D.I?.Debug("只有测试环境才能使用");
                return;
            }
            M.ClearFastLoginFlags();
            TgsHelper.Instance.CreateNewUdidSuffix(Guid.NewGuid().ToString("N"));
            TgsHelper.Instance.Logout();
            TgsHelper.Instance.SetUniversalUdid("");
            NetManager.Instance.Disconnect("SwitchAccount");
            // Startup is fired without awaiting, so the handler returns before the restart
            // finishes.
            GameApp.I.StartupAsync().Forget();
        }

        /// <summary>
        /// Stores the target player ID as a fast-login flag and restarts startup. IDs of zero or
        /// below, and the current player's own ID, are ignored.
        /// </summary>
        [GMHandler(GMMenuType.Character, "[角色_账号]快速登录账号登录")]
        private void GMFastLogin(long playerId) {
            if (!AppInfos.IsDebug || AppInfos.EnvType == EnvironmentType.Product) {
                D.I?.Debug("只有测试环境才能使用");
                return;
            }
            if (playerId <= 0 || playerId == G.PlayerID) {
                return;
            }
            M.CreateFastLoginFlags(playerId.ToString());
            NetManager.Instance.Disconnect("SwitchAccount");
            TgsHelper.Instance.Logout();
            GameApp.I.StartupAsync().Forget();
        }

        /// <summary>
        /// Logs in as a robot account by UDID by calling LoginAccount with checkRobot true; no
        /// environment guard is applied on this path.
        /// </summary>
        [GMHandler(GMMenuType.Character, "[角色_账号]登录Robot账号RobotUdid")]
        private void GMLoginRobotAccountByUdid(string robotUdid) {
            LoginAccount(robotUdid, true);
        }

        /// <summary>
        /// Shared switch path. An empty UDID, or a false result from M.LoginOtherAccount, stops it
        /// before anything is torn down. Otherwise the connection is dropped, the SDK logs out and
        /// startup runs again.
        /// </summary>
        private void LoginAccount(string udid, bool checkRobot) {
            if (string.IsNullOrEmpty(udid)) {
                return;
            }
            if (!M.LoginOtherAccount(udid, checkRobot)) {
                return;
            }
            NetManager.Instance.Disconnect("SwitchAccount");
            TgsHelper.Instance.Logout();
            GameApp.I.StartupAsync().Forget();
        }

        /// <summary>
        /// Removes the stored fast-login flags, passing true through to M.ClearFastLoginFlags, and
        /// restarts startup; test environments only.
        /// </summary>
        [GMHandler(GMMenuType.Character, "[角色_账号]快速登录账号清除")]
        private void GMClearFastLogin() {
            if (!AppInfos.IsDebug || AppInfos.EnvType == EnvironmentType.Product) {
                D.I?.Debug("只有测试环境才能使用");
                return;
            }
            M.ClearFastLoginFlags(true);
            NetManager.Instance.Disconnect("SwitchAccount");
            TgsHelper.Instance.Logout();
            GameApp.I.StartupAsync().Forget();
        }

        [GMHandler(GMMenuType.Character, "[程序_打印]打印UDID")]
        private void GMPrintUdid() {
            D.I?.Info($"UDID = {TgsHelper.Instance.GetUdid()}");
        }

        /// <summary>
        /// Sends the tgsapprovedudid GM command linking this device's UDID to another player ID.
        /// For player 1234 the text becomes 'tgsapprovedudid &lt;udid&gt; 1234'. In a non-test
        /// environment, or for an invalid or own ID, it returns without logging anything.
        /// </summary>
        [GMHandler(GMMenuType.Character, "[角色_账号]TGS万能账号切换客户端(有效期6H)")]
        private void GMClientApprovedUdid(long playerId) {
            if (!AppInfos.IsDebug || AppInfos.EnvType == EnvironmentType.Product) {
                return;
            }
            if (playerId <= 0 || playerId == G.PlayerID) {
                return;
            }
            var udid = TgsHelper.Instance.GetUdid();
            var cmdName = "tgsapprovedudid";
            var value = $"{cmdName} {udid} {playerId}";
            // Sends with sequence number 0; nothing is sent when there is no current player.
            G.Player?.GetMeta<BasicMeta>().SendGmCmd(cmdName, value, 0, true);
        }


        [GMHandler(GMMenuType.Character, "[角色_账号]SDK账号登出")]
        private void GMSDKLogout() {
            TgsHelper.Instance.Logout();
        }
        [GMHandler(GMMenuType.Character, "[角色_账号]SDK账号查询")]
        private void GMFindAccount() {
            TgsHelper.Instance.FindAccount();
        }


        /// <summary>
        /// Persists "beta" through AppInfos.SaveTrickConfig and then restarts the game; if already
        /// on Beta it only warns.
        /// </summary>
        [GMHandler(GMMenuType.Character, "[角色_账号]切换到Beta环境")]
        private void GMSwitchToBeta() {
            if (AppInfos.EnvType == EnvironmentType.Beta) {
                D.I?.Warn("已经是Beta环境", true);
                return;
            }
            AppInfos.SaveTrickConfig("beta");
            SwitchAccountEnvAsync().Forget();
        }

        [GMHandler(GMMenuType.Character, "[角色_账号]切换到Dev环境")]
        private void GMSwitchToDev() {
            if (AppInfos.EnvType == EnvironmentType.Dev) {
                D.I?.Warn("已经是Dev环境", true);
                return;
            }
            AppInfos.SaveTrickConfig("dev");
            SwitchAccountEnvAsync().Forget();
        }

        /// <summary>
        /// Restarts the game through PlatformUtil. The method contains no await, so it runs
        /// synchronously when called.
        /// </summary>
        private async UniTaskVoid SwitchAccountEnvAsync() {
            PlatformUtil.RestartGame();
        }

        /// <summary>
        /// Flips the global stat display flag each time it runs.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_性能]显示性能开关")]
        private void GMShowStat() {
            DevelopTools.StatSwitch = !DevelopTools.StatSwitch;
        }

        [GMHandler(GMMenuType.Character, "[程序_打印]打印玩家UID")]
        private void GMUID() {
            var uid = G.Player?.GetMeta<BasicMeta>().UID ?? 0;
            D.I?.Debug($"UID:{uid}");
        }

        [GMHandler(GMMenuType.Character, "[程序_打印]打印登录玩家ID")]
        private void GMLoginPlayerID() {
            D.I?.Debug($"LoginPlayerID:{TgsHelper.Instance.GetLoginPlayerID()}");
        }

        [GMHandler(GMMenuType.Character, "[程序_打印]打印玩家海域")]
        private void GMSeaArea() {
            // Raw values are cast to SeaAreaFlag so the log shows flag names; with no player, both
            // print as the zero value.
            var originSeaArea = (SeaAreaFlag)(G.Player?.GetMeta<BasicMeta>().OriginSeaArea ?? 0);
            var seaArea = (SeaAreaFlag)(G.Player?.GetMeta<BasicMeta>().SeaArea ?? 0);
            D.I?.Debug($"OriginSeaArea:{originSeaArea}, SeaArea:{seaArea}");
        }

        [GMHandler(GMMenuType.Character, "[程序_打印]打印联盟ID")]
        private void GMPrintUnionID() {
            var unionID = G.Player?.GetMeta<UnionMeta>().UnionID ?? 0;
            D.I?.Debug($"unionID:{unionID}");
        }

        /// <summary>
        /// Rejects any code not in the localization manager's language list, such as a misspelled
        /// code. After a successful change, the connection is dropped only once the asynchronous
        /// language switch has completed.
        /// </summary>
        [GMHandler(GMMenuType.Character, "[程序_语言]切换语言")]
        private void GMLang(string lang) {
            if (!GARBEZO.Localization.LocalizationMgr.Languages.Contains(lang)) {
                D.I?.Debug("不支持的语言:" + lang);
                return;
            }

            UIHelper.ChangeLanguageAsync(lang)
                .ContinueWith(() => {
                    NetManager.Instance.Disconnect("ChangeLanguage");
                });
        }


        [GMHandler(GMMenuType.Character, "[程序_链接]主动与服务器断开连接")]
        private void GMDisconnect() {
            NetManager.Instance.Disconnect("ManualDisconnect");
        }


        [GMHandler(GMMenuType.GuideTask, "[系统_引导]触发引导TriggerID")]
        private void GMTriggerGuide(int triggerID) {
            UIGuideMgr.Instance.CancelToken();
            UIGuideMgr.Instance.DoTriggerGuide(triggerID);
        }

        /// <summary>
        /// Logs the activity IDs of one activity type (20 by default) as a comma-separated list;
        /// requires a current player.
        /// </summary>
        [GMHandler(GMMenuType.Activity, "[活动_活动]打印当前活动IDs")]
        private void GMPrintActivityIDsByType(int activityType = 20) {
            var actvIds = G.Player.GetMeta<ActivityMeta>().GetActivityIdsByType(activityType);
            D.I?.InfoFormat("GMPrintActivityIDsByType actvType: {0}, actvIds: {1}", activityType, string.Join(",", actvIds));
        }

        [GMHandler(GMMenuType.GuideTask, "[系统_引导]触发引导ActionID")]
        private void GMActionGuide(int actionID) {
            UIGuideMgr.Instance.CancelToken();
            UIGuideMgr.Instance.DoActionGuide(actionID);
        }

        /// <summary>
        /// Persists the choice under GuideLogEnable and also applies it to the guide manager for
        /// the current session.
        /// </summary>
        [GMHandler(GMMenuType.GuideTask, "[引导_日志]是否打开引导日志")]
        private void GMEnableGuideLog(bool enable) {
            GamePlayerPrefs.Set("GuideLogEnable", enable);
            UIGuideMgr.SetEnableGuideLog(enable);
        }

        [GMHandler(GMMenuType.Performance, "[程序_性能]显示性能分级")]
        private void GMShowRQ() {
            GameQuality.ShowRenderQuality();
        }

        /// <summary>
        /// Toggles the stored debug-UI flag and broadcasts the new value through SwitchDebugUI.
        /// </summary>
        [GMHandler(GMMenuType.GuideTask, "[程序_性能]切换DebugUI的显示")]
        private void GMDebugUI() {
            PanelTabRecord.TabIndex.ShowGM = !PanelTabRecord.TabIndex.ShowGM;
            EventMgr.I.FireEvent(TEventType.SwitchDebugUI, PanelTabRecord.TabIndex.ShowGM);
        }

        /// <summary>
        /// Deliberately crashes the process with the access-violation category through Unity's
        /// diagnostics utility.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_性能]强制Crash")]
        private void GMCrash() {
            UnityEngine.Diagnostics.Utils.ForceCrash(ForcedCrashCategory.AccessViolation);
        }


        #region 建筑
        /// <summary>
        /// Adds discount score for a building ID directly on the client-side building meta.
        /// </summary>
        [GMHandler(GMMenuType.Growth, "[成长_建筑]增加建筑折扣积分", GMScopeType.ClientSendOnly)]
        private void GMAddBuildingScore(int buildingID, int score) {
            G.Player.GetMeta<BuildingMeta>().AddBuildingScore(buildingID, score);
        }
        #endregion
        #region 调试

        [GMHandler(GMMenuType.Performance, "[程序_性能]相机调试")]
        private void GMCameraDebug() {
            WndMgr.Show<CameraDebug>();
        }

        /// <summary>
        /// Splits on commas and silently drops pieces that are not integers, so '3,x,5' shows rules
        /// 3 and 5. An empty string yields no IDs.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_UI]显示RuleTip: 以逗号分割")]
        private void GMShowRuleDesc(string ruleIdString) {
            var ruleIdStrArray = ruleIdString.Split(',');
            var ruleIdList = new List<int>(ruleIdStrArray.Length);
            foreach (var ruleId in ruleIdStrArray) {
                if (int.TryParse(ruleId, out var idNum)) {
                    ruleIdList.Add(idNum);
                }
            }
            UIHelper.ShowRuleTips(ruleIdList);
        }

        [GMHandler(GMMenuType.Soldier, "[成长_士兵]测试士兵受伤")]
        private void GMTestSoldierHurt() {
            TroopUtils.TestSoldierHurt();
        }

        /// <summary>
        /// taskType 0 looks up a guide task config and 1 looks up a daily task config; any other
        /// value does nothing.
        /// </summary>
        [GMHandler(GMMenuType.GuideTask, "[系统_跳转]测试功能跳转")]
        void GMFunctionJump(int taskType, int taskCfgID) {
            if (taskType == 0) {
                GameApp.I.GetModule<FunctionJump>().TaskJump(CGuideTask.I(taskCfgID));
            } else if (taskType == 1) {
                GameApp.I.GetModule<FunctionJump>().TaskJump(CDailyTask.I(taskCfgID));
            }
        }

        [GMHandler(GMMenuType.Performance, "[程序_性能]测试ExpireQueue")]
        private void GMTestExpireQueue() {
            ExpireQueueTest.Test();
        }

        [GMHandler(GMMenuType.System, "[程序_显示]是否显示海域名字")]
        private void GMShowSeaAreaInfo(bool show) {
            // Stored as 1 or 0 in PlayerPrefs; the two handlers after this one follow the same
            // pattern under their own keys.
            PlayerPrefs.SetInt("DebugShowSeaAreaName", show ? 1 : 0);
        }

        [GMHandler(GMMenuType.System, "[程序_显示]隐藏服务器ID")]
        private void GMHideServerID(bool enable) {
            PlayerPrefs.SetInt("DebugHideServerID", enable ? 1 : 0);
        }

        [GMHandler(GMMenuType.System, "[程序_显示]是否显示UTC时间")]
        private void GMShowUTCTime(bool show) {
            PlayerPrefs.SetInt("DebugShowUTCTime", show ? 1 : 0);
        }

        /// <summary>
        /// Casts the raw integer to FunctionJumpType without a range check and jumps with no
        /// parameters.
        /// </summary>
        [GMHandler(GMMenuType.GuideTask, "[程序_跳转]测试功能跳转")]
        private void GMJump(int type) {
            GameApp.I.GetModule<FunctionJump>().Jump((FunctionJumpType)type, null);
        }

        /// <summary>
        /// Wraps one named integer in a dictionary, so name 'id' with value 5 becomes { id: 5 }.
        /// </summary>
        [GMHandler(GMMenuType.GuideTask, "[程序_跳转]测试功能跳转(带参数)")]
        private void GMJumpWithParam(int type, string paramName, int paramValue) {
            var dict = new Dictionary<string, object>() { { paramName, paramValue } };
            GameApp.I.GetModule<FunctionJump>().Jump((FunctionJumpType)type, dict);
        }

        /// <summary>
        /// Draws a grid over a fixed 7200 by 7200 area; cellSize defaults to 5.
        /// </summary>
        [GMHandler(GMMenuType.System, "[程序_辅助]显示场景网格")]
        private void GMShowSceneGrid(int cellSize = 5) {
            SceneGridDrawer.Show(7200, 7200, cellSize);
        }

        [GMHandler(GMMenuType.System, "[程序_辅助]隐藏场景网格")]
        private void GMHideSceneGrid() {
            SceneGridDrawer.Hide();
        }

        [GMHandler(GMMenuType.System, "[程序_辅助]显示集结怪场景网格")]
        private void GMShowRallyMonsterGrid() {
            RallyMonsterGridDrawer.Show();
        }

        [GMHandler(GMMenuType.System, "[程序_辅助]隐藏集结怪场景网格")]
        private void GMHideRallyMonsterGrid() {
            RallyMonsterGridDrawer.Hide();
        }

        /// <summary>
        /// Sends a GET to a fixed external address and logs the result code. With UniTask, awaiting
        /// the request throws when it fails, so failures are logged from the catch block instead.
        /// </summary>
        [GMHandler(GMMenuType.System, "[程序_网络]测试弱网情况下的网络请求")]
        private async UniTaskVoid GMTestNetwork() {
            D.I?.Debug("开始网络请求");
            try {
                var www = UnityEngine.Networking.UnityWebRequest.Get("http://www.baidu.com");
                await www.SendWebRequest();
                D.I?.Debug($"网络请求结果: {www.result}");
            } catch (Exception e) {
                D.I?.Error($"网络请求异常: {e}");
            }
        }

        /// <summary>
        /// Looks up Unity's non-public static Application.CallLowMemory by reflection and invokes
        /// it with Critical usage. If the method cannot be found, nothing happens.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_性能]触发低内存事件")]
        private void GMLowMemory() {
            var method = typeof(UnityEngine.Application).GetMethod("CallLowMemory", BindingFlags.NonPublic | BindingFlags.Static);
            method?.Invoke(null, new object[] { ApplicationMemoryUsage.Critical });
        }

        /// <summary>
        /// Simulates an app pause or resume. The SDK manager is told first, then ApplicationPause
        /// is fired with the same flag.
        /// </summary>
        [GMHandler(GMMenuType.System, "[程序_辅助]触发引用暂停事件")]
        private void GMFireApplicationPause(bool pauseStatus) {
            if (pauseStatus) {
                SdkManager.Instance.OnAppPause();
            } else {
                SdkManager.Instance.OnAppResume();
            }
            EventMgr.I.FireEvent(TEventTypeCCommon.ApplicationPause, pauseStatus);
        }

        [GMHandler(GMMenuType.Performance, "[程序_性能]打印对象池统计信息")]
        private void GMLogObjectPoolStats() {
            D.I?.Debug(ObjectPoolStats.Instance.GetStats());
        }

        [GMHandler(GMMenuType.Performance, "[程序_应用]打开应用内评价")]
        private void GMInAppReview() {
            UIHelper.OpenAppReview();
        }

        [GMHandler(GMMenuType.Performance, "[程序_公告]拉取公告信息")]
        private void GMReqPullAnnouncements() {
            AnnounceMgr.Instance.ReqPullAnnouncements();
        }

        /// <summary>
        /// Changes the weather only while the current game state is the fishing state; otherwise it
        /// does nothing.
        /// </summary>
        [GMHandler(GMMenuType.System, "[钓鱼_天气]设置钓鱼天气")]
        private void GMFishingWeather(bool day) {
            if (GameApp.I.GetModule<GameStateModule>().CurState is GSFishing gs) {
                gs.SetWeather(day);
            }
        }

        /// <summary>
        /// Input must be valid Base64 or Convert.FromBase64String throws; the decoded bytes go to
        /// the proto parser.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_打印]解析无法正常解析的消息")]
        private void GMBase64StringBytesToMsg(string data) {
            ProtoUtility.BytesToMsg(Convert.FromBase64String(data));
        }
        
        /// <summary>
        /// Round-trips a batch update holding one entry (resource 1, count 100) through MsgToBytes
        /// and BytesToMsg. It logs both messages as indented JSON together with the encoded length,
        /// so encoding and decoding can be compared.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_打印]测试消息编译和解析")]
        private void GMTestProtoMsg() {
            var msg = new ResBatchUpdatedNtf();
            msg.resUpdatedNtfList.Add(new ResUpdatedNtf() {
                resID = 1,
                resCount = 100
            });
            var bytes = ProtoUtility.MsgToBytes(msg, false, true);
            var bcMsg = ProtoUtility.BytesToMsg(bytes);
            D.I?.InfoFormat("原始消息: {0}\n 编码字节长度: {1}\n 解析消息: {2}",
                JsonConvert.SerializeObject(msg, Formatting.Indented),
                bytes.Length,
                JsonConvert.SerializeObject(bcMsg, Formatting.Indented));

        }

        /// <summary>
        /// Takes the message bytes as decimal strings, one per byte; each must convert to 0–255 or
        /// Convert.ToByte throws. If the message is a wrapper, its inner msgData is parsed a second
        /// time and logged as well; otherwise the wrapper text stays empty.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_打印]打印Gate溢出消息")]
        private void GMPrintGateFullMsgInfo(List<string> data) {
            var msgData = data.Select(s => Convert.ToByte(s)).ToArray();
            var msg = ProtoUtility.BytesToMsg(msgData);
            if (msg == null) {
                D.I?.Error("无法解析消息");
                return;
            }
            var msgContent = JsonConvert.SerializeObject(msg, Formatting.Indented);
            var wrapper = "";
            if (msg is IWrapperMessage wrapperMsg) {
                wrapper = JsonConvert.SerializeObject(ProtoUtility.BytesToMsg(wrapperMsg.msgData), Formatting.Indented);
            }
            D.I?.InfoFormat("消息名称: {0}\n msg: {1}\n wrapperMsg: {2}",
                ProtoUtility.GetMsgName(msg), msgContent, wrapper);
        }

        [GMHandler(GMMenuType.BlackMarket, "[黑市]测试N局鉴定数据")]
        private void GMBlackMarketTestIdentify(int round, int count, int decision, int targetSeries = 0) {
            G.Player.GetMeta<BlackMarketMeta>().BlackMarketTestIdentify(round, count, decision, targetSeries);
        }

        /// <summary>
        /// Sends msgCount numbered messages to each union member, with the default 50 ms gap
        /// between messages.
        /// </summary>
        [GMHandler(GMMenuType.Mail, "[邮聊_聊天]全体联盟成员")]
        private void GMMsgToUnionDelay(int msgCount, string content) {
            SendMsgToUnionAsync(msgCount, content).Forget();
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_聊天]全体联盟成员1条无延迟")]
        private void GMMsgToUnion(string content) {
            SendMsgToUnionAsync(1, content, 0).Forget();
        }

        /// <summary>
        /// Messages the owner of every main-city unit in the current scene. Each player's sequence
        /// is started without awaiting, so players are messaged concurrently, whereas the union
        /// path finishes one member before starting the next. Needs a city and a unit system,
        /// otherwise it returns.
        /// </summary>
        [GMHandler(GMMenuType.Mail, "[邮聊_聊天]大地图附近玩家")]
        private void GMMsgToNearbyCityDelay(int msgCount, string content) {
            if (G.City == null) {
                return;
            }
            var cityComps = G.CurScene.GetSystem<UnitSystem>()?.GetUnitsByUnitType((int)UnitType.MainCity);
            if (cityComps == null) {
                return;
            }
            foreach (var cityUnit in cityComps) {
                var cityComp = cityUnit?.GetComponent<CityComp>();
                if (cityComp != null) {
                    SendMsgToPlayer(cityComp.PlayerID, content, msgCount, 50).Forget();
                }
            }
        }

        /// <summary>
        /// Same scan as GMMsgToNearbyCityDelay, but with exactly one message per city owner.
        /// </summary>
        [GMHandler(GMMenuType.Mail, "[邮聊_聊天]大地图附近玩家1条无延迟")]
        private void GMSendMsgToNearbyCity(string content) {
            if (G.City == null) {
                return;
            }
            var cityComps = G.CurScene.GetSystem<UnitSystem>()?.GetUnitsByUnitType((int)UnitType.MainCity);
            if (cityComps == null) {
                return;
            }
            foreach (var cityUnit in cityComps) {
                var cityComp = cityUnit?.GetComponent<CityComp>();
                if (cityComp != null) {
                    SendMsgToPlayer(cityComp.PlayerID, content, 1, 50).Forget();
                }
            }
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_聊天]到玩家")]
        private void GMSendMsgToPlayer(long playerID, string content, int msgCount) {
            SendMsgToPlayer(playerID, content, msgCount, 50).Forget();
        }


        /// <summary>
        /// Returns at once when the player has no union. Otherwise members other than the player
        /// are messaged one after another, with each send awaited, before completion is logged.
        /// </summary>
        private async UniTaskVoid SendMsgToUnionAsync(int msgCount, string content, int msgDelay = 50) {
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion) {
                return;
            }
            var unionMembers = G.Player.GetMeta<UnionMeta>().UnionMembers.Values;
            foreach (var member in unionMembers) {
                if (member.playerID != G.PlayerID) {
                    await SendMsgToPlayer(member.playerID, content, msgCount, msgDelay);
                }
            }
            D.I?.Info("SendMsgToUnion complete");
        }

        /// <summary>
        /// Opens or creates the private chat room named from the target player ID, then sends
        /// msgCount messages with the loop index appended to the content. For example, 'hi' with a
        /// count of 3 sends 'hi0', 'hi1' and 'hi2'. A delay of 0 or less sends them back to back
        /// without yielding.
        /// </summary>
        private async UniTask SendMsgToPlayer(long playerID, string content, int msgCount, int msgDelay) {
            var chatRoomName = (ChatRoomName)ChatUtils.GenerateChatAccount($"{playerID}");
            ChatRoomDataPackage dataPackage = null;
            // A missing room is registered as a new custom room owned by this player, and the data
            // package returned for it is kept.
            if (!ChatRoomNameHelper.IsExist(chatRoomName)) {
                var meta = G.Player.GetMeta<SocialMeta>();
                var privateChatRoom = new ChatRoom() { OwnerID = G.Player.GetMeta<BasicMeta>().UID, CreateTime = GameTime.Time, RoomName = chatRoomName, GroupType = ChatRoomType.CustomRoom };
                dataPackage = meta.AddPrivateChatRoom(privateChatRoom);
            } else if (dataPackage == null) {
                dataPackage = ChatRoomNameHelper.DetailDataGet(chatRoomName);
            }
            D.I?.Info($"SendMsgToUnion start to player {playerID}");
            // A null content becomes empty, so the messages read '0', '1' and so on.
            content ??= string.Empty;
            for (int i = 0; i < msgCount; i++) {
                // The package's LastSendTime is zeroed before every message, so each send starts
                // with no recorded previous send time.
                if (dataPackage != null) dataPackage.LastSendTime = 0;
                ChatRoomNameHelper.SendTextMessage(chatRoomName, content + i);
                if (msgDelay > 0) {
                    await UniTask.Delay(msgDelay);
                }
            }
            D.I?.Info($"SendMsgToUnion end to player {playerID}");
        }


        #endregion

        /// <summary>
        /// Scans this class for GMHandler methods, takes the handler manager's parameter dictionary
        /// as the command list and marks every command Client. A server list received later is
        /// merged on top by SetServerGMInfos.
        /// </summary>
        protected override void Awake() {
            HandlerManager.Instance.ScanGMHandler(typeof(GMDebug));
            mCmdParamInfos = HandlerManager.Instance.GetCmdParamsInfos();
            mGMScopes.Clear();
            foreach (var cmdName in mCmdParamInfos.Keys) {
                mGMScopes[cmdName] = GMScopeType.Client;
            }
            InitHelp();
        }

        /// <summary>
        /// Read-only views of the two command dictionaries, which reflect later server updates.
        /// </summary>
        public IReadOnlyDictionary<string, string> CmdParamInfos => mCmdParamInfos;
        public IReadOnlyDictionary<string, GMScopeType> GMScopes => mGMScopes;

        /// <summary>
        /// Entry point for a typed command; outside debug builds it does nothing unless
        /// forceExecute is set. A name starting with % carries a sequence number as its first
        /// argument, which must exist and be an integer or int.Parse throws. For example,
        /// '%addlevel 7 50' becomes sequence 7 and command 'addlevel 50'.
        /// </summary>
        public void DispatchGM(string cmd, bool forceExecute = false) {
            if (!forceExecute && !AppInfos.IsDebug) {
                return;
            }
            // A blank command stops here; the error text from ConvertRawCmd is not shown.
            if (!ConvertRawCmd(cmd, out var gmName, out var args, out var errorString)) {
                return;
            }
            var gmCmdSn = 0;
            if (gmName.StartsWith("%")) {
                gmName = gmName.Replace("%", "");
                gmCmdSn = int.Parse(args[0]);
                args.RemoveAt(0);
                cmd = gmName + " " + string.Join(" ", args);
            }
            // help is checked before lowercasing and prefixing, so only this exact spelling prints
            // the listing.
            if (gmName == "help") {
                D.I?.Info(mHelpInfo ?? "");
                return;
            }
            // Names are normalized so that 'AddLevel', 'addlevel' and 'gmaddlevel' all resolve to
            // 'gmaddlevel'.
            gmName = gmName.ToLower();
            if (!gmName.StartsWith("gm")) {
                gmName = "gm" + gmName;
            }
            // A name unknown to both the client scan and the server list stops here.
            if (!mGMScopes.TryGetValue(gmName, out var gmType)) {
                D.I?.Info("GM指令不存在: " + gmName);
                return;
            }
            var gmHandler = HandlerManager.Instance.GetGMHandler(typeof(GMDebug), gmName);
            // With a local handler, Client and ClientSendOnly run it here, and every scope other
            // than Client is also forwarded. ClientSendOnly therefore does both, while Server and
            // Admin only forward. The forwarded text is the original command, not the normalized
            // name.
            if (gmHandler != null) {
                if (gmType == GMScopeType.Client || gmType == GMScopeType.ClientSendOnly) {
                    // ExecuteClientGM is started without awaiting; handler errors are logged
                    // inside it.
                    ExecuteClientGM(gmHandler, args);
                }
                if (gmType != GMScopeType.Client && mCmdParamInfos.ContainsKey(gmName)) {
                    SendGmCmdToServer(cmd, gmName, gmCmdSn, gmType);
                }
                return;
            }
            // With no local handler, a name the server listed is forwarded as is.
            if (mCmdParamInfos.ContainsKey(gmName)) {
                SendGmCmdToServer(cmd, gmName, gmCmdSn, gmType);
                return;
            }
            try {
                // Feval库会将 **2表达式解析为^ **被解析为求幂函数是后面跟括号才能够解析
                var regPattern = @"[\*\&\/]";
                // Otherwise the whole text is evaluated as an expression after every *, & and / is
                // stripped. Evaluation errors are logged as text rather than thrown.
                cmd = Regex.Replace(cmd, regPattern, "");
                var result = EvaluationService.Evaluate(cmd);
                var resultStr = result == null ? "null" : result.ToString();
                D.I?.Info(resultStr);
            } catch (Exception e) {
                D.I?.Info(e.ToString());
            }
        }

        /// <summary>
        /// Runs a handler with the string arguments and awaits it, so both synchronous throws and
        /// asynchronous failures are caught and logged.
        /// </summary>
        async Task ExecuteClientGM(GMHandlerEntry entry, List<string> cmdArgs) {
            try {
                await entry.ExecuteAsync(this, cmdArgs);
            } catch (Exception e) {
                D.I?.ErrorFormat("ExecuteClientGM error: {0}", e);
            }
        }

        /// <summary>
        /// Forwards the raw command with its name and sequence number. The last flag is true only
        /// for Server scope, and false for Admin or ClientSendOnly.
        /// </summary>
        private void SendGmCmdToServer(string cmd, string cmdName, int uid, GMScopeType scopeType) {
            var clientSendOnly = scopeType == GMScopeType.Server;
            G.Player?.GetMeta<BasicMeta>().SendGmCmd(cmdName, cmd, uid, clientSendOnly);
        }

        /// <summary>
        /// Merges the server's command list. Each value is either a bare parameter string, which
        /// gives Server scope, or '&lt;owner&gt;*&lt;params&gt;'. With a star, only the second
        /// piece is kept as parameters, and an owner ending in 'Service' makes the command Admin;
        /// 'MailService*boxId' gives parameters 'boxId' and Admin scope. Entries overwrite client
        /// ones of the same name, so a local handler the server also lists stops running locally.
        /// The help text is rebuilt afterwards.
        /// </summary>
        public void SetServerGMInfos(GMCommandInfos cmdInfos) {
            foreach (var cmdInfo in cmdInfos.cmdInfos) {
                string param = cmdInfo.Value;
                string[] paramsParts = param.Split("*");
                var gmType = GMScopeType.Server;
                if (paramsParts.Length >= 2) {
                    param = paramsParts[1];
                    if (paramsParts[0].Trim().EndsWith("Service")) {
                        gmType = GMScopeType.Admin;
                    }
                }
                mCmdParamInfos[cmdInfo.Key] = param;
                mGMScopes[cmdInfo.Key] = gmType;
            }
            InitHelp();
        }

        /// <summary>
        /// Trims the input, rejects null or blank text, then splits on single spaces. The first
        /// piece is the name, and empty pieces from repeated spaces are skipped, so '  addlevel
        /// 50 ' gives name 'addlevel' and arguments ['50']. Other whitespace, such as tabs, is not
        /// split on.
        /// </summary>
        private static bool ConvertRawCmd(string rawCmd, out string cmdName, out List<string> cmdArgs, out string errorMsg) {
            cmdName = null;
            cmdArgs = null;
            errorMsg = null;
            rawCmd = rawCmd?.Trim();
            if (string.IsNullOrWhiteSpace(rawCmd)) {
                errorMsg = "GM指令不能为空";
                return false;
            }
            var args = rawCmd.Split(" ");
            cmdName = args[0];
            cmdArgs = new List<string>();
            for (int i = 1; i < args.Length; i++) {
                if (string.IsNullOrEmpty(args[i].Trim())) {
                    continue;
                }
                cmdArgs.Add(args[i]);
            }
            return true;
        }

        /// <summary>
        /// Builds one line per command: name, tab, parameters. Every 'gm' in a name is removed, not
        /// just the prefix, so 'gmaddlevel' prints as 'addlevel'.
        /// </summary>
        private void InitHelp() {
            var sb = new StringBuilder();
            sb.Append("命令名\t参数列表\n");
            foreach (var pair in mCmdParamInfos) {
                var cmdName = pair.Key.Replace("gm", "");
                sb.Append(cmdName + "\t" + pair.Value + "\n");
            }
            mHelpInfo = sb.ToString();
        }
    }
}
