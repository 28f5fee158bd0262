/*
 * Shows the union's open help requests for a donation activity together with the player's own
 * request. On show it either asks ActivityMeta to pull the union help data or, if that data is
 * already cached, builds the list at once. The handler for the PullActivityDonateHelpInfo event
 * rebuilds mPlayerIds and mPlayerHelpInfos from the cached data and then calls RefreshView. Other
 * players are listed only when they have gift info, while the player's own entry stays out of the
 * list and controls the "mine" area. A separate event updates the daily help-count label.
 */
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using alteria;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(453174043)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvDonateRequestList.prefab", "Window", UILabel.NeverClose)]
    public class UIActvDonateRequestList : UIBase<UIActivityData>
    {
        protected GameObject mGoRequestTemplate;
        protected GameObject mGoListRequestTemplate;
        protected GameObject mGoMyRequest;
        protected GameObject mGoTxtEmpty;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtValue;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtCount;
        protected GameObject mBtnBtnRequest;
        protected GameObject mBtnBtnCancel;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnShare;

        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;

        /// <summary>
        /// Ids of other players shown in the list, sorted ascending; this is the scroll view's data
        /// source.
        /// </summary>
        private List<long> mPlayerIds = new List<long>();
        /// <summary>
        /// Help info by player id, including the player's own entry even when it has no gifts.
        /// </summary>
        private Dictionary<long, ActivityDonatePlayerHelpInfo> mPlayerHelpInfos = new Dictionary<long, ActivityDonatePlayerHelpInfo>();
        
        /// <summary>
        /// A single non-recycled cell that shows the player's own request once it has gifts.
        /// </summary>
        private UIActvDonateRequestTemplate mRequestTemplate;
        
        protected override void OnLoad()
        {
            OnAutoLoad();

            // List cells are bound through BindRequestTemplateData by index into mPlayerIds.
            LoopScrollFactory.Create<UIActvDonateRequestTemplate>(mLoopVerticalScrollRectList, mGoListRequestTemplate, BindRequestTemplateData, WidgetContainer);
            mRequestTemplate = WidgetContainer.AddSingle<UIActvDonateRequestTemplate>(mGoRequestTemplate);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            var meta = G.Player.GetMeta<ActivityMeta>();
            mContentID = meta.GetContentId(mActivityId);
            var activityInfo = meta.GetActivityData(mActivityId);
            if (activityInfo == null)
            {
                return;
            }

            // With no cached union help info a pull is requested and the list is built when the
            // event arrives; until then it keeps what the previous build left. With cached data it
            // is built now.
            if (activityInfo.donateData?.unionHelpInfo == null)
            {
                G.Player.GetMeta<ActivityMeta>().ReqPullActivityDonateHelp(mActivityId);
            }
            else
            {
                PullActivityDonateHelpInfo(mActivityId);
            }

            // The score label shows the config's GiveScore, or 0 when no config is found.
            mGARBEZOTextTxtValue.text = LocalizationMgr.Format("Text_worker_attribute_info", CActvDonate.I(mContentID)?.GiveScore ?? 0);
            
            // Uses 0 when the player has no donation record yet.
            RefreshHelpCount(activityInfo.donateData?.dailyHelpCount ?? 0);            
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // Both handlers are registered with this window as owner, so
            // EventMgr.I.UnregisterEvent(this) removes them.
            EventMgr.I.RegisterEvent<long>(TEventType.PullActivityDonateHelpInfo, PullActivityDonateHelpInfo, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.RefreshActivityDonateHelpCount, RefreshActivityDonateHelpCount, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void RefreshView()
        {
            // The empty label depends only on other players; the player's own request does not
            // count.
            mGoTxtEmpty.SetActive(mPlayerIds.Count <= 0);

            mLoopVerticalScrollRectList.totalCount = mPlayerIds.Count;
            mLoopVerticalScrollRectList.RefreshCells();
            
            var activityInfo = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            var cfg = CActvDonate.I(mContentID);
            if (cfg == null || activityInfo == null)
            {
                return;
            }
            
            // Three states: no own entry shows only the request button; an own entry without gifts
            // shows the MyRequest panel (icon, cancel, share); an own entry with gifts shows
            // RequestTemplate bound to that entry.
            var myInfo = mPlayerHelpInfos.GetValueOrDefault(G.PlayerID);
            mGoMyRequest.SetActive(myInfo != null && myInfo.giftInfo.Count <= 0);
            mBtnBtnRequest.SetActive(myInfo == null);
            mGoRequestTemplate.SetActive(myInfo != null && myInfo.giftInfo.Count > 0);
            if (myInfo != null)
            {
                mItemUnitViewUIItemTemplate.Refresh(new EndowItemData
                {
                    itemType = (int)EndowType.EndowItemTypeItem,
                    itemID = myInfo.itemId,
                    num = myInfo.totalNum,
                });
                
                if (myInfo.giftInfo.Count > 0)
                {
                    // Binds the player's own info to the single template, with the player's id as
                    // owner.
                    mRequestTemplate.BindData(myInfo, G.PlayerID, mActivityId);
                }
            }
        }
        
        private void BindRequestTemplateData(UIActvDonateRequestTemplate template, int index)
        {
            if (index < 0 || index >= mPlayerIds.Count)
            {
                return;
            }
            
            // The lookup always finds an entry, because every id in mPlayerIds was added to the
            // dictionary in the same rebuild.
            template.BindData(mPlayerHelpInfos.GetValueOrDefault(mPlayerIds[index]), mPlayerIds[index], mActivityId);
        }

        private void RefreshActivityDonateHelpCount(long activityId, int count)
        {
            // Events for other activities are ignored.
            if (activityId != mActivityId)
            {
                return;
            }
            
            RefreshHelpCount(count);
        }
        
        private void PullActivityDonateHelpInfo(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            
            // Both collections are cleared before rebuilding, so entries removed on the server
            // side disappear from the view.
            mPlayerHelpInfos.Clear();
            mPlayerIds.Clear();

            var activityInfo = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityInfo.donateData?.unionHelpInfo != null)
            {
                foreach (var (playerId, helpInfo) in activityInfo.donateData.unionHelpInfo.playerHelpInfo)
                {
                    // Example: own entry with no gifts, player 7 with 2 gifts and player 3 with
                    // none give mPlayerIds [7] and a dictionary holding the own entry and 7.
                    if (playerId == G.PlayerID || helpInfo.giftInfo.Count > 0)
                    {
                        if (playerId != G.PlayerID)
                        {
                            mPlayerIds.Add(playerId);
                        }
                        
                        mPlayerHelpInfos[playerId] = helpInfo;
                    }
                }
                
                // Sorting by id keeps the order stable across rebuilds.
                mPlayerIds.Sort();
            }
            
            RefreshView();
        }

        private void RefreshHelpCount(int count)
        {
            // Shows used against allowed requests, for example 1 of 3; the allowance is 0 when no
            // config is found.
            mGARBEZOTextTxtCount.text = LocalizationMgr.Format("Text_Actv_Request_Limit_1", count, CActvDonate.I(mContentID)?.RequestCount ?? 0);
        }

        private void OnBtnBtnRequestTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The player must be in a union before the request window opens; the same
            // UIActivityData is passed on to it.
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                UIHelper.PopTips("Text_union_not_joined_union");
                return;
            }

            WndMgr.Show<UIActvDonateRequest>(Data);
        }

        private void OnBtnBtnCancelTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // On success this handler changes no UI itself; only an error is shown here.
            var ret = G.Player.GetMeta<ActivityMeta>().ReqClearPlayerHelpInfoReq(mActivityId);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnShareTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Sharing needs the player's own entry and the donate config, otherwise it does
            // nothing.
            var myInfo = mPlayerHelpInfos.GetValueOrDefault(G.PlayerID);
            if (myInfo == null)
            {
                return;
            }
            
            var cfg = CActvDonate.I(mContentID);
            if (cfg == null)
            {
                return;
            }
            
            // The shared score is GiveScore times the requested total, for example 50 × 4 = 200.
            UIHelper.ShareActivityDonateInfoToChat(myInfo, mActivityId, cfg.GiveScore * myInfo.totalNum);
        }

        private void OnAutoLoad()
        {
            // These paths must match the prefab hierarchy; the MyRequest buttons sit under the
            // panel that RefreshView toggles.
            mGoRequestTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Mine/RequestTemplate");
            mGoListRequestTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/List/View/Content/RequestTemplate");
            mGoMyRequest = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Mine/MyRequest");
            mGoTxtEmpty = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/txt_empty");
            mGARBEZOTextTxtValue = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Page/Top/txt_reward/Score/txt_value");
            mLoopVerticalScrollRectList = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(GameObject, "Root/Animation/Page/List");
            mItemUnitViewUIItemTemplate = GameObjectExtensions.GetComponent<ItemUnitView>(GameObject, "Root/Animation/Mine/MyRequest/UIItemTemplate");
            mGARBEZOTextTxtCount = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Mine/Top/txt_Count");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Mine/btn_Request", OnBtnBtnRequestTrigger, out mBtnBtnRequest);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Mine/MyRequest/BtnCancel", OnBtnBtnCancelTrigger, out mBtnBtnCancel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BG/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Mine/MyRequest/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
        }
    }
}
