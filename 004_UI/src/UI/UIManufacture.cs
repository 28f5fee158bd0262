/*
 * Drives the manufacture window: it builds a two-level tab bar of blueprint classes and types,
 * fills a recycling vertical list with the blueprints matching the chosen tabs, and shows the
 * player's order queue with counts and a countdown to when all orders finish. On show, the last
 * tab pair is read from per-role prefs, then possibly overridden by the open data or by a
 * blueprint to preselect. RefreshView then loads all blueprints and switches the big tab;
 * OnClickBigTab fills the mid tabs and switches one; and OnClickMidTab rebuilds the list. The
 * mNeedSwitchTab flag carries the restored mid index through that chain once. Game events for
 * orders and blueprints re-run the matching refresh, and hiding saves the current tab pair.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Red;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using DG.Tweening;
using GameCommon.Const;

namespace UI
{
    /// <summary>
    /// Window loaded from the manufacture prefab; the fields below are bound by path in OnAutoLoad,
    /// and the rest hold the tab indexes, blueprint lists and order tasks that the refresh methods
    /// share.
    /// </summary>
    [Identifier(-441294689)]
    [UIDescribe("Assets/Res/UI/Prefab/Manufacture/UIManufacture.prefab",
        "Window",
        UILabel.Main)]
    public class UIManufacture : UIBase<UIManufactureData>
    {
        /// <summary>
        /// The window may be opened without input data; OnShown still reads the optional tab
        /// indexes and blueprint ID from Data.
        /// </summary>
        public override bool IsInputDataRequired { get { return false; } }

        /// <summary>
        /// Widget for one big (class) tab: the normal and selected icons share one display key, and
        /// only the selected state shows the name text.
        /// </summary>
        private class ManufactureTabBig : UIWidget
        {
            private GARBEZOImage mNormalIcon;
            private GARBEZOImage mSelectIcon;
            private GARBEZOText mGARBEZOTextTxt;

            public ManufactureTabBig()
            {

            }

            /// <summary>
            /// Binds the widget to an existing tab GameObject; the child lookups happen later in
            /// OnLoad.
            /// </summary>
            public ManufactureTabBig(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Path: Root/CraftContent/CraftList/TabCtrBig/LayoutBig/tabBig/Normal/Icon
            /// </summary>
            public GARBEZOImage NormalIcon { get { return mNormalIcon; } }

            /// <summary>
            /// Path: Root/CraftContent/CraftList/TabCtrBig/LayoutBig/tabBig/Select/Icon
            /// </summary>
            public GARBEZOImage SelectIcon { get { return mSelectIcon; } }

            /// <summary>
            /// Path: Root/CraftContent/CraftList/TabCtrBig/LayoutBig/tabBig/Select/Txt
            /// </summary>
            public GARBEZOText GARBEZOTextTxt { get { return mGARBEZOTextTxt; } }

            void OnAutoLoad()
            {
                // Paths are relative to the tab root, matching the Path summaries above.
                mNormalIcon = mGo.GetComponent<GARBEZOImage>("Normal/Icon");
                mSelectIcon = mGo.GetComponent<GARBEZOImage>("Select/Icon");
                mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Select/Txt");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The same icon key serves both the normal and the selected state.
            /// </summary>
            public void Refresh(TabItemData data)
            {
                mGARBEZOTextTxt.text = data.name;
                UIHelper.SetImageWithDisplayKey(mNormalIcon, data.iconDK);
                UIHelper.SetImageWithDisplayKey(mSelectIcon, data.iconDK);
            }
        }

        /// <summary>
        /// Widget for one mid (type) tab; unlike the big tab it shows icons only, with no text.
        /// </summary>
        private class ManufactureTabMid : UIWidget
        {
            private GARBEZOImage mMidNormalIcon;
            private GARBEZOImage mMidSelectIcon;

            public ManufactureTabMid()
            {

            }

            public ManufactureTabMid(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Path: Root/CraftContent/CraftList/TabCtrMid/LayoutMid/tabMid/Normal/Icon
            /// </summary>
            public GARBEZOImage MidNormalIcon { get { return mMidNormalIcon; } }

            /// <summary>
            /// Path: Root/CraftContent/CraftList/TabCtrMid/LayoutMid/tabMid/Select/Icon
            /// </summary>
            public GARBEZOImage MidSelectIcon { get { return mMidSelectIcon; } }

            void OnAutoLoad()
            {
                mMidNormalIcon = mGo.GetComponent<GARBEZOImage>("Normal/Icon");
                mMidSelectIcon = mGo.GetComponent<GARBEZOImage>("Select/Icon");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// dk is a display key, which RefreshMidTab takes from the type config's DKIcon.
            /// </summary>
            public void Refresh(string dk)
            {
                UIHelper.SetImageWithDisplayKey(mMidNormalIcon, dk);
                UIHelper.SetImageWithDisplayKey(mMidSelectIcon, dk);
            }
        }

        #region Auto Bind From Prefab

        protected GameObject mGoUIResource;

        protected GameObject mGoLoopContent;

        protected GameObject mGoManufactureItem;

        protected GameObject mGoTabBig;

        protected GameObject mGoTabMid;

        protected GameObject mGoUIUnlockSlotItem;

        protected GameObject mGoUIMainChangeTips;

        protected LoopVerticalScrollRect mLoopVerticalScrollRect;

        protected TabGroupController mTabCtrBig;

        protected GARBEZOText mTextEmpty;

        protected TabGroupController mTabCtrMid;

        protected SlideStackComp mOrderList;

        protected GARBEZOText mTextOrderNum;

        protected GARBEZOText mTextCraftNum;

        protected GARBEZOText mTextAllFinishTime;

        protected GameObject mBtnClose;

        protected GameObject mOrderNumBtn;

        protected GameObject mCraftNumBtn;

        /// <summary>
        /// Every field below is null until this runs, and OnLoad calls it first, before any
        /// callback that reads them is registered.
        /// </summary>
        void OnAutoLoad()
        {
            mGoUIResource = GameObject.FindByFullPath("Root/Resource/UIResource");
            mGoLoopContent = GameObject.FindByFullPath("Root/CraftContent/CraftList/LoopVer/Viewport/Content");
            mGoManufactureItem = GameObject.FindByFullPath("Root/CraftContent/CraftList/LoopVer/Viewport/Content/ManufactureItem");
            mGoTabBig = GameObject.FindByFullPath("Root/CraftContent/CraftList/TabCtrBig/LayoutBig/tabBig");
            mGoTabMid = GameObject.FindByFullPath("Root/CraftContent/CraftList/TabCtrMid/LayoutMid/tabMid");
            mGoUIUnlockSlotItem = GameObject.FindByFullPath("Root/CraftContent/OrderList/Viewport/UIUnlockSlotItem");
            mGoUIMainChangeTips = GameObject.FindByFullPath("Root/UIMainChangeTips");
            mLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/CraftContent/CraftList/LoopVer");
            mTabCtrBig = GameObject.GetComponent<TabGroupController>("Root/CraftContent/CraftList/TabCtrBig");
            mTextEmpty = GameObject.GetComponent<GARBEZOText>("Root/CraftContent/CraftList/Txt");
            mTabCtrMid = GameObject.GetComponent<TabGroupController>("Root/CraftContent/CraftList/TabCtrMid");
            mOrderList = GameObject.GetComponent<SlideStackComp>("Root/CraftContent/OrderList");
            mTextOrderNum = GameObject.GetComponent<GARBEZOText>("Root/CraftContent/BG/OrderNum/TxtTitle");
            mTextCraftNum = GameObject.GetComponent<GARBEZOText>("Root/CraftContent/BG/CraftNum/TxtTitle");
            mTextAllFinishTime = GameObject.GetComponent<GARBEZOText>("Root/CraftContent/AllFinishTime");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CraftContent/Close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CraftContent/BG/OrderNum/Btn", OnOrderNumBtnTrigger, out mOrderNumBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CraftContent/BG/CraftNum/Btn", OnCraftNumBtnTrigger, out mCraftNumBtn);
        }
        #endregion
        /// <summary>
        /// Per-role prefs key storing the last tab pair as "big|mid".
        /// </summary>
        const string LAST_OPEN_INDEX = "last_open_index";
        private UIResource mUIResource;
        //记录需要选中的蓝图ID
        private int? mSelectBlueprintsCfgID;
        //是否已经选中
        private bool mLastSelected;
        //需要选中的index信息,(B.N.是Unity按钮的index)
        //B.N.大分类index, 小分类index, 蓝图cfgID
        private (int, int, int)? mShowSelectInfo;
        //列表需要滚动的目标信息
        //B.N.大分类index, 小分类index, 蓝图cfgID
        private (int, int, int)? mShowScrollToInfo;
        //当前大分类
        private int mBigIndex;
        //当前小分类
        private int mMidIndex;
        //上一次打开的大分类
        private int mLastBigIndex;
        //上一次打开的小分类
        private int mLastMidIndex;
        //排序后的有的蓝图数据
        private List<BlueprintData> mAllBPList = new List<BlueprintData>();
        //显示的蓝图列表数据
        private List<BlueprintData> mShowBPList = new List<BlueprintData>();
        //大分类数据
        private List<TabItemData> mBigTabDatas = new List<TabItemData>();
        //当前小分类ID列表
        private List<int> mMidTabIDs = new List<int>();
        //自动切换的时候不刷新列表
        private bool mNeedSwitchTab;
        //制造订单列表
        private List<ManufactureTaskData> mOrderTasks = new List<ManufactureTaskData>();

        /// <summary>
        /// Runs once per load: it binds fields, registers the tab refresh, click and check
        /// callbacks, creates the loop list with ProvideData as its cell filler, and hooks order
        /// slots to BindSlotData. OnShown does the per-open work.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIResource = new UIResource(mGoUIResource);

            //大分类
            mTabCtrBig.AddRefreshBarEvent<ManufactureTabBig>(RefreshBigTab);
            mTabCtrBig.AddAnyButtonClickEvent(OnClickBigTab);
            // ButtonCheckBig decides for each tab whether it passes; the ButtonStyle.Hide argument
            // sets how a failing tab is shown.
            TabControllerHelper.AddAnyButtonCheckEvent(mTabCtrBig, ButtonStyle.Hide, ButtonCheckBig);

            //小分类
            mTabCtrMid.AddRefreshBarEvent<ManufactureTabMid>(RefreshMidTab);
            mTabCtrMid.AddAnyButtonClickEvent(OnClickMidTab);
            TabControllerHelper.AddAnyButtonCheckEvent(mTabCtrMid, ButtonStyle.Hide, ButtonCheckMid);

            //列表
            LoopScrollFactory.Create<ManufactureItem>(mLoopVerticalScrollRect, mGoManufactureItem, ProvideData, null);

            //订单列表
            mOrderList.AddRefreshBarEvent<UIUnlockSlotItem>(BindSlotData);

            //UIMainChangeTips
            AddPartImmediately<UIMainChangeTips>(mGoUIMainChangeTips);
        }
        //是否有道具
        private bool ButtonCheckBig(List<int> index, bool tips)
        {
            // No index means there is nothing to check, so the tab fails.
            if (index == null || index.Count <= 0)
            {
                return false;
            }

            // Only the first element is used as the big tab index. Index 0 is the "all" entry that
            // PrefixData adds with id 0, so it always passes.
            var bigIndex = index[0];
            if (bigIndex == 0) //全部
            {
                return true;
            }
            else if (bigIndex >= mBigTabDatas.Count)
            {
                // Out of range, e.g. index 3 when class tabs are locked and only the "all" entry
                // exists.
                return false;
            }

            // A class passes when some owned, next or building blueprint of that class has a type
            // listed in the class config's IDs; a blueprint whose type is not in IDs does not
            // count, since no mid tab could show it.
            var classId = mBigTabDatas[bigIndex].id;
            if (CBlueprintsClass.I(classId) is not { } classCfg)
            {
                return false;
            }

            var typeIds = classCfg.IDs;
            foreach (var item in mAllBPList)
            {
                if (CBlueprints.I(item.cfgID) is not { } bpCfg)
                {
                    continue;
                }

                if (bpCfg.Class != classId)
                {
                    continue;
                }

                if (typeIds.Contains(bpCfg.Type))
                    return true;
            }

            return false;
        }
        //是否有道具
        private bool ButtonCheckMid(List<int> index, bool tips)
        {
            // Reads the active index from the big controller rather than mBigIndex.
            var bigIndex = mTabCtrBig.ActivaIndexGet();
            //选中了全部 就都有道具
            if (bigIndex == 0)
            {
                return true;
            }

            // Unlike ButtonCheckBig, a missing index passes here.
            if (index == null || index.Count <= 0)
            {
                return true;
            }

            var midIndex = index[0];
            var classId = mBigTabDatas[bigIndex].id;
            if (CBlueprintsClass.I(classId) is not { } classCfg)
            {
                return false;
            }

            var typeIds = classCfg.IDs;
            // midIndex is a position in the class's IDs list; e.g. with IDs {5, 9}, midIndex 1
            // checks type 9.
            if (midIndex >= typeIds.Count)
            {
                return false;
            }

            var typeId = typeIds[midIndex];

            foreach (var item in mAllBPList)
            {
                if (CBlueprints.I(item.cfgID) is not { } bpCfg)
                {
                    continue;
                }

                if (bpCfg.Class != classId)
                {
                    continue;
                }

                if (typeId == bpCfg.Type)
                    return true;
            }

            return false;
        }
        #region event
        /// <summary>
        /// Order add and cancel and the task events refresh only the order column; OnBPRefresh
        /// rebuilds the whole view; CloseUIManufacture closes the window.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent(TEventType.AddOrder, RefreshOrderView, this);
            EventMgr.I.RegisterEvent(TEventType.CancelOrder, RefreshOrderView, this);
            EventMgr.I.RegisterEvent(TEventType.OnBPRefresh, RefreshView, this);
            EventMgr.I.RegisterEvent(TEventType.OnBPTaskRefresh, OnBPTaskRefresh, this);
            EventMgr.I.RegisterEvent<ManufactureTaskData>(TEventType.OnReceiveBPTaskFinishedAward, OnBPTaskFinished, this);
            EventMgr.I.RegisterEvent(TEventType.CloseUIManufacture,CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner in a single call.
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        #region UIBase
        /// <summary>
        /// Restores the tabs in this priority: saved prefs, then the Data indexes, then a
        /// preselected blueprint, which overrides both.
        /// </summary>
        protected override void OnShown()
        {
            base.ShowPart<UIMainChangeTips>();

            mUIResource.OnShown();
            base.OnShown();

            // Each obtain button is shown only when UIHelper allows an obtain link for its
            // configured item.
            mCraftNumBtn.SetActive(UIHelper.CanShowItemObtain(CConstCfg.Instance.ManufacturedObtainLinkItem));
            mOrderNumBtn.SetActive(UIHelper.CanShowItemObtain(CConstCfg.Instance.OrderObtainLinkItem));
            mLastBigIndex = 0;
            mLastMidIndex = 0;
            // Stored as "big|mid": e.g. "2|1" gives big tab 2 and mid tab 1; an empty string keeps
            // both at 0.
            var lastOpen = GamePlayerPrefs.GetByRole(LAST_OPEN_INDEX, "");
            if (!string.IsNullOrEmpty(lastOpen))
            {
                var indexes = lastOpen.Split('|');
                mLastBigIndex = int.Parse(indexes[0]);
                mLastMidIndex = int.Parse(indexes[1]);
            }

            // Big tab data must exist before the preselect below searches it with FindIndex.
            PrefixData();

            mShowSelectInfo = null;
            mShowScrollToInfo = null;
            mSelectBlueprintsCfgID = Data.selectBlueprintCfgID;
            if (Data.bigIndex.HasValue)
            {
                mLastBigIndex = Data.bigIndex.Value;
            }
            if (Data.midIndex.HasValue)
            {
                mLastMidIndex = Data.midIndex.Value;
            }

            mBigIndex = mLastBigIndex;
            mMidIndex = mLastMidIndex;
            // When a valid blueprint is to be preselected, its class and type choose the tabs, and
            // the same triple is kept both for selection (ProvideData) and for scrolling
            // (RefreshContentView).
            if (TryGetSelectInfo(out var blueprintsCfg, out var blueprintsTypeCfg) && CBlueprintsType.Instance.ClasseInfos.TryGetValue(blueprintsTypeCfg.Class, out var classeInfo))
            {
               int blueprintsBigIndex =0;
               int blueprintsMidIndex =0;
               // With class tabs locked only the "all" entry exists, so the blueprint is targeted
               // at big index 0, mid index 0.
               if (UIHelper.IsUnlock(FunctionType.MakeTabUnlock))
               {
                   // FindIndex gives -1 when the class has no tab, and IndexOf gives -1 when the
                   // type is not in the class; the ?? 0 applies only when IDs is null.
                   blueprintsBigIndex = mBigTabDatas.FindIndex(item => item.id == blueprintsTypeCfg.Class);
                   blueprintsMidIndex = classeInfo.IDs?.IndexOf(blueprintsTypeCfg.ID) ?? 0;
               }
               mBigIndex = blueprintsBigIndex;
               mMidIndex = blueprintsMidIndex;
               mShowSelectInfo = (blueprintsBigIndex, blueprintsMidIndex, blueprintsCfg.ID);
               mShowScrollToInfo = (blueprintsBigIndex, blueprintsMidIndex, blueprintsCfg.ID);
            }

            // DealOrderInfo runs before RefreshView reads the order tasks.
            var manufacture = G.Player.GetMeta<ManufactureMeta>();
            manufacture.DealOrderInfo();

            RefreshView();
        }

        /// <summary>
        /// Empties both lists and stops the countdown, then persists the tab pair before hiding the
        /// part and the resource bar.
        /// </summary>
        protected override void OnHidden()
        {
            mLoopVerticalScrollRect.ClearCells();
            mOrderList.RefreshChildCount(0);
            UIHelper.StopTiming(mTextAllFinishTime);
            // Saved here so the next OnShown can restore the tabs the player left on.
            SaveOpenIndex();
            base.HidePart<UIMainChangeTips>();
            mUIResource.OnHidden();
            base.OnHidden();
        }

        protected override void OnDestroyed()
        {
            mUIResource.Destroy();
            UnregisterEvent();
        }
        #endregion
        #region method
        private void OnBPTaskRefresh()
        {
            RefreshOrderView();
        }
        private void OnBPTaskFinished(ManufactureTaskData orderData)
        {
            RefreshOrderView();
        }
        //预处理数据
        private void PrefixData()
        {
            // Rebuilds the big tab data: the "all" entry with id 0, plus one entry per blueprint
            // class when class tabs are unlocked.
            mBigTabDatas.Clear();
            mBigTabDatas.Add(new TabItemData()
            {
                id = 0,
                name = CConstCfg.Instance.AllClassKey,
                iconDK = CConstCfg.Instance.AllClassIcon
            });
            if (UIHelper.IsUnlock(FunctionType.MakeTabUnlock))
            {
                foreach (var item in CBlueprintsClass.Instance.Configs.Values)
                {
                    var data = new TabItemData()
                    {
                        id = item.ID,
                        name = item.Name,
                        iconDK = item.DKIcon
                    };
                    mBigTabDatas.Add(data);
                }
            }
            // Sorting by id keeps the "all" entry at index 0 as long as every class ID is
            // positive, and index-0 checks elsewhere rely on that.
            mBigTabDatas.Sort((a, b) => a.id.CompareTo(b.id));
        }
        //刷新显示
        private void RefreshView()
        {
            // The blueprint list is loaded before the tab switch, because the tab check callbacks
            // and the list filter read mAllBPList.
            PrefixLoopScrollData();

            // Lets OnClickBigTab restore mMidIndex instead of mid tab 0; OnClickBigTab clears the
            // flag, so later big tab clicks start at mid tab 0.
            mNeedSwitchTab = true;
            mTabCtrBig.RefreshChildCount(mBigTabDatas.Count, false);
            mTabCtrBig.SwitchTab(mBigIndex, true);

            RefreshOrderView();
        }
        private void RefreshOrderView()
        {
            mOrderTasks.Clear();

            var manufacture = G.Player.GetMeta<ManufactureMeta>();
            mOrderTasks = manufacture.OrderTaskDatas;

            // Orders with the higher orderState value come first; within one state, the earliest
            // addOrderTime comes first.
            mOrderTasks.Sort((m1, m2) =>
            {
                if (m1.orderState != m2.orderState)
                {
                    return m2.orderState.CompareTo(m1.orderState);
                }

                return m1.addOrderTime.CompareTo(m2.addOrderTime);
            });

            // The child count sets how many slots BindSlotData fills, one per task index.
            mOrderList.RefreshChildCount(mOrderTasks.Count);

            mTextCraftNum.text = LocalizationMgr.Format("Text_Order_Craft_Num", manufacture.SlotCount);
            // e.g. 3 orders with 5 order slots displays "3/5".
            mTextOrderNum.text = $"{manufacture.OrderCount}/{manufacture.OrderSlotCount}";

            // The previous countdown is stopped and the text is blanked first, so the label stays
            // empty when no time is left.
            UIHelper.StopTiming(mTextAllFinishTime);
            mTextAllFinishTime.text = string.Empty;
            var leftTime = manufacture.CalAllOrderLeftTime();
            // The countdown targets GameTime.Time plus the time left for all orders, and
            // OnUpdateFormat turns each remaining delta into the localized text.
            if (leftTime > 0)
                UIHelper.StartTiming(mTextAllFinishTime, GameTime.Time + leftTime, null, string.Empty, true, null, OnUpdateFormat);
        }
        /// <summary>
        /// Wraps the formatted remaining time in the localized finish-time tip.
        /// </summary>
        string OnUpdateFormat(long deltaTime)
        {
            return LocalizationMgr.Format("Text_Craft_Finish_Time_Tips", UIHelper.FormatTimeStr(deltaTime));
        }
        //刷新列表
        private void RefreshContentView()
        {
            // The "all" tab ignores the mid tab and fills, sorts and shows the list itself; other
            // tabs filter by both the class and the current mid type.
            mShowBPList.Clear();
            //全部
            if (mBigIndex == 0)
            {
                ShowAllBlueprints();
            }
            else
            {
                foreach (var item in mAllBPList)
                {
                    if (CBlueprints.I(item.cfgID) is not { } bpCfg)
                    {
                        continue;
                    }

                    // Both indexes are used directly, so mMidTabIDs must already hold the current
                    // class's types, which OnClickBigTab fills before it switches the mid tab.
                    if (bpCfg.Class != mBigTabDatas[mBigIndex].id || bpCfg.Type != mMidTabIDs[mMidIndex])
                    {
                        continue;
                    }

                    mShowBPList.Add(item);
                }
                SortShowList();

                // Viewing a class and type pair tells the meta to mark that pair's new blueprints
                // as old; the "all" tab makes no such call.
                G.Player.GetMeta<ManufactureMeta>().MarkNewBlueprintOld(mBigTabDatas[mBigIndex].id, mMidTabIDs[mMidIndex]);

                mTextEmpty.gameObject.SetActive(mShowBPList.Count == 0);
            }

            // The list starts at the top unless a pending scroll target is in the shown list. The
            // target is cleared only once it is found, so it survives views that don't contain it.
            var index = 0;
            if (mShowScrollToInfo.HasValue)
            {
                var (found, idx) = FindItemIndex(mShowScrollToInfo.Value.Item3);
                if (found)
                {
                    index = idx;
                    mShowScrollToInfo = null;
                }
            }

            // RefreshCells(index) starts the list at the target, e.g. index 4 when the preselected
            // blueprint is the fifth one shown.
            mLoopVerticalScrollRect.totalCount = mShowBPList.Count;
            mLoopVerticalScrollRect.RefreshCells(index);
        }
        //预处理循环列表数据
        private void PrefixLoopScrollData()
        {
            // Collects owned, next and building blueprints into one list, then sorts by cfgID
            // descending; e.g. IDs 10, 30, 20 become 30, 20, 10.
            var manufacture = G.Player.GetMeta<ManufactureMeta>();

            mAllBPList.Clear();
            manufacture.GetAllHaveBlueprint(mAllBPList);
            manufacture.GetAllNextBlueprint(mAllBPList);
            manufacture.GetAllBuildingBlueprint(mAllBPList);
            mAllBPList.Sort((item1, item2) => item2.cfgID - item1.cfgID);
        }
        //大分类刷新回调
        void RefreshBigTab(int index, ManufactureTabBig unit)
        {
            // The red point is keyed by the class id, so the "all" tab uses id 0.
            unit.Refresh(mBigTabDatas[index]);
            RedPointComponentHelper.AddRedPoint(unit.GameObject, RedPointType.Blueprints,
                mBigTabDatas[index].id, redPointMode: RedPointMode.Point);
        }
        //小分类刷新回调
        void RefreshMidTab(int index, ManufactureTabMid unit)
        {
            // Uses the big controller's active index rather than mBigIndex to pick the class id
            // for the red point.
            var bigTabIndex = mTabCtrBig.ActivaIndexGet();
            var bigTabId = mBigTabDatas[bigTabIndex].id;
            var midTabId = mMidTabIDs[index];
            var midCfg = CBlueprintsType.I(midTabId);
            unit.Refresh(midCfg.DKIcon);
            RedPointComponentHelper.AddRedPoint(unit.GameObject, RedPointType.Blueprints,
                bigTabId, midTabId, redPointMode: RedPointMode.Point);
        }
        //大分类点击回调
        void OnClickBigTab(int index)
        {
            mBigIndex = index;
            D.I?.Info($"OnClickBigTab:{index}|{mMidIndex}");
            // Mid tabs are rebuilt from the class config's type IDs; a class id with no config
            // leaves the list empty, which gives zero mid tabs.
            mMidTabIDs.Clear();
            if (CBlueprintsClass.I(mBigTabDatas[mBigIndex].id) is { } cfg)
            {
                mMidTabIDs.AddRange(cfg.IDs);
            }
            mTabCtrMid.RefreshChildCount(mMidTabIDs.Count, false);
            var tabIndex = 0;
            // The saved mid tab is restored only while mNeedSwitchTab is set; otherwise mid tab 0
            // is chosen.
            if (mNeedSwitchTab)
            {
                tabIndex = mMidIndex;
                mNeedSwitchTab = false;
            }
            mTabCtrMid.SwitchTab(tabIndex, true);

            //全部特殊处理
            if (mBigIndex == 0)
            {
                // The "all" tab refreshes here because its content does not depend on which mid
                // tab is selected.
                RefreshContentView();
            }
        }
        //小分类点击回调
        void OnClickMidTab(int index)
        {
            // Records the mid choice used by RefreshContentView's filter and by SaveOpenIndex.
            mMidIndex = index;
            D.I?.Info($"OnClickMidTab:{mBigIndex}|{index}");
            RefreshContentView();
        }
        //蓝图排序
        private void SortShowList()
        {
            // Class-tab order: recently acquired blueprints first, then higher item tier, then
            // higher blueprint ID. "Recent" means acquire time + NewBPTipsTime * 1000 is still
            // past now; e.g. with NewBPTipsTime 60, a blueprint acquired at t counts while t +
            // 60000 > now.
            var manufacture = G.Player.GetMeta<ManufactureMeta>();
            var now = GameTime.Time;
            mShowBPList.Sort((b1, b2) =>
            {
                var cfg1 = CBlueprints.I(b1.cfgID);
                var cfg2 = CBlueprints.I(b2.cfgID);
                int new1 = 0;
                if(manufacture.AcquireBlueprintTime.TryGetValue(b1.cfgID, out var time1))
                {
                    if(time1 + CConstCfg.Instance.NewBPTipsTime * 1000 - now > 0)
                    {
                        new1 = 1;
                    }
                }

                int new2 = 0;
                if(manufacture.AcquireBlueprintTime.TryGetValue(b2.cfgID, out var time2))
                {
                    if(time2 + CConstCfg.Instance.NewBPTipsTime * 1000 - now > 0)
                    {
                        new2 = 1;
                    }
                }

                //新解锁的优先显示
                if (new1 != new2)
                {
                    return new2.CompareTo(new1);
                }

                var item1 = CItem.I(cfg1.ItemLink);
                var item2 = CItem.I(cfg2.ItemLink);

                // If either blueprint has no item config, the pair compares equal and tier and ID
                // are not used.
                if (item1 == null || item2 == null)
                {
                    return 0;
                }

                if (item1.Tier != item2.Tier)
                {
                    return item2.Tier.CompareTo(item1.Tier);
                }
                
                return cfg2.ID.CompareTo(cfg1.ID);
            });
        }
        //显示全部
        private void ShowAllBlueprints()
        {
            // Only acquired blueprints are kept; the sort uses the same "new first" rule as
            // SortShowList, but ties fall back to sortTime, most recent first, instead of tier and
            // ID.
            mShowBPList.Clear();
            foreach (var item in mAllBPList)
            {
                // The "all" tab leaves out blueprints not acquired yet, while class tabs also
                // show them.
                if (item.bpState == BlueprintState.Unacquired)
                {
                    continue;
                }

                mShowBPList.Add(item);
            }

            var manufacture = G.Player.GetMeta<ManufactureMeta>();
            var now = GameTime.Time;
            mShowBPList.Sort((b1, b2) =>
            {
                int new1 = 0;
                if(manufacture.AcquireBlueprintTime.TryGetValue(b1.cfgID, out var time1))
                {
                    if(time1 + CConstCfg.Instance.NewBPTipsTime * 1000 - now> 0)
                    {
                        new1 = 1;
                    }
                }
                int new2 = 0;
                if(manufacture.AcquireBlueprintTime.TryGetValue(b2.cfgID, out var time2))
                {
                    if(time2 + CConstCfg.Instance.NewBPTipsTime * 1000 - now > 0)
                    {
                        new2 = 1;
                    }
                }

                if (new1 != new2)
                {
                    return new2.CompareTo(new1);
                }
                return b2.sortTime.CompareTo(b1.sortTime);
            });

            // This branch sets the count and refreshes the cells itself; RefreshContentView then
            // sets the count again and refreshes at the found index.
            mLoopVerticalScrollRect.totalCount = mShowBPList.Count;
            mLoopVerticalScrollRect.RefreshCells(true);

            mTextEmpty.gameObject.SetActive(mShowBPList.Count == 0);
        }
        /// <summary>
        /// Fills order slot index from mOrderTasks, in the order RefreshOrderView sorted it.
        /// </summary>
        private void BindSlotData(int index, UIUnlockSlotItem item)
        {
            item.SetData(new UIUnlockSlotItemData()
            {
                mfData = mOrderTasks[index]
            });
        }
        #region func
        /// <summary>
        /// Cell filler for the loop list. A negative index is ignored; otherwise the cell shows the
        /// blueprint at that index, receives every shown cfgID, and is marked selected when it
        /// matches the pending selection.
        /// </summary>
        private void ProvideData(ManufactureItem model, int index)
        {
            if (index < 0)
            {
                return;
            }
            var blue = mShowBPList[index];
            var mfData = new MFItemData();
            mfData.bpCfgID = blue.cfgID;
            mfData.status = blue.bpState;
            mfData.BpCfgIDs = mShowBPList.Select(b => b.cfgID).ToList();
            model.Show(mfData);
            // A target on the "all" tab matches only while big tab 0 is active; any other target
            // needs both the big and the mid tab to match. The pending selection is cleared once a
            // cell takes it, so later cells get false.
            bool select = mShowSelectInfo.HasValue && mShowSelectInfo.Value.Item3 == blue.cfgID &&
                (
                    mShowSelectInfo.Value.Item1 == 0
                    ? (mShowSelectInfo.Value.Item1 == mTabCtrBig.ActivaIndexGet())
                    : (mShowSelectInfo.Value.Item1 == mTabCtrBig.ActivaIndexGet() && mShowSelectInfo.Value.Item2 == mTabCtrMid.ActivaIndexGet())
                );
            if (select) mShowSelectInfo = null;
            model.SetSelect(select);
        }
        /// <summary>
        /// Resolves the requested blueprint ID to its blueprint and type configs. It returns false
        /// when no ID was given or either config is missing; in that case either both outs are null
        /// or only the first is set.
        /// </summary>
        private bool TryGetSelectInfo(out CBlueprintsCfg blueprintsCfg, out CBlueprintsTypeCfg blueprintsTypeCfg)
        {
            blueprintsCfg = null;
            blueprintsTypeCfg = null;
            if (!mSelectBlueprintsCfgID.HasValue)
            {
                return false;
            }

            if ((blueprintsCfg = CBlueprints.I(mSelectBlueprintsCfgID.Value)) == null)
            {
                return false;
            }

            if ((blueprintsTypeCfg = CBlueprintsType.I(blueprintsCfg.Type)) == null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Linear search of the shown list; it returns (false, 0) when the ID is absent, which
        /// RefreshContentView treats as staying at the top.
        /// </summary>
        private (bool found, int index) FindItemIndex(int itemCfgID)
        {
            for (int i = 0; i < mShowBPList.Count; i++)
            {
                if (mShowBPList[i].cfgID == itemCfgID)
                {
                    return (true, i);
                }
            }
            return (false, 0);
        }
        private void SaveOpenIndex()
        {
            // Writes prefs only when the pair differs from the one set on show; e.g. opening at
            // 1|0 and leaving at 1|2 stores "1|2".
            if (mBigIndex != mLastBigIndex || mMidIndex != mLastMidIndex)
            {
                var openStr = $"{mBigIndex}|{mMidIndex}";
                GamePlayerPrefs.SetByRole(LAST_OPEN_INDEX, openStr);
            }
        }
        #endregion
        #endregion

        #region btn click
        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        void OnOrderNumBtnTrigger(GameObject go, PointerEventData data)
        {
            // Uses the same configured item whose check set this button's visibility in OnShown.
            UIHelper.ShowItemObtain(CConstCfg.Instance.OrderObtainLinkItem, 1);
        }
        void OnCraftNumBtnTrigger(GameObject go, PointerEventData data)
        {
            // Uses the same configured item whose check set this button's visibility in OnShown.
            UIHelper.ShowItemObtain(CConstCfg.Instance.ManufacturedObtainLinkItem, 1);
        }
        #endregion
    }
}
