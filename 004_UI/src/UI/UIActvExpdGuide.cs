/*
 * Shows a paged guide for an activity. OnShown looks up the guide group in CGuideScroll's
 * Group2IdDict, copies the group's ids into mCfgIds, sizes a FancySelectScrollView to that count
 * and selects page 0. The scroll view calls OnProvideItem to bind each page to a config id and the
 * activity id. It reports selections to OnItemSelected, which stores mCurIndex and shows the left
 * and right buttons only where a neighbouring page exists. Each page shows an image and text from
 * its config and a reward button that is visible while ActivityMeta says the reward can be
 * received; the page checks the button again when a refresh event names its activity and config.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using GameEvent;
using GameCommon.Hero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GameCommon;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;

namespace UI
{
    /// <summary>
    /// Opening parameters: guideGroup selects the entries in Group2IdDict, and activityId is handed
    /// to every page for its reward checks and requests.
    /// </summary>
    public class UIActvExpdGuideData : UIData
    {
        public int guideGroup; // 引导组id
        public long activityId; // 活动id
    }

    [GameCommon.Identifier(-1514748817)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpd/UIActvExpdGuide.prefab", "Window", UILabel.MainWindow)]
    public class UIActvExpdGuide : UIBase<UIActvExpdGuideData>
    {
        /// <summary>
        /// Page i of the scroll view shows mCfgIds[i]; the pages follow the order in which the
        /// group's Vals.Keys are enumerated.
        /// </summary>
        private readonly List<int> mCfgIds = new List<int>();
        /// <summary>
        /// Index of the selected page, set by OnItemSelected and moved by the arrow handlers, whose
        /// guards keep it within 0 to mCfgIds.Count - 1.
        /// </summary>
        private int mCurIndex;

        protected UnityEngine.GameObject mGoBtnLeft;
        protected UnityEngine.GameObject mGoBtnRight;
        protected UnityEngine.GameObject mGoGuild1;
        protected FancySelectScrollView mFancySelectScrollView;
        protected UnityEngine.GameObject mBtnBtnLeft;
        protected UnityEngine.GameObject mBtnBtnRight;
        protected UnityEngine.GameObject mBtnReturnBtn;

        #region Unity
        /// <summary>
        /// The scroll helper is created after OnAutoLoad so that it gets the found view and page
        /// template, along with the provide and select callbacks.
        /// </summary>
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            FancySelectScrollHelper.Create<GuildItem>(this.mFancySelectScrollView, this.mGoGuild1, OnProvideItem, OnItemSelected);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // An unknown group returns early, leaving mCfgIds and the view's page count as an
            // earlier show set them.
            if (!GameCommon.Cfg.CGuideScroll.Instance.Group2IdDict.TryGetValue(this.Data.guideGroup, out var guideScrollsDict))
                return;

            this.mCfgIds.Clear();
            this.mCfgIds.AddRange(guideScrollsDict.Vals.Keys);
            // The view's page count is set from the refilled list before Select(0), so selection
            // works against the new pages.
            this.mFancySelectScrollView.RefreshChildCount(this.mCfgIds.Count);

            this.mFancySelectScrollView.Select(0);
        }

        /// <summary>
        /// With 3 pages, index 0 shows only the right button, index 1 shows both, and index 2 shows
        /// only the left. With 1 page, or with 0 (where Count - 1 is -1), neither button shows.
        /// </summary>
        private void RefreshButton()
        {
            this.mGoBtnLeft.SetActive(this.mCurIndex > 0);
            this.mGoBtnRight.SetActive(this.mCurIndex < this.mCfgIds.Count - 1);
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

            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        /// <summary>
        /// The range check drops indices outside mCfgIds before any page is bound.
        /// </summary>
        private void OnProvideItem(GuildItem guildItem, int index)
        {
            if (index < 0 || index >= this.mCfgIds.Count)
                return;

            guildItem.BindData(this.mCfgIds[index], this.Data.activityId);
        }

        /// <summary>
        /// The helper calls this with the selected index; storing it keeps the arrow buttons in
        /// step with the current page.
        /// </summary>
        private void OnItemSelected(int index)
        {
            this.mCurIndex = index;
            this.RefreshButton();
        }

        #region EventListener
        private void OnBtnReturnBtnTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// The guard stops mCurIndex from going below 0. The pre-decrement means Select gets the
        /// new index; for example, from page 2 it selects page 1.
        /// </summary>
        private void OnBtnBtnLeftTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            if (this.mCurIndex <= 0)
                return;

            this.mFancySelectScrollView.Select(--this.mCurIndex);
        }

        /// <summary>
        /// The mirror of the left handler: from page 1 of 3, the index becomes 2 and page 2 is
        /// selected, and from the last page nothing happens.
        /// </summary>
        private void OnBtnBtnRightTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            if (this.mCurIndex >= this.mCfgIds.Count - 1)
                return;

            this.mFancySelectScrollView.Select(++this.mCurIndex);
        }
        #endregion

        #region auto generate region，don't modify
        /// <summary>
        /// Paths must match the prefab hierarchy. Each listener also returns the found button
        /// object through its out field.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBtnLeft = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/BottomTabs/BtnLeft");
            mGoBtnRight = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/BottomTabs/BtnRight");
            mGoGuild1 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Scroll Snap Horizontal Single/Viewport/Guild1");
            mFancySelectScrollView = GARBEZO.GameObjectExtensions.GetComponent<FancySelectScrollView>(this.GameObject, "Root/Animation/Scroll Snap Horizontal Single");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/BottomTabs/BtnLeft", this.OnBtnBtnLeftTrigger, out mBtnBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/BottomTabs/BtnRight", this.OnBtnBtnRightTrigger, out mBtnBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/ReturnBtn", this.OnBtnReturnBtnTrigger, out mBtnReturnBtn);
        }
        #endregion

        /// <summary>
        /// One guide page. BindData stores the activity and config ids, which the page uses both to
        /// filter refresh events and to request its reward.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExpdGuide), "Root/Animation/Scroll Snap Horizontal Single/Viewport/Guild1")]
        private sealed class GuildItem : UIWidget
        {
            private long mActivityId;
            private int mCfgId;

            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
            private GARBEZO.UI.GARBEZOImage mGARBEZOImageImg;
            private UnityEngine.GameObject mBtnUIBtnReward;

            #region Unity
            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

            /// <summary>
            /// Every page listens to the same event, which carries an activity id and a config id,
            /// so the handler compares both before checking again.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();

                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityGuildRewardUI, OnRefreshActivityGuildRewardUI, this);
            }
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();

                EventMgr.I.UnregisterEvent(this);
            }
            #endregion

            #region EventListener
            /// <summary>
            /// Only the page whose activity and config both match updates its reward button; all
            /// other pages ignore the event.
            /// </summary>
            private void OnRefreshActivityGuildRewardUI(long activityId, int cfgId)
            {
                if (this.mActivityId != activityId || this.mCfgId != cfgId)
                    return;

                this.mBtnUIBtnReward.SetActive(Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckCanReceiveActivityGuildReward(this.mActivityId, this.mCfgId));
            }
            #endregion
            #region Ui Logic
            /// <summary>
            /// The ids are stored before the config lookup. If the config is missing, the image,
            /// text and button keep what an earlier bind set.
            /// </summary>
            public void BindData(int cfgId, long activityId)
            {
                this.mActivityId = activityId;
                this.mCfgId = cfgId;

                GameCommon.Cfg.CGuideScrollCfg guideScrollCfg = GameCommon.Cfg.CGuideScroll.I(this.mCfgId);
                if (guideScrollCfg == null)
                    return;

                UIHelper.SetImageWithDisplayKey(this.mGARBEZOImageImg, guideScrollCfg.DKImg);
                this.mGARBEZOTextTxtDesc.text = guideScrollCfg.Content;

                // The reward button's visibility is decided when the page binds and again on
                // matching refresh events; nothing else here changes it.
                this.mBtnUIBtnReward.SetActive(G.Player.GetMeta<ActivityMeta>().CheckCanReceiveActivityGuildReward(this.mActivityId, this.mCfgId));
            }
            #endregion
            #region EventListener
            /// <summary>
            /// The result code is tested directly with !, and a failing code is shown through
            /// PopErrCodeTips. The click handler itself leaves the button as it is.
            /// </summary>
            private void OnBtnUIBtnRewardTrigger(UnityEngine.GameObject go, PointerEventData data)
            {
                GameCommon.ErrorCode ec = G.Player.GetMeta<ActivityMeta>().ReceiveActivityGuideReward(this.mActivityId, this.mCfgId);
                if (!ec)
                    UIHelper.PopErrCodeTips(ec);
            }
            #endregion

            public GuildItem()
            {
            }

            public GuildItem(UnityEngine.GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxtDesc { get { return mGARBEZOTextTxtDesc; } }
            public GARBEZO.UI.GARBEZOImage GARBEZOImageImg { get { return mGARBEZOImageImg; } }
            public UnityEngine.GameObject BtnUIBtnReward { get { return mBtnUIBtnReward; } }

            #region auto generate region，don't modify
            /// <summary>
            /// The reward button sits under the description text inside the scroll rect, and its
            /// listener is attached to the found object rather than by path.
            /// </summary>
            private void OnAutoLoad()
            {
                mGARBEZOTextTxtDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.mGo, "ScrolRect/viewport/Content/txt_Desc");
                mGARBEZOImageImg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.mGo, "img");
                mBtnUIBtnReward = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "ScrolRect/viewport/Content/txt_Desc/UIBtnReward");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIBtnReward, this.OnBtnUIBtnRewardTrigger);
            }
            #endregion
        }
    }
}
