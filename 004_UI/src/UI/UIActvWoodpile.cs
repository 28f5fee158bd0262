/*
 * Drives an activity page window that either sells a gift pack or, once that pack's gift has been
 * bought, shows a boss-challenge panel. On show, the window resolves the activity's content and
 * pack config ids, fills the shared header (title, timer, gift, property and daily-gift widgets),
 * and then picks which of two nested parts to display. The buy part previews the ship equipment
 * inside the pack. The content part shows stage progress, the current boss, skill terms and
 * challenge buttons. Both the window and the content part listen to game events and redraw when a
 * matching purchase or challenge result arrives.
 */
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Vector2 = UnityEngine.Vector2;

#region Node

namespace UI
{
    [GameCommon.Identifier(-2004088804), UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWoodpile.prefab", "Window", UILabel.Page)]
    public partial class UIActvWoodpile : UIBase<UIActivityData>
    {
        /// <summary>
        /// Runtime activity instance id taken from the window data; all player-meta lookups and
        /// header widgets use it.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Config id of the activity; it leads to the content config and is passed to the rule
        /// popup.
        /// </summary>
        private int mActivityCfgId;
        private int mContentId;
        /// <summary>
        /// Pack config id from the sell config; OnBuyGiftSuccess compares purchases against it, so
        /// gift buys for other configs are ignored.
        /// </summary>
        private int mPackCfgId;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;

        /// <summary>
        /// The scene references below are filled by OnAutoLoad from fixed paths under the window
        /// root.
        /// </summary>
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoContent;
        protected GameObject mGoBuy;
        protected GameObject mGoContentBG;
        protected GameObject mGoDailyGift;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOImage mGARBEZOImageMask;
        protected GameObject mBtnInfo;

        /// <summary>
        /// OnAutoLoad has to run first, because every widget and part added here is bound to a
        /// GameObject it looks up. The two parts are only registered here; RefreshPartView decides
        /// later which one is shown.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)base.WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)base.WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            AddPartImmediately<UIActvWoodpileBuyItem>(mGoBuy);
            AddPartImmediately<UIActvWoodpileContentItem>(mGoContent);
            mDailyGift = (DailyGift)base.WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        /// <summary>
        /// Resolves ids in a chain: activity cfg id → online config ContentID → ship-equip-sell
        /// config → PackId. RefreshView fills the header, and then RefreshPartView picks the buy or
        /// content part; both need mActivityId set above.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentId = CActvOnline.I(mActivityCfgId).ContentID;
            CActvShipEquipSellCfg sellCfg = CActvShipEquipSell.I(mContentId);
            mPackCfgId = sellCfg.PackId;
            RefreshView();
            RefreshPartView();
        }

        /// <summary>
        /// Hides the header widgets and both parts and stops the timing on the time text handed to
        /// the base-info helper in RefreshView.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            HidePart<UIActvWoodpileBuyItem>(false);
            HidePart<UIActvWoodpileContentItem>(false);
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        /// <summary>
        /// A purchase of this activity's pack swaps the buy part for the content part through
        /// RefreshPartView; any other gift config is ignored.
        /// </summary>
        private void OnBuyGiftSuccess(long giftID, int gitCfgID)
        {
            if (gitCfgID == mPackCfgId)
            {
                RefreshPartView();
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The handler is registered with this window as owner, so UnregisterEvent can drop it
            // with a single owner-based call.
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Chooses the visible part from the purchase count of the activity's gift. A count above
        /// zero shows the content part with its background; a count of zero shows the buy part and
        /// hides the background. E.g. before buying, count 0 → buy part; after BuyGiftSuccess,
        /// count 1 → content part.
        /// </summary>
        private void RefreshPartView()
        {
            long giftId = G.Player.GetMeta<ActivityMeta>().GetShipEquipExerciseGiftId(mActivityId);
            if (G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(giftId, null) > 0)
            {
                HidePart<UIActvWoodpileBuyItem>(false);
                ShowPart<UIActvWoodpileContentItem>(Data);
                mGoContentBG.SetActive(true);
                return;
            }

            ShowPart<UIActvWoodpileBuyItem>(Data);
            HidePart<UIActvWoodpileContentItem>(false);
            mGoContentBG.SetActive(false);
        }

        /// <summary>
        /// Fills the header: daily gift, gift button, property button with its arrow set to Top,
        /// and title, timer, mask, info button and time group through the shared activity helper.
        /// The helper's remaining arguments are passed as null.
        /// </summary>
        private void RefreshView()
        {
            mDailyGift.Show(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, null, mGARBEZOTextTime, mGARBEZOImageMask, mBtnInfo, null, mGoTime, null, null, null, null, null);
        }

        /// <summary>
        /// Opens the rule popup for this activity config; OnAutoLoad wires it to the Info button.
        /// </summary>
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        /// <summary>
        /// Paths are relative to the window root. The Info listener also returns its GameObject
        /// into mBtnInfo, which RefreshView hands to the base-info helper.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoContent = GameObject.FindByFullPath("Root/Animation/Content");
            mGoBuy = GameObject.FindByFullPath("Root/Animation/Buy");
            mGoContentBG = GameObject.FindByFullPath("Root/Animation/Top/ContentBG");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOImageMask = GameObject.GetComponent<GARBEZOImage>("Root/Animation/mask");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
        }

        /// <summary>
        /// Preview shown while the pack is unbought: a purchase button for the activity's gift,
        /// plus the ship equipment contained in that gift with its attributes, icon, type and name.
        /// </summary>
        [UINodeDescribe(typeof(UIActvWoodpile), "Root/Animation/Buy")]
        class UIActvWoodpileBuyItem : UIPart<UIActivityData>
        {

            /// <summary>
            /// Gift id resolved from the activity meta on every show, using the same lookup the
            /// window uses to test purchase state.
            /// </summary>
            private long mGiftId;
            private UIBtnPurchase mUIBtnPurchase;
            private UIShipAttribute mUIShipAttribute;

            protected GameObject mGoUIShipAttribute;
            protected GameObject mGoUIBtnPurchase;
            protected ItemUnitView mItemUnitViewUIItemTemplate;
            protected GARBEZOText mGARBEZOTextName;
            protected GARBEZOText mGARBEZOTextReputation;
            protected GARBEZOText mGARBEZOTextEquipType;

            /// <summary>
            /// The attribute view is a plain object wrapped around its GameObject, while the
            /// purchase button is a container-managed widget that OnHidden hides.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIBtnPurchase = (UIBtnPurchase)base.WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                mUIShipAttribute = new UIShipAttribute(mGoUIShipAttribute);
            }

            /// <summary>
            /// Re-reads the gift id on each show, so the preview follows the player's current
            /// activity data before Refresh runs.
            /// </summary>
            protected override void OnShown()
            {
                base.OnShown();
                mGiftId = G.Player.GetMeta<ActivityMeta>().GetShipEquipExerciseGiftId(Data.ActivityId);
                Refresh();
            }

            protected override void OnHidden()
            {
                base.OnHidden();
                mUIBtnPurchase.Hide();
            }

            /// <summary>
            /// The purchase button and the equipment preview both derive from the same gift id; the
            /// equipment id comes from the pack contents.
            /// </summary>
            private void Refresh()
            {
                mUIBtnPurchase.Show(mGiftId);
                int shipEquipId = ActivityUtils.GetShipEquipIdInPack(mGiftId);
                RefreshEquip(shipEquipId);
            }

            /// <summary>
            /// Fills the attribute view, the item icon as a ShipEquip item, and the type and name
            /// texts from the equipment config with the same id.
            /// </summary>
            private void RefreshEquip(int shipEquipId)
            {
                mUIShipAttribute.RefreshByEquipCfgID(shipEquipId, true, false);
                mItemUnitViewUIItemTemplate.RefreshByTypIDVal((int)alteria.ItemType.ShipEquip, shipEquipId, 0);

                CShipEquipCfg shipEquipCfg = CShipEquip.I(shipEquipId);
                mGARBEZOTextEquipType.text = UIHelper.GetShipEquipTypeName(shipEquipCfg.EquipType);
                mGARBEZOTextName.text = shipEquipCfg.Name;
            }

            private void OnAutoLoad()
            {
                mGoUIShipAttribute = GameObject.FindByFullPath("UIShipAttribute");
                mGoUIBtnPurchase = GameObject.FindByFullPath("UIBtnPurchase");
                mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("UIItemTemplate");
                mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Name");
                mGARBEZOTextReputation = GameObject.GetComponent<GARBEZOText>("Reputation/Reputation");
                mGARBEZOTextEquipType = GameObject.GetComponent<GARBEZOText>("EquipType/EquipType");
            }
        }
    }
}
#endregion

#region UIPart
namespace UI
{
    public partial class UIActvWoodpile : UIBase<UIActivityData>
    {

        /// <summary>
        /// Challenge panel shown after the pack is bought: a stage progress bar, the current boss
        /// model and name, current and upcoming skill terms, and the challenge count with buttons.
        /// The player's current monster group drives everything here. It marks cleared stages and,
        /// once it reaches the number of monsters, switches the panel to a completion tip.
        /// </summary>
        [UINodeDescribe(typeof(UIActvWoodpile), "Root/Animation/Content")]
        class UIActvWoodpileContentItem : UIPart<UIActivityData>
        {
            /// <summary>
            /// Current monster group, written as an out value by GetShipEquipMonsterId on every
            /// refresh; progress-bar stages with an index below it are drawn with Refresh(true).
            /// </summary>
            int mMonsterGroup;

            protected GameObject mGoUIActvWoodpileStageItem;
            protected GameObject mGoTermTitle;
            protected GameObject mGoChallengeTimes;
            protected GameObject mGoBtn;
            protected GameObject mGoChallengeCompleteTips;
            protected ChildGroupController mChildGroupControllerProgressBar;
            protected GARBEZOText mGARBEZOTextTermNow;
            protected GARBEZOText mGARBEZOTextTermUp;
            protected GARBEZOText mTextChallengeTimes;
            protected GARBEZOText mGARBEZOTextBossName;
            protected ModelDisplayConfig mModelDisplayConfigModel;
            protected GARBEZOText mGARBEZOTextChallengeCompleteTips;
            protected GameObject mBtnAdd;
            protected GameObject mBtnOneTime;
            protected GameObject mBtnTenTime;
            protected GameObject mBtnTroop;
            protected GameObject mBtnRecord;

            /// <summary>
            /// Binds the OnAutoLoad references and registers the per-child progress-bar callback;
            /// RefreshStageInfo also refreshes the stage items directly.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mChildGroupControllerProgressBar.AddRefreshBarEvent<UIActvWoodpileStageItem>(RefreshProgressBar);
            }
            
            protected override void OnShown()
            {
                base.OnShown();
                RefreshAll();
            }
            
            /// <summary>
            /// Results for other activities are ignored; a result for this one redraws both stage
            /// and challenge info.
            /// </summary>
            private void OnActivityShipEquipExerciseResult(long activityId, int lastTermId, int lastMonsterIndex,
                bool success)
            {
                if (activityId == Data.ActivityId)
                {
                    RefreshAll();
                }
            }
            
            /// <summary>
            /// Exchange results are not filtered by activity id; only the challenge count and
            /// buttons are redrawn.
            /// </summary>
            private void OnActivityShipEquipExChangeResult(long obj)
            {
                this.RefreshChallengeInfo();
            }
            
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<long, int, int, bool>(TEventType.ActivityShipEquipExerciseResult, OnActivityShipEquipExerciseResult, this);
                EventMgr.I.RegisterEvent<long>(TEventType.ActivityShipEquipExChangeResult, OnActivityShipEquipExChangeResult, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            private void RefreshProgressBar(int index, UIActvWoodpileStageItem unit)
            {
            }

            /// <summary>
            /// Stage info is drawn first, then challenge info; each one re-reads the monster group
            /// itself.
            /// </summary>
            private void RefreshAll()
            {
                RefreshStageInfo();
                RefreshChallengeInfo();
            }

            /// <summary>
            /// Reads the current monster id and group, resizes the progress bar to the activity's
            /// monster list and marks the stages. E.g. with 5 monsters and group 2, stages 0 and 1
            /// get Refresh(true) and stages 2–4 get Refresh(false). It then shows that monster's
            /// model and name and the skill terms for the group.
            /// </summary>
            private void RefreshStageInfo()
            {
                ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
                int monsterId = activityMeta.GetShipEquipMonsterId(Data.ActivityId, out mMonsterGroup);

                var monsterIds = ActivityUtils.GetShipEquipSellMonsterIds(Data.CfgId);
                mChildGroupControllerProgressBar.RefreshChildCount(monsterIds.Count);
                for (int i = 0; i < monsterIds.Count; i++)
                {
                    mChildGroupControllerProgressBar.GetChildBindObject<UIActvWoodpileStageItem>(i).Refresh(i < mMonsterGroup);
                }

                CUnitConfigMonsterCfg monsterCfg = CUnitConfigMonster.I(monsterId);
                mModelDisplayConfigModel.DisplayKey = monsterCfg.DKPrefab;
                mGARBEZOTextBossName.text = monsterCfg.Name;

                // The current term is always shown. The upgrade term and its title appear only
                // when the helper reports a positive upTermId; otherwise both are hidden.
                int displayTermId =
                    ActivityUtils.GetShipEquipExerciseSkillID(Data.CfgId, mMonsterGroup, out int upTermId);
                mGARBEZOTextTermNow.text = UIHelper.GetHeroSkillDesc(displayTermId);
                if (upTermId > 0)
                {
                    mGoTermTitle.SetActive(true);
                    mGARBEZOTextTermUp.gameObject.SetActive(true);
                    mGARBEZOTextTermUp.text = UIHelper.GetHeroSkillDesc(upTermId);
                }
                else
                {
                    mGoTermTitle.SetActive(false);
                    mGARBEZOTextTermUp.gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// Re-reads the monster group because it can be called alone from the exchange event.
            /// When the group has reached or passed the monster count, the buttons and count are
            /// hidden and a completion tip naming the boss is shown. Otherwise the buttons and the
            /// formatted challenge count appear. E.g. with 5 monsters, group 5 → completion tip,
            /// group 4 → buttons.
            /// </summary>
            private void RefreshChallengeInfo()
            {
                ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
                int monsterId = activityMeta.GetShipEquipMonsterId(Data.ActivityId, out mMonsterGroup);
                var monsterIds = ActivityUtils.GetShipEquipSellMonsterIds(Data.CfgId);
                // 全部通关
                if (mMonsterGroup >= monsterIds.Count)
                {
                    mGoBtn.SetActive(false);
                    mGoChallengeTimes.SetActive(false);
                    mGoChallengeCompleteTips.SetActive(true);
                    CUnitConfigMonsterCfg monsterCfg = CUnitConfigMonster.I(monsterId);
                    mGARBEZOTextChallengeCompleteTips.text =
                        LocalizationMgr.Format("Text_Actv_EquipSell_Boss_Death", LocalizationMgr.Get(monsterCfg.Name));
                    return;
                }

                mGoBtn.SetActive(true);
                mGoChallengeTimes.SetActive(true);
                mGoChallengeCompleteTips.SetActive(false);
                long challengeCount =
                    activityMeta.GetShipEquipExerciseChallengeCount(Data.ActivityId, out long refreshTime);
                mTextChallengeTimes.text = LocalizationMgr.Format("Text_Actv_EquipSell_Challenge_Times",
                    UIHelper.ThreeDigitsCommaSeparated(challengeCount));
            }

            /// <summary>
            /// Opens the exchange window as a sub-window of this page, passing only the activity
            /// id.
            /// </summary>
            private void OnBtnAddTrigger(GameObject arg0, PointerEventData arg1)
            {
                WndMgr.ShowAsSub<UIActvWoodpile, UIActvWoodpileExchange>(new UIActvWoodpileExchangeData()
                    { activityId = Data.ActivityId });
            }

            /// <summary>
            /// Requests one challenge for this activity; the ten-time button below passes 10
            /// instead.
            /// </summary>
            private void OnBtnOneTimeTrigger(GameObject arg0, PointerEventData arg1)
            {
                UIHelper.ChallengeShipEquipExercise(Data.ActivityId, 1);
            }

            private void OnBtnTenTimeTrigger(GameObject arg0, PointerEventData arg1)
            {
                UIHelper.ChallengeShipEquipExercise(Data.ActivityId, 10);
            }

            /// <summary>
            /// Hands the activity id to the troop creation helper.
            /// </summary>
            private void OnBtnTroopTrigger(GameObject arg0, PointerEventData arg1)
            {
                UIHelper.CreateShipEquipExerciseTroop(Data.ActivityId);
            }

            /// <summary>
            /// The record window reuses this part's activity data unchanged.
            /// </summary>
            private void OnBtnRecordTrigger(GameObject arg0, PointerEventData arg1)
            {
                WndMgr.ShowAsSub<UIActvWoodpile, UIActvWoodpileRecord>(Data);
            }

            /// <summary>
            /// Paths are relative to this part's root; each button listener also returns its
            /// GameObject into the matching field.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIActvWoodpileStageItem = GameObject.FindByFullPath("Stage/ProgressBar/UIActvWoodpileStageItem");
                mGoTermTitle = GameObject.FindByFullPath("ShipEquip/TermTitle");
                mGoChallengeTimes = GameObject.FindByFullPath("ChallengeTimes");
                mGoBtn = GameObject.FindByFullPath("Btn");
                mGoChallengeCompleteTips = GameObject.FindByFullPath("ChallengeCompleteTips");
                mChildGroupControllerProgressBar = GameObject.GetComponent<ChildGroupController>("Stage/ProgressBar");
                mGARBEZOTextTermNow = GameObject.GetComponent<GARBEZOText>("ShipEquip/TermNow");
                mGARBEZOTextTermUp = GameObject.GetComponent<GARBEZOText>("ShipEquip/TermUp");
                mTextChallengeTimes = GameObject.GetComponent<GARBEZOText>("ChallengeTimes/ChallengeTimes");
                mGARBEZOTextBossName = GameObject.GetComponent<GARBEZOText>("Name/BossName");
                mModelDisplayConfigModel = GameObject.GetComponent<ModelDisplayConfig>("Model");
                mGARBEZOTextChallengeCompleteTips = GameObject.GetComponent<GARBEZOText>("ChallengeCompleteTips");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "ChallengeTimes/ChallengeTimes/Add", OnBtnAddTrigger, out mBtnAdd);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Btn/OneTime", OnBtnOneTimeTrigger, out mBtnOneTime);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Btn/TenTime", OnBtnTenTimeTrigger, out mBtnTenTime);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Troop", OnBtnTroopTrigger, out mBtnTroop);
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Record", OnBtnRecordTrigger, out mBtnRecord);
            }
        }
    }
}

#endregion
