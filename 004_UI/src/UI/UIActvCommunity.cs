/*
 * Shows a community activity's reward and two link buttons, and tracks whether that reward has
 * been claimed. OnShown resolves the activity's content id and fills the title and background. It
 * then fills the description, icon and count from the first preview reward and sets the claim
 * state. Each link button opens the URL from the content config and then sends a request to the
 * player's activity meta, and the reward button asks the meta to claim the reward. None of these
 * handlers redraws directly: the claim state changes only when OnRefreshSubActivityUI arrives for
 * this activity and content id.
 */
using Logic;
using UnityEngine;
using GARBEZO;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GARBEZO.UI;

namespace UI
{
    /// <summary>
    /// 社区活动领取奖励界面
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvCommunity.prefab", "Window", (UILabel)3)]
    [Identifier(-85158362)]
    public class UIActvCommunity : UIBase<UIActivityData>
    {

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        #region 逻辑数据成员
        long mActivityId;
        int mActivityCfgId;
        /// <summary>
        /// Content id read from the activity meta; it keys the community config, the finished
        /// sub-item entry and the refresh event filter.
        /// </summary>
        int mContentID;
        #endregion
        #region 逻辑方法
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            var cfg = GameCommon.Cfg.CActvOnline.I(mActivityCfgId);
            // A missing online config stops here, before mContentID is updated and before any text
            // or claim state is set.
            if (cfg == null)
            {
                return;
            }

            mContentID = Logic.G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, null, null, mGARBEZOImageBG);

            // A missing content config gives reward id 0. Only the first preview item is shown,
            // and with no items the description, icon and count keep what they showed before.
            var activityRewards = EndowHelper.GetPreviewEndowItems(GameCommon.Cfg.CActvCommunity.I(mContentID)?.Reward ?? 0);
            if (activityRewards.Count > 0)
            {
                CItemCfg item = CItem.I(activityRewards[0].itemID);
                // The format takes the localized item name and the amount, so an entry of 100
                // units fills its two slots with that name and 100.
                mGARBEZOTextTxtDes.text = LocalizationMgr.Format(cfg.ActvDesc, LocalizationMgr.Get(item.Name), activityRewards[0].num);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, item.DKIcon);
                mGARBEZOTextText.text = activityRewards[0].num.ToString();
            }
            
            RefreshRewardBtn();

        }

        private void RefreshRewardBtn() 
        {
            var item = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (item == null)
            {
                return;
            }

            // With no finished entry for this content id, both state objects are left as they
            // were.
            if (!item.finishSubItems.TryGetValue(mContentID, out var subItem))
            {
                return;
            }

            // Exactly one of the two is active: the unclaimed look while received is false, the
            // claimed look once it is true.
            mGoDontGet.SetActive(!subItem.received);
            mGoAlreadyGet.SetActive(subItem.received);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long,int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion
        private void OnRefreshSubActivityUI(long activityId, int subActivityId) {
            // Events for other activities or other content ids are ignored.
            if (activityId != mActivityId || subActivityId != mContentID) {
                return;
            }
            RefreshRewardBtn();
        }


        /// <summary>
        /// The URL opens before the request is sent, so it opens even when the request fails, and
        /// only an error tip follows.
        /// </summary>
        private void OnBtnBtnFacebookTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Application.OpenURL(GameCommon.Cfg.CActvCommunity.I(mContentID).FaceBook);
            //增加按钮已操作状态
            var code = Logic.G.Player.GetMeta<ActivityMeta>().ReqActivityCommunityBtnNtf(mActivityId);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
        }

        /// <summary>
        /// On success nothing changes here; the claimed look comes from the later
        /// OnRefreshSubActivityUI event.
        /// </summary>
        private void OnBtnBtnRewardTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var code = Logic.G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mActivityId, mContentID);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
        }

        private void OnBtnBtnDiscordTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Application.OpenURL(GameCommon.Cfg.CActvCommunity.I( mContentID).Discord);
            //增加按钮已操作状态
            var code = Logic.G.Player.GetMeta<ActivityMeta>().ReqActivityCommunityBtnNtf(mActivityId);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
        }

        #region 自动生成

        protected GameObject mGoDontGet;
        protected GameObject mGoAlreadyGet;

        protected GARBEZOText mGARBEZOTextTxtTitle;

        protected GARBEZOText mGARBEZOTextTxtDes;

        protected GARBEZOText mGARBEZOTextText;

        protected GARBEZOImage mGARBEZOImageIcon;

        protected GARBEZOImage mGARBEZOImageBG;

        protected GameObject mBtnBtnFacebook;

        protected GameObject mBtnBtnDiscord;

        protected GameObject mBtnBtnReward;

        private void OnAutoLoad()
        {
            mGoDontGet = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject,"Root/BG/BtnFacebook/DontGet");
            mGoAlreadyGet = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject,"Root/BG/BtnFacebook/AlreadyGet");
            mGARBEZOTextTxtTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Root/BG/TxtTitle");
            mGARBEZOTextTxtDes = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Root/BG/TxtDes");
            mGARBEZOTextText = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Root/BG/BtnFacebook/DontGet/Text");
            mGARBEZOImageIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(GameObject,"Root/BG/BtnFacebook/DontGet/Icon");
            mGARBEZOImageBG = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(GameObject,"Root/BG");
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, GameObject, "Root/Btns/BtnFacebook",new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnBtnFacebookTrigger), out mBtnBtnFacebook);
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, GameObject, "Root/Btns/BtnDiscord",new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnBtnDiscordTrigger), out mBtnBtnDiscord);
            // The reward handler is attached to the node that holds DontGet and AlreadyGet, which
            // is separate from the link button of the same name under Btns.
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, GameObject, "Root/BG/BtnFacebook",new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnBtnRewardTrigger), out mBtnBtnReward);
        }

        #endregion
    }
}
