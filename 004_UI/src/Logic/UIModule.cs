/*
 * Turns gameplay events into UI reactions for one player session. Init subscribes the handlers and
 * starts helper subsystems when a player is created, and DeInit undoes all of it when the server
 * is lost or the module is about to be destroyed. The handlers turn rewards, recruiting,
 * buildings, gifts, scouting and alliance events into tips, popups and windows through WndMgr. The
 * module's fields hold the session state: the last warning time, the scout mail ID and a pending
 * teleport timer. A nested GameScoreTrigger decides when to offer the rating window, and IDValView
 * is a small value type that implements IIDVal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TGS;
using Cysharp.Threading.Tasks;
using Framework;
using Cinemachine;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Const;
using GameCommon.Endow;
using GameEvent;
using Logic;
using MongoDB.Bson;
using Render;
using Render.Scene;
using Sirenix.Utilities;
using Spine;
using Spine.Unity;
using GARBEZO;
using GARBEZO.Localization;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utils;
using Red;

namespace Logic
{
    #region Passive

    /// <summary>
    /// Receives a per-frame Update through IUpdate and uses it to drive WndMgr; the handlers below
    /// run only while Init has registered them.
    /// </summary>
    [Order(4)]
    public sealed class UIModule : GameFlowModule, IUpdate
    {
        // Pack popup rules as CPackCfg.PopUp lists them; the code gives no values, so they are in order.
        private enum EnumGiftRule
        {
            Popup = 1,
            PopupPrestige,
        }

        /// <summary>
        /// Set by Init and cleared at the end of DeInit, so a second Init (for example on
        /// reconnect) does not register the handlers twice, and a second DeInit does nothing.
        /// </summary>
        private bool mInited = false;
        /// <summary>
        /// Runs on every player creation, including reconnects; the setup is synchronous, so the
        /// task returned is already complete.
        /// </summary>
        public override UniTask OnPlayerCreatedAsync(bool isReconnected, CancellationToken cancellationToken)
        {
            Init();

            return UniTask.CompletedTask;
        }
        /// <summary>
        /// After a server loss, the next player creation runs Init again from scratch because
        /// DeInit reset mInited.
        /// </summary>
        public override void OnLoseServer()
        {
            base.OnLoseServer();

            DeInit();
        }

        /// <summary>
        /// Tears down before the base call; if OnLoseServer already ran DeInit, this call returns
        /// at once.
        /// </summary>
        public override void OnPreDestroy()
        {
            DeInit();

            base.OnPreDestroy();
        }

        /// <summary>
        /// Every handler is registered with this module as owner, so the single
        /// UnregisterEvent(this) in DeInit removes them all, the lambda below included.
        /// </summary>
        private void Init()
        {
            if (mInited)
                return;
            mInited = true;

            EventMgr.I.RegisterEvent<List<EndowItemData>, string>(TEventType.OnEndowReward, OnEndowReward, this);
            EventMgr.I.RegisterEvent<int, int, bool, int>(TEventType.SoldierRecruitFinished,
                (id, count, isUpgrade, lowLevelID) => OnSoldierRecruitFinished(id, count, isUpgrade, lowLevelID), this);
            EventMgr.I.RegisterEvent<Dictionary<int, int>>(TEventType.SoldierCureFinished, OnSoldierCureFinished, this);

            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingBuildingUnlocked, this);
            EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished,
                OnBuildingUpgradeFinished, this);
            EventMgr.I.RegisterEvent<int, List<int>, int>(TEventType.HiddenBuildingLevelUpFinish,
                OnHiddenBuildingLevelUpFinish, this);

            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion,  this);

            EventMgr.I.RegisterEvent<int, int>(TEventType.VipLevelChanged, OnVipLevelChanged, this);

            EventMgr.I.RegisterEvent<long>(TEventType.GoToAndSelectUnit, OnGoToAndSelectUnit, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.OnShowWarningRed, OnShowWarningRed, this);
            EventMgr.I.RegisterEvent<int?, int>(TEventType.GameStateChanged, OnGameStateChanged, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.PowerCapChanged, OnPowerCapChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.TriggerNewPackGift, OnTriggerNewPackGift, this);
            EventMgr.I.RegisterEvent<long, long, int, long>(TEventType.OnScoutSuccess, OnScoutSuccess, this);
            EventMgr.I.RegisterEvent<HashSet<long>>(TEventType.NewUniqueMailsNtf, OnNewUniqueMailsNtf, this);
            
            EventMgr.I.RegisterEvent(TEventType.OnCreateUnion, OnCreateUnion, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnDefendLeaderTroopChanged, OnDefendLeaderTroopChanged, this);
            
            // The helper subsystems start only after the events are wired, and each has a matching
            // DeInit call in DeInit.
            RedPointManager.Instance.Init();
            PanelTabRecord.Init();
            UIResourceFly.Init();
            SceneCameraManager.Init();

            // The marquee manager and the score trigger are new objects for each session; DeInit
            // releases them and sets the fields to null.
            mMarqueeMgr = new MarqueeMgr();
            mMarqueeMgr.Init();

            mGameScoreTrigger = new GameScoreTrigger();
            mGameScoreTrigger.Init();

            // Must stay paired with the removal in DeInit, or every new session would add another
            // subscription.
            LocalizationMgr.OnLanguageChanged += OnLangChanged;

            SdkManager.I.TraceApplicationLog("UIModule_Init");
        }

        /// <summary>
        /// The teleport timer is cancelled first, so a pending callback cannot open a prompt after
        /// teardown; open windows are then cleared through WndMgr.Clear before mInited is reset.
        /// </summary>
        private void DeInit()
        {
            if (!mInited)
                return;
            ClearTeleportTimer();

            EventMgr.I.UnregisterEvent(this);

            RedPointManager.Instance.DeInit();
            PanelTabRecord.DeInit();
            FlagUtils.ClearLoginFlags();
            UIResourceFly.DeInit();
            
            SceneCameraManager.DeInit();
            mMarqueeMgr.DeInit();
            mMarqueeMgr = null;

            mGameScoreTrigger.DeInit();
            mGameScoreTrigger = null;

            LocalizationMgr.OnLanguageChanged -= OnLangChanged;

            WndMgr.Clear(true);
            mInited = false;

            SdkManager.I.TraceApplicationLog("UIModule_DeInit");
        }

        /// <summary>
        /// Drops UIHelper's cache whenever the language changes; curLang itself is not used.
        /// </summary>
        public void OnLangChanged(string curLang)
        {
            UIHelper.ClearCache();
        }

        /// <summary>
        /// The text key depends on isUpgrade, and Format receives count, level and the localized
        /// name in that order; recruiting 20 of a soldier whose Level is 3 gives Format(key, 20, 3,
        /// name).
        /// </summary>
        private void OnSoldierRecruitFinished(int soldierID, int count, bool isUpgrade, int lowLevelSoldierID)
        {
            CSoldierCfg cfg = CSoldier.I(soldierID);
            string text = isUpgrade ? "Text_Btn_Soldier_Upgrade_Success" : "Text_State_recruit_success";
            // 升级结算时使用lowLevelSoldierID的等级
            int soldierLevel = isUpgrade ? SoldierConst.ParseSoldierID(lowLevelSoldierID).Item2 : cfg.Level;
            UIHelper.PopTips(LocalizationMgr.Format(text, count, soldierLevel, LocalizationMgr.Get(cfg.Name)));
        }

        private void OnSoldierCureFinished(Dictionary<int, int> soldierInfo)
        {
            // Adds the counts over all soldier types, so {a: 5, b: 7} shows 12; an empty
            // dictionary still shows the tip, with 0.
            int num = soldierInfo.Sum(pair => pair.Value);
            UIHelper.PopTips(LocalizationMgr.Format("Text_Soldier_recovery_tip", num));
        }

        /// <summary>
        /// Shows the gain only when the value did not drop: going from 1000 to 1250 shows 250,
        /// while equal values show 0.
        /// </summary>
        private void OnPowerCapChanged(long oldValue, long newValue)
        {
            if (oldValue > newValue)
                return;
            UIFloatPowerTips.ShowPowerTips(newValue - oldValue);
        }

        private void OnTriggerNewPackGift(long packID)
        {
            // Nothing happens for an unknown pack. A config can list both rules, and then both
            // windows open; each one also requires gift info for the pack.
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            CPackCfg cfg = giftMeta.GetGiftCfg(packID);
            if (cfg == null)
                return;
            if (cfg.PopUp.Contains((int)EnumGiftRule.Popup))
            {
                alteria.GiftInfo gift = giftMeta.GetGiftInfoByID(packID);
                if (gift != null)
                    UIHelper.PushPopupPackCommon(gift);
            }
            if (cfg.PopUp.Contains((int)EnumGiftRule.PopupPrestige) && giftMeta.GetGiftInfoByID(packID) != null)
            {
                // The Popup rule goes through the common pack popup with the gift info, while the
                // PopupPrestige rule opens UIPackPopUp at once, keyed only by pack ID.
                WndMgr.Show<UIPackPopUp>(new UIPackPopUpData()
                {
                    packID = packID,
                });
            }
        }
        
        private void OnBuildingBuildingUnlocked(int buildingID)
        {
            // One data object serves both windows: the unlock popup is shown now and the level-up
            // window is pushed to wait its turn.
            UIBuildingData data = new UIBuildingData()
            {
                BuildingID = buildingID,
            };
            UI.WndMgr.Show<UIBuildingPopup>(data);
            UI.WndMgr.Push<UIBuildingLevelUpFinish>(data);
        }

        private void OnBuildingUpgradeFinished(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            // Pushed rather than shown, so it waits its turn with the other queued windows.
            UI.WndMgr.Push<UIBuildingLevelUpFinish>(new UIBuildingData()
            {
                BuildingID = buildingID,
                UpgradeType = upgradeType,
            });
        }

        /// <summary>
        /// The three parts are independent and each is skipped when empty or not positive; pushes
        /// happen in the order reward, blueprints, story, so the dialogue is queued last.
        /// </summary>
        private void OnHiddenBuildingLevelUpFinish(int rewardID, List<int> blueprintIDs, int storyID)
        {
            if (rewardID > 0)
            {
                // The preview items go through the same OnEndowReward path as real rewards, under
                // the reason "building_upgrade_reward".
                var items = EndowHelper.GetPreviewEndowItems(rewardID);
                if(items != null && items.Count > 0)
                    OnEndowReward(items, "building_upgrade_reward");
            }

            if (blueprintIDs != null && blueprintIDs.Count > 0)
            {
                // Each blueprint ID gets its own research window.
                foreach (var bpCfgID in blueprintIDs)
                {
                    WndMgr.Push<UIBlueprintsResearch>(new UIBlueprintsResearchData()
                    {
                        BpCfgID = bpCfgID,
                    });
                }
            }

            if (storyID > 0)
            {
                WndMgr.Push<UINpcDialogue>(new UINpcDialogueData()
                {
                    firstDialogueCfgID = storyID,
                });
            }
        }

        private void OnJoinUnion(bool isInvite)
        {
            // Joining an alliance removes the union-help flag of every building now upgrading,
            // then the soldier recovery flag; isInvite is not used.
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            // The pooled list goes back to the pool when the using scope ends, so it must not be
            // kept past this method.
            using var poolObject = GameCommon.Pool.ListPool<int>.Get(out var list);
            buildingMeta.GetUpgradingBuildingIDs(list);
            
            foreach (var id in list)
            {
                FlagUtils.RemoveFlag(buildingMeta.GetUnionHelpBuildingUpgradeFlag(id));
            }
            
            FlagUtils.RemoveFlag(FlagKeyUtilsBase.UnionRecoverSoldierFlagKey);
        }
        
        /// <summary>
        /// Both level values are ignored; any change opens the level-up window.
        /// </summary>
        private void OnVipLevelChanged(int arg1, int arg2)
        {
            WndMgr.Show<UIVipLevelUp>();
        }

        private void OnGoToAndSelectUnit(long unitID)
        {
            UIHelper.GoToWorldByUnitIDAndSelectUnit(unitID);
        }

        /// <summary>
        /// Makes one pass to sort the rewards, then queues windows: hero shows first, then
        /// blueprint research, then the item receive window. Items with ID 1013 and item types
        /// other than blueprints and items are skipped. Only items with a config that are neither
        /// heroes nor the first new memorial card add to popupCount. For example, one new memorial
        /// card, one ordinary item and one hero item give a hero window plus a receive window. A
        /// lone new memorial card gives no receive window.
        /// </summary>
        private static void OnEndowReward(IReadOnlyList<EndowItemData> endowItemDatas, string reason)
        {
            List<EndowItemData> blueprints = new List<EndowItemData>();
            List<EndowItemData> items = new List<EndowItemData>();
            List<EndowItemData> heroEndowData = new List<EndowItemData>();
            int popupCount = 0, popupMedalCount = 0;
            foreach (var item in endowItemDatas)
            {
                if (item.itemID == 1013)
                    continue;
                switch (item.itemType)
                {
                    case (int)EndowItemType.Blueprints:
                        blueprints.Add(item);
                        break;
                    case (int) EndowItemType.Item:
                    {
                        var itemCfg = CItem.I(ItemUtils.GetItemCfgID(item.itemID));
                        if (itemCfg == null)
                        {
                            // An item with no config is logged and traced with a stack, then left
                            // out of every list and count.
                            D.I?.ErrorFormat("OnEndowReward itemCfg is null, itemID: {0}", item.itemID);
                            var dictionary = new Dictionary<string, string>
                            {
                                { "Reason", "ItemCfgIsNull" },
                                { "ItemID", $"{item.itemID}" },
                            };
                            TraceExceptionUtils.TraceWithCaptureStacktrace("UIModule.OnEndowReward", false, extraDatas: dictionary);
                            break;
                        }
                        items.Add(item);
                        // Hero items are kept for their own windows and do not add to popupCount.
                        if (ItemUtils.IsHeroItem(item.itemID))
                        {
                            heroEndowData.Add(item);
                            break;
                        }
                        
                        //纪念卡道具，匹配最新纪念卡奖励
                        if (itemCfg.UseType == CItemCfg.EnumUseType.UseImmediate && itemCfg.UseEffect == ItemUseEffect.EffectTypeMemorialCard
                            && item.num == 1L && G.Player.GetMeta<MemorialCardMeta>().CheckMemorialCardIsNew(itemCfg.UseParameter[0]))
                        {
                            // Only the first new memorial card that qualifies is left out of the
                            // count; with two of them, the second falls through and popupCount
                            // becomes 1.
                            if (++popupMedalCount == 1)
                                continue;
                        }
                        
                        ++popupCount;
                        break;
                    }
                    default:
                        continue;
                }
            }

            // cfg is not null here because the first pass dropped items without a config. On a
            // first gain, the window appears only when the hero's HeroGroup equals HeroCfgID, and
            // a missing hero config skips it. Repeated gains always show, with IsRepeat set.
            foreach (var data in heroEndowData)
            {
                var itemType = ItemUtils.GetItemCfgID(data.itemID);
                var cfg = CItem.I(itemType);
                if (!data.repeatedGainHero)
                {
                    int heroID;
                    var heroCfg = CHero.I(cfg.HeroCfgID);
                    if (heroCfg == null) continue;
                    heroID = heroCfg.HeroGroup;
                    if (heroID != cfg.HeroCfgID) continue;
                }
                
                WndMgr.Push<UIGetHeroShow>(
                    new UIGetHeroData() { HeroCfgID = cfg.HeroCfgID, IsRepeat = data.repeatedGainHero });
            }

            foreach (var data in blueprints)
            {
                WndMgr.Push<UIBlueprintsResearch>(new UIBlueprintsResearchData()
                {
                    BpCfgID = data.itemID,
                });
            }

            // When the resource-fly window is open and filters this reason, the receive window is
            // suppressed; when it is closed, nothing is filtered.
            UIResourceFly box = WndMgr.Get<UIResourceFly>();
            bool notFiltered = true;
            if (box != null)
            {
                notFiltered = !box.IsFilterPopupReason(reason);
            }
            if(popupCount > 0 && notFiltered)
            {
                // The receive window gets the full input list, not only the counted items.
                WndMgr.Push<UIItemReceive>(new UIItemReceiveData()
                {
                    source = UIItemReceiveData.Source.Endow,
                    items = endowItemDatas,
                });
            }
        }

        private void OnShowWarningRed(bool enable)
        {
            
            // Enabling records the show time and disabling resets it to 0; ShowWarningInfo reads
            // that time.
            if (enable)
            { 
                WndMgr.Show<UIWarningRedPanel>();
                mLastShowWarningTime = GameTime.Time;
            }
            else
            {
                WndMgr.Hide<UIWarningRedPanel>(false);
                mLastShowWarningTime = 0L;
            }
        }

        private void ShowWarningInfo()
        {
            // Shows the panel again only within SHOW_WARNING_INTERVAL of the last enable, in
            // GameTime.Time units: shown at 100000 and checked at 120000 gives a gap of 20000, so
            // it shows. After a reset to 0 the gap is the whole game time, so nothing shows unless
            // that time is still within the interval.
            if (GameTime.Time - mLastShowWarningTime <= SHOW_WARNING_INTERVAL)
                WndMgr.Show<UIWarningRedPanel>();
        }

        private void OnGameStateChanged(int? fromGSID, int toGSID)
        {
            // Every game state change gives a recent warning a chance to reappear.
            D.I?.DebugFormat("UIModule.OnGameStateChanged: {0} -> {1}", fromGSID, toGSID);
            ShowWarningInfo();
        }

        public const int SHOW_WARNING_INTERVAL = 30000;

        private long mLastShowWarningTime;

        private MarqueeMgr mMarqueeMgr;

        void IUpdate.Update(float deltaTime)
        {
            // Runs every frame for as long as this module is updated.
            WndMgr.Update(deltaTime);
        }
        
        /// <summary>
        /// Holds the unique ID of the latest scout report mail; 0 means none has been recorded.
        /// </summary>
        private long mMailUniqueID;
        
        private void OnScoutSuccess(long playerId, long unitID, int unitType, long uniqueID)
        {
            // Jumps at once, and jumps again whenever a later mail notification contains the same
            // ID.
            mMailUniqueID = uniqueID;
            UIHelper.JumpMailByUniqueID(mMailUniqueID);
        }

        private void OnNewUniqueMailsNtf(HashSet<long> uniqueIDs)
        {
            // Ignores notifications until a scout report ID is known, and ignores those that do
            // not contain it.
            if (mMailUniqueID == 0 || !uniqueIDs.Contains(mMailUniqueID))
                return;
            UIHelper.JumpMailByUniqueID(mMailUniqueID);
        }

        /// <summary>
        /// ID of the pending post-creation teleport timer; 0 means none is pending.
        /// </summary>
        private long mTeleportTimer;

        //创建联盟
        private void OnCreateUnion()
        {
            // Cancelling first keeps at most one prompt scheduled. After 500 timer units the ID is
            // cleared and an options box opens, and its confirm action teleports the city from the
            // world view.
            ClearTeleportTimer();
            mTeleportTimer = G.Timer.AddTimer(500, (dt) => {
                // Clearing inside the callback stops a later ClearTeleportTimer from deleting a
                // timer that has already fired.
                ClearTeleportTimer();

                UIHelper.ShowMsgBoxOptions("", "Text_Guild_Create_Success_Tp_Tips", () => {
                    ClearTeleportTimer();
                    UIHelper.GoToWorldAndTeleportCityToWilderPos();
                });
            });
        }

        private void OnDefendLeaderTroopChanged(long oldTroopId, long newTroopId)
        {
            // Both troop IDs are ignored; any change shows the same tip.
            UIHelper.PopTips("Text_Rally_Captain_Change");
        }

        private void ClearTeleportTimer()
        {
            // The check skips 0, the value for no timer, and the reset stops a repeat delete.
            if (mTeleportTimer > 0)
            {
                G.Timer.DelTimer(mTeleportTimer);
                mTeleportTimer = 0;
            }
        }

        /// <summary>
        /// Created in Init and released in DeInit, one for each session.
        /// </summary>
        private GameScoreTrigger mGameScoreTrigger;

        /// <summary>
        /// Decides when to offer the rating window. Init does nothing once a score has been
        /// submitted. With more than one room, it starts the offer at once and registers nothing.
        /// Otherwise it waits for a purchase of gift config 10001 or for UIExpandFinish to close.
        /// </summary>
        private class GameScoreTrigger
        {
            /// <summary>
            /// Passed to the window data and on to ReqGameScore to tell which trigger opened it.
            /// </summary>
            private const int OPEN_WAY_GIFT = 1;
            private const int OPEN_WAY_ROOM_EXPANSION = 2;

            public void Init()
            {
                if (G.Player.GetMeta<BasicMeta>().IsGameScoreSubmitted)
                    return;

                if (G.Player.GetMeta<FurnitureMeta>().GetRoomCount() > 1)
                {
                    OpenGameScoreAsync(OPEN_WAY_ROOM_EXPANSION, true, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
                    return;
                }

                EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
                EventMgr.I.RegisterEvent<Type>(TEventTypeCCommon.HideUI, OnHideUI, this);
            }

            public void DeInit()
            {
                // If Init returned early, nothing was registered and this call has nothing to
                // remove.
                EventMgr.I.UnregisterEvent(this);
            }

            private static void OnBuyGiftSuccess(long giftID, int giftCfgID)
            {
                // Only gift config 10001 counts; this path does not wait for the shop view.
                if (giftCfgID == 10001 && !G.Player.GetMeta<BasicMeta>().IsGameScoreSubmitted)
                {
                    OpenGameScoreAsync(OPEN_WAY_GIFT, false, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
                }
            }

            private static void OnHideUI(Type uiType)
            {
                // The room expansion path waits for UIMain to reach the shop before showing.
                if (uiType == typeof(UIExpandFinish) && !G.Player.GetMeta<BasicMeta>().IsGameScoreSubmitted)
                {
                    OpenGameScoreAsync(OPEN_WAY_ROOM_EXPANSION, true, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
                }
            }

            /// <summary>
            /// Needs entrance info and stops without it. A country code is looked up, and when
            /// known it must be in InviteGameReviews unless that list is null or empty. With
            /// checkTop it then polls once a second until UIMain is top of its layer in Shop
            /// status. Cancelling the token, which is tied to player destruction, ends the wait and
            /// is only logged.
            /// </summary>
            private static async UniTaskVoid OpenGameScoreAsync(int openWay, bool checkTop, CancellationToken cancellationToken)
            {
                try
                {
                    // 没有GooglePlay版本不能获取cfgInfo
                    var cfgInfo = Singleton<TgsHelper>.Instance.GetEntranceInfo();
                    if (cfgInfo == null)
                    {
                        D.I?.Debug("no entrance info, skip game score");
                        return;
                    }
                    
                    // The ?? falls back to the locale only when IsoCode is null; an empty code
                    // goes on to the empty-string branch and the offer continues.
                    var countryIso = cfgInfo.IsoCode ?? Foundation.LocaleCountryCode();
                    if (string.IsNullOrEmpty(countryIso))
                    {
                        D.I?.Debug("local country is empty, continue game score");
                    }
                    else
                    {
                        var cc = CConstCfg.Instance.InviteGameReviews;
                        if (cc != null && cc.Count > 0 && !cc.Contains(countryIso))
                        {
                            D.I?.Debug("country not in inviteGameReviews, skip game score");
                            return;
                        }
                    }

                    if (checkTop)
                    {
                        var layer = UIBase.GetLayer<UIMain>();
                        UIMain main;
                        // The loop body always runs at least once, so the window waits a second
                        // even if the shop is already on top.
                        do
                        {
                            await UniTask.Delay(TimeSpan.FromSeconds(1f), false,
                                PlayerLoopTiming.Update, cancellationToken);
                            main = WndMgr.GetLayerTop(layer) as UIMain;
                        } while (main == null || main.Status != UIMainStatus.Shop);
                    }

                    var uiData = new UIGameScoreData()
                    {
                        openWay = openWay,
                        isSubmitted = false,
                    };

                    // Closing the window without submitting still sends uiData.score to
                    // ReqGameScore, with the flag false.
                    WndMgr.Show<UIGameScore>(uiData).OnHiddenCallback += () =>
                    {
                        if (!uiData.isSubmitted)
                        {
                            G.Player.GetMeta<BasicMeta>().ReqGameScore(uiData.score, openWay, false);
                        }
                    };
                }
                catch (OperationCanceledException)
                {
                    D.I?.Debug("open game score cancelled");
                }
                catch (Exception e)
                {
                    D.I?.Error("open game score error.", e);
                }
            }
        }
    }

    #endregion
    
    /// <summary>
    /// A mutable struct that implements IIDVal. The constructors and Fill that take numbers always
    /// set CfgID and ID to the same value, while the IIDVal overloads copy all four fields, so the
    /// two can differ.
    /// </summary>
    public struct IDValView: IIDVal
    {
        public long CfgID { get; set; }
        public long Val { get; set; }
        public int Typ { get; set; }
        public long ID { get; set; }

        /// <summary>
        /// Typ is fixed to 9; use the three-argument overload for any other type.
        /// </summary>
        public IDValView(long id, long val)
        {
            this.CfgID = id;
            this.Val = val;
            this.Typ = 9;
            this.ID = id;
        }

        public IDValView(int typ, long id, long val)
        {
            this.CfgID = id;
            this.Val = val;
            this.Typ = typ;
            this.ID = id;
        }
        
        public IDValView(IIDVal data)
        {
            this.CfgID = data.CfgID;
            this.Val = data.Val;
            this.Typ = data.Typ;
            this.ID = data.ID;
        }
        
        /// <summary>
        /// Overwrites all four fields in place; being a struct, calling it on a copy changes only
        /// that copy.
        /// </summary>
        public void Fill(IIDVal data)
        {
            this.CfgID = data.CfgID;
            this.Val = data.Val;
            this.Typ = data.Typ;
            this.ID = data.ID;
        }
        
        /// <summary>
        /// Same as the three-argument constructor, but reuses an existing value.
        /// </summary>
        public void Fill(int typ, long id, long val)
        {
            this.CfgID = id;
            this.Val = val;
            this.Typ = typ;
            this.ID = id;
        }
    }
}
