/*
 * Platform and SDK test commands, most of which forward straight to TgsHelper: name and word
 * filtering, screenshot protection, the payment error popup, support pages, network diagnosis,
 * emulator checks, notifications and logging. A few do local work instead: a timed reload of every
 * config table, a scripted two-side battle replay, and chaining other GM commands through
 * DispatchGM.
 */
using Firebase.Analytics;
using GameCommon;
using GameCommon.GM;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameCommon.Numeric;
using Logic;
using Map;
using alteria;
using GARBEZO;
using GARBEZO.Optimization;
using TGS;
using Unity.Profiling;
using UnityEngine;

namespace GMDebug
{
    public partial class GMDebug
    {
        /// <summary>
        /// Filtering runs without awaiting, so this handler returns immediately.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_敏感词]名字检查")]
        void GMFilterName(string name)
        {
            TgsHelper.Instance.FilterNickName(name).Forget();
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_敏感词]替换输入内容")]
        void GMFilterWords(string name)
        {
            TgsHelper.Instance.FilterWords(name).Forget();
        }

        /// <summary>
        /// Runs three other commands through DispatchGM without forceExecute, so each still goes
        /// through the debug-build check and name normalization; 'addlevel 50' resolves to
        /// gmaddlevel with argument 50. They are dispatched in order, but any asynchronous work
        /// they start is not awaited.
        /// </summary>
        [GMHandler(GMMenuType.Bag, "[大地图_采集]解锁所有采集资源")]
        private void GMUnlockGatherings()
        {
            DispatchGM("addlevel 50");
            DispatchGM("buildingsmaxlevel");
            DispatchGM("getallbp");
        }

        /// <summary>
        /// Finds every subtype of ICfgBase and invokes its public static Reload by reflection
        /// inside a profiler marker; types without one are skipped. It logs elapsed milliseconds
        /// and the change in GC-reported memory. GetTotalMemory(false) does not force a collection,
        /// so a collection during the loop can make that number smaller or even negative.
        /// </summary>
        [GMHandler(GMMenuType.Soldier, "[程序_性能]数据表性能测试")]
        private void GMLoadAllTable()
        {
            ProfilerMarker pm = new ProfilerMarker("LoadAllTable");
            long mem = GC.GetTotalMemory(false);
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            var cfgIBaseType = typeof(GameCommon.Cfg.ICfgBase);
            var allCfgTypes = GameCommon.TypeManager.Instance.CollectSubtypes(cfgIBaseType, true);
            sw.Start();
            using (pm.Auto())
            {
                foreach (var cfgTypeHolder in allCfgTypes)
                {
                    var reloadMethod = cfgTypeHolder.type.GetMethod("Reload",
                        BindingFlags.Public | BindingFlags.Static);
                    reloadMethod?.Invoke(null, null);
                }
            }
            sw.Stop();
            long memUsed = GC.GetTotalMemory(false) - mem;
            D.I?.InfoFormat("加载所有表格耗时:{0}ms {1} Byte", sw.ElapsedMilliseconds, memUsed);
        }
        
        /// <summary>
        /// Toggles the global FPS alarm and logs the new state.
        /// </summary>
        [GMHandler(GMMenuType.Performance, "[程序_性能]切换FPS警报开关")]
        private void GMSwitchFpsAlarm()
        {
            FPSAlarm.Enable = !FPSAlarm.Enable;
            D.I?.InfoFormat("FPS警报开关：{0}", FPSAlarm.Enable ? "开" : "关");
        }

        /// <summary>
        /// Builds a replay with fixed seed 123 and two sides. The current player has 10000 of
        /// soldier type 1001 and is marked the winner; the other side has 10000 of type 2001 and is
        /// marked the loser. After InitAsync it calls RoundBattle repeatedly until it returns true,
        /// then ends the battle.
        /// </summary>
        [GMHandler(GMMenuType.Replay, "[程序_回放]测试战斗回放")]
        private async Task GMTestReplay()
        {
            var replayInfos = new ReplayInfos { seed = 123 };
            var replayFightInfo_1 = new ReplayFightInfo();
            var selfPlayerID = G.PlayerID;
            replayFightInfo_1.leaderPlayerID = selfPlayerID;
            replayFightInfo_1.joinPlayerIDs.Add(selfPlayerID);
            replayFightInfo_1.totalPower = 10000;
            replayFightInfo_1.startPower = 5000;
            replayFightInfo_1.unitType = (int)UnitType.MainCity;
            replayFightInfo_1.typeID = CConstCfg.Instance.ShipTemporary;
            replayFightInfo_1.skillIDs.Add(1002801);
            replayFightInfo_1.skillIDs.Add(2002801);

            var sourceKey = NumericUtils.GetSourceKey(NumericChangeSourceType.GM, 1);
            var troopNumericData =
                new MapNumericData { sourceKey = sourceKey };
            var troopNumericData2 =
                new MapNumericData { sourceKey = sourceKey };
            replayFightInfo_1.troopNumericData[sourceKey] = troopNumericData;
            var dict = new Dictionary<int, long>
            {
                { 120100, 1000 },
                { 220000, 1000 },
                { 120000, 500 },
                { 120010, 600 }
            };
            // Each buff template's attribute ID and calculation type become a numeric type, and
            // the same value is written to both sides under one GM source key. Soldiers, power and
            // result are therefore the only differences between the sides.
            foreach (var kvp in dict)
            {
                var buffCfg = CBuffTemplate.I(kvp.Key);
                var newType = NumericUtils.GetNewNumericType(buffCfg.AttrID, buffCfg.AffixCalcType);
                troopNumericData.attrVals[newType] = kvp.Value;
                troopNumericData2.attrVals[newType] = kvp.Value;
            }

            replayFightInfo_1.soldiers[1001] = 10000;
            replayFightInfo_1.battleResult = true;
            replayInfos.fightInfos.Add(replayFightInfo_1);
            var replayFightInfo_2 = new ReplayFightInfo();
            // The opponent ID is simply the current player ID minus one.
            var anotherPlayerID = selfPlayerID - 1;
            replayFightInfo_2.leaderPlayerID = anotherPlayerID;
            replayFightInfo_2.joinPlayerIDs.Add(anotherPlayerID);
            replayFightInfo_2.totalPower = 20000;
            replayFightInfo_2.startPower = 1000;
            replayFightInfo_2.unitType = (int)UnitType.MainCity;
            replayFightInfo_2.typeID = CConstCfg.Instance.ShipTemporary;
            replayFightInfo_2.skillIDs.Add(1002801);
            replayFightInfo_2.skillIDs.Add(2002801);
            replayFightInfo_2.troopNumericData[sourceKey] = troopNumericData2;
            replayFightInfo_2.soldiers[2001] = 10000;
            replayFightInfo_2.battleResult = false;
            replayInfos.fightInfos.Add(replayFightInfo_2);
            var replayBattleField = new ReplayBattleFiled(replayInfos);
            await replayBattleField.InitAsync();
            D.I?.Debug("Battle Start");
            replayBattleField.BattleStart();
            bool result;
            do
            {
                result = replayBattleField.RoundBattle();
            } while (!result);
            replayBattleField.BattleEnd();
            D.I?.Debug("Battle End");
        }
        
        /// <summary>
        /// Each settings list is indexed by SelectedAppIndex, so the App Id and Client Token
        /// printed belong to the currently selected app entry.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_FB]打印当前Facebook参数")]
        private void GMPrintFacebookParam()
        {
            D.I?.Info($"Facebook App Index: {Facebook.Unity.Settings.FacebookSettings.SelectedAppIndex}");
            D.I?.Info($"Facebook App Id: {Facebook.Unity.Settings.FacebookSettings.AppIds[Facebook.Unity.Settings.FacebookSettings.SelectedAppIndex]}");
            D.I?.Info($"Facebook Client Token: {Facebook.Unity.Settings.FacebookSettings.ClientTokens[Facebook.Unity.Settings.FacebookSettings.SelectedAppIndex]}");
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_截屏]开启截屏保护")]
        private void GMScreenProtectionSetUp()
        {
            TgsHelper.Instance.ScreenProtectionSetUp();
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_截屏]关闭截屏保护")]
        private void GMScreenProtectionClear()
        {
            TgsHelper.Instance.ScreenProtectionClear();
        }

        /// <summary>
        /// Shows the payment failure dialog with a fixed Google Pay error code and message text.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_支付]打开支付失败弹窗")]
        private void GMShowPayFailedConfirm()
        {
            TgsHelper.Instance.ShowPayFailedConfirm(SDKPayV3ErrorCode.GooglePayFailed, "Google responseCode:3, debugMessage:Google Play In-app Billing API version is less than 3");
        }

        /// <summary>
        /// Persists the choice under TGSLogEnable and applies it to the SDK at once.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_日志]是否打开TGS日志")]
        private void GMEnableTgsLog(bool enable)
        {
            GamePlayerPrefs.Set("TGSLogEnable", enable);
            TgsHelper.Instance.SetInternalLogEnable(enable);
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_AICS]获取未读的消息数量")]
        private void GMGetUnreadMessageCount()
        {
            D.I?.Info($"GetUnreadMessageCount: {TgsHelper.Instance.UnreadMessageCount}");
        }

        [GMHandler(GMMenuType.Platform, "[平台_AICS]单独打开某个FAQ详情页")]
        private void GMShowFaqDetail(string detailId)
        {
            TgsHelper.Instance.ShowFaqDetail(detailId);
        }

        [GMHandler(GMMenuType.Platform, "[平台_AICS]单独打开某个Form表单页")]
        private void GMShowFormPage(string fromId)
        {
            TgsHelper.Instance.ShowFormPage(fromId);
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_AICS]打开FAQ首页客服页面")]
        private void GMShowAllFaqSections()
        {
            TgsHelper.Instance.ShowAllFaqSections();
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_AICS]页面是否可见")]
        private void GMIsAicsShowing()
        {
            D.I?.Info($"GMIsAicsShowing: {TgsHelper.Instance.IsAicsShowing()}");
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_AICS]打开问卷调查页面")]
        private void GMOpenQuestionnairePage(string questionnaireId, string distributeId)
        {
            TgsHelper.Instance.OpenQuestionnairePage(questionnaireId, distributeId);
        }
        
        /// <summary>
        /// Opens the questionnaire page with fixed questionnaire and distribution IDs.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_AICS]打开测试问卷调查页面")]
        private void GMOpenTestQuestionnairePage()
        {
            TgsHelper.Instance.OpenQuestionnairePage("6724499edb42075bd579fba0", "37");
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_网络诊断]设置是否允许诊断")]
        private void GMSetDiagnoseEnable(bool enable)
        {
            TgsHelper.Instance.SetDiagnoseEnable(enable);
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_网络诊断]打开aics页面并开启网络诊断功能")]
        private void GMShowDiagnoseFaqSections()
        {
            TgsHelper.Instance.ShowDiagnoseFaqSections();
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_网络诊断]静默网络检测")]
        private void GMSilentNetDiagnose()
        {
            TgsHelper.Instance.SilentNetDiagnose();
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_网络诊断]移除所有诊断")]
        private void GMRemoveAllDiagnose()
        {
            TgsHelper.Instance.RemoveAllDiagnose();
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_打印]打印是否是模拟器")]
        private void GMIsSimulator()
        {
            D.I?.Info($"GMIsSimulator: {TgsHelper.Instance.IsSimulator}");
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_打印]判断是否是模拟器")]
        private void GMCheckEmulatorAsync()
        {
            TgsHelper.Instance.CheckEmulatorAsync(true);
        }
        
        /// <summary>
        /// The ID arrives asynchronously, so the log runs in the task continuation, where id.Result
        /// rethrows if the task failed.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_Firebase]获取FirebaseAppInstanceId")]
        private void GMGetFirebaseAppInstanceId()
        {
            FirebaseAnalytics.GetAnalyticsInstanceIdAsync().ContinueWith(id =>
            {
                D.I?.Info($"GMGetFirebaseAppInstanceId: {id.Result}");
            });
        }
        
        /// <summary>
        /// Turns blocking of the tgsprivatechat message tag on or off.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_推送]是否设置禁止私聊开关")]
        private void GMEnableBlockListPrivateChat(bool enable)
        {
            TgsHelper.Instance.SetBlockListMessageTagEnable("tgsprivatechat", enable);
        }
        
        /// <summary>
        /// delay is multiplied by 1000 before being added to GameTime.Time, so a delay of 60 gives
        /// a delivery time 60000 past the current time. The fixed notification ID 300101 is passed,
        /// and the returned set ID is logged.
        /// </summary>
        [GMHandler(GMMenuType.Platform, "[平台_推送]本地推送,延迟单位秒")]
        private void GMScheduleNotification(int delay)
        {
            var deliveryTime = GameTime.Time + delay * 1000;
            var setId = TgsHelper.Instance.ScheduleNotification(300101, deliveryTime);
            D.I?.Info($"GMScheduleNotification: {setId}");
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_推送]取消本地推送")]
        private void GMCancelAllNotifications()
        {
            TgsHelper.Instance.CancelAllNotifications();
        }
        
        [GMHandler(GMMenuType.Platform, "[平台_推送]打开推送设置")]
        private void GMOpenNotificationSettings()
        {
            TgsHelper.Instance.OpenNotificationSettings();
        }
    }

}
