/*
 * Renders one row of the alliance help list and handles its two buttons. BindData is called by the
 * list owner for each visible index. It stores the help entry, fills in the name, avatar,
 * description and a helped-times progress bar, and shows or hides controls depending on whether
 * the entry belongs to the local player. The help button opens the revive-help window for the
 * stored entry. The share button posts the player's own entry to alliance chat, subject to a
 * cooldown saved per role in player prefs.
 */
using System;
using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using alteria;
using Logic;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UI;
using GARBEZO;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{ 
    public class UIAllianceHelpSlotItem : UIWidget
    {
        /// <summary>
        /// Entry from the most recent BindData call; both click handlers read it, so a recycled row
        /// acts on whatever it was last bound to.
        /// </summary>
        private alteria.UnionHelpInfo mHelpInfo;
        private UIPlayerAvatar mUIPlayerAvatar;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoSelf;
        protected GameObject mGoBtnShare;
        protected GARBEZOText mGARBEZOTxtName;
        protected GARBEZOText mGARBEZOTextDesc;
        protected Slider mSliderSliderProgress;
        protected GARBEZOText mGARBEZOTextCount;
        protected GameObject mBtnHelp;
        protected GameObject mBtnBtnShare;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Created after OnAutoLoad because it needs the avatar node found there.
            mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        public void BindData(alteria.UnionHelpInfo helpInfo)
        {
            mHelpInfo = helpInfo;
            var otherPlayerID = helpInfo.playerID;
            {
                UIHelper.ShowPlayerBasicCacheInfo(otherPlayerID, mGARBEZOTxtName, mUIPlayerAvatar, null, null, "",true);
            }
            mGARBEZOTextDesc.text = UIHelper.GetUnionHelpDesc(helpInfo);

            var maxTimes = helpInfo.maxTimes;
            var curTimes = helpInfo.helpedTimes;
            // Raises the cap to at least the helped count, so the text never reads above its total
            // and the slider never passes 1; 5 helped of max 3 shows "5/5" and a full bar.
            maxTimes = Math.Max(maxTimes, curTimes);
            mGARBEZOTextCount.text = LocalizationMgr.Format("Text_x/y", helpInfo.helpedTimes, maxTimes);
            // A zero cap after the clamp means neither count was positive, so the bar is set to 0
            // rather than dividing by zero.
            mSliderSliderProgress.value = maxTimes == 0 ? 0 : (float)curTimes / maxTimes;

            var isSelf = otherPlayerID == G.PlayerID;
            mGoSelf.SetActive(isSelf);
            
            // Help is offered only on other players' ActivityRevive entries; own entries show the
            // self marker and the share button instead.
            mBtnHelp.SetActive(helpInfo.type == UnionHelpType.ActivityRevive && !isSelf);

            mGoBtnShare.SetActive(isSelf);
        }

        void OnBtnHelpTrigger(GameObject go, PointerEventData data) {
            UIData uiData = new UIActvReviveHelpData{
                helpInfo = mHelpInfo,
            };
            WndMgr.Show<UIActvReviveHelp>(uiData);
        }
        
        void OnBtnBtnShareTrigger(GameObject go, PointerEventData data) {
            // Only the local player's own entry can be shared, and only while the player is in an
            // alliance.
            if (mHelpInfo.playerID != G.PlayerID)
            {
                return;
            }
            if (!Logic.G.Player.GetMeta<Logic.UnionMeta>().HaveUnion)
            {
                return;
            }
            // Last share time is stored per role and defaults to 0 when nothing has been recorded.
            var lastShareTime = GamePlayerPrefs.GetLongByRole("LastUnionShareTime", 0);
            var curTime = GameTime.Time;
            var deltaCdTime = curTime - lastShareTime;
            // Within the cooldown, the remaining time is shown and nothing is shared. With a
            // cooldown of 300, a last share at 1000 and now at 1200, delta is 200 and the tip
            // shows 100 left. A delta exactly equal to the cooldown still counts as cooling down.
            if (deltaCdTime <= CConstCfg.Instance.GuildHelpShareCD)
            {
                var coldCdTime = CConstCfg.Instance.GuildHelpShareCD - deltaCdTime;
                var str = LocalizationMgr.Format("Text_Guild_Assistant_Share_Cd_Tip", UIHelper.FormatTimeStr(coldCdTime));
                UIHelper.PopTips(str);
                return;
            }
            // The timestamp is saved before the share call, so the cooldown runs from this press.
            GamePlayerPrefs.SetLongByRole("LastUnionShareTime", curTime);
            UIHelper.ShareUnionHelpToUnionChat(mHelpInfo);
        }

        public UIAllianceHelpSlotItem() : base()
        {
        }

        public UIAllianceHelpSlotItem(GameObject go)
        {
            GameObject = go;
        }

        protected void OnAutoLoad() 
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath( "UIPlayerAvatar");
            mGoSelf = mGo.FindByFullPath( "Self");
            mGoBtnShare = mGo.FindByFullPath( "BtnShare");
            mGARBEZOTxtName = mGo.GetComponent<GARBEZOText>( "txtName");
            mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>( "txtdesc");
            mSliderSliderProgress = mGo.GetComponent<Slider>( "SliderProgress");
            mGARBEZOTextCount = mGo.GetComponent<GARBEZOText>( "SliderProgress/txtCount");
            mBtnHelp = mGo.FindByFullPath( "BtnHelp");
            UIHelper.AddListener((EventTriggerType.PointerClick), mBtnHelp, OnBtnHelpTrigger);
            // mGoBtnShare and mBtnBtnShare resolve the same BtnShare node: BindData toggles it
            // through the first, and the click listener is attached through the second.
            mBtnBtnShare = mGo.FindByFullPath( "BtnShare");
            UIHelper.AddListener((EventTriggerType.PointerClick), mBtnBtnShare, OnBtnBtnShareTrigger);
        }

    }
}
