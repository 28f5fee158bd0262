/*
 * Drives a player screen with two tabs, city skins and player titles, that share one looping
 * vertical list, one list of config ids (mSkinIDs) and one selected id. A tab click or a toggle of
 * the check button rebuilds mSkinIDs from config and unlock state, then picks the selection from
 * the id the player currently uses, then refreshes the list cells, then redraws the detail panel
 * (model or title item, name, source text, attributes, expiry timer, use and unload buttons). Each
 * list cell is a SkinTemplate bound in ProviderData according to the active tab, and a cell click
 * feeds its id back to change the selection. Skin and title events from the player metas re-run
 * the same refresh paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Framework;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine.UI;
using Red;
using GARBEZO;
using GARBEZO.UI;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI {
    [GameCommon.Identifier(0x2a6c2e00)][UIDescribe(@"Assets/Res/UI/Prefab/Player/UIPlayerSkin.prefab")]
    public class UIPlayerSkin : UIBase {
        /// <summary>
        /// One cell of the scroll list; LoopScrollFactory creates these from the SkinTemplate node
        /// and ProviderData rebinds them, so one instance shows different ids over time and mCfgId
        /// holds the id last bound.
        /// </summary>
        [UINodeDescribe(typeof(UIPlayerSkin), "Root/Animation/Pages/View/SkinTemplate")]
        private class SkinTemplate : UIWidget {
            private GameObject mGoUseNow;
            private GameObject mGoDarken;
            private GameObject mGoChoose;

            public GameObject GoUseNow { get { return mGoUseNow; } }
            public GameObject GoDarken { get { return mGoDarken; } }
            public GameObject GoChoose { get { return mGoChoose; } }

            private GARBEZOImage mImageIcon;
            private GARBEZOImage mImageBg;
            private GameObject mBtnItem;

            public GARBEZOImage ImageIcon { get { return mImageIcon; } }
            public GARBEZOImage ImageBg { get { return mImageBg; } }
            public GameObject BtnItem { get { return mBtnItem; } }

            /// <summary>
            /// The click listener is added once per instance at load and reports whatever mCfgId is
            /// current when clicked, so rebinding a reused cell needs no new listener.
            /// </summary>
            private void OnAutoLoad() {
                mGoUseNow = mGo.FindByFullPath("UseNow");
                mGoDarken = mGo.FindByFullPath("Item/Darken");
                mGoChoose = mGo.FindByFullPath("Item/Choose");
                mImageIcon = mGo.GetComponent<GARBEZOImage>("Item/Mask/Img");
                mImageBg = mGo.GetComponent<GARBEZOImage>("Item/bg");
                mBtnItem = mGo.FindByFullPath("Item");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnItem, OnBtnItemTrigger);
            }

            protected override void OnLoad() {
                OnAutoLoad();
            }

            public SkinTemplate() {

            }

            public SkinTemplate(GameObject go) {
                /* 保存子物体引用  */
                GameObject = go;
            }

            /// <summary>
            /// Config id of the skin or title this cell shows; set by either BindData method and
            /// passed to OnClicked.
            /// </summary>
            private int mCfgId;

            /// <summary>
            /// Adds a Skin red point in Point mode for this id on the cell root before drawing;
            /// since ProviderData rebinds reused cells, this runs on every bind.
            /// </summary>
            public void BindDataWithCitySkin(int cfgId) {
                mCfgId = cfgId;
                mGo.AddRedPoint(RedPointType.Skin, mCfgId, redPointMode: RedPointMode.Point);
                RefreshViewWithCitySkin();
            }

            /// <summary>
            /// Set by ProviderData to the handler of the active tab each time the cell is bound.
            /// </summary>
            public Action<int> OnClicked;
            public void SetSelected(bool selected) {
                mGoChoose.SetActive(selected);
            }

            private void RefreshViewWithCitySkin() {
                // list render事件，用来刷子item。
                var skinCfg = CSkin.I(mCfgId);
                // An id missing from CSkin returns before any view change, so the cell keeps what
                // it showed before.
                if (skinCfg == null) {
                    return;
                }
                // 头像
                UIHelper.SetImageWithDisplayKey(mImageIcon, skinCfg.DKHead);
                // 皮肤品质图片
                UIHelper.SetSkinQualityBg(mImageBg, skinCfg.Quality);
                // 正在使用
                int usedSkin = G.Player.GetMeta<SkinMeta>().UsedSkinCfgId(skinCfg.SkinType);
                // The use-now marker compares against the used skin of this config's own SkinType.
                mGoUseNow.SetActive(mCfgId == usedSkin);
                // 变灰
                bool unlock = G.Player.GetMeta<SkinMeta>().IsUnlockSkin(mCfgId);
                mGoDarken.SetActive(!unlock);
            }

            /// <summary>
            /// Same flow as for skins, but the red point is of type PlayerTitle in New mode and the
            /// data comes from CPlayerTitle and TitleMeta.
            /// </summary>
            public void BindDataWithTitle(int cfgId) {
                mCfgId = cfgId;
                mGo.AddRedPoint(RedPointType.PlayerTitle, mCfgId, redPointMode: RedPointMode.New);
                RefreshViewWithTitle();
            }

            private void RefreshViewWithTitle() {
                var skinCfg = CPlayerTitle.I(mCfgId);
                if (skinCfg == null) {
                    return;
                }
                // 头像
                UIHelper.SetImageWithDisplayKey(mImageIcon, skinCfg.DKSmallIcon);
                // 皮肤品质图片
                UIHelper.SetSkinQualityBg(mImageBg, skinCfg.Quality);
                // 正在使用
                int usedSkin = G.Player.GetMeta<TitleMeta>().CurTitleID;
                mGoUseNow.SetActive(mCfgId == usedSkin);
                // 变灰
                bool unlock = G.Player.GetMeta<TitleMeta>().IsUnlockTitle(mCfgId);
                mGoDarken.SetActive(!unlock);
            }

            /// <summary>
            /// Forwards the bound config id, not the cell index, so the parent can select it
            /// directly.
            /// </summary>
            private void OnBtnItemTrigger(GameObject go, PointerEventData data) {
                OnClicked?.Invoke(mCfgId);
            }
        }

        #region 数据定义
        protected GameObject mGoObtainTime;
        protected GameObject mGoEffect;
        protected GameObject mGoSkinTemplate;
        protected GameObject mGoUICommonAttribute;
        protected GameObject mGoPlayerTitleItem;
        protected GARBEZOText mTextSkinName;
        protected ModelDisplayConfig mModelDisplayConfig;
        protected GARBEZOImage mImageCheck;
        protected GARBEZOText mTextObtainTips;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOText mTextObtainTime;
        protected TabGroupController mTabGroupControllerTabs;
        protected GameObject mBtnReturn;
        protected GameObject mBtnOverall;
        // 检视按钮按下，会显示所有的物品。
        protected GameObject mBtnCheck;
        protected GameObject mBtnUse;
        protected GameObject mBtnUIUnload;
        /// <summary>
        /// Config id shown in the detail panel and highlighted in the list; 0 until the first
        /// refresh picks one.
        /// </summary>
        private int mSelectedCfgId = 0;

        #endregion
        /// <summary>
        /// Ids listed for whichever tab is active; the scroll list's totalCount and ProviderData's
        /// indexes both refer to this list.
        /// </summary>
        private List<int> mSkinIDs = new List<int>();
        /// <summary>
        /// Values match the tab indexes of the tab controller; CurType casts the active index to
        /// this enum.
        /// </summary>
        public enum UIPlayerSkinType {
            CitySkin = 0,
            Title = 1,
        }
        /// <summary>
        /// Check mode flag: toggled by the check button, reset to false on every tab click, and
        /// passed negated into GetShowCfgListByGain when the id list is rebuilt.
        /// </summary>
        private bool mIsCheck = false;
        private UICommonAttribute mAttribute;
        private PlayerTitleItem mPlayerTitleItem;


        /* 子节点的引用  */
        #region 常规代码

        ///<summary>
        /// 自动关联子物体
        ///</summary>
        private void OnAutoLoad() {
            // All paths are relative to the window root; the five buttons get click listeners and
            // hand their GameObjects back through the out parameters.
            mGoObtainTime = mGo.FindByFullPath("Root/Animation/ObtainTime");
            mGoEffect = mGo.FindByFullPath("Root/Animation/Sp_Effect");
            mGoSkinTemplate = mGo.FindByFullPath("Root/Animation/Pages/View/SkinTemplate");
            mGoUICommonAttribute = mGo.FindByFullPath("Root/Animation/Sp_Effect/UICommonAttribute");
            mGoPlayerTitleItem = mGo.FindByFullPath("Root/PlayerTitleItem");
            mTextSkinName = mGo.GetComponent<GARBEZOText>("Root/sp_name/Txt");
            mModelDisplayConfig = mGo.GetComponent<ModelDisplayConfig>("Root/Model");
            mImageCheck = mGo.GetComponent<GARBEZOImage>("Root/Animation/Btn_tips/Btn/Img");
            mTextObtainTips = mGo.GetComponent<GARBEZOText>("Root/Animation/Txt_ObtainTips");
            mLoopScrollContent = mGo.GetComponent<LoopVerticalScrollRect>("Root/Animation/Pages");
            mTextObtainTime = mGo.GetComponent<GARBEZOText>("Root/Animation/ObtainTime/Txt");
            mTabGroupControllerTabs = mGo.GetComponent<TabGroupController>("Root/Animation/Tabs");
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/sp_bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/sp_top/BtnOverall", OnBtnOverallTrigger, out mBtnOverall);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/Btn_tips/Btn", OnBtnCheckTrigger, out mBtnCheck);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/UIUse", OnBtnUseTrigger, out mBtnUse);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, "Root/Animation/UIUnload", OnBtnUIUnloadTrigger, out mBtnUIUnload);
        }


        #endregion

        /// <summary>
        /// The children must be found first, because the scroll factory needs mLoopScrollContent
        /// and the template node, and the attribute and title item wrappers are built on their
        /// nodes.
        /// </summary>
        protected override void OnLoad() {
            OnAutoLoad();
            // ProviderData is the callback the list uses to bind each visible cell by index.
            LoopScrollFactory.Create<SkinTemplate>(mLoopScrollContent, mGoSkinTemplate, ProviderData, WidgetContainer);
            this.mAttribute = new UICommonAttribute(mGoUICommonAttribute);
            this.mPlayerTitleItem = new PlayerTitleItem(mGoPlayerTitleItem);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            mTabGroupControllerTabs.AddInitItemEvent(OnInitTab);
        }

        /// <summary>
        /// Tab 0 gets the general Skin red point and tab 1 the PlayerTitle one, matching the
        /// UIPlayerSkinType values; other indexes get none.
        /// </summary>
        private void OnInitTab(int index, GameObject obj) {
            switch (index) {
                case 0:
                    obj.AddRedPoint(RedPointType.Skin);
                    break;
                case 1:
                    obj.AddRedPoint(RedPointType.PlayerTitle);
                    break;
            }
        }

        /// <summary>
        /// RefreshView fills the list for the tab that is currently active, and SwitchTab(0, true)
        /// then selects the first tab. CurType reads the tab controller, so the list content and
        /// the active tab agree before and after the switch.
        /// </summary>
        protected override void OnShown() {
            base.OnShown();
            RefreshView();
            mTabGroupControllerTabs.SwitchTab(0, true);
        }

        /// <summary>
        /// Stops the countdown started by the info refresh and hides the title item before the base
        /// hide runs.
        /// </summary>
        protected override void OnHidden() {
            mPlayerTitleItem.Hide();
            UIHelper.StopTiming(mTextObtainTime);
            base.OnHidden();
        }

        /// <summary>
        /// Redraws the skin detail panel and the visible cells with refill false, keeping the
        /// current selection.
        /// </summary>
        private void OnUsedSkin(int skinCfgId) {
            RefreshSkinInfo();
            RefreshContentList();
        }

        /// <summary>
        /// Re-runs the tab click path for the tab the controller reports as active, which also
        /// clears check mode.
        /// </summary>
        private void RefreshView() {
            OnClickTab((int)CurType);
        }


        private void OnClickTab(int index) {
            mIsCheck = false;
            InternalRefresh(index);
        }

        /// <summary>
        /// Unlike OnClickTab this leaves mIsCheck as it is; both tab paths pass refill true, so
        /// RefreshCells receives the selection index.
        /// </summary>
        private void InternalRefresh(int index) {
            switch ((UIPlayerSkinType)index) {
                case UIPlayerSkinType.CitySkin:
                    RefreshWithCitySkin(true);
                    break;
                case UIPlayerSkinType.Title:
                    RefreshWithTitle(true);
                    break;
            }
        }

        /// <summary>
        /// Reads the active tab on every access, so ProviderData, SetSelectId and the event
        /// handlers follow the controller rather than a cached value.
        /// </summary>
        private UIPlayerSkinType CurType { get { return (UIPlayerSkinType)mTabGroupControllerTabs.ActivaIndexGet(); } }

        /// <summary>
        /// Returns the list index to show first. Example: with mSkinIDs = [5, 8, 9] and usedID 8, 8
        /// becomes selected and 1 is returned; with usedID 3, the first id 5 is selected and 0 is
        /// returned. An empty list selects 0, the default of int.
        /// </summary>
        private int ResetSelectById(int usedID) {
            int idx = mSkinIDs.FindIndex(id => id == usedID);
            if (idx < 0) {
                SetSelectId(mSkinIDs.FirstOrDefault()); // 取一个默认值
                return 0;
            }
            SetSelectId(usedID);
            return idx;
        }
        private void SetSelectId(int id) {
            this.mSelectedCfgId = id;
            // Selecting an id also marks its red point read, using the PlayerTitle type on the
            // title tab and Skin otherwise.
            Singleton<RedPointManager>.Instance.Read(CurType == UIPlayerSkinType.Title ? RedPointType.PlayerTitle : RedPointType.Skin, id);
        }

        /// <summary>
        /// Clears the detail panel; both info refreshes call this first, so an id without config
        /// leaves the panel blank instead of showing the previous selection.
        /// </summary>
        private void ResetSelectVisible() {
            UIHelper.StopTiming(mTextObtainTime);
            mTextSkinName.text = string.Empty;
            mTextObtainTips.text = string.Empty;
            mBtnUse.SetActive(false);
            mBtnUIUnload.SetActive(false);
            mGoEffect.SetActive(false);
            mPlayerTitleItem.Hide();
            mModelDisplayConfig.DisplayKey = "";
        }


        /// <summary>
        /// Order: rebuild mSkinIDs, then pick the selection and refresh the list, then draw the
        /// detail panel for that selection.
        /// </summary>
        private void RefreshWithCitySkin(bool refill) {
            ResetShowDataWithSkin();
            RefreshTypeContent(refill);
            RefreshSkinInfo();
        }
        private void ResetShowDataWithSkin() {
            // Only skin type 1 is listed; if the config has no entry for it, mSkinIDs keeps
            // whatever it held before.
            if (CSkin.Instance.SkinType2SkinIds.TryGetValue(1, out var ids)) {
                UIHelper.GetShowCfgListByGain(G.Player.GetMeta<SkinMeta>().IsUnlockSkin, ids.Vals, mSkinIDs, !mIsCheck);
            }
        }

        private void RefreshTypeContent(bool refill = false) {
            var skinMeta = G.Player.GetMeta<SkinMeta>();
            mImageCheck.gameObject.SetActive(mIsCheck);
            // Selection starts on the used skin of type 1, or on the first listed id if the used
            // one is not in the list.
            int idx = ResetSelectById(skinMeta.UsedSkinCfgId(1));
            RefreshContentList(idx, refill);
        }


        private void RefreshSkinInfo() {
            ResetSelectVisible();
            var skinCfg = CSkin.I(mSelectedCfgId);
            if (skinCfg == null) {
                return;
            }
            // 模型展示
            mModelDisplayConfig.DisplayKey = skinCfg.DKPrefab;
            // 名称
            mTextSkinName.text = skinCfg.Name;
            // 文字颜色
            UIHelper.SetSkinTextColor(mTextSkinName, skinCfg.Quality);
            // 来源描述
            mTextObtainTips.text = skinCfg.SourceDesc;
            // 皮肤属性加成有无
            mGoEffect.SetActive(skinCfg.AffixInfos.Count > 0);
            // The attributes are refreshed even when the effect node has just been hidden for an
            // empty affix list.
            mAttribute.Refresh(skinCfg.AffixInfos, true);

            var skinMeta = G.Player.GetMeta<SkinMeta>();
            bool unlock = skinMeta.IsUnlockSkin(skinCfg.ID);
            // Locked skins show the source text; unlocked ones show the obtain-time row instead.
            mTextObtainTips.gameObject.SetActive(!unlock);
            mGoObtainTime.SetActive(unlock);
            mTextObtainTime.text = string.Empty;
            var usedIdx = skinMeta.UsedSkinCfgId(skinCfg.SkinType);
            // 是否可以使用已获得的
            mBtnUse.SetActive(unlock && usedIdx != mSelectedCfgId);
            // 显示过期时间
            var skinExpireTime = skinMeta.GetSkinExpireTime(skinCfg.ID);
            // An expire time of -1 shows the literal string below; a positive value starts a
            // countdown on the text; any other value leaves the text empty.
            if (skinExpireTime == -1) {
                mTextObtainTime.text = "Text_time_unlimited";

            } else if (skinExpireTime > 0) {
                // When the countdown ends, the time row and use button hide and the visible cells
                // are refreshed with refill false; mSkinIDs itself is not rebuilt here.
                UIHelper.StartTiming(mTextObtainTime, skinExpireTime, "Text_Speedup_left_time", onEnd: () => {
                    mGoObtainTime.SetActive(false);
                    mBtnUse.SetActive(false);
                    RefreshContentList(0);
                });
            }
        }

        /// <summary>
        /// A cell click changes the selection, redraws the cells so the highlight moves, then
        /// redraws the detail panel.
        /// </summary>
        private void OnSkinItemClicked(int skinCfgId) {
            SetSelectId(skinCfgId);
            RefreshContentList();
            RefreshSkinInfo();
        }

        private void OnTitleItemClicked(int skinCfgId) {
            SetSelectId(skinCfgId);
            RefreshContentList();
            RefreshTitleInfo();
        }
        /// <summary>
        /// Same order as the skin path: rebuild ids, select and refresh the list, then draw the
        /// details.
        /// </summary>
        private void RefreshWithTitle(bool refill) {
            ResetDataWithTitle();
            RefreshTitleList(refill);
            RefreshTitleInfo();
        }

        private void ResetDataWithTitle() {
            // Every title id in CPlayerTitle is considered, filtered by unlock state through
            // GetShowCfgListByGain with the same negated check flag as skins.
            UIHelper.GetShowCfgListByGain(G.Player.GetMeta<TitleMeta>().IsUnlockTitle, CPlayerTitle.Instance.AllIDs, mSkinIDs, !mIsCheck);
        }

        private void RefreshTitleList(bool refill) {
            var titleMeta = G.Player.GetMeta<TitleMeta>();
            mImageCheck.gameObject.SetActive(mIsCheck);
            // Selection starts on the current title, or on the first listed id if it is not in the
            // list.
            int idx = ResetSelectById(titleMeta.CurTitleID);
            RefreshContentList(idx, refill);
        }

        private void RefreshTitleInfo() {
            ResetSelectVisible();
            var skinCfg = CPlayerTitle.I(mSelectedCfgId);
            if (skinCfg == null) {
                return;
            }
            // Titles show the title item instead of a model, whose DisplayKey ResetSelectVisible
            // already cleared.
            mPlayerTitleItem.Show();
            mPlayerTitleItem.Refresh(mSelectedCfgId);
            // 名称
            mTextSkinName.text = skinCfg.Name;
            // 文字颜色
            UIHelper.SetSkinTextColor(mTextSkinName, 3);
            // 来源描述
            mTextObtainTips.text = skinCfg.ObtainDesc;
            // 皮肤属性加成有无
            mGoEffect.SetActive(skinCfg.AffixInfos.Count > 0);
            mAttribute.Refresh(skinCfg.AffixInfos, true);

            var titleMeta = G.Player.GetMeta<TitleMeta>();
            bool unlock = titleMeta.IsUnlockTitle(skinCfg.ID);
            mTextObtainTips.gameObject.SetActive(!unlock);
            mGoObtainTime.SetActive(unlock);
            mTextObtainTime.text = string.Empty;
            var usedIdx = titleMeta.CurTitleID;
            // For an unlocked title exactly one of use and unload shows: use when it is not
            // current, unload when it is; locked titles show neither.
            mBtnUse.SetActive(unlock && usedIdx != mSelectedCfgId);
            mBtnUIUnload.SetActive(unlock && usedIdx == mSelectedCfgId);
            // 显示过期时间
            var skinExpireTime = titleMeta.GetTitleExpireTime(skinCfg.ID);
            if (skinExpireTime == -1) {
                mTextObtainTime.text = "Text_time_unlimited";
            } else if (skinExpireTime > 0 ) {
                // Countdown end is handled as for skins: the time row and use button hide and the
                // cells redraw without refill.
                UIHelper.StartTiming(mTextObtainTime, skinExpireTime, "Text_Speedup_left_time", onEnd: () => {
                    mGoObtainTime.SetActive(false);
                    mBtnUse.SetActive(false);
                    RefreshContentList(0);
                });
            }
        }

        /// <summary>
        /// Sets the list size from mSkinIDs, then redraws; the index reaches RefreshCells only when
        /// refill is true, otherwise null is passed, as for callers that only change the selection.
        /// </summary>
        private void RefreshContentList(int index = 0, bool refill = false) {
            mLoopScrollContent.totalCount = mSkinIDs.Count;
            mLoopScrollContent.RefreshCells(refill ? (int?)index : null);
        }

        private void ProviderData(SkinTemplate model, int index) {
            // Indexes outside mSkinIDs bind nothing and leave the cell as it was.
            if (index < 0 || index >= mSkinIDs.Count) {
                return;
            }

            // Binding and the click handler both follow the active tab, so a cell reused across
            // tabs gets the matching data and callback.
            switch (CurType) {
                case UIPlayerSkinType.CitySkin:
                    model.BindDataWithCitySkin(mSkinIDs[index]);
                    model.OnClicked = OnSkinItemClicked;
                    break;
                case UIPlayerSkinType.Title:
                    model.BindDataWithTitle(mSkinIDs[index]);
                    model.OnClicked = OnTitleItemClicked;
                    break;
            }

            // The highlight is decided per cell from mSelectedCfgId, which is why selection
            // changes call RefreshContentList.
            model.SetSelected(mSelectedCfgId == mSkinIDs[index]);
        }

        private void OnBtnOverallTrigger(GameObject go, PointerEventData data) {
            // 打开总览
            WndMgr.Show<UIResearchOverall>(new UIResearchOverallData() {
                techType = GameCommon.Const.TechType.Skin
            });
        }
        // 检视是检视按钮
        private void OnBtnCheckTrigger(GameObject go, PointerEventData data) {
            // Toggling goes straight to InternalRefresh instead of OnClickTab, which would reset
            // the flag to false.
            mIsCheck = !mIsCheck;
            InternalRefresh((int)CurType);
        }
        // 使用
        private void OnBtnUseTrigger(GameObject go, PointerEventData data) {
            // Sends the request for the selected id of the active tab and passes the result to
            // CheckErrorCode; the view updates later through the UsedSkin or TakeOnPlayerTitle
            // events.
            switch (CurType) {
                case UIPlayerSkinType.CitySkin:
                    // 发送使用协议
                    UIHelper.CheckErrorCode(G.Player.GetMeta<SkinMeta>().ReqUseSkin(mSelectedCfgId));
                    break;
                case UIPlayerSkinType.Title:
                    UIHelper.CheckErrorCode(G.Player.GetMeta<TitleMeta>().TakeOnTitleReq(mSelectedCfgId));
                    break;

            }
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data) {
            this.CloseSelf();
        }

        private void OnBtnUIUnloadTrigger(GameObject arg0, PointerEventData arg1) {
            // Only the title detail panel ever shows this button, so this always targets a title.
            UIHelper.CheckErrorCode(G.Player.GetMeta<TitleMeta>().TakeOffTitleReq(mSelectedCfgId));
        }

        protected override void RegisterEvent() {
            base.RegisterEvent();
            // Handlers are registered with this window as owner, so UnregisterEvent can drop them
            // all with one call.
            EventMgr.I.RegisterEvent<int>(TEventType.UsedSkin, OnUsedSkin, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.UpdatePlayerTitle, OnUpdatePlayerTitle, this);
            EventMgr.I.RegisterEvent<int>(TEventType.TakeOffPlayerTitle, OnTakeOffPlayerTitle, this);
            EventMgr.I.RegisterEvent<int>(TEventType.TakeOnPlayerTitle, OnTakeOnPlayerTitle, this);
        }

        private void OnTakeOnPlayerTitle(int obj) {
            // Title events rebuild the title list with refill false and only while the title tab
            // is active; on the skin tab they are ignored.
            if (CurType == UIPlayerSkinType.Title) {
                RefreshWithTitle(false);
            }
        }

        private void OnTakeOffPlayerTitle(int obj) {
            if (CurType == UIPlayerSkinType.Title) {
                RefreshWithTitle(false);
            }
        }

        private void OnUpdatePlayerTitle(List<int> obj) {
            if (CurType == UIPlayerSkinType.Title) {
                RefreshWithTitle(false);
            }
        }

        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
