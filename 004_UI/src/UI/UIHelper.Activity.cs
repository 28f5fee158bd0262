/*
 * Static UI helpers for activity screens. They read activity config tables and the player's
 * activity state from ActivityMeta, fill texts, images and toggles on widgets the caller passes
 * in, and open windows through WndMgr with data objects built from those lookups. Most setters
 * look up their config row first and return without touching any widget when it is missing. The
 * troop-creation entry points for transport and ship-equip activities request a troop snapshot
 * from TroopMeta before showing the create-troop window. The reward helpers turn config rows,
 * dictionaries or server craft records into EndowItemData lists for the item-receive or
 * reward-list windows.
 */
using System.Collections.Generic;
using alteria;
using UnityEngine;
using GARBEZO;
using GameCommon.Cfg;
using System;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using Red;
using Transform = UnityEngine.Transform;
using GameCommon.Endow;
using UnityEngine.Pool;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UI;
using GameCommon.Activity;

namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// Opens the create-troop window in hero-up route mode; the activity and route config IDs
        /// are passed straight into the create data, with no lookup or snapshot request here.
        /// </summary>
        public static void ShowHeroUpCreateTroopByRouteAndChallenge(long activityId, int routeCfgID)
        {
            WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
            {
                createData = new UITroopCreateDataActivityHeroUpRoute(activityId, routeCfgID)
            });
        }

        /// <summary>
        /// Shows another player's transport troop. The display type starts as Transport and
        /// switches to TransportRobot only when the server marks the troop as a robot.
        /// </summary>
        public static void ShowTransportTeamInfo(ServerActivityTransportPlayerTroopInfo troopInfo, string playerName)
        {
            var data = new UIMapTroopInfoData() { showID = troopInfo.playerId, combatPower = troopInfo.combatPower, fightInfo = troopInfo.fightInfo, 
                playerName = playerName, showType = TroopInfoShowType.Transport
            };
            if (troopInfo.isRobot)
            {
                data.showType = TroopInfoShowType.TransportRobot;
            }
            WndMgr.Show<UIMapTroopInfo>(data);
        }

        /// <summary>
        /// Overload for the local player's own transport troop: the ID and name come from the
        /// current player rather than from the troop info.
        /// </summary>
        public static void ShowTransportTeamInfo(ActivityTransportInfo troopInfo)
        {
            WndMgr.Show<UIMapTroopInfo>(new UIMapTroopInfoData() { 
                showID = G.PlayerID, combatPower = troopInfo.combatPower, fightInfo = troopInfo.fightInfo,
                playerName = G.Player.GetMeta<BasicMeta>().Name, showType = TroopInfoShowType.Transport});
        }

        /// <summary>
        /// Escort and plunder both send the snapshot request for the activity before the window is
        /// shown, and pass the slot index or target troop into the create data.
        /// </summary>
        public static void CreateTransportEscortShipTroop(long activityId, int index)
        {
            G.Player.GetMeta<TroopMeta>().ReqGetTroopSnapshot(activityId);
            WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
            {
                createData = new UITroopCreateDataActivityTransportEscort(activityId, index)
            });
        }

        public static void CreateTransportPlunderShipTroop(long activityId, long troopId, long combatPower, bool isRevenge = false)
        {
            G.Player.GetMeta<TroopMeta>().ReqGetTroopSnapshot(activityId);
            WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
            {
                createData = new UITroopCreateDataActivityTransportPlunder(activityId, troopId, combatPower, isRevenge)
            });
        }

        /// <summary>
        /// Fills the header of a login-reward entry from its CActvLogin row. If the row is missing,
        /// every widget keeps its previous content. The title is formatted from the row's StageID.
        /// </summary>
        public static void SetServerLoginBasicInfo(UISubActivityData subActivityData, GARBEZOText activityNameText, GARBEZOText rewardItemName, GameObject effectRoot,
            GARBEZOImage bgImage)
        {
            var subActivityCfg = CActvLogin.I(subActivityData.SubActivityId);
            if (subActivityCfg == null)
            {
                return;
            }
            activityNameText.text = LocalizationMgr.Format("Text_Actv_Login_Count_Title", subActivityCfg.StageID);
            rewardItemName.text = subActivityCfg.Name;
            effectRoot.SetActive(subActivityCfg.Effect);
            SetImageWithDisplayKey(bgImage, subActivityCfg.DKBg);
        }

        /// <summary>
        /// Shows only the first preview item built from the sub-activity's reward IDs. An empty
        /// preview list leaves all widgets unchanged. The tier level is set before the basic info,
        /// which also gets the row's full-body hero flag.
        /// </summary>
        public static void SetServerLoginRewardInfo(UISubActivityData subActivityData, GARBEZOImage bgImage, GARBEZOText numText,
            GameObject levelRootObject, GARBEZOText levelText, GameObject subTitleObject, GARBEZOText subTitleText)
        {
            var subActivityCfg = CActvLogin.I(subActivityData.SubActivityId);
            if (subActivityCfg == null)
            {
                return;
            }

            var endowDatLst = EndowHelper.GetPreviewEndowItems(subActivityData.Rewards);
            if (endowDatLst.Count > 0)
            {
                var endowData = endowDatLst[0];
                SetEndowItemTireLevel(endowData, levelRootObject, levelText, subTitleObject, subTitleText);
                SetEndowItemBasicInfo(endowData, bgImage, numText: numText, heroFullbody:subActivityCfg.HeroFullbody);
            }
        }

        /// <summary>
        /// Either object may be passed as null; each one that is given mirrors the Selected or
        /// Received flag directly.
        /// </summary>
        public static void SetServerLoginState(UISubActivityData subActivityData, GameObject selectGameObject, GameObject receivedGameObject)
        {
            selectGameObject?.SetActive(subActivityData.Selected);
            receivedGameObject?.SetActive(subActivityData.Received);
        }

        /// <summary>
        /// Received only matters once Finished is true: finished and received gives Claimed,
        /// finished and not received gives Available, and anything unfinished stays NotAvailable,
        /// even when Received is set.
        /// </summary>
        public static RewardState GetActivityRewardState(UISubActivityData data)
        {
            var state = RewardState.NotAvailable;
            if (data.Finished)
            {
                if (data.Received)
                {
                    state = RewardState.Claimed;
                }
                else
                {
                    state = RewardState.Available;
                }
            }

            return state;
        }

        /// <summary>
        /// Fills an activity panel header from the CActvOnline row of the activity's config ID.
        /// Every widget argument except title is optional and is skipped when null. When time is
        /// given, a countdown runs to the activity's end time and onEnd fires when it is reached or
        /// already passed.
        /// </summary>
        public static void SetActivityBaseInfo(long activityId, GARBEZOText title, GARBEZOText desc = null, GARBEZOText time = null,
            GARBEZOImage bgImage = null, GameObject ruleInfo = null, Action onEnd = null, GameObject goTime = null, GameObject goGuide = null, 
            Utils.EffectDisplay effectDisplay = null, GameObject goGiftEntry = null, GameObject shopBtn = null, Utils.EffectDisplay effectDisplayMainEffect = null)
        {
            // Runs before the config lookup, so an earlier countdown on this text is stopped even
            // when the method then returns early.
            if (time != null)
            {
                StopTiming(time);
            }

            var actvCfgID = G.Player.GetMeta<ActivityMeta>().GetActivityCfgID(activityId);
            var actvCfg = CActvOnline.I(actvCfgID);
            if (actvCfg == null)
            {
                return;
            }

            if (shopBtn != null)
            {
                // The shop button is visible only for a positive ShopID.
                shopBtn.SetActive(actvCfg.ShopID > 0);
            }

            if (goGiftEntry != null)
            {
                ShowActivityGiftEntry(goGiftEntry, activityId);
            }

            // Only the first entry of ActvPrefab is used; with an empty list the effect's display
            // key is left as it was.
            if (effectDisplay != null && actvCfg.ActvPrefab.Count > 0)
            {
                effectDisplay.DisplayKey = actvCfg.ActvPrefab[0];
            }
            
            if (effectDisplayMainEffect != null)
            {
                effectDisplayMainEffect.DisplayKey = actvCfg.MainEffect;
            }

            if (ruleInfo != null)
            {
                ruleInfo.SetActive(actvCfg.ActvRule.Count > 0);
            }

            if (goGuide != null)
            {
                goGuide.SetActive(actvCfg.GuideScroll > 0);
            }

            if (bgImage != null && !string.IsNullOrEmpty(actvCfg.ActvImg))
            {
                SetImageWithDisplayKey(bgImage, actvCfg.ActvImg);
            }

            title.text = actvCfg.ActvName;
            if (desc != null)
            {
                desc.text = actvCfg.ActvDesc;
            }

            if (time != null)
            {
                // A missing activity record yields an end time of 0, which takes the no-countdown
                // branch below.
                var actvData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
                var endTime = actvData?.endTime ?? 0L;
                
                // An end time of zero or less, or exactly 253402300799999, means no countdown is
                // shown. onEnd is invoked immediately in both sub-cases.
                if (endTime <= 0 || endTime == 253402300799999L)
                {
                    // Ranked activities keep the time object visible and show the end tip. Others
                    // clear the text and hide goTime.
                    if (actvCfg.RankID > 0)
                    {
                        time.text = "Text_Actv_End_Tip";// 活动结束， 请领取爵位奖励
                        onEnd?.Invoke();
                        return;
                    }
                    time.text = "";
                    goTime?.SetActive(false);
                    onEnd?.Invoke();
                    return;
                }

                goTime?.SetActive(true);
                // The end callback repeats the same rank check as the immediate path, so a
                // countdown that expires later leaves the same state as one that had already
                // ended.
                StartTiming(time, endTime, onEnd: () => 
                {
                    if (actvCfg.RankID > 0)
                    {
                        time.text = "Text_Actv_End_Tip";// 活动结束， 请领取爵位奖励
                        onEnd?.Invoke();
                        return;
                    }
                    time.text = "";
                    goTime?.SetActive(false);
                    onEnd?.Invoke();
                });
            }
        }

        /// <summary>
        /// Preview version of the header: it uses PreviewBg and ActvAimDesc instead of the live
        /// image and description. Title and desc must be non-null, while time, bgImage and ruleInfo
        /// are optional.
        /// </summary>
        public static void SetPreviewActivityBaseInfo(long previewEndTime, int cfgID, GARBEZOText title, GARBEZOText desc, GARBEZOText time, GARBEZOImage bgImage,
            GameObject ruleInfo = null, Action onEnd = null)
        {
            if (time != null)
            {
                StopTiming(time);
            }

            var actvCfg = CActvOnline.I(cfgID);
            if (actvCfg == null)
            {
                return;
            }

            if (ruleInfo != null)
            {
                ruleInfo.SetActive(actvCfg.ActvRule.Count > 0);
            }

            if (bgImage != null && !string.IsNullOrEmpty(actvCfg.PreviewBg))
            {
                SetImageWithDisplayKey(bgImage, actvCfg.PreviewBg);
            }

            title.text = actvCfg.ActvName;
            desc.text = actvCfg.ActvAimDesc;


            if (time != null)
            {
                // A previewEndTime of exactly 0 means the caller had none, so it is read from
                // ActivityMeta. A negative value skips the lookup and goes straight to the ended
                // path.
                if (previewEndTime == 0)
                {
                    previewEndTime = G.Player.GetMeta<ActivityMeta>().GetPreviewActivityEndTime(cfgID);
                }

                // Both the immediate and the timer-driven end clear the text, call
                // HandlePreviewActivity for this config, then invoke onEnd in that order.
                if (previewEndTime <= 0)
                {
                    time.text = "";
                    G.Player?.GetMeta<ActivityMeta>()?.HandlePreviewActivity(cfgID);
                    onEnd?.Invoke();
                    return;
                }

                StartTiming(time, previewEndTime, onEnd: () =>
                    {
                        time.text = "";
                        G.Player?.GetMeta<ActivityMeta>()?.HandlePreviewActivity(cfgID);
                        onEnd?.Invoke();
                    });
            }
        }
        
        /// <summary>
        /// Opens the guide window only when the row's GuideScroll group is positive; a missing row
        /// or group 0 does nothing.
        /// </summary>
        public static void ShowActivityGuide(int cfgID, long activityId)
        {
            CActvOnlineCfg cActvOnline = CActvOnline.I(cfgID);
            if (cActvOnline == null)
            {
                return;
            }
            
            var guideGroup = cActvOnline.GuideScroll;
            if (guideGroup > 0)
            {
                WndMgr.Show<UIActvExpdGuide>(new UIActvExpdGuideData()
                {
                    guideGroup = guideGroup,
                    activityId = activityId
                });
            }
        }

        /// <summary>
        /// Rule tips are shown only when the row lists at least one rule ID.
        /// </summary>
        public static void ShowActivityRuleInfo(int cfgID)
        {
            CActvOnlineCfg cActvOnline = CActvOnline.I(cfgID);
            if (cActvOnline == null)
            {
                return;
            }

            var ruleIDs = cActvOnline.ActvRule;
            if (ruleIDs.Count > 0)
            {
                ShowRuleTips(ruleIDs);
            }
        }

        /// <summary>
        /// A ShopID of 0 or a missing row opens nothing; otherwise the shop window opens with that
        /// shop preselected.
        /// </summary>
        public static void ShowActivityShop(int cfgID)
        {
            CActvOnlineCfg cActvOnline = CActvOnline.I(cfgID);
            if (cActvOnline == null || cActvOnline.ShopID == 0)
            {
                return;
            }

            WndMgr.Show<UIShop>(new UIShopData(){SelectedShopID = cActvOnline.ShopID});
        }

        public static void ShowActivityScoreTask(IReadOnlyList<int> taskIds)
        {
            WndMgr.Show<UIActvScoreTask>(new UIActvScoreTaskData(){TaskIds = taskIds});
        }

        /// <summary>
        /// The config ID is resolved from the activity ID here, so the window receives both along
        /// with the tab to select.
        /// </summary>
        public static void ShowActivityExerciseReward(long activityID, UIActvExerciseRewardType type)
        {
            var actvCfgID = G.Player.GetMeta<ActivityMeta>().GetActivityCfgID(activityID);
            WndMgr.Show<UIActvExerciseReward>(new UIActvExerciseRewardData() { ActivityID = activityID, CfgID = actvCfgID, selectIndex = type});
        }

        /// <summary>
        /// Builds the reward list from lucky wheel card IDs. With more than 10 cards, cards that
        /// give the same ItemID are merged into one entry whose num is the sum of their ItemNum.
        /// For example, 11 cards where three give item 5 with ItemNum 2 produce a single item 5
        /// entry with num 6. With 10 or fewer cards, each card gets its own entry in card order.
        /// </summary>
        public static void ShowLuckyWheelRewards(IReadOnlyList<int> cardIds)
        {
            var items = new List<EndowItemData>(cardIds.Count);
            // Pooled dictionary from ItemID to its merged entry, returned to the pool when the
            // method exits. Merged entries keep the order in which each item first appeared.
            using var _1 = CollectionPool<Dictionary<int, EndowItemData>, KeyValuePair<int, EndowItemData>>.Get(out var keyVal);
            
            var isMultiReward = cardIds.Count > 10;
            foreach (var cardId in cardIds)
            {
                var cfg = CActvLuckyWheelReward.I(cardId);
                var itemID = cfg.ItemID;

                if (isMultiReward)
                {
                    if (!keyVal.TryGetValue(itemID, out var itemData))
                    {
                        itemData = new EndowItemData { itemID = itemID, num = 0, itemType = 1 };
                        keyVal[itemID] = itemData;
                        items.Add(itemData);
                    }

                    itemData.num += cfg.ItemNum;
                }
                else
                {
                    items.Add(new EndowItemData() { itemID = itemID, num = cfg.ItemNum, itemType = 1 });
                }
            }
            
            WndMgr.Push<UIItemReceive>(new UIItemReceiveData() { source = UIItemReceiveData.Source.Endow, items = items });
        }

        /// <summary>
        /// Unlike the regular wheel, there is no merging: one entry per card whatever the count.
        /// </summary>
        public static void ShowGvGLuckyWheelRewards(IReadOnlyList<int> cardIds)
        {
            var items = new List<EndowItemData>(cardIds.Count);
            foreach (var cardId in cardIds)
            {
                var cfg = CGvGLuckyWheelReward.I(cardId);
                var itemID = cfg.ItemID;
                items.Add(new EndowItemData() { itemID = itemID, num = cfg.ItemNum, itemType = 1 });
            }
            
            WndMgr.Push<UIItemReceive>(new UIItemReceiveData() { source = UIItemReceiveData.Source.Endow, items = items });
        }

        /// <summary>
        /// Each dictionary pair becomes an item ID and amount with item type 1; the list order
        /// follows the dictionary's enumeration.
        /// </summary>
        public static void ShowUIItemReceive(IReadOnlyDictionary<int, int> items)
        {
            var endWraps = new List<EndowItemData>(items.Count);
            foreach (var item in items)
            {
                var itemID = item.Key;
                endWraps.Add(new EndowItemData()
                {
                    itemID = itemID,
                    num = item.Value,
                    itemType = 1
                });
            }
            WndMgr.Push<UIItemReceive>(new UIItemReceiveData()
            {
                source = UIItemReceiveData.Source.Endow,
                items = endWraps
            });
        }

        /// <summary>
        /// Needs the activity record, its config and the matching CActvCrafting row; if any is
        /// missing, no window opens. A record without craftData still opens the list, empty.
        /// </summary>
        public static void ShowCraftingRewardRecords(long activityID)
        {
            var actvData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityID);
            if (actvData == null)
            {
                return;
            }

            var actvCfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(activityID);
            if (actvCfg == null)
            {
                return;
            }

            var cfg = CActvCrafting.I(actvCfg.ContentID);
            if (cfg == null)
            {
                return;
            }

            var endWraps = new List<EndowItemData>();
            if (actvData.craftData != null)
            {
                // Each record adds the crafted product with amount 1, then the record's own item
                // and amount.
                foreach (var itemRecord in actvData.craftData.records)
                {
                    endWraps.Add(new EndowItemData()
                    {
                        itemID = cfg.Product,
                        num = 1,
                        itemType = 1
                    });
                    endWraps.Add(new EndowItemData()
                    {
                        itemID = itemRecord.itemCfgId,
                        num = itemRecord.num,
                        itemType = 1
                    });
                }
            }

            // Reversing puts the newest record first and puts each record's item ahead of its
            // product. For example, records r1 then r2 give [P, r1, P, r2], which is shown as [r2,
            // P, r1, P].
            endWraps.Reverse();
            WndMgr.Show<UIActvRewardList>(new UIActvRewardListData(){EndowList = endWraps});
        }
        
        /// <summary>
        /// The entry gets a chain-pack red point and is hidden first. It becomes visible only when
        /// the activity config exists, has a non-zero ChainPackID, and ActivityMeta reports that
        /// not all chain gifts are bought.
        /// </summary>
        public static void ShowActivityGiftEntry(GameObject goEntry, long activityID)
        {
            if (goEntry == null)
            {
                return;
            }
            goEntry.AddRedPoint(RedPointType.ChainPack, activityID, RedPointMode.Point, true);
            goEntry.SetActive(false);

            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var cfg = CActvOnline.I(activityMeta.GetActivityCfgID(activityID));
            if (cfg == null)
            {
                return;
            }
            
            if (cfg.ChainPackID == 0)
            {
                return;
            }
            
            var buyAll = activityMeta.CheckBuyAllChainGift(activityID);
            goEntry.SetActive(!buyAll);
        }
        
        /// <summary>
        /// The config lookup only gates opening; the window itself receives just the activity ID.
        /// </summary>
        public static void OpenChainPack(long activityID)
        {
            var cfg = CActvOnline.I(G.Player.GetMeta<ActivityMeta>().GetActivityCfgID(activityID));
            if (cfg == null)
            {
                return;
            }
            WndMgr.Show<UIChainPack>(new UIChainPackData{activityID = activityID});
        }

        public static void ShowPlayerTitleImage(GARBEZOImage titleImage, int titleID)
        {
            var cfg = CPlayerTitle.I(titleID);
            if (cfg == null)
            {
                return;
            }
            SetImageWithDisplayKey(titleImage, cfg.DKIcon);
        }

        /// <summary>
        /// 船增强活动用户发起挑战
        /// </summary>
        /// <param name="activityId"></param>
        public static void CreateShipEquipExerciseTroop(long activityId)
        {
            // The recommended ship term falls back to 0 when the activity record or its ship-equip
            // sell config is missing.
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            G.Player.GetMeta<TroopMeta>().ReqGetTroopSnapshot(activityId);
            var recommendTermCfgId = ActivityUtils.GetShipEquipSellCfg(activityMeta.GetActivityData(activityId)?.cfgID ?? 0)?.ShipTerm ?? 0;
            WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
            {
                createData = new UITroopCreateDataActivity(activityId) { RecommendShipTermId = recommendTermCfgId }
            });
        }

        /// <summary>
        /// Checks run in this order: with no troop yet, the troop-creation flow opens instead. With
        /// fewer remaining challenges than requested, the exchange window opens instead. For
        /// example, times 5 with a count of 3 opens the exchange. A negative monster config ID
        /// stops silently. Only then is the result request sent and its error code checked.
        /// </summary>
        public static void ChallengeShipEquipExercise(long activityId, int times)
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            if (!activityMeta.ShipEquipExerciseHasTroop(activityId))
            {
                CreateShipEquipExerciseTroop(activityId);
                return;
            }

            if (activityMeta.GetShipEquipExerciseChallengeCount(activityId, out _) < times)
            {
                WndMgr.Show<UIActvWoodpileExchange>(new UIActvWoodpileExchangeData()
                    { activityId = activityId });
                return;
            }

            var cfgId = activityMeta.GetShipEquipSellMonsterCfgId(activityId, out _);
            if (cfgId < 0)
            {
                return;
            }

            CheckErrorCode(activityMeta.ReqCalcActivityShipEquipExerciseResult(activityId, times, cfgId), true);
        }

        /// <summary>
        /// The selected activity always starts as the given ID. The group comes from the config
        /// row, but when a player activity record exists its RealGroupID replaces it, even if that
        /// is 0. With a group of 0 or less, the result stays a plain single-activity open.
        /// Otherwise it opens the group, and resetGroupSelect clears the selection to 0.
        /// </summary>
        public static UIActvMainPanelData GetUIActvMainPanelData(long activityId, bool resetGroupSelect = false)
        {
            var result = new UIActvMainPanelData { selectedActivityId = activityId };
            
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var cfgID = activityMeta.GetActivityCfgID(activityId);
            var actvData = activityMeta.GetActivityData(activityId);
            var groupID = CActvOnline.I(cfgID)?.GroupId ?? 0;
            if (actvData != null)
            {
                groupID = actvData.RealGroupID;
            }
            if (groupID <= 0)
            {
                return result;
            }
            
            result.openType = ActivityOpenType.Group;
            result.groupId = groupID;

            if (resetGroupSelect)
            {
                result.selectedActivityId = 0;
            }

            return result;
        }

        public static void OpenActivityPanel(long activityId, bool resetGroupSelect = false) => WndMgr.Show<UIActvMainPanel>(GetUIActvMainPanelData(activityId, resetGroupSelect));

        /// <summary>
        /// The local server is always shown on the left with the localized "me" suffix, and the
        /// other server from the pair on the right. For example, with servers (101, 205) and local
        /// server 205, the right side shows 101 and the left side gets type_2.
        /// </summary>
        public static void ShowInvadeServerInfo(long activityId, GARBEZOText leftName, GARBEZOText rightName, GARBEZOText leftInvadeText, GARBEZOText rightInvadeText)
        {
            var servers = G.Player.GetMeta<ActivityMeta>().GetInvadeAttackAndDefendServer(activityId);
            var myServerID = G.Player.ServerID;
            var otherServerID = servers.Item1 == myServerID ? servers.Item2 : servers.Item1;

            leftName.text = GetServerName(myServerID, "") + LocalizationMgr.Get("Text_Invasion_server_me");
            rightName.text = GetServerName(otherServerID, "");

            // The first server of the pair is shown with type_1 and the second with type_2, on
            // whichever side each server is displayed.
            if (servers.Item1 == myServerID)
            {
                leftInvadeText.text = "Text_Invasion_server_type_1";
                rightInvadeText.text = "Text_Invasion_server_type_2";
                return;
            }

            leftInvadeText.text = "Text_Invasion_server_type_2";
            rightInvadeText.text = "Text_Invasion_server_type_1";
        }

        /// <summary>
        /// A null image is ignored. An empty or null key hides the image instead of loading one,
        /// and a valid key re-enables it before setting the sprite.
        /// </summary>
        public static void SetImageAndEnableWithDisplayKey(Image image, string displayKey, bool useNativeSize = false)
        {
            if (image == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(displayKey))
            {
                image.enabled = false;
                return;
            }

            image.enabled = true;
            SetImageWithDisplayKey(image, displayKey, useNativeSize);
        }
    }
}
