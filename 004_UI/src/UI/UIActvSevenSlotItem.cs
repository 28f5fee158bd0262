/*
 * Shows one day slot of a seven-day login reward panel. OnLoad resolves child objects by path and
 * attaches one click listener to the slot root. BindData stores the day's reward list and passes
 * the resolved children to three UIHelper setters, one each for basic info, reward info and claim
 * state. A click then shows item tips for the stored rewards. BindData has to follow OnLoad,
 * because the setters work on the fields that OnAutoLoad fills.
 */
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZOImage = GARBEZO.UI.GARBEZOImage;
using GARBEZOText = GARBEZO.UI.GARBEZOText;
using UIActvSevenLogin = UI.UIActvSevenLogin;

namespace UI
{
    /// <summary>
    /// 7天登录子模板
    /// </summary>
    [UINodeDescribe(typeof(UIActvSevenLogin), "Root/Animation/DayItem")]
    public class UIActvSevenSlotItem : UIWidget
    {
        #region 成员变量
        /// <summary>
        /// Set by BindData and read only by the click handler, so the tips always show the rewards
        /// from the most recent bind.
        /// </summary>
        private List<int> mRewards;

        private GameObject mGoBgSelect;
        private GameObject mGoEffectRoot;
        private GameObject mGoBgBP;
        private GameObject mGoTier;
        private GameObject mGoReceived;
        private GameObject mGoTabDesc;
        private GARBEZOText mGARBEZOTextTxt;
        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextTxtDay;
        private GARBEZOText mGARBEZOTextTxtName;
        private GARBEZOText mGARBEZOTextTxtNum;
        private GARBEZOImage mGARBEZOImageBg;
        private GARBEZOText mGARBEZOTextTxtMinidesc;
        #endregion

        #region 生命周期
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(UISubActivityData data)
        {
            // The list is stored before the setters run, so a click always refers to the data now
            // on screen.
            mRewards = data.Rewards;
            // The three setters touch separate groups of children: day and name texts with effect
            // and background, then icon, count, BP tier and description, then the selected and
            // received markers.
            UIHelper.SetServerLoginBasicInfo(data, mGARBEZOTextTxtDay, mGARBEZOTextTxtName, mGoEffectRoot, mGARBEZOImageBg);
            UIHelper.SetServerLoginRewardInfo(data, mGARBEZOImageIcon, mGARBEZOTextTxtNum, mGoBgBP, mGARBEZOTextTxt, mGoTabDesc, mGARBEZOTextTxtMinidesc);
            UIHelper.SetServerLoginState(data, mGoBgSelect, mGoReceived);
        }
        #endregion

        #region 事件回调
        /// <summary>
        /// 点击单个奖励列表
        /// </summary>
        private void OnBtnItemTrigger(GameObject go, PointerEventData data)
        {
            RectTransform target = (go.transform as RectTransform);
            // The clicked object is passed as the anchor, and the arrow points down.
            UIHelper.ShowEndowItemTips(mRewards, target, global::ArrowDir.Down);
        }
        #endregion
        #region 自动生成代码

        public UIActvSevenSlotItem() : base()
        {
        }

        public UIActvSevenSlotItem(GameObject go) : base()
        {
            // Wraps an existing slot instance, such as a row already present under the parent
            // window.
            base.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBgSelect = mGo.FindByFullPath("bg_Select");
            mGoEffectRoot = mGo.FindByFullPath("bg/EffectRoot");
            mGoBgBP = mGo.FindByFullPath("bg/bg_BP");
            mGoTier = mGo.FindByFullPath("bg/bg_BP/Tier");
            mGoReceived = mGo.FindByFullPath("Received");
            mGoTabDesc = mGo.FindByFullPath("TabDesc");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("bg/bg_BP/Tier/txt");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
            mGARBEZOTextTxtDay = mGo.GetComponent<GARBEZOText>("txt_day");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("txt_name");
            mGARBEZOTextTxtNum = mGo.GetComponent<GARBEZOText>("txt_num");
            mGARBEZOImageBg = mGo.GetComponent<GARBEZOImage>("bg");
            mGARBEZOTextTxtMinidesc = mGo.GetComponent<GARBEZOText>("TabDesc/txt_minidesc");
            // The listener sits on the slot root, so a click anywhere on the slot opens the reward
            // tips.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnItemTrigger);

        }

        #endregion
    }
}
