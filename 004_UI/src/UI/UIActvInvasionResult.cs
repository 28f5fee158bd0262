/*
 * Popup that reports an invasion result for one player. The name and avatar come from the player's
 * cached basic info, and once that cache arrives the message line is formatted with the player's
 * server name and rank name. The score is shown formatted, tapping the avatar opens that player's
 * info, and the confirm button closes the popup.
 */
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvInvasion/UIActvInvasionResult.prefab", "Window", UILabel.Popup)]
    [GameCommon.Identifier(-20946523)]
    public class UIActvInvasionResult : UIBase<UIActvInvasionResultData>
    {
        #region
        #endregion
        #region
        UIPlayerAvatar mPlayerAvatar;
        #endregion
        #region
        public UIActvInvasionResult()
        {

        }
        #endregion
        #region  UI
        protected GameObject mGoPlayerHead;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextScore;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTime;
        protected GameObject mBtnBtnConfirm;
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The avatar widget is created once on load and reused by every showing.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The message text is set only inside the callback, since it needs the cache's
            // serverID and ShowRankName.
            UIHelper.ShowPlayerBasicCacheInfo(Data.PlayerID, mGARBEZOTextTxtName, mPlayerAvatar,
                onGetCacheCallback: (cache) =>
                {
                    string serverName = UIHelper.GetServerName(cache.serverID)
                    + " " +
                    cache.ShowRankName;
                    mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_Invasion_finish_popup_tips", serverName);
                });

            //积分
            mGARBEZOTextScore.text = Data.Score.ThreeDigitsCommaSeparated();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Removing the handler before adding it keeps a repeated registration from attaching
            // it twice.
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            mPlayerAvatar.OnClick += OnPlayerHeadClicked;
        }

        protected override void UnregisterEvent()
        {
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnPlayerHeadClicked()
        {
            UIHelper.ShowPlayerInfo(Data.PlayerID);
        }

        private void OnBtnBtnConfirmTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoPlayerHead = mGo.FindByFullPath("Root/Animation/PlayerHead");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/txt_name");
            mGARBEZOTextScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Score");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/txt");
            mGARBEZOTextTxtTime = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/NextStage/Time/txt_time");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/Down/BtnConfirm", OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
        }
    }

    /// <summary>
    /// Parameters for opening the popup; PlayerID selects whose info and avatar are shown, and
    /// Score is the number displayed.
    /// </summary>
    public class UIActvInvasionResultData : UIData
    {
        #region 
        public long ActivityID;
        public int ActivityCfgID;
        public long PlayerID;
        public long Score;
        #endregion
    }
}
