/*
 * Drives the main wonder-season activity window. On show it copies the activity id and config id
 * from its UIActivityData. It then fills the header and shop button from the CActvOnline entry,
 * starts two countdowns, shows the season hero portrait and builds the winner panel.
 * RefreshLoadView builds that panel from ActivityMeta and runs again on each
 * ReceiveWinnerPlayerReward event, so a claim made with the confirm button updates it in place.
 * OnAutoLoad must run first in OnLoad, because the later setup and OnShown use every widget field
 * it fills. OnHidden stops both timers and empties the reward list.
 */
#define GenByScriptWizard

using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameEvent;
using Logic;
using Red;
using alteria;
using Facebook.Unity;
using Firebase.Analytics;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWonderMain.prefab", "Window", UILabel.E_000002_Window)]
    [Identifier(-385225353)]
    public class UIActvWonderMain : UIBase<UIActivityData>
    {
        /// <summary>
        /// Set from Data on every show and used as the key for the red point, gift, property,
        /// winner lookup and reward request.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        /// <summary>
        /// Reward preview items. RefreshLoadView fills this only when the reward can be received,
        /// and ProvideRewardData reads it by index.
        /// </summary>
        private IReadOnlyList<EndowItemData> mRewardEndowItemDatas;
        private UIPlayerAvatar mAvatar;

        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            // ProvideRewardData becomes the per-row fill callback, so any count passed to
            // RefreshChildCount must not exceed mRewardEndowItemDatas.Count.
            mChildGroupControllerLordGift.AddRefreshBarEvent<UIItemTemplate>(ProvideRewardData);
            mAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mAvatar.ShowDefaultClickPlayerAvatar = true;
            mAvatar.SaveFrameSpriteForRestore();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Copied before anything below runs, because ShowActivityWonderInfos, RefreshLoadView
            // and the button handlers read these fields rather than Data.
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            // Point-style red point on the task button, keyed by this activity id.
            RedPointComponentHelper.AddRedPoint(mBtnBtnTask, RedPointType.Activity, mActivityId, redPointMode: RedPointMode.Point);

            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            ShowActivityWonderInfos();

            // 赛季倒计时
            TimeCycleMeta timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();
            // Season countdown target: the start of the WonderSeasonStartTime cycle. Once the
            // current time has reached that start, the target becomes the next start of the
            // WonderSeasonStartTimeAfter cycle instead.
            int nStartTime = CConstCfg.Instance.WonderSeasonStartTime;
            long nMinStartTime = timeCycleMeta.GetStartTime(nStartTime);
            if (GameTime.Time >= nMinStartTime)
            {
                nMinStartTime = timeCycleMeta.GetNextFireStartTime(CConstCfg.Instance.WonderSeasonStartTimeAfter, -1);
            }
            UIHelper.StartTiming(mGARBEZOTextTxt, nMinStartTime, "Text_Actv_Wonder_Season_Time");

            var center_wonder_cfg = CUnitConfigWonder.I(CConstCfg.Instance.CenterWonderID);
            long nMaxStartTime = 0;
            var cycleMeta = G.Player.GetMeta<TimeCycleMeta>();
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var wonderSignUpWday = unionMeta.GetWonderSignUp(CConstCfg.Instance.CenterWonderID, 0);

            // While the centre wonder's sign-up cycle is open, the second timer counts to the end
            // of its TimeSignUp cycle. Otherwise it counts to the next end of the sign-up cycle.
            if (cycleMeta.IsTimeCycleOpen(wonderSignUpWday))
            {
                nMaxStartTime = cycleMeta.GetEndTime(center_wonder_cfg.TimeSignUp);
            }
            else
            {
                nMaxStartTime = cycleMeta.GetNextFireEndTime(wonderSignUpWday);
            }

            UIHelper.StartTiming(mGARBEZOTextTxtOpenTime, nMaxStartTime);

            //Show 奇迹中心英雄立绘
            var herorId = WonderConst.GetHeroId(G.Player.GetMeta<SceneMeta>().WonderSeasonNum);
            UIHelper.ShowHeroSpine(herorId, mEffectDisplayHerorPortrait1, null);

            RefreshLoadView();

            var king = G.Player.GetMeta<ActivityMeta>().GetSeaOfKingPlayerId();
            // Only the player whose id equals the returned king id sees the naming entry that
            // opens UIPlayerChangeServerName.
            if(king == G.PlayerID){
                mGoGiveName.SetActive(true);
            }else{
                mGoGiveName.SetActive(false);
            }
        }

        /// <summary>
        /// Stops both countdowns started in OnShown. It sets the reward list to zero rows so old
        /// rows do not remain for the next show before RefreshLoadView fills it again.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mAvatar.Hide();
            UIHelper.StopTiming(mGARBEZOTextTxt);
            UIHelper.StopTiming(mGARBEZOTextTxtOpenTime);
            mChildGroupControllerLordGift.RefreshChildCount(0);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The handler is registered with this window as owner, and UnregisterEvent later
            // removes it by that owner.
            EventMgr.I.RegisterEvent(TEventType.ReceiveWinnerPlayerReward, OnReceiveWinnerPlayerReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {

        }

        /// <summary>
        /// Fills the header from the CActvOnline entry for the config id. With no entry, the texts
        /// and the shop button keep their previous state. The shop button is shown only when ShopID
        /// is greater than zero.
        /// </summary>
        private void ShowActivityWonderInfos()
        {
            var cfg = CActvOnline.I(mActivityCfgId);
            if(cfg == null){
                return;
            }
            mGARBEZOTextActvName.text = cfg.ActvName;
            mGARBEZOTextActvDesc.text = cfg.ActvDesc;
            mBtnShop.SetActive(cfg.ShopID>0);
        }

        /// <summary>
        /// Fill callback for the reward list: the row index goes straight into
        /// mRewardEndowItemDatas.
        /// </summary>
        private void ProvideRewardData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mRewardEndowItemDatas[index]);
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            var cfg = CActvOnline.I(mActivityCfgId);
            if(cfg == null){
                return;
            }
            // An empty rule list opens no tips window.
            if(cfg.ActvRule.Count == 0){
                return;
            }
            UIHelper.ShowRuleTips(cfg.ActvRule);
        }

        private void OnReceiveWinnerPlayerReward()
        {
            RefreshLoadView();
        }

        /// <summary>
        /// Builds the winner panel. With no winner (id 0), it shows the empty text key, hides the
        /// confirm button, icon and reward group, and shows the avatar. Otherwise it loads the
        /// winner's name and avatar, then asks ActivityMeta whether the reward can be received.
        /// </summary>
        private void RefreshLoadView()
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var seaId = actvMeta.GetSeaOfKingPlayerId(mActivityId);
            if(seaId == 0){
                //无奇迹奖励
                mGARBEZOTextTxtName.text = "Text_Actv_Kvk_Lord_Empty";
                mBtnBtnConfirm.SetActive(false);
                mGARBEZOImageIcon.gameObject.SetActive(false);
                mGoReward.SetActive(false);
                mAvatar.Show();
                return;
            }
            // BtnConfirm sits under the Reward object, so it appears only when mGoReward is also
            // active, even though it is activated here.
            mBtnBtnConfirm.SetActive(true);
            mGARBEZOImageIcon.gameObject.SetActive(true);
            UIHelper.ShowPlayerBasicCacheInfo(seaId, mGARBEZOTextTxtName, mAvatar);

            ErrorCode code = actvMeta.CheckCanReceiveWonderWinnerPlayerReward(mActivityId);
            //奇迹奖励
            if(code)
            {
                // Every eligible claimant sees the same preview, built from the
                // KingOfSeasWorshipReward constant.
                mRewardEndowItemDatas = EndowHelper.GetPreviewEndowItems(CConstCfg.Instance.KingOfSeasWorshipReward, false);
                // The row count comes from the list just built, which keeps ProvideRewardData's
                // index in range.
                mChildGroupControllerLordGift.RefreshChildCount (mRewardEndowItemDatas.Count);
            }
            // The reward group is shown only when the check returned success.
            mGoReward.SetActive(code == ErrCodeCommon.ErrCodeSuccess);
        }

        private void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            // Passes this window's Data unchanged to the wonder list window.
            WndMgr.Show<UIActvWonderList>(Data);
        }

        private void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode code = G.Player.GetMeta<ActivityMeta>().ReqReceiveWonderWinnerPlayerReward(mActivityId);
            // Only a non-zero code is handled here, with an error tip. The panel itself is redrawn
            // by OnReceiveWinnerPlayerReward.
            if (code != 0)
            {
                UIHelper.PopErrCodeTips(code);
            }
        }

        private void OnBtnBtnTaskTrigger(GameObject go, PointerEventData data)
        {

        }

        private void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {

        }

        private void OnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            // Opens the reward window as a sub-window of this one.
            ShowSub<UIActvWonderReward>();
        }

        private void OnBtnGiveNameTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The rename window is told which activity it belongs to.
            WndMgr.Show<UIPlayerChangeServerName>(new UIPlayerChangeServerNameData(){
                activityId = mActivityId
            });
        }

        private void OnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            // The shop is opened by config id, not by activity id.
            UIHelper.ShowActivityShop(mActivityCfgId);
        }

        #region Auto

		/// <summary>
		/// Resolves each widget by its hierarchy path in the prefab and wires each click handler,
		/// storing the clicked object in the matching mBtn field. OnShown uses mBtnBtnTask, and
		/// ShowActivityWonderInfos toggles mBtnShop.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
			mGoTime = GameObject.FindByFullPath("Root/Top/Time");
			mGoUIBtnProperty = GameObject.FindByFullPath("Root/Top/UIBtnProperty");
			mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Page/LordInfo/UIPlayerAvatar");
			mGoReward = GameObject.FindByFullPath("Root/Page/LordInfo/Reward");
			mGoGiveName = GameObject.FindByFullPath("Root/Page/LordInfo/GiveName");
			mGARBEZOTextActvName = GameObject.GetComponent<GARBEZOText>("Root/Top/ActvName");
			mGARBEZOTextActvDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/ActvDesc");
			mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt");
			mEffectDisplayHerorPortrait1 = GameObject.GetComponent<Utils.EffectDisplay>("Root/Page/Mask/HerorPortrait1");
			mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZOText>("Root/Page/LordInfo/bg_name/txt_Name");
			mChildGroupControllerLordGift = GameObject.GetComponent<ChildGroupController>("Root/Page/LordInfo/Reward/LordGift");
			mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/Page/LordInfo/UIPlayerAvatar/Root/Mask/Icon");
			mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("Root/Page/LordInfo/Reward/LordGift/UIItemTemplate");
			mGARBEZOTextTxtOpenTime = GameObject.GetComponent<GARBEZOText>("Root/Page/LordInfo/Time/txt_time");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Top/BtnInfo", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Page/Btns/BtnGo", OnBtnBtnGoTrigger, out mBtnBtnGo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Page/BtnTask", OnBtnBtnTaskTrigger, out mBtnBtnTask);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Page/BtnRank", OnBtnBtnRankTrigger, out mBtnBtnRank);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Page/Btns/BtnReward", OnBtnRewardTrigger, out mBtnReward);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Page/LordInfo/Reward/BtnConfirm", OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Page/LordInfo/GiveName/GiveName", OnBtnGiveNameTrigger, out mBtnGiveName);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Page/Btns/Shop", OnBtnShopTrigger, out mBtnShop);
		}

		protected GameObject mGoUIBtnGift;
		protected GameObject mGoTime;
		protected GameObject mGoUIBtnProperty;
		protected GameObject mGoUIPlayerAvatar;
		protected GameObject mGoReward;
		protected GameObject mGoGiveName;
		protected GARBEZOText mGARBEZOTextActvName;
		protected GARBEZOText mGARBEZOTextActvDesc;
		protected GARBEZOText mGARBEZOTextTxt;
		protected Utils.EffectDisplay mEffectDisplayHerorPortrait1;
		protected GARBEZOText mGARBEZOTextTxtName;
		protected ChildGroupController mChildGroupControllerLordGift;
		protected GARBEZOImage mGARBEZOImageIcon;
		protected ItemUnitView mItemUnitViewUIItemTemplate;
		protected GARBEZOText mGARBEZOTextTxtOpenTime;
		protected GameObject mBtnBtnInfo;
		protected GameObject mBtnBtnGo;
		protected GameObject mBtnBtnTask;
		protected GameObject mBtnBtnRank;
		protected GameObject mBtnReward;
		protected GameObject mBtnBtnConfirm;
		protected GameObject mBtnGiveName;
		protected GameObject mBtnShop;

        #endregion
    }
}
