/*
 * A pop-up that shows the outcome of the activity: the winning player, the title named in the
 * activity config, a preview of the world reward and a button to claim the winner reward.
 * UIActvKvkResult is only the shell; it loads the content part at load time and passes the player,
 * activity and config ids to it on show. The content part draws everything in RefreshView, both on
 * show and when ReceiveWinnerPlayerReward fires, so a claim updates the button and the received
 * label. A player id of 0 means there is no winner, and a placeholder is shown instead of player
 * details and claim controls.
 */
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using DG.Tweening;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;
using alteria;
using GameCommon.Endow;
using System.Collections.Generic;

namespace UI
{
    public class UIActvKvkResultData : UIData
    {
        public long playerID;
        public long activityID;
        public int actvKvkCfgID;
    }

    [Identifier(729266194)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvKvkResult.prefab", "Window", UILabel.Popup)]
    public class UIActvKvkResult : UIBase<UIActvKvkResultData>
    {
        protected GameObject mGoUIActvKvkResultContent = null;
        protected GameObject mBtnReturn = null;

        #region IdentifierGen

        /// <summary>
        /// 自动查找控件
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIActvKvkResultContent = GameObject.FindByFullPath("Root/Animation/UIActvKvkResultContent");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }
        #endregion

        #region 生命周期

        /// <summary>
        /// 资源加载完成
        /// </summary>
        protected override void OnLoad()
        {
            // Control lookup comes first, because the part is attached to the content node that
            // OnAutoLoad finds.
            OnAutoLoad();
            //部件加载
            AddPartImmediately<UIActvKvkResultContent>(mGoUIActvKvkResultContent);
        }

        /// <summary>
        /// 显示
        /// </summary>
        protected override void OnShown()
        {
            // The part gets a fresh data object on each show, so reopening with other ids redraws
            // it.
            base.OnShown();
            //显示部件
            ShowPart<UIActvKvkResultContent>(new UIActvKvkResultContentData { playerID = Data.playerID, activityID = Data.activityID, actvKvkCfgID = Data.actvKvkCfgID });
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// 关注事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }

    /// <summary>
    /// Same three ids as UIActvKvkResultData, copied over by the shell window.
    /// </summary>
    public class UIActvKvkResultContentData : UIData
    {
        public long playerID;
        public long activityID;
        public int actvKvkCfgID;
    }

    [UINodeDescribe(null, "Assets/Res/UI/Prefab/ActvKvk/UIActvKvkResultContent.prefab")]
    public class UIActvKvkResultContent : UIPart<UIActvKvkResultContentData>
    {
        protected GameObject mGoTxtReceived = null;
        protected GameObject mGoUIPlayerAvatar = null;
        protected ChildGroupController mChildGroupReward = null;
        protected GARBEZOText mTextPlayerName = null;
        protected GARBEZOText mTextServer = null;
        protected GARBEZOText mTextDesc = null;
        protected GARBEZOImage mImageHeadIcon = null;
        protected GARBEZOText mGARBEZOTextTextTips = null;
        protected GameObject mBtnWorship = null;
        /// <summary>
        /// Preview reward items of the current config; ProvideRewardData reads it by index.
        /// </summary>
        private IReadOnlyList<EndowItemData> mRewardEndowItemDatas;
        private UIPlayerAvatar mAvatar;

        #region IdentifierGen

        /// <summary>
        /// 自动查找控件
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTxtReceived = GameObject.FindByFullPath("Down/txt_received");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("UIPlayerAvatar");
            mChildGroupReward = GameObject.GetComponent<ChildGroupController>("LordGift");
            mTextPlayerName = GameObject.GetComponent<GARBEZOText>("txt_name");
            mTextServer = GameObject.GetComponent<GARBEZOText>("txt_server");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("txt_desc");
            mImageHeadIcon = GameObject.GetComponent<GARBEZOImage>("UIPlayerAvatar/Root/Mask/Icon");
            mGARBEZOTextTextTips = GameObject.GetComponent<GARBEZOText>("TextTips");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Down/BtnConfirm", OnBtnWorshipTrigger, out mBtnWorship);
        }

        #endregion

        #region 生命周期

        /// <summary>
        /// 资源加载完成
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupReward.AddRefreshBarEvent<UIItemTemplate>(ProvideRewardData);
            mAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mAvatar.SaveFrameSpriteForRestore();
        }

        /// <summary>
        /// 显示
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            // Reward bars are emptied on hide; the next RefreshView sets the count again from the
            // config.
            mChildGroupReward.RefreshChildCount(0);
        }

        /// <summary>
        /// 关注事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // A successful claim fires this event and redraws the view, which switches the claim
            // button to the received label.
            EventMgr.I.RegisterEvent(TEventType.ReceiveWinnerPlayerReward, OnReceiveWinnerPlayerReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        private void OnReceiveWinnerPlayerReward()
        {
            RefreshView();
        }

        private void RefreshView()
        {
            var cfg = CActvKvk.I(Data.actvKvkCfgID);
            // Without a config nothing is drawn, and text from an earlier show stays.
            if(null == cfg)
            {
                return;
            }

            // The title name is localized once and used in the tip and in both descriptions.
            string titleName = LocalizationMgr.Get(CPlayerTitle.I(cfg.PlayerTitleID).Name);
            mGARBEZOTextTextTips.text = LocalizationMgr.Format("Text_Actv_Kvk_Result_Popup_Title", titleName);
            mRewardEndowItemDatas = EndowHelper.GetPreviewEndowItems(cfg.WorldReward, false);
            // mRewardEndowItemDatas is assigned before the count is set, since the reward bars
            // read it by index.
            mChildGroupReward.RefreshChildCount(mRewardEndowItemDatas.Count);
           
            // Zero stands for no winner; the early return skips the claim check, so both claim
            // controls stay hidden.
            if (Data.playerID == 0)
            {
               mTextPlayerName.text = "Text_Actv_Kvk_Lord_Empty";
               mTextDesc.text = "";
               mTextServer.text = "";
               mGoTxtReceived.gameObject.SetActive(false);
               mBtnWorship.SetActive(false);
               mImageHeadIcon.gameObject.SetActive(false);
               mAvatar.Show();
               return;
            }
            else
            {
                // The callback gets the player's cached info p and fills the description, avatar
                // and server.
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(Data.playerID, mTextPlayerName, mAvatar, null, null, "", true, p =>
                {
                    string name = UIChatHelper.FormatNickPlayerName(p.unionNickName, p.playerName);

                    // A winner from the player's own server gets the short description; one from
                    // another server gets the one that also names that server.
                    if (p.serverID == G.Player.ServerID)
                    {
                        mTextDesc.text = LocalizationMgr.Format("Text_Actv_Kvk_Result_Success_Popup_Desc", name, titleName);
                    }
                    else
                    {
                        string serverName = UIHelper.GetServerName(p.serverID);
                        mTextDesc.text = LocalizationMgr.Format("Text_Actv_Kvk_Result_other_Popup_Desc", serverName, name, titleName);
                    }
                    mAvatar.Show(p.BasicInfo);
                    mTextServer.text = UIHelper.GetServerName(p.serverID);
                });
            }

            // Here the result is a yes or no: true shows the claim button and hides the received
            // label, and false does the opposite.
            var error = G.Player.GetMeta<ActivityMeta>().CheckCanReceiveKvkWinnerPlayerReward(Data.activityID);
            mGoTxtReceived.gameObject.SetActive(!error);
            mBtnWorship.SetActive(error);
        }

        private void ProvideRewardData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mRewardEndowItemDatas[index]);
        }

        private void OnBtnWorshipTrigger(GameObject go, PointerEventData data)
        {
            // A non-zero code shows its error tip; on success the view is updated by the
            // ReceiveWinnerPlayerReward handler, not here.
            var error = G.Player.GetMeta<ActivityMeta>().ReqReceiveKvkWinnerPlayerReward(Data.activityID);
            if (error != 0)
            {
                UIHelper.PopErrCodeTips(error);
                return;
            }
        }
    }
}
