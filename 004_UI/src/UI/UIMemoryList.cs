/*
 * A window with two tabs picked by mTableIndex: 0 lists date memories and 1 lists memorial cards,
 * matching UIMemoryListType. OnLoad wires the two loop scroll lists, the sort dropdown and the tab
 * bar to bind callbacks. OnShown resets the tab, the sort list and the sort type, then Refresh
 * calls RefreshMemory or RefreshMemorial. Each of those toggles the shared header and buttons and
 * refills mMemoryIDs or mMemorialIDs, which the scroll callbacks read by index. Sort choices
 * arrive through the DateMemorySortSelect event. Any click outside the dropdown closes it, and
 * memorial card events update the upgrade-all button or refresh the memorial tab.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameCommon.DateMemory;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UIMemoryList
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Memory/UIMemoryList.prefab", "Window")]
    public partial class UIMemoryList : UIBase<UIMemoryList.UIMemoryListData>
    {
        /// <summary>
        /// showType picks the tab that OnShown opens first.
        /// </summary>
        public class UIMemoryListData : UIData
        {
            public UIMemoryListType showType;
        }

        /// <summary>
        /// The values 0 and 1 are used directly as tab indices. The number of names sets the tab
        /// count in OnShown.
        /// </summary>
        public enum UIMemoryListType : int
        {
            Memory,
            Memorial,
        }

        public override bool IsInputDataRequired { get => false; }

        #region UIEvent

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Red point on the memory group button, keyed to MemoryGroup.
            this.mBtnGroup.AddRedPoint(RedPointType.MemoryGroup);

            // Each bind callback reads its ID list by cell index, so a list must be filled before
            // its scroll's totalCount is set.
            mChildGroupOptions.AddRefreshBarEvent<SortItem>(RefreshSortItem);
            LoopScrollFactory.Create<UIMemoryCard>(mLoopScrollContent, mGoUIMemoryCard, BindMemoryCardData);
            LoopScrollFactory.Create<UIMemorialCardItem>(mLoopVerticalScrollRectMemorialList, mGoMemorialCardItem, BindMemorialCardData);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab); 
            mTabGroupControllerTabs.AddRefreshBarEvent<UITabItem>(BindTabData);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // For example, Memorial gives index 1, so the memorial tab is switched on and
            // refreshed.
            mTableIndex = (int)Data.showType;
            // The sort dropdown always starts closed when the window is shown.
            mChildGroupOptions.gameObject.SetActive(false);
            mTabGroupControllerTabs.SwitchTab(mTableIndex);
            // The sort type list is rebuilt as 0, 1 and 2 on every show, and mCurSortType goes
            // back to 0. A sort chosen earlier is not kept across shows.
            mSortTypeList.Clear();
            mSortTypeList.Add(0);
            mSortTypeList.Add(1);
            mSortTypeList.Add(2);
            mCurSortType = 0;

            var type = typeof(UIMemoryListType);
            // The tab count is the number of enum names, which is 2 here.
            mTabGroupControllerTabs.RefreshChildCount(type.GetEnumNames().Length);

            Refresh();
        }

        /// <summary>
        /// Any index other than 0 or 1 leaves the view unchanged.
        /// </summary>
        protected void Refresh()
        {
            if (0 == mTableIndex)
            {
                RefreshMemory();
            }
            else if (1 == mTableIndex)
            {
                RefreshMemorial();
            }
        }

        /// <summary>
        /// Clears the per-role new-card hint for every unlocked card and fires a red point refresh,
        /// so viewing this tab clears the new-card marker. For ID 105, for example, the key is
        /// "new_memorial_card_hint_105".
        /// </summary>
        protected void RefreshMemorial()
        {
            var memorialCardIDs =
                G.Player.GetMeta<MemorialCardMeta>().GetAllUnLockMemorialCardIds();
            foreach (var memorialCardID in memorialCardIDs)
            {
                GamePlayerPrefs.SetByRole(string.Format("{0}_{1}", "new_memorial_card_hint", memorialCardID), false);
            }

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.MemorialNewCard);
            // The upgrade-all button is shown only while at least one card can upgrade. The memory
            // tab's controls are hidden and the memorial page and pop button are shown.
            mGoBtnUpgradeAll.SetActive(G.Player.GetMeta<MemorialCardMeta>().CheckAnyMemorialCanUpgrade());
            mGoSort.SetActive(false);
            mGoBtnMemoryGroup.SetActive(false);
            mGoMemoryList.SetActive(false);
            mGoMemorialPage.SetActive(true);
            mGoBtnPop.SetActive(true);

            // In show-all mode the list holds every configured ID; otherwise it holds only
            // unlocked IDs. In both cases it is sorted ascending by ID.
            mMemorialIDs.Clear();
            mMemorialIDs.AddRange(
                mShowAllMemorial
                    ? GameCommon.Cfg.CMemorialCard.Instance.IDs.ToList()
                    : G.Player.GetMeta<MemorialCardMeta>().GetAllUnLockMemorialCardIds()
            );
            mMemorialIDs.Sort();

            // The collection text always counts unlocked against configured cards, whatever the
            // show-all state.
            mTextCollection.text = LocalizationMgr.Format("Text_MemoryList_Collection_2", G.Player.GetMeta<MemorialCardMeta>().GetAllUnLockMemorialCardIds().Count, GameCommon.Cfg.CMemorialCard.Instance.IDs.Count);

            // Only one of the Off and On visuals is active, matching mShowAllMemorial.
            mGoMemorialShowAllOff.SetActive(!mShowAllMemorial);
            mGoMemorialShowAllOn.SetActive(mShowAllMemorial);

            // With an empty list, the empty text replaces the list and the scroll is not
            // refreshed.
            if (mMemorialIDs.Count > 0)
            {
                mGoMemorialList.SetActive(true);
                mGoTxtEmpty.SetActive(false);
                // totalCount is set from the filled list before RefreshCells, so
                // BindMemorialCardData stays within mMemorialIDs.
                mLoopVerticalScrollRectMemorialList.totalCount = mMemorialIDs.Count;
                mLoopVerticalScrollRectMemorialList.RefreshCells(true);
            }
            else
            {
                mGoMemorialList.SetActive(false);
                mGoTxtEmpty.SetActive(true);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Only the memorial list's cells are cleared on hide.
            mLoopVerticalScrollRectMemorialList.ClearCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // onClickAny is a shared listener, so it is removed by hand in UnregisterEvent. The
            // EventMgr handlers are registered with this as owner, so UnregisterEvent(this)
            // removes all four.
            EventTriggerListener.onClickAny.AddListener(OnClickAny);
            EventMgr.I.RegisterEvent<int, int, int>(TEventType.UpgradeMemorialCard, UpgradeMemorialCard, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.UpgradeAllMemorialCard, UpgradeAllMemorialCard, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.GetNewMemorialCard, GetNewMemorialCard, this);
            EventMgr.I.RegisterEvent<int>(TEventType.DateMemorySortSelect, OnDateMemorySortSelect, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region GameEvent

        /// <summary>
        /// Refreshes only while the memorial tab is current. On the memory tab the new cards show
        /// up the next time the memorial tab refreshes.
        /// </summary>
        private void GetNewMemorialCard(List<int> memorialCardIDs)
        {
            if (1 == mTableIndex)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Upgrade events only recompute the upgrade-all button. The card list is not rebuilt.
        /// </summary>
        private void UpgradeAllMemorialCard(List<int> memorialCardIDs)
        {
            mGoBtnUpgradeAll.SetActive(G.Player.GetMeta<MemorialCardMeta>().CheckAnyMemorialCanUpgrade());
        }

        private void UpgradeMemorialCard(int memorialCardID, int level, int number)
        {
            mGoBtnUpgradeAll.SetActive(G.Player.GetMeta<MemorialCardMeta>().CheckAnyMemorialCanUpgrade());
        }

        /// <summary>
        /// Picking the current sort type again returns early, so the list is not resorted and the
        /// dropdown stays open.
        /// </summary>
        private void OnDateMemorySortSelect(int sortType)
        {
            if (sortType == mCurSortType)
            {
                return;
            }
            mCurSortType = sortType;
            OnSortChanged();
        }

        #endregion

        #region FUNC

        /// <summary>
        /// Closes the dropdown first, then rebuilds the memory tab with the new sort type.
        /// </summary>
        private void OnSortChanged()
        {
            mChildGroupOptions.gameObject.SetActive(false);
            RefreshMemory();
        }

        /// <summary>
        /// Shows the memory tab's controls and hides the memorial ones, then rebuilds the
        /// collection text, the sort rows and the sorted memory list.
        /// </summary>
        private void RefreshMemory()
        {
            mGoSort.SetActive(true);
            mGoBtnUpgradeAll.SetActive(false);
            mGoBtnMemoryGroup.SetActive(true);
            mGoMemoryList.SetActive(true);
            mGoMemorialPage.SetActive(false);
            mGoBtnPop.SetActive(false);
            // The count is memories in the Claimed state against all configured memories. For
            // example, 12 claimed of 40 gives the localized text for 12 followed by "/40".
            var holdCount = G.Player.GetMeta<DateMemoryMeta>().GetMemoryCountByState(DateMemoryState.Claimed);
            var totalCount = GameCommon.Cfg.CMemory.Instance.Configs.Count;
            mTextCollection.text = $"{LocalizationMgr.Format("Text_MemoryList_Collection", holdCount)}/{totalCount}";
            mTextSort.text = ClientText.ClientTextConst.GetDateMemorySortDisplayKey(mCurSortType);
            // The set is cleared before the sort rows are refreshed, and RefreshSortItem adds each
            // row it binds, so the set tracks the current row objects.
            mSortItemGoIDs.Clear();
            mChildGroupOptions.RefreshChildCount(mSortTypeList.Count);
            mMemoryIDs.Clear();
            // Every configured memory is listed, claimed or not, ordered by CompareDateMemory
            // under the current sort type.
            mMemoryIDs.AddRange(GameCommon.Cfg.CMemory.Instance.Configs.Keys);
            mMemoryIDs.Sort((a, b) => GameCommon.DateMemory.DateMemoryUtils.CompareDateMemory(a, b, mCurSortType));
            mLoopScrollContent.totalCount = mMemoryIDs.Count;
            mLoopScrollContent.RefreshCells(true);
        }

        #endregion

        #region LooptScroll

        void BindTabData(int index, UITabItem model)
        {
            model.Show(index);
        }

        void BindMemoryCardData(UIMemoryCard model, int index)
        {
            // The whole sorted ID list is passed along with the cell's own ID.
            model.BindData(mMemoryIDs[index], mMemoryIDs);
        }
        void BindMemorialCardData(UIMemorialCardItem model, int index)
        {
            // Memorial cells are always bound with isSmall set to true.
            model.BindData(mMemorialIDs[index], true);
        }


        /// <summary>
        /// Also records the row object's instance ID so that OnClickAny ignores clicks on sort
        /// rows.
        /// </summary>
        void RefreshSortItem(int index, SortItem model)
        {
            model.BindData(mSortTypeList[index]);
            model.ShowCheckmark(mCurSortType == mSortTypeList[index]);
            mSortItemGoIDs.Add(model.GameObject.GetInstanceID());
        }
        #endregion

        #region UIEVENTFUNC

        List<int> mSortTypeList = new();
        HashSet<int> mSortItemGoIDs = new();
        List<int> mMemoryIDs = new();
        List<int> mMemorialIDs = new();
        int mCurSortType;
        int mTabs;
        /// <summary>
        /// Not reset in OnShown, so the show-all choice carries over to later shows of this window.
        /// </summary>
        bool mShowAllMemorial = false;
        int mTableIndex;

        /// <summary>
        /// Closes the sort dropdown on any click except one on a sort row or on the sort button.
        /// The sort button is excluded so that its own toggle is not undone by the same click. Only
        /// the clicked object's instance ID is compared.
        /// </summary>
        private void OnClickAny(GameObject go, PointerEventData data)
        {
            if (this.mSortItemGoIDs.Contains(go.GetInstanceID()))
            {
                return;
            }
            if (go.GetInstanceID() == this.mBtnSort.gameObject.GetInstanceID())
            {
                return;
            }
            this.mChildGroupOptions.gameObject.SetActive(false);
        }

        void OnBtnSortTrigger(GameObject go, PointerEventData data)
        {
            // Toggles the dropdown open and closed.
            this.mChildGroupOptions.gameObject.SetActive(!this.mChildGroupOptions.gameObject.activeSelf);
        }

        void OnBtnGroupTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIMemoryGroup>(new UIMemoryGroupData
            {
                isShowAll = true,
            });
        }

        void OnBtnOverviewTrigger(GameObject go, PointerEventData data)
        {
            // Opens the attribute overview with Memory attributes on tab 0 and Essence attributes
            // on any other tab.
            WndMgr.Show<UIAttributeAll>(new UIAttributeAllData
            {
                attrType = mTableIndex == 0 ? AttrType.Memory : AttrType.Essence
            });
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Flipping show-all re-runs Refresh. On the memorial tab this switches between all
        /// configured cards and unlocked cards only.
        /// </summary>
        void OnBtnBtnShowAllTrigger(GameObject go, PointerEventData data)
        {
            mShowAllMemorial = !mShowAllMemorial;
            Refresh();
        }

        void OnBtnUpgradeAllTrigger(GameObject go, PointerEventData data)
        {
            // The result code from the upgrade call is passed to CheckErrorCode.
            UIHelper.CheckErrorCode(G.Player.GetMeta<MemorialCardMeta>().UpgradeAllMemorialCardLevel(), true);
        }

        void OnBtnBtnTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIMemorialCardPop>();
        }

        private void OnClickTab(int tabIndex)
        {
            // The tab index is stored before Refresh so that Refresh picks the new tab.
            mTableIndex = tabIndex;
            Refresh();
        }
        #endregion

        #region AutoLoad

        protected GameObject mGoSortItem;
        protected GameObject mGoSort;
        protected GameObject mGoTxtCollection;
        protected GameObject mGoMemoryList;
        protected GameObject mGoUIMemoryCard;
        protected GameObject mGoMemorialList;
        protected GameObject mGoMemorialShowAllOff;
        protected GameObject mGoMemorialShowAllOn;
        protected GameObject mGoBtnMemoryGroup;
        protected GameObject mGoMemorialCardItem;
        protected GameObject mGoMemorialPage;
        protected GameObject mGoTxtEmpty;
        protected GameObject mGoBtnOverview;
        protected GameObject mGoTabItem;
        protected GameObject mGoBtnUpgradeAll;
        protected GameObject mGoBtnPop;
        protected GARBEZOText mTextSort;
        protected GARBEZOText mTextCollection;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectMemorialList;
        protected ChildGroupController mChildGroupOptions;
        protected TabGroupController mTabGroupControllerTabs;
        protected GameObject mBtnSort;
        protected GameObject mBtnClose;
        protected GameObject mBtnGroup;
        protected GameObject mBtnOverview;
        protected GameObject mBtnBtnShowAll;
        protected GameObject mBtnUpgradeAll;
        protected GameObject mBtnBtn;

        /// <summary>
        /// All paths are relative to the window root. The AddListener out parameters return the
        /// button objects, and mBtnSort's instance ID is what OnClickAny compares against.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSortItem = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Top/Sort/Options/SortItem");
            mGoSort = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Top/Sort");
            mGoTxtCollection = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Top/TxtCollection");
            mGoMemoryList = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/List");
            mGoUIMemoryCard = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/List/Viewport/Content/UIMemoryCard");
            mGoMemorialList = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page_card/List");
            mGoMemorialShowAllOff = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page_card/BtnShowAll/Off");
            mGoMemorialShowAllOn = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page_card/BtnShowAll/On");
            mGoBtnMemoryGroup = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/BtnMemoryGroup");
            mGoMemorialCardItem = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page_card/List/Viewport/CardItem");
            mGoMemorialPage = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page_card");
            mGoTxtEmpty = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Page_card/TxtEmpty");
            mGoBtnOverview = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/BtnOverview");
            mGoTabItem = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Tabs/tabs/tab1");
            mGoBtnUpgradeAll = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/BtnUpgradeAll");
            mGoBtnPop = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/BtnPop");
            mTextSort = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Animation/Top/Sort/Label");
            mTextCollection = GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Animation/Top/TxtCollection");
            mLoopScrollContent = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(this.GameObject, "Root/Animation/List");
            mLoopVerticalScrollRectMemorialList = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(this.GameObject, "Root/Animation/Page_card/List");
            mChildGroupOptions = GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Root/Animation/Top/Sort/Options");
            mTabGroupControllerTabs = GameObjectExtensions.GetComponent<TabGroupController>(this.GameObject, "Root/Animation/Tabs/tabs");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Animation/Top/Sort", OnBtnSortTrigger, out mBtnSort);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Animation/Bottom/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BtnMemoryGroup/btn", OnBtnGroupTrigger, out mBtnGroup);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BtnOverview/btn", OnBtnOverviewTrigger, out mBtnOverview);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Animation/Page_card/BtnShowAll", OnBtnBtnShowAllTrigger, out mBtnBtnShowAll);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BtnUpgradeAll/btn", OnBtnUpgradeAllTrigger, out mBtnUpgradeAll);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BtnPop/btn", OnBtnBtnTrigger, out mBtnBtn);
        }

        #endregion
    }
}
