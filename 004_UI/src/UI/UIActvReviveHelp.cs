/*
 * Shows one union help request for the revive activity, identified by Data.helpInfo. RefreshView
 * looks up the local player's record for that activity and the CActvRevive config found through
 * its content id, then fills the rate, lost-troop, remaining-assist and progress texts; with no
 * revive data it pops a tip and closes. The refresh and help-pull events re-fetch the entry by
 * helpID, replace Data.helpInfo and redraw, keeping the old entry when the lookup finds nothing.
 * The help button sends one support request, and the return button closes the window.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using GameEvent;
using GameCommon;
using UI;
using Logic;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO.Localization;
using alteria;
using GameCommon.Cfg;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// The help entry to display. RefreshReviveHelp may swap it for a newer copy with the same
    /// helpID.
    /// </summary>
    public class UIActvReviveHelpData : UIData
    {
        public UnionHelpInfo helpInfo;
    }

    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvReviveHelp.prefab", "Window", UILabel.Empty)]
    [Identifier(-1128272999)]
    public class UIActvReviveHelp : UIBase<UIActvReviveHelpData>
    {
        #region 代码生成

        protected GameObject mGoUIPlayerAvatar;

        protected GameObject mGoRoot;

        protected GARBEZOText mTextPlayerName;

        protected Slider mProgressSlider;

        protected GARBEZOText mTextRevivalRate;

        protected GARBEZOText mTextLostTroop;

        protected GARBEZOText mTextLeftTimes;

        protected GARBEZOText mTextProgressSlider;

        protected GARBEZOText mTextBtnTitle;

        protected GameObject mBtnReturn;

        protected GameObject mBtnInfo;

        protected GameObject mBtnHelp;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.RefreshReviveHelp, RefreshReviveHelp, this);
            EventMgr.I.RegisterEvent(TEventType.OnPullUnionHelpFinish, OnPullUnionHelpFinish, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        private UIPlayerAvatar mUIPlayerAvatar;

        private void RefreshReviveHelp()
        {
            // A null lookup leaves both Data.helpInfo and the view unchanged.
            var helpInfo = G.Player.GetMeta<UnionMeta>().GetUnionHelpInfo(Data.helpInfo.helpID);
            if (helpInfo != null)
            {
                Data.helpInfo = helpInfo;
                RefreshView();
            }
        }
        
        private void OnPullUnionHelpFinish()
        {
            RefreshReviveHelp();
        }

        private void RefreshView()
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityData = activityMeta.GetActivityData(Data.helpInfo.activityID);
            if (activityData?.reviveData == null)
            {
                UIHelper.PopTips("Text_Guild_Assistant_Finished_Tips");
                CloseSelf();
                return;
            }
            
            // The help button is hidden when the request belongs to the local player.
            mBtnHelp.SetActive(G.PlayerID != Data.helpInfo.playerID);

            UIHelper.ShowPlayerBasicCacheInfo(Data.helpInfo.playerID, mTextPlayerName, mUIPlayerAvatar);

            var cfg = CActvRevive.I(activityMeta.GetContentId(Data.helpInfo.activityID));
            if (cfg != null)
            {
                // Total rate added by helps is helpedTimes times AdditionalRate in
                // ten-thousandths. For example, 4 helps at 500 give 0.2, shown as "20%".
                double helpTotalProgress = Data.helpInfo.helpedTimes * cfg.AdditionalRate * 0.0001;
                mTextRevivalRate.text = LocalizationMgr.Format("Text_Actv_Revive_Rate_current_Total",
                    string.Format("{0:P0}", helpTotalProgress));

                mTextLostTroop.text = LocalizationMgr.Format("Text_Actv_Revive_Lost_Count",
                    UIHelper.ThreeDigitsCommaSeparated(Data.helpInfo.toLevel));

                // Remaining assists are CodexCount minus the local player's helpCount for this
                // activity. At 0 or below, the button title turns red.
                int helpLeftTimes = cfg.CodexCount - activityData.reviveData.helpCount;
                mTextLeftTimes.text = LocalizationMgr.Format("Text_Actv_Revive_Remaining_Assistance", helpLeftTimes,
                    cfg.CodexCount);

                if (helpLeftTimes > 0) { UIHelper.SetColorToWhite(mTextBtnTitle); }
                else { UIHelper.SetColorToRed(mTextBtnTitle); }
            }

            int maxHelpTime = Data.helpInfo.maxTimes;
            int currHelpTime = Data.helpInfo.helpedTimes;
            // maxTimes is raised to helpedTimes so the text never shows x above y and the slider
            // never exceeds 1. Example: max 5 with 7 helped shows "7/7" at value 1, and a max of 0
            // gives value 0 with no division.
            maxHelpTime = Math.Max(maxHelpTime, currHelpTime);
            mTextProgressSlider.text = LocalizationMgr.Format("Text_x/y", Data.helpInfo.helpedTimes, maxHelpTime);
            mProgressSlider.value = maxHelpTime == 0 ? 0 : (float)currHelpTime / maxHelpTime;
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            var errCode = G.Player.GetMeta<UnionMeta>().ReqSupportUnionActivityHelp(Data.helpInfo.helpID, 1);
            if (!errCode)
            {
                // Hitting the help-count limit gets its own tip; every other failure gets the
                // generic error tip.
                if (errCode == ErrCode.ActvReviveLimitHelpCount)
                {
                    UIHelper.PopTips("Text_Actv_Revive_lacking_Assistance");
                    return;
                }
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #region 代码生成

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Animation/UIPlayerAvatar");
            mGoRoot = GameObject.FindByFullPath("Root");
            mTextPlayerName = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_name");
            mProgressSlider = GameObject.GetComponent<Slider>("Root/Animation/ProgressSlider");
            mTextRevivalRate = GameObject.GetComponent<GARBEZOText>("Root/Animation/Info/txt_RevivalRate");
            mTextLostTroop = GameObject.GetComponent<GARBEZOText>("Root/Animation/Info/txt_LostTroop");
            mTextLeftTimes = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_Times");
            mTextProgressSlider = GameObject.GetComponent<GARBEZOText>("Root/Animation/ProgressSlider/Txt");
            mTextBtnTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Btns/UIBtnHelp/title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/txt_Times/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/UIBtnHelp", OnBtnHelpTrigger, out mBtnHelp);
        }
        #endregion
    }
}
