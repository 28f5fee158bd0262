/*
 * A widget that shows one transport-plunder mail: the other player's avatar and a message, the
 * mail time, the reward list, a replay button and a revenge button. RefreshReward reads the
 * plunder data from the mail's extra info and keeps the activity id, the player id and the plunder
 * info for the button handlers. The revenge button is visible only while the activity's revenge
 * map holds that player. An activity event hides it again once that player is removed from the
 * map.
 */
using GameCommon.Cfg;
using Logic;
using GARBEZO.UI;
using GARBEZO;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using Framework;
using GameCommon;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using alteria;
using GameEvent;
using TGS;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/ActvExpdTransport/UIPlunderReward.prefab")]
    public class UIPlunderReward : UIWidget
    {
        UIPlayerAvatar mPlayerAvatar;
        /// <summary>
        /// Plunder info from the last mail that passed the activity and extra-info checks; the
        /// playback button reads its replay data.
        /// </summary>
        MailTransportExtraInfo mPlunderInfo;
        long mActivityId = 0;
        long mPlayerId = 0;
        GameObject mGoUIPlayerAvatar;
        GARBEZOText mGARBEZOTextTips;
        GARBEZOText mGARBEZOTextTime;
        LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
        ItemUnitView mItemUnitViewUIItemTemplate;
        GameObject mBtnBtnPlayback;
        GameObject mBtnUIBtnCommon;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar =  (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            mPlayerAvatar.OnClick += OnPlayerHeadClicked;
            EventMgr.I.RegisterEvent<long, long>(TEventType.RefreshActivityRemoveRevengePlayer, RefreshActivityRemoveRevengePlayer, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Returns without changing the view if the activity, the transport extra info or the ship
        /// config is missing. Stored ids are written before the ship config check, so the buttons
        /// can point at the new mail even if the view keeps old content.
        /// </summary>
        public void RefreshReward(TGS.MailBriefEx mailBriefEx, long activityId)
        {
            var activityItem = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
            if(activityItem == null)
                return;
            var plunderInfo = mailBriefEx?.TitleExtraInfo?.transportExtraInfo;
            if(plunderInfo == null)
                return;
            mPlunderInfo = plunderInfo;
            mPlayerId = plunderInfo.playerId;
            mActivityId = activityId;
            var transportShipCfg = CActvTransportShip.I(plunderInfo.shipCfgId);
            if (transportShipCfg == null)
                return;
            // The count falls back to 0 when the activity has no transport data, no plunder map or
            // no entry for this player.
            var plunderedNum = activityItem.transportData?.plunderedNums?.GetValueOrDefault(plunderInfo.playerId, 0) ?? 0;
            UIHelper.ShowPlayerBasicCacheInfo(plunderInfo.playerId, mGARBEZOTextTips, mPlayerAvatar, null, null, "",true,cache =>
            {
                // The text is set in the callback, once cached player info with a rank name is
                // available. Revenge mails use texts 03 and 04, other mails 01 and 02. Only counts
                // above 10 include the number: 11 gives text 01 or 03 with the count, and 10 gives
                // 02 or 04 without it.
                mGARBEZOTextTips.text = plunderInfo.isRevenge ? 
                plunderedNum > 10 ? LocalizationMgr.Format("Text_KVK_Transport_Grab_Rewards03", cache.ShowRankName, plunderedNum) : LocalizationMgr.Format("Text_KVK_Transport_Grab_Rewards04", cache.ShowRankName) :
                plunderedNum > 10 ? LocalizationMgr.Format("Text_KVK_Transport_Grab_Rewards01", cache.ShowRankName, plunderedNum) : LocalizationMgr.Format("Text_KVK_Transport_Grab_Rewards02", cache.ShowRankName) ;
            });
            mGARBEZOTextTime.text = UIHelper.FormatTimestamp((long)mailBriefEx.CreateTime);
            // Revenge mails take the ship's second plunder reward table.
            var rewardId = plunderInfo.isRevenge ? transportShipCfg.PlunderReward2 : transportShipCfg.PlunderReward;
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectLoopHorizontalScrollRect.gameObject, rewardId);
            // With no transport data the button is hidden.
            mBtnUIBtnCommon.SetActive(activityItem.transportData?.revengePlayerIds.ContainsKey(plunderInfo.playerId)??false);
        }

        /// <summary>
        /// Looks up the mail brief by its unique id and then builds the view from it.
        /// </summary>
        public void RefreshReward(long mailId, long activityId)
        {
            var mailBriefEx = Singleton<GARBEZO.TgsHelper>.Instance.GetMailBriefByUniqueID(mailId);
            RefreshReward(mailBriefEx, activityId);
        }

        void RefreshActivityRemoveRevengePlayer(long activityId, long playerId)
        {
            // The event is for any activity and player, so only one matching this widget's stored
            // pair hides the button.
            if(activityId != mActivityId || playerId != mPlayerId)
                return;
            mBtnUIBtnCommon.SetActive(false);
        }

        private void OnBtnBtnPlaybackTrigger(GameObject go, PointerEventData data)
        {
            if(mPlunderInfo?.replayInfo == null)
                return;
            WndMgr.Show<UIBattleReplay>(new UIBattleReplayData() { replayInfos = mPlunderInfo.replayInfo });
        }

        /// <summary>
        /// Sends the revenge request for the stored activity and player. The button is hidden later
        /// only through the removal event.
        /// </summary>
        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            Logic.G.Player.GetMeta<ActivityMeta>()
                .ReqRevengePlayerIdReq(mActivityId, mPlayerId);
        }

        void OnPlayerHeadClicked()
        {
            UIHelper.ShowPlayerInfo(mPlayerId);
        }

        public UIPlunderReward()
        {
        }

        /// <summary>
        /// Binds the widget to an existing GameObject instead of loading it from the prefab path.
        /// </summary>
        public UIPlunderReward(GameObject go)
        {
            base.GameObject = go;
        }

        /// <summary>
        /// Finds the child nodes by path under the widget root and attaches the click handlers for
        /// both buttons.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("UIPlayerAvatar");
            mGARBEZOTextTips = mGo.GetComponent<GARBEZOText>("Tips");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Time");
            mLoopHorizontalScrollRectLoopHorizontalScrollRect = mGo.GetComponent<LoopHorizontalScrollRect>("Reward/Loop Horizontal Scroll Rect");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Reward/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mBtnBtnPlayback = mGo.FindByFullPath("BtnPlayback");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnPlayback, OnBtnBtnPlaybackTrigger);
            mBtnUIBtnCommon = mGo.FindByFullPath("UIBtnCommon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger);
        }
    }
}
