/*
 * Static UI helpers for the arena, the store review prompt, union help bubbles and name labels,
 * most of them reading player state through G.Player.GetMeta and opening windows through WndMgr.
 * Player and union names are filled asynchronously from caches. Before awaiting, each fill stamps
 * the target text with an AsyncReqId, and after the await it drops any result whose stamp has
 * since changed, so a reused widget never shows a stale answer. Android-only paths reach Java
 * through AndroidJavaClass/AndroidJavaObject and turn any exception into a false, empty or
 * fallback result.
 */
using System;
using alteria;
using DataModel;
using GameBootInstall;
using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using Game.Extensions;
using Logic;
using Network;
using Spine.Unity;
using System.Collections.Generic;
using System.Web;
using TGS;
using GARBEZO;
using static GARBEZO.Common;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Framework;
using Object = UnityEngine.Object;
using TMPro;

namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// Asks the player to confirm, then requests the KVK recall and pops a tip for any error
        /// code the request returns.
        /// </summary>
        public static void RecallKvkCrossActivity(long activityId)
        {
            // The cooldown config is divided by 60 and then by 1000 before formatting, so a value
            // of 1,800,000 gives the tip the number 30.
            var tips = LocalizationMgr.Format("Text_Actv_Kvk_Btn_Return_tip", CConstCfg.Instance.KVKRejoinCD / 60 / 1000);
            ShowMsgBoxOptions(null, tips, () =>
            {
                // The dialog can be confirmed long after it opened, so the player may no longer
                // exist by then; in that case nothing is sent.
                if (G.Player == null)
                {
                    return;
                }
                var success = G.Player.GetMeta<ActivityMeta>().ReqRecallKvkCrossActivity(activityId);
                if (success != ErrCodeCommon.ErrCodeSuccess)
                {
                    PopErrCodeTips(success);
                }
            });
        }

        /// <summary>
        /// Only the three Google login platforms get a review flow; any other platform only logs
        /// and returns.
        /// </summary>
        public static void OpenAppReview()
        {
            var loginPlatform = global::Singleton<TgsHelper>.Instance.LoginPlatform;
            // With the Play Store app present, the in-app review manager is used; without it, the
            // store page for Application.identifier opens in the browser.
            if (loginPlatform == Login.Platform.GOOGLE_PLAY || 
                loginPlatform == Login.Platform.GOOGLE ||
                loginPlatform == Login.Platform.GoogleSilent)
            {
                // Check if Google Play Store is available
                if (IsPackageInstalled("com.android.vending"))
                {
                    D.I?.Info("Google Play Store detected");
                    OpenGoogleStoreReview();
                }
                else
                {
                    // Fallback to browser
                    var appReviewUrl = "https://play.google.com/store/apps/details?id=" + Application.identifier;
                    D.I?.InfoFormat("open review with browser url: {0}", appReviewUrl);
                    Application.OpenURL(appReviewUrl);
                }
                return;
            }
            D.I?.InfoFormat("open review do not support platform: {0}", global::Singleton<TgsHelper>.Instance.LoginPlatform);
        }

        /// <summary>
        /// Starts the in-app review as a fire-and-forget UniTask, so the caller does not wait for
        /// it and never sees its result.
        /// </summary>
        private static void OpenGoogleStoreReview()
        {
            global::Singleton<GoogleInAppReviewManager>.Instance.LaunchReview().Forget();
        }
        
        /// <summary>
        /// Resolves the current Unity activity's PackageManager and asks for the package's info;
        /// every Java handle sits in a using block, so all of them are disposed.
        /// </summary>
        private static bool IsPackageInstalled(string packageName)
        {
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                using (AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0))
                {
                    // getPackageInfo throws for an unknown package instead of returning null, so
                    // in practice a missing package arrives at the catch below.
                    return packageInfo != null;
                }
            }
            catch (Exception)
            {
                // Any exception, including the one Android raises for an unknown package or a
                // failing JNI call, reads as "not installed".
                return false;
            }
        }
        
        private static void OpenGoogleStoreReviewWithNative()
        {
            string appPackageName = Application.identifier;
            string storeUrl = "market://details?id=" + appPackageName;
    
            try
            {
                // Use Android native intent to open Google Play Store
                using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
                using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
                using (AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", storeUrl))
                using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uri))
                {
                    // Set Google Play Store package
                    intent.Call<AndroidJavaObject>("setPackage", "com.android.vending");
            
                    using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        // startActivity runs on the Unity activity taken from
                        // UnityPlayer.currentActivity, which the intent needs as its launching
                        // context.
                        currentActivity.Call("startActivity", intent);
                    }
                }
            }
            catch (Exception ex)
            {
                D.I?.Error("open app review with native failed: ", ex, true);
                Application.OpenURL(storeUrl);
            }
        }
        
        /// <summary>
        /// Uses two checks in order: first the ro.chromeos system property, then a case-insensitive
        /// "chromebook" search in Build.PRODUCT, MODEL and DEVICE; any exception yields false.
        /// </summary>
        private static bool IsChromeOS()
        {
            try
            {
                using (AndroidJavaClass buildClass = new AndroidJavaClass("android.os.Build"))
                {
                    // 方法一：检查ro.chromeos系统属性
                    string chromeOSProperty = GetSystemProperty("ro.chromeos");
                    // An empty property means not set, because GetSystemProperty returns empty on
                    // failure; any other value except "false" in any case, such as "1", counts as
                    // Chrome OS.
                    if (!string.IsNullOrEmpty(chromeOSProperty) && chromeOSProperty.ToLower() != "false")
                    {
                        return true;
                    }

                    // 方法二：检查设备信息
                    string product = buildClass.GetStatic<string>("PRODUCT");
                    string model = buildClass.GetStatic<string>("MODEL");
                    string device = buildClass.GetStatic<string>("DEVICE");

                    // A match in any single one of the three Build fields is enough; null or empty
                    // fields are skipped.
                    return (!string.IsNullOrEmpty(product) && product.ToLower().Contains("chromebook")) ||
                           (!string.IsNullOrEmpty(model) && model.ToLower().Contains("chromebook")) ||
                           (!string.IsNullOrEmpty(device) && device.ToLower().Contains("chromebook"));
                }
            }
            catch (Exception e)
            {
                D.I?.Error("Error checking ChromeOS: ", e, true);
                return false;
            }
        }
    
        /// <summary>
        /// Reads an Android system property through android.os.SystemProperties.get and returns an
        /// empty string if the call throws, so callers only need to test for empty.
        /// </summary>
        private static string GetSystemProperty(string key)
        {
            try
            {
                using (AndroidJavaClass systemProperties = new AndroidJavaClass("android.os.SystemProperties"))
                {
                    return systemProperties.CallStatic<string>("get", key);
                }
            }
            catch (Exception ex)
            {
                D.I?.Error("Error getting system property: ", ex, true);
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Requests a troop snapshot with -1 and opens the troop creation window in arena mode
        /// right away; the request's return value is not checked and is not waited for.
        /// </summary>
        public static void ShowUIMapCreateTroopByArena()
        {
            G.Player.GetMeta<TroopMeta>().ReqGetTroopSnapshot(-1);
            var data = new UIMapCreateTroopData();
            data.createData = new UITroopCreateDataArena();
            WndMgr.Show<UIMapCreateTroop>(data);
        }

        /// <summary>
        /// Fills one arena opponent row in one of three ways: a robot from monster config, a player
        /// with no combat power from an awaited cache request, or a player with known combat power
        /// via ShowPlayerBasicCacheInfo. txtScore always shows combat power and txtRank always
        /// shows the score.
        /// </summary>
        public static async UniTaskVoid SetArenaPlayerInfoAsync(
            ArenaPlayer player,
            GARBEZOText txtName,
            UIPlayerAvatar playerAvatar,
            GARBEZOText txtRank,
            GARBEZOText txtScore,
            GARBEZOText serverText)
        {
            if (player.isRobot)
            {
                // Resetting AsyncReqId to 0 makes any earlier pending request on this label
                // discard its result, so it cannot overwrite the robot's name.
                txtName.AsyncReqId = 0;
                // For robots playerID holds a monster config id, which is why it is narrowed to
                // int for the config lookup.
                var cfgID = (int)player.playerID;
                var cfg = CUnitConfigMonster.I(cfgID);
                txtName.text = cfg.Name;

                playerAvatar.Show(new UIPlayerAvatar.CustomData(cfg.DKHead, 0));
                // Robot combat power goes through ArenaUtils.ShowArenaRobotCombatPower, the same
                // call ShowArenaTeamInfo uses, so the row and the troop window show the same
                // number.
                txtScore.text = ThreeDigitsCommaSeparated(GameCommon.ArenaUtils.ShowArenaRobotCombatPower(cfgID, player.combatPower));
                txtRank.text = ThreeDigitsCommaSeparated(player.score);
                // Robots show the local server's name, not one taken from the player data.
                serverText.text = GetServerName(G.ServerID);
            }
            else
            {
                // With combat power at 0 the row lacks arena data, so the whole entry is taken
                // from the player cache, including arenaCombatPower and score.
                if (player.combatPower == 0)
                {
                    // 发包
                    txtName.AsyncReqId = player.playerID;
                    var cache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(player.playerID, sSpecialCacheKeys);
                    // Stops if the cache is missing or if another call stamped this label while
                    // the request was pending; the label then keeps whatever it showed before.
                    if (cache == null || txtName.AsyncReqId != player.playerID)
                    {
                        return;
                    }

                    txtName.text = cache.ShowRankName;
                    playerAvatar?.Show(cache.BasicInfo);
                    txtScore.text = ThreeDigitsCommaSeparated(cache.ArenaInfo.arenaCombatPower);
                    txtRank.text = ThreeDigitsCommaSeparated(cache.ArenaInfo.score);
                    serverText.text = cache.serverName;
                }
                else
                {
                    // Name and avatar come from the shared cache helper with the server name
                    // hidden in the label, and the server name goes to serverText through the
                    // callback. That callback only runs once the cache arrives and the request is
                    // still current.
                    UIHelper.ShowPlayerBasicCacheInfo(player.playerID, txtName, playerAvatar, null, null, showServerName:false, onGetCacheCallback: (cache) =>
                    {
                        serverText.text = cache.serverName;
                    }, skipCheckSeaArea: true);
                    txtScore.text = ThreeDigitsCommaSeparated(player.combatPower);
                    txtRank.text = ThreeDigitsCommaSeparated(player.score);
                }
            }
        }

        /// <summary>
        /// Opens the troop info window for an arena entry; robots use their own show type and get
        /// their display combat power computed here, while for players the window gets only the id.
        /// </summary>
        public static void ShowArenaTeamInfo(alteria.ArenaPlayer info)
        {
            if (info == null)
            {
                return;
            }
            var showType = info.isRobot ? TroopInfoShowType.ArenaRobot : TroopInfoShowType.ArenaPlayer;
            var data = new UIMapTroopInfoData()
            {
                showID = info.playerID,
                showType = showType,
            };
            if (info.isRobot)
            {
                data.combatPower = ArenaUtils.ShowArenaRobotCombatPower((int)info.playerID, info.combatPower);
            }
            WndMgr.Show<UIMapTroopInfo>(data);
        }
        
        /// <summary>
        /// Opening one's own arena troop without having one pops ErrCodeArenaNotHasTroop instead of
        /// opening an empty window; other ids always open.
        /// </summary>
        public static void ShowArenaTeamInfo(long playerID)
        {
            if (playerID == G.PlayerID && G.Player.GetMeta<ArenaMeta>().HasArenaTroop == false)
            {
                PopErrCodeTips(ErrCode.ErrCodeArenaNotHasTroop);
                return;
            }
            
            var data = new UIMapTroopInfoData()
            {
                showID = playerID,
                showType = TroopInfoShowType.ArenaPlayer,
            };
            WndMgr.Show<UIMapTroopInfo>(data);
        }

        /// <summary>
        /// Shows a verification battle record as the local player's troop, using the local id and
        /// name together with the record's troop and combat power.
        /// </summary>
        public static void ShowVerifyTeamInfo(alteria.VerifyBattleRecordInfo recordInfo)
        {
            if (G.Player == null || recordInfo == null)
            {
                return;
            }
            var playerName = G.Player.GetMeta<BasicMeta>().Name;
            var fight = recordInfo.troopInfo;
            var combatPower = recordInfo.combatPower;
            var data = new UIMapTroopInfoData()
            {
                showID = G.Player.ID,
                showType = TroopInfoShowType.Verify,
                troopInfo = fight,
                combatPower = combatPower,
                playerName = playerName,
            };
            WndMgr.Show<UIMapTroopInfo>(data);
        }

        /// <summary>
        /// Builds a signed, colored number: positive values get "+" and one color tag, negative
        /// values another color tag with their own minus sign, and zero becomes "+0" with no color.
        /// </summary>
        public static string FormatColorNum(long score)
        {
            string str;
            if (score > 0)
            {
                str = "<color=#0C961B>+" + ThreeDigitsCommaSeparated(score) + COLOR_FORMAT_STR_END;
            }
            else if (score < 0)
            {
                str = "<color=#DC143C>" + ThreeDigitsCommaSeparated(score) + COLOR_FORMAT_STR_END;
            }
            else
            {
                str = "+" + ThreeDigitsCommaSeparated(score);
            }

            return str;
        }

        /// <summary>
        /// Shows the arena buff tip built from the buff's memory name and affix text. If that
        /// memory is already claimed the bubble has no button; otherwise the bubble's
        /// "Text_Ship_Require" button leads to the memory's pack.
        /// </summary>
        public static void ShowArenaBuffTips(RectTransform rect, int cfgID, ArrowDir arrowDir)
        {
            var buffCfg = CArenaBuff.I(cfgID);
            var memoryCfg = CMemory.I(buffCfg.MemoryID);
            var buffInfo = UIHelper.GetAffixInfo(buffCfg.Buff, buffCfg.BuffValue, true);
            var tips = LocalizationMgr.Format("Text_Arena_Help_Memory", 
                LocalizationMgr.Get(memoryCfg.Name), buffInfo);

            bool hasMemory = G.Player.GetMeta<DateMemoryMeta>().GetMemoryState(buffCfg.MemoryID) == DateMemoryState.Claimed;
            
            if (hasMemory)
            {
                UIHelper.ShowUIBubbleTip("Text_Arena_Help_Memory_Title", tips, arrowDir, rect);
                return;
            }
            UIHelper.ShowUIBubbleTip("Text_Arena_Help_Memory_Title", tips, arrowDir, rect, () =>
            {
                // The button looks up the buff the player has now (ArenaMeta.ArenaBuffCfgID), not
                // the cfgID the tip was opened with, and checks again whether its memory is
                // claimed, since that can change while the bubble is open.
                var curCfg = CArenaBuff.I(G.Player.GetMeta<ArenaMeta>().ArenaBuffCfgID);
                hasMemory = G.Player.GetMeta<DateMemoryMeta>().GetMemoryState(curCfg.MemoryID) == DateMemoryState.Claimed;
                if (hasMemory)
                    return;
                // If the pack is not in the player's gift list, a minimal GiftInfo is built with
                // both ID and cfgID set to the pack id so the common pack popup can still open.
                var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(curCfg.PackID);
                if (giftInfo == null)
                {
                    giftInfo = new GiftInfo();
                    giftInfo.ID = curCfg.PackID;
                    giftInfo.cfgID = curCfg.PackID;
                }
                PushPopupPackCommon(giftInfo);
            }, "Text_Ship_Require");
        }

        /// <summary>
        /// Runs the callback only while black market auto-identify is off; while it is on, a tip is
        /// shown and the callback is skipped.
        /// </summary>
        public static void CheckAutoIdentify(System.Action callback)
        {
            if (G.Player.GetMeta<BlackMarketMeta>().IsAutoIdentify)
            {
                PopTips("Text_BlackMarketAutoIdentifyTips_BtnCannotClick");
                return;
            }

            callback?.Invoke();
        }

        /// <summary>
        /// Simulates a press by sending pointer-down and then pointer-up to the object with the
        /// current EventSystem; no click event is executed, and the callback runs right after,
        /// whatever the button did.
        /// </summary>
        public static void AutoClickBtn(GameObject btn, System.Action callback = null)
        {
            var pointerEventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current); 
            UnityEngine.EventSystems.ExecuteEvents.Execute(btn, pointerEventData, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
            UnityEngine.EventSystems.ExecuteEvents.Execute(btn, pointerEventData, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            callback?.Invoke();
        }

        /// <summary>
        /// Tells whether a building's level upgrade should show a help bubble. The upgrade must
        /// exist, be a Level upgrade and be below 100% progress, and the union help check for
        /// level+1 must pass. Not being in a union also returns true.
        /// </summary>
        public static bool CheckBuildingUpgradeHelpBubble(int buildingID)
        {
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            var upgradeInfo = buildingMeta.GetBuildingBuildingUpgradeInfo(buildingID);
            float progress = buildingMeta.GetBuildingUpgradeProgress(buildingID);
            if (upgradeInfo == null || 
                upgradeInfo.upgradeType != GameCommon.Const.BuildingConst.BuildingUpgradeType.Level ||
                progress >= 1)
            {
                // Progress of 1 or more means the upgrade is done, so there is nothing left to ask
                // help for.
                return false;
            }
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var targetLevel = buildingMeta.GetBuildingLevel(buildingID) + 1;
            var err = unionMeta.CheckCanSeekUnionHelp(alteria.UnionHelpType.Building, buildingID, targetLevel);
            // Only two check results show the bubble: a success, or
            // ErrCodePlayerHasNotJoinedUnion; every other error hides it.
            return err == true || err == ErrCode.ErrCodePlayerHasNotJoinedUnion;
        }

        /// <summary>
        /// Same as the level check but for Star upgrades, using the BuildingStar help type and the
        /// next star level as the target.
        /// </summary>
        public static bool CheckBuildingStarUpgradeHelpBubble(int buildingID)
        {
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            var upgradeInfo = buildingMeta.GetBuildingBuildingUpgradeInfo(buildingID);
            float progress = buildingMeta.GetBuildingUpgradeProgress(buildingID);
            if (upgradeInfo == null || 
                upgradeInfo.upgradeType != GameCommon.Const.BuildingConst.BuildingUpgradeType.Star ||
                progress >= 1)
            {
                return false;
            }
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var targetStar = buildingMeta.GetBuildingNextStarLevel(buildingID);
            var err = unionMeta.CheckCanSeekUnionHelp(alteria.UnionHelpType.BuildingStar, buildingID, targetStar);
            return err == true || err == ErrCode.ErrCodePlayerHasNotJoinedUnion;
        }

        /// <summary>
        /// The bubble needs an active hospital cure with time left, plus a passing SoldierCure help
        /// check; not being in a union counts as passing.
        /// </summary>
        public static bool CheckSoldierCureHelpBubble()
        {
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            if (!soldierMeta.GetHospitalInfo().IsCuring()) 
            {
                return false;
            }
            if (soldierMeta.GetHospitalInfo().GetLeftTime() <= 0) 
            {
                return false;
            }
            var err = G.Player.GetMeta<UnionMeta>().CheckCanSeekUnionHelp(alteria.UnionHelpType.SoldierCure, 0, 0);
            return err == true || err == ErrCode.ErrCodePlayerHasNotJoinedUnion;
        }

        /// <summary>
        /// Uses the library's current research id, where 0 or less means nothing is researching.
        /// Unlike the other checks, the help result is returned as it is, so not being in a union
        /// does not show this bubble.
        /// </summary>
        public static bool CheckTechResearchHelpBubble()
        {
            var techMeta = G.Player.GetMeta<TechMeta>();
            var researchId = techMeta.GetLibraryResearchingIds();
            if (researchId <= 0) 
            {
                return false;
            }
            if (techMeta.GetLeftTime(researchId) <= 0) 
            {
                return false;
            }
            return G.Player.GetMeta<UnionMeta>().CheckCanSeekUnionHelp(alteria.UnionHelpType.Research, researchId);
        }
        
        /// <summary>
        /// True when any soldier type has more wounded in hospital than are being cured, for
        /// example 10 wounded and 6 curing; types missing from the curing map count as 0 curing.
        /// </summary>
        public static bool CheckNeedCureSoldier()
        {
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            var hospitalSoldierInfo = soldierMeta.GetHospitalSoldierInfo();
            // A null or empty hospital list means nobody needs curing, so the curing list is not
            // read.
            if (hospitalSoldierInfo == null || hospitalSoldierInfo.Count == 0)
            {
                return false;
            }
            var hospitalCuringSoldierInfo = soldierMeta.GetHospitalCuringSoldierInfo();

            foreach (var (soldierCfgId, count) in hospitalSoldierInfo)
            {
                var cured = hospitalCuringSoldierInfo.GetValueOrDefault(soldierCfgId);
                if (cured < count)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Membership test against the configured barrack building list; IndexOf returns -1 when
        /// the id is absent.
        /// </summary>
        public static bool IsBarrackBuilding(int buildingID)
        {
            return CBuilding.Instance.BarrackBuildingID.IndexOf(buildingID) >= 0;
        }

        /// <summary>
        /// Returns the first soldier type whose configured barrack is this building, or -1 if no
        /// type maps to it.
        /// </summary>
        public static int GetSoldierTypeOfBarrackBuilding(int buildingID)
        {
            foreach (var (soldierType, barrackBuildingID) in CBuilding.Instance.SoldierTypeToBuildingID)
            {
                if (barrackBuildingID == buildingID)
                {
                    return soldierType;
                }
            }

            return -1;
        }

        /// <summary>
        /// Opens the building queue pack only after the Recharge function passes its unlock check;
        /// if the pack is not in the player's gift list, an unlock tip is shown instead.
        /// </summary>
        public static void ShowBuildingQueuePack()
        {
            if (!IsUnlock(GameCommon.Const.FunctionType.Recharge, true))
            {
                return;
            }
            var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(GameCommon.Cfg.CConstCfg.Instance.BuildingQueuePackID);
            if (giftInfo == null)
            {
                PopTips("Text_Pack_BuildingQueue_Unlock_Tip");
                return;
            }
            PushPopupPackCommon(giftInfo);
        }

        /// <summary>
        /// Fire-and-forget wrapper around ShowUnionBasicCacheInfoAsync for callers that cannot
        /// await.
        /// </summary>
        public static void ShowUnionBasicCacheInfo<T>(long unionId, T nameText, UIAllianceSymbolUnit symbol = null, GARBEZOImage nationImage = null, string nameFormat = "", Action<UnionCacheInfo> onGetCacheCallback = null, bool showServerName = false, bool skipCheckSeaArea = false)
            where T : MonoBehaviour, ITFWText
        {
            ShowUnionBasicCacheInfoAsync(unionId, nameText, symbol, nationImage, nameFormat, onGetCacheCallback, showServerName, skipCheckSeaArea).Forget();
        }

        /// <summary>
        /// Joins the union tag and name as "[tag]name", for example "ABC" and "Rovers" give
        /// "[ABC]Rovers".
        /// </summary>
        public static string FormatUnionName(string nickName, string name)
        {
            return $"[{nickName}]{name}";
        }

        /// <summary>
        /// Fills a union label from the union cache as "[tag]name", optionally with the server name
        /// in front and then wrapped in nameFormat. After that it sets the nation flag image and
        /// the alliance symbol and invokes the callback.
        /// </summary>
        public static async UniTaskVoid ShowUnionBasicCacheInfoAsync<T>(long unionId, T nameText, UIAllianceSymbolUnit symbol = null, GARBEZOImage nationImage = null, string nameFormat = "", Action<UnionCacheInfo> onGetCacheCallback = null, bool showServerName = false, bool skipCheckSeaArea = false)
            where T : MonoBehaviour, ITFWText
        {
            if (nameText == null)
                return;

            // For ids of 0 or less the callback gets null at once and the label keeps its current
            // text.
            if (unionId <= 0)
            {
                onGetCacheCallback?.Invoke(null);
                return;
            }

            // The label is blanked and stamped before the await so the old name does not stay
            // while loading and a later call can take over the label.
            nameText.text = "";
            nameText.AsyncReqId = unionId;
            if (G.Player == null)
                return;
            var cache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(unionId, skipCheckSeaArea);
            // A changed stamp means a newer request owns the label; this result is then dropped
            // without calling the callback.
            if (nameText.AsyncReqId != unionId || nameText == null)
                return;
            nameText.AsyncReqId = 0;
            // If no cache is found the label stays blank and the callback is not called.
            if (cache == null)
                return;
            string text = FormatUnionName(cache.nickName, cache.name);
            if (showServerName)
            {
                // The server name is prefixed before nameFormat is applied, so the format wraps
                // both, for example a format around "S1 [ABC]Rovers".
                text = GetServerName(cache.serverId) + " " + text;
            }
            if (!string.IsNullOrEmpty(nameFormat))
            {
                text = LocalizationMgr.Format(nameFormat, text);
            }

            nameText.text = text;
            if (nationImage != null)
            {
                // The flag image only changes when the nation flag config exists; otherwise the
                // image keeps its previous sprite.
                var nationCfg = CNationFlagCfg.I(cache.nationFlag);
                if (nationCfg != null)
                {
                    SetImageWithDisplayKey(nationImage, nationCfg.DisplayKey);
                }
            }
            
            symbol?.Refresh(UnionFlag2Table(cache.flag));
            onGetCacheCallback?.Invoke(cache);
        }

        /// <summary>
        /// Shows the wonder owner's union name. Id 0 shows the format with the localized default
        /// influence name, and the stamp is cleared so a pending union request cannot overwrite it.
        /// </summary>
        public static void ShowWonderOwnerUnionName(long unionId, GARBEZOText unionNameText)
        {
            if (unionId == 0)
            {
                unionNameText.text = LocalizationMgr.Format("Text_Actv_Wonder_Onwer_Title", LocalizationMgr.Get("Text_influence_name_1"));
                unionNameText.AsyncReqId = 0;
                return;
            }
            ShowUnionBasicCacheInfo(unionId, unionNameText, null, null, "Text_Actv_Wonder_Onwer_Title");
        }

        /// <summary>
        /// Fire-and-forget wrapper around ShowPlayerBasicCacheInfoAsync for callers that cannot
        /// await.
        /// </summary>
        public static void ShowPlayerBasicCacheInfo<T>(long playerId, T nameText, UIPlayerAvatar avatarHead = null, T powerText = null, T levelText = null, string nameFormat = "", bool showUnionName = true, Action<PlayerCacheInfoNew> onGetCacheCallback = null, string levelFormat = "", string powerFormat = "", bool showServerName = false, bool skipCheckSeaArea = false)
            where T : MonoBehaviour, ITFWText
        {
            ShowPlayerBasicCacheInfoAsync(playerId, nameText, avatarHead, powerText, levelText, nameFormat, showUnionName, onGetCacheCallback, levelFormat, powerFormat, showServerName, skipCheckSeaArea).Forget();
        }

        /// <summary>
        /// Fills a player's name, avatar, power and level. The local player is read from its own
        /// metas with no request; any other player is fetched from the player cache. The callback
        /// runs on the local path or once a cache arrives and the request is still current.
        /// </summary>
        public static async UniTaskVoid ShowPlayerBasicCacheInfoAsync<T>(long playerId, T nameText, UIPlayerAvatar avatarHead = null, T powerText = null, T levelText = null, string nameFormat = "", bool showUnionName = true, Action<PlayerCacheInfoNew> onGetCacheCallback = null, string levelFormat = "", string powerFormat = "", bool showServerName = false, bool skipCheckSeaArea = false)
            where T : MonoBehaviour, ITFWText
        {
            if (nameText == null)
                return;
            // For the local player no request is made; the stamp is cleared so an earlier pending
            // request for another player on this label cannot overwrite it.
            if (playerId == G.PlayerID)
            {
                nameText.AsyncReqId = 0;
                if (G.Player == null)
                    return;
                string unionName = G.Player.GetMeta<UnionMeta>().UnionNickName;
                string playerName = G.Player.GetMeta<BasicMeta>().Name;
                string displayName = playerName;
                if (showUnionName && !string.IsNullOrEmpty(unionName))
                {
                    // Builds the same "[tag]name" shape as FormatUnionName, but only when
                    // showUnionName is set and the player has a union tag.
                    displayName = $"[{unionName}]{playerName}";
                }
                if (!string.IsNullOrEmpty(nameFormat))
                {
                    displayName = LocalizationMgr.Format(nameFormat, displayName);
                }
                if (showServerName)
                {
                    string serverName = GetServerName(G.Player.GetMeta<BasicMeta>().ServerID);
                    // Here nameFormat is applied before the server name is prefixed, the reverse
                    // of the union label order.
                    nameText.text = serverName + " " + displayName;
                }
                else
                {
                    nameText.text = displayName;
                }
                
                avatarHead?.Show(G.PlayerID);
                if (powerText != null)
                {
                    // Local power comes from NumericMeta's PowerCap, while other players use
                    // BasicInfo.power from their cache.
                    var power = G.Player.GetMeta<NumericMeta>().NumericData.PowerCap;
                    if (!string.IsNullOrEmpty(powerFormat))
                        powerText.text = LocalizationMgr.Format(powerFormat, ThreeDigitsCommaSeparated(power));
                    else
                        powerText.text = ThreeDigitsCommaSeparated(power);
                }

                if (levelText != null)
                {
                    var level = G.Player.GetMeta<BasicMeta>().Level;
                    if (!string.IsNullOrEmpty(levelFormat))
                        levelText.text = LocalizationMgr.Format(levelFormat, level);
                    else
                        levelText.text = $"{level}";
                }
                if (onGetCacheCallback != null)
                {
                    // For the local player the callback gets a freshly built cache object filled
                    // by GenSelfPlayerCacheInfo rather than an entry from PlayerCacheMeta.
                    PlayerCacheInfoNew cache = new PlayerCacheInfoNew();
                    cache.GenSelfPlayerCacheInfo();
                    onGetCacheCallback.Invoke(cache);
                }
                return;
            }
            if (G.Player == null)
                return;
            // Stamping the label with the requested id lets a later call for another player take
            // over the label while this request is still pending.
            nameText.AsyncReqId = playerId;
            var cache2 = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerId, skipCheckSeaArea: skipCheckSeaArea);
            // A stamp that changed during the await means a newer call owns the label, so this
            // result is dropped and the callback is not called.
            if (nameText.AsyncReqId != playerId || nameText == null)
                return;
            nameText.AsyncReqId = 0;
            if (cache2 == null)
            {
                // A missing cache clears the name; power, level and avatar keep their old values
                // and the callback is not called.
                nameText.text = "";
                return;
            }
            var text = cache2.playerName;
            if (showUnionName)
            {
                // With showUnionName set, ShowRankName replaces the plain player name.
                text = cache2.ShowRankName;
            }
            if (!string.IsNullOrEmpty(nameFormat))
            {
                text = LocalizationMgr.Format(nameFormat, text);
            }
            
            if (showServerName)
            {
                nameText.text = cache2.serverName + " " + text;
            }
            else
            {
                nameText.text = text;
            }
            
            avatarHead?.Show(cache2.BasicInfo);
            if (powerText != null)
            {
                if (!string.IsNullOrEmpty(powerFormat))
                    powerText.text = LocalizationMgr.Format(powerFormat, ThreeDigitsCommaSeparated(cache2.BasicInfo.power));
                else
                    powerText.text = ThreeDigitsCommaSeparated(cache2.BasicInfo.power);
            }

            if (levelText != null)
            {
                if (!string.IsNullOrEmpty(levelFormat))
                    levelText.text = LocalizationMgr.Format(levelFormat, cache2.BasicInfo.playerLevel);
                else
                    levelText.text = $"{cache2.BasicInfo.playerLevel}";
            }
            onGetCacheCallback?.Invoke(cache2);
        }
        
        /// <summary>
        /// Allows sharing into a chat room only if the room is valid, union rooms only when the
        /// player has a union (with a tip otherwise), the player is not muted, the room has detail
        /// data, and its send cooldown is over.
        /// </summary>
        private static bool ShareCheck(ChatRoomName chatRoomType)
        {
            if (!chatRoomType.IsValid())
            {
                return false;
            }
            if (chatRoomType.IsUnionChat())
            {
                if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
                {
                    UIHelper.PopTips("UNION_not_joined_union");
                    return false;
                }
            }

            //mute退出
            if (G.Player.GetMeta<SocialMeta>().CheckInMute(false))
            {
                return false;
            }
            
            ChatRoomDataPackage detailData = ChatRoomNameHelper.DetailDataGet(chatRoomType);//只有cd一个条件
            if (detailData == null)
            {
                return false;
            }

            return detailData.IsSendCDOver();
        }
    }
}
