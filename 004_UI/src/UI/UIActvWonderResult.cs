/*
 * Shows who won the wonder activity. On each show, RefreshUI clears the three texts and gets the
 * winner id from ActivityMeta for Data.ActivityId. When that id is positive, it loads the winner's
 * cached info and fills the player name, union name and a localized description in the callback.
 * The confirm button only closes the window.
 */
#define GenByScriptWizard

using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using alteria;
using Facebook.Unity;
using Firebase.Analytics;
using GARBEZO.Localization;

namespace UI
{
    /// <summary>
    /// Carries only the activity whose winner is shown.
    /// </summary>
    public class UIActvWonderResultData : UIData
    {
        public long ActivityId { get; set; }
    }

    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWonderResult.prefab", "Window", UILabel.E_000002_Window)]
    [Identifier(-687228837)]
    public class UIActvWonderResult : UIBase<UIActvWonderResultData>
    {
        private UIPlayerAvatar mUIPlayerAvatar;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshUI();
        }

        void RefreshUI()
        {
            var metaActivity = G.Player.GetMeta<ActivityMeta>();
            var playerId = metaActivity.GetSeaOfKingPlayerId(Data.ActivityId);
            // The texts are blanked first, so with no winner, or before the info callback runs, no
            // earlier text stays visible.
            mGARBEZOTextDesc.text = "";
            mGARBEZOTextTxtGuildName.text = "";
            mGARBEZOTextTxtPlayerName.text = "";
            if(playerId <= 0){
                return;
            }
            // The callback formats the union name once and uses it both for the union text and
            // inside the Text_Btn_wonder_lord_desc description, with the player name.
            UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextTxtPlayerName, mUIPlayerAvatar, null, null, "", true, p=>
            {
                string unionNameFormat = UIHelper.FormatUnionName(p.unionNickName, p.unionName);
                mGARBEZOTextTxtGuildName.text = unionNameFormat;
                mGARBEZOTextTxtPlayerName.text = p.playerName;
                mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_Btn_wonder_lord_desc", unionNameFormat, p.playerName);
            });
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregisters by owner, so any handler this window added is dropped.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #region Auto

        private void OnAutoLoad()
        {
            mGoPlayerHead = GameObject.FindByFullPath("Root/Animation/PlayerHead");
            mGARBEZOTextTxtPlayerName = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_PlayerName");
            mGARBEZOTextTxtGuildName = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_GuildName");
            mGARBEZOTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Desc");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Down/BtnConfirm", OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
        }

        protected GameObject mGoPlayerHead;
        protected GARBEZOText mGARBEZOTextTxtPlayerName;
        protected GARBEZOText mGARBEZOTextTxtGuildName;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GameObject mBtnBtnConfirm;

        #endregion
    }
}
