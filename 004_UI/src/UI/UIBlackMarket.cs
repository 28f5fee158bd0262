/*
 * Main black-market window. It shows either a preview panel or the identify view: the identify
 * view when the feature is unlocked and the market is open, and the preview when the feature is
 * unlocked but not open, or locked but in preview. It makes this choice on show and on several
 * game events. The identify view shows the identify-box count, TimeLimitRank when a leaderboard
 * config exists, and the TopView strip. The preview shows the reward hero and either a countdown
 * to unlock or an open button. OnLoad must run first, because it resolves the nodes and builds the
 * nested widgets that RefreshView and OnHidden use. Most button handlers open other windows.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Random;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    // 黑市
    [Identifier(-1497728045)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarket.prefab", nameof(UILayer.Window), UILabel.ReturnWhenOpenBattle)]
    public partial class UIBlackMarket : UIBase
    {
        /// <summary>
        /// Shows the identify-box item and its count. It is built in OnLoad and destroyed in
        /// OnDestroyed.
        /// </summary>
        private UIItemTemplate mUIItemTemplate;
        /// <summary>
        /// Built on the TimeLimitRank node in OnLoad. RefreshIdentifyBox shows it only when a
        /// leaderboard config exists.
        /// </summary>
        private TimeLimitRank mTimeLimitRank; // 排行信息

        /// <summary>
        /// Built on the TopView node in OnLoad and asked to show on every identify-box refresh.
        /// </summary>
        private TopView mTopView;

        #region 节点

        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoPreview;
        protected GameObject mGoIdentifyView;
        protected GameObject mGoUnlock;
        protected GameObject mGoCountdown;
        protected GameObject mGoTimeLimitRank;
        protected GameObject mGoTopView;
        protected GameObject mGoUIBlackMarketAutoIdentifyBtn;
        protected GARBEZOText mTextBubble;
        protected GARBEZOImage mImageIconHero;
        protected GARBEZOText mTextTipCountDown;
        protected GARBEZOText mTextOpenTime;
        protected GameObject mBtnBack;
        protected GameObject mBtnIdentify;
        protected GameObject mBtnIllustrate;
        protected GameObject mBtnShop;
        protected GameObject mBtnRank;
        protected GameObject mBtnAddBox;
        protected GameObject mBtnRole;
        protected GameObject mBtnOpen;
        protected GameObject mBtnHero;
        protected GameObject mBtnTask;

        #endregion

        #region 事件处理

        /// <summary>
        /// The nested widgets are created on nodes that OnAutoLoad resolves, so it has to run
        /// first.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIItemTemplate = new UIItemTemplate(mGoUIItemTemplate);
            mTopView = new TopView(mGoTopView);

            mTimeLimitRank = new TimeLimitRank(mGoTimeLimitRank);

            // The auto-identify button part is attached at load time and shown in OnShown.
            AddPartImmediately<UIBlackMarketAutoIdentifyBtn>(mGoUIBlackMarketAutoIdentifyBtn);
        }

        /// <summary>
        /// The task button's red point is attached before the meta marks it read. The view and a
        /// new random bubble line are then refreshed on every show.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            RedPointComponentHelper.AddRedPoint(mBtnTask, Red.RedPointType.BlackMarketTaskReward, redPointMode: Red.RedPointMode.Point);

            G.Player.GetMeta<BlackMarketMeta>().ReadRedPoint(); //任务页签按钮上面的红点提示
            RefreshView();
            RefreshBubbleTip();

            // Shows the auto-identify part attached in OnLoad.
            ShowPart<UIBlackMarketAutoIdentifyBtn>();
        }

        /// <summary>
        /// Stops the preview's open-time countdown and hides both nested widgets before the base
        /// hide.
        /// </summary>
        protected override void OnHidden()
        {
            UIHelper.StopTiming(mTextOpenTime);
            mTopView.Hide();
            mTimeLimitRank.Hide();
            
            base.OnHidden();
        }

        #endregion

        #region 注册事件和删除事件的监听

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // The function-state, storage, open, sell, group/rank and task events below each lead
            // to a full RefreshView or a partial refresh.
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent(TEventType.OpenBlackMarket, OnOpenBlackMarket, this);
            // The sold-item dictionary is not read; any sale triggers a full refresh.
            EventMgr.I.RegisterEvent<Dictionary<int, alteria.BmItemInfo>>(TEventType.SellItemGroup, OnSellItemGroup, this);
            EventMgr.I.RegisterEvent(TEventType.UpdateBmGroupAndRankInfo, OnUpdateBmGroupAndRankInfo, this);
            EventMgr.I.RegisterEvent(TEventType.BmTaskRefresh, OnBmTaskRefresh, this);
            EventMgr.I.RegisterEvent(TEventType.StartAutoIdentify, OnStartAutoIdentify, this);
            EventMgr.I.RegisterEvent(TEventType.StopAutoIdentify, OnStopAutoIdentify, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            // Removes every listener registered with this window as owner. The base class handles
            // its own listeners first.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            // The item template is created here rather than by the widget container, so it is
            // destroyed explicitly.
            mUIItemTemplate.Destroy();
            mUIItemTemplate = null;
        }

        private void OnFunctionStateChange(int functionID, bool isUnlock)
        {
            // Only an unlock of the black-market function causes a refresh. Locks and other
            // function ids are ignored.
            if (isUnlock && functionID == (int)FunctionType.BlackMarket)
            {
                RefreshView();
            }
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // Only changes to the identify-box item count, and then only the identify-box part is
            // refreshed. That part also re-runs both rank widgets and their list requests.
            if (updateItemCfgIDs.Contains((int)CommonItem.IdentifyBox))
            {
                RefreshIdentifyBox();
            }
        }

        private void OnOpenBlackMarket()
        {
            RefreshView();
        }

        private void OnSellItemGroup(Dictionary<int, alteria.BmItemInfo> itemInfos)
        {
            RefreshView();
        }

        private void OnUpdateBmGroupAndRankInfo()
        {
            RefreshView();
        }

        private void OnBmTaskRefresh()
        {
            RefreshView();
        }

        private void OnStartAutoIdentify()
        {
            // 开始自动鉴定时,打开自动鉴定界面
            if (HasFocus)
            {
                // The identify window opens only while this window has focus; otherwise the event
                // does nothing.
                WndMgr.Show<UIBlackMarketIdentify>();
            }
        }

        private void OnStopAutoIdentify()
        {
        }

        #endregion

        #region refreshView

        /// <summary>
        /// Everything is hidden and the open-time countdown stopped before one panel is chosen. For
        /// example, unlocked and open gives the identify view; unlocked but not open gives the
        /// preview; locked but in preview gives the preview; locked and not in preview leaves both
        /// panels hidden.
        /// </summary>
        private void RefreshView()
        {
            FunctionUnlockMeta functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            bool isInPreview = functionUnlockMeta.IsInPreview((int)FunctionType.BlackMarket);
            bool isMapFunctionUnlock = functionUnlockMeta.IsUnlock(FunctionType.BlackMarket);
            bool isBlackMarketOpen = G.Player.GetMeta<BlackMarketMeta>().IsBlackMarketOpen;

            // 初始化状态
            mGoPreview.SetActive(false);
            mGoIdentifyView.SetActive(false);
            mTopView.Hide();
            mTimeLimitRank.Hide();
            UIHelper.StopTiming(mTextOpenTime);

            if (isMapFunctionUnlock)
            {
                if (isBlackMarketOpen)
                {
                    mGoIdentifyView.SetActive(true);
                    RefreshIdentifyBox();
                }
                else
                {
                    mGoPreview.SetActive(true);
                    RefreshPreview();
                }
            }
            else if (isInPreview)
            {
                mGoPreview.SetActive(true);
                RefreshPreview();
            }
        }

        private void RefreshIdentifyBox()
        {
            // The box count read from storage feeds the item template.
            long boxNum = G.Player.GetMeta<StorageMeta>().GetItemNum((int)CommonItem.IdentifyBox, alteria.ItemQualityType.White, true);
            mBtnAddBox.SetActive(true);
            mUIItemTemplate.ItemUnitView.Refresh((int)CommonItem.IdentifyBox, boxNum);

            // When a config exists, TimeLimitRank is shown and TopView's ShowTop returns with its
            // parts hidden. Without one, only TopView gets content.
            CBlackMarketLeaderboardActCfg blackMarketLeaderboardActCfg = CBlackMarketLeaderboardAct.I(G.Player.GetMeta<BlackMarketMeta>().RankCfgId);
            if (blackMarketLeaderboardActCfg != null)
            {
                mTimeLimitRank.ShowRank();
            }
            mTopView.ShowTop();
        }

        private void RefreshBubbleTip()
        {
            // The dialogue keys are copied into a list so that a random index can pick one. Each
            // press of the role button picks again, which can land on the same line.
            List<int> cfgIds = CBlackMarketDialogue.Instance.Configs.Keys.ToList();
            int cfgIndex = RandomUtils.Next(0, cfgIds.Count);
            CBlackMarketDialogueCfg cfg = CBlackMarketDialogue.I(cfgIds[cfgIndex]);
            if (cfg != null)
            {
                mTextBubble.text = cfg.Dialogue;
            }
        }

        /// <summary>
        /// Clears the countdown, the time text and both sub-panels, then fills the hero icon and
        /// the tip from the reward-hero constant.
        /// </summary>
        private void RefreshPreview()
        {
            UIHelper.StopTiming(mTextOpenTime);
            mTextOpenTime.text = string.Empty;
            mGoCountdown.SetActive(false);
            mGoUnlock.SetActive(false);

            CHeroCfg heroCfg = CHero.I(CConstCfg.Instance.BlackMarketOpenRewardHero);

            if (heroCfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImageIconHero, heroCfg.DKHeadIcon);
                string heroName = LocalizationMgr.Format(heroCfg.Name);
                // The localized hero name is inserted into the unlock tip.
                mTextTipCountDown.text = LocalizationMgr.Format("Text_BlackMarket_Unlock_Time", heroName);
            }

            long serverTime = GameTime.Time;
            long unlockTime = G.Player.GetMeta<FunctionUnlockMeta>().GetFunctionUnlockTime(FunctionType.BlackMarket);
            if (unlockTime > serverTime) // 功能开启时间, 有可能是未来时间, 解锁等级连同时间开启
            {
                mGoCountdown.SetActive(true);
                // When the countdown ends it calls RefreshPreview again. For example, with
                // unlockTime 500 and server time 400, the Countdown panel shows; at the next call,
                // server time is no longer before 500, so the Unlock panel replaces it.
                UIHelper.StartTiming(mTextOpenTime, unlockTime, null, null, onEnd: RefreshPreview);
            }
            else
            {
                // The Unlock panel holds the open button that is hooked to OnBtnOpenTrigger.
                mGoUnlock.SetActive(true);
            }
        }

        #endregion

        #region ButtonTrigger

        //点击增加黑匣数量
        private void OnBtnAddBoxTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowItemObtain((long)CommonItem.IdentifyBox, 0, 0);
        }

        //自动鉴定部分,点击鉴定购买
        private void OnBtnIdentifyTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIBlackMarketIdentify>();
        }

        //点击规则说明
        private void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(9001);
        }

        //点击跳转购买商店
        private void OnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShop>(new UIShopData() {SelectedShopID = 104});
        }

        //点击跳转鉴定排行榜界面
        private void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIBlackMarketRank>();
        }

        //打开周任务页面
        private void OnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIBlackMarketWeekTask>();
        }
        
        //刷新下一个对话
        private void OnBtnRoleTrigger(GameObject go, PointerEventData data)
        {
            RefreshBubbleTip();
        }

        //点击开启黑市
        private void OnBtnOpenTrigger(GameObject go, PointerEventData data)
        {
            // The ErrorCode result is tested with !, so a false value counts as failure and shows
            // as an error tip. Nothing is refreshed directly on success.
            ErrorCode errCode = G.Player.GetMeta<BlackMarketMeta>().OpenBlackMarket();
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        //打开Preview
        private void OnBtnHeroTrigger(GameObject go, PointerEventData data)
        {
            // Previews the same reward hero that RefreshPreview shows in the icon.
            WndMgr.Show<UIHeroPreview>(new UIHeroPreviewData() {HeroCfgID = CConstCfg.Instance.BlackMarketOpenRewardHero});
        }

        //关闭UIBlackMarket
        private void OnBtnBackTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        #region 节点加载

        /// <summary>
        /// Paths start at the window root. Each AddListener call hooks a click handler and returns
        /// the node it found through out; mBtnAddBox and mBtnTask are used later.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/IdentifyView/Item/UIItemTemplate");
            mGoPreview = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/Preview");
            mGoIdentifyView = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/IdentifyView");
            mGoUnlock = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/Preview/Unlock");
            mGoCountdown = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/Preview/Countdown");
            mGoTimeLimitRank = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/IdentifyView/TimeLimitRank");
            mGoTopView = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/IdentifyView/TopView");
            mGoUIBlackMarketAutoIdentifyBtn = GameObjectExtensions.FindByFullPath(GameObject, "Root/Content/IdentifyView/UIBlackMarketAutoIdentifyBtn");
            mTextBubble = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Content/IdentifyView/Role/Bubble/Txt");
            mImageIconHero = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Content/Preview/HeroBtn/Icon");
            mTextTipCountDown = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Content/Preview/Countdown/Tip");
            mTextOpenTime = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Content/Preview/Countdown/Time/txt_time");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/bottom/btn_back", OnBtnBackTrigger, out mBtnBack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/IdentifyView/IdentifyBtn", OnBtnIdentifyTrigger, out mBtnIdentify);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BgTop/IllustrateBtn", OnBtnIllustrateTrigger, out mBtnIllustrate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/bottom/ShopBtn", OnBtnShopTrigger, out mBtnShop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/bottom/RankBtn", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/IdentifyView/Item/AddBox", OnBtnAddBoxTrigger, out mBtnAddBox);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/IdentifyView/Role/Btn", OnBtnRoleTrigger, out mBtnRole);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/Preview/Unlock/UIBtnCommon", OnBtnOpenTrigger, out mBtnOpen);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/Preview/HeroBtn", OnBtnHeroTrigger, out mBtnHero);
            // The task button found here also receives the red point in OnShown.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/IdentifyView/Task", OnBtnTaskTrigger, out mBtnTask);
        }

        #endregion
    }
}
