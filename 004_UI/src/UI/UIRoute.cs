/*
 * Shows a full-screen list of route towers read from the CRoute config, with the player's total
 * route level above it and buttons for rules, shop, rank, report and close. OnLoad ties a looping
 * vertical scroll view to the nested TowerItem widget through BindItemData. Each show copies all
 * CRoute IDs into mTowerIDs and sizes the scroll view to match. A RouteLevelChanged event
 * refreshes only the level text, not the list. Rank and report both target the first route, in
 * list order, whose time cycle is open now.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventType = GameEvent.TEventType;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(484309551)]
    [UIDescribe("Assets/Res/UI/Prefab/Route/UIRoute.prefab", "Window", UILabel.FullScreen)]
    public class UIRoute : UIBase
    {
        #region 模板代码由工具自动生成
        protected GameObject mGoItem = null;
        protected LoopVerticalScrollRect mLoopScrollContent = null;
        protected GARBEZOText mTextLevelNum = null;
        protected GameObject mBtnClose = null;
        protected GameObject mBtnInfo = null;
        protected GameObject mBtnShop = null;
        protected GameObject mBtnRank = null;
        protected GameObject mBtnReport = null;
        
        /// <summary>
        /// 在Prefab的制作过程中，部分工作可以交给工具自动完成，比如对各GameObject和Component的引用。
        /// </summary>
        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Item");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Loop Vertical Scroll Rect");
            mTextLevelNum = GameObject.GetComponent<GARBEZOText>("Root/LvNum/Txt");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BgBar/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BgTop/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BgBar/Shop", OnBtnShopTrigger, out mBtnShop);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BgBar/Rank", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BgBar/Report", OnBtnReportTrigger, out mBtnReport);
        }
        
        /// <summary>
        /// 通过UIWidget构造出UIWidget后会被调用。
        /// </summary>
        protected override void OnLoad()
        { 
            OnAutoLoad();
            // Each visible cell gets a TowerItem, whose data comes from BindItemData using the
            // cell's index into mTowerIDs.
            LoopScrollFactory.Create<TowerItem>(mLoopScrollContent, mGoItem, BindItemData, WidgetContainer);
        }
        #endregion

        #region 目标代码由工具自动生成 不要手动修改

        /// <summary>
        /// Holds the route config IDs in display order; cell index i shows mTowerIDs[i], so the
        /// list must be filled before totalCount is set.
        /// </summary>
        List<int> mTowerIDs = new List<int>();

        #endregion
        
        #region 生命周期

        protected override void OnShown()
        {
            base.OnShown();

            // The list is rebuilt on every show, so the config IDs are read again each time the
            // window opens.
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
        #endregion

        #region 事件注册
        /// <summary>
        /// 注册事件触发器时，会触发此方法，需要在个方法中添加注册需要的事件。
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, the same value that UnregisterEvent passes to
            // remove it.
            EventMgr.I.RegisterEvent<int, int>(EventType.RouteLevelChanged, OnRouteLevelChanged,this);
        }

        /// <summary>
        /// 取消事件触发器时，会触发此方法，需要在个方法中取消所有注册的事件。
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRouteLevelChanged(int routeCfgID, int level)
        {
            // Both event arguments are ignored; only the total level text is redrawn.
            RefreshLevelNum();
        }
        #endregion

        #region 界面刷新
        
        private void RefreshView()
        {
            RefreshLevelNum();

            // Cleared before refilling so that repeated shows don't append duplicate IDs.
            mTowerIDs.Clear();
            mTowerIDs.AddRange(CRoute.Instance.Ids);
            
            // totalCount tells the loop scroll how many cells exist; RefreshCells then rebinds the
            // visible ones through BindItemData.
            mLoopScrollContent.totalCount = mTowerIDs.Count;
            mLoopScrollContent.RefreshCells();
        }

        private void RefreshLevelNum()
        {
            // Reads TotalRouteLevel from the player's RouteMeta on each call, so the text shows
            // the value at that moment.
            mTextLevelNum.text = LocalizationMgr.Format("Text_Route_All_Level_Num", G.Player.GetMeta<RouteMeta>().TotalRouteLevel);
        }
        #endregion

        #region 数据绑定
        private void BindItemData(TowerItem model, int index)
        {
            model.BindData(mTowerIDs[index], index);
        }
        #endregion

        #region 触发事件
        private void OnBtnInfoTrigger(GameObject go,PointerEventData data)
        {
            UIHelper.ShowRuleTips(24001);
        }
        
        private void OnBtnRankTrigger(GameObject go,PointerEventData data)
        {
            TimeCycleMeta m = G.Player.GetMeta<TimeCycleMeta>();
            // List<int>.Find returns 0 when no route's time cycle is open, so the check below
            // opens the rank window only when a route matches.
            int firstOpenRoute = mTowerIDs.Find(routeCfgID => m.IsTimeCycleOpen(CRoute.I(routeCfgID).Time));
            if (firstOpenRoute > 0)
            {
                UIHelper.ShowRouteRank(firstOpenRoute);
            }
        }
        
        private void OnBtnReportTrigger(GameObject go,PointerEventData data)
        {
            TimeCycleMeta m = G.Player.GetMeta<TimeCycleMeta>();
            // Same search as the rank button; when no route is open, nothing happens.
            int firstOpenRoute = mTowerIDs.Find(routeCfgID => m.IsTimeCycleOpen(CRoute.I(routeCfgID).Time));
            if (firstOpenRoute > 0)
            {
                UIHelper.ShowRouteReport(firstOpenRoute);
            }
        }
        
        private void OnBtnShopTrigger(GameObject go,PointerEventData data)
        {
            // Opens the shop window with a fixed shop ID preselected.
            UIShopData shopData = new UIShopData { SelectedShopID = 130};
            WndMgr.Show<UIShop>(shopData);
        }

        private void OnBtnCloseTrigger(GameObject go,PointerEventData data)
        {
            CloseSelf();
        }
        #endregion
        
        #region 子控件
        /// <summary>
        /// One row of the route list: it holds two layout variants, each with its own UIRouteItem,
        /// and shows one of them depending on the row's index.
        /// </summary>
        private class TowerItem : UIWidget
        {
            private GameObject mGoType1;
            private GameObject mGoType2;
            private GameObject mGoUIRouteItem1;
            private GameObject mGoUIRouteItem2;

            public GameObject GoType1 => mGoType1;

            public GameObject GoType2 => mGoType2;

            public GameObject GoUIRouteItem1 => mGoUIRouteItem1;

            public GameObject GoUIRouteItem2 => mGoUIRouteItem2;

            #region 模板代码由工具自动生成

            private void OnAutoLoad()
            {
                mGoType1 = mGo.FindByFullPath("Type1");
                mGoType2 = mGo.FindByFullPath("Type2");
                mGoUIRouteItem1 = mGo.FindByFullPath("Type1/ExploreRoot/UIRouteItem");
                mGoUIRouteItem2 = mGo.FindByFullPath("Type2/ExploreRoot/UIRouteItem");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                
                // Both route item views are created once here and reused across later BindData
                // calls.
                mUIRouteItem1 = new UIRouteItem(mGoUIRouteItem1);
                mUIRouteItem2 = new UIRouteItem(mGoUIRouteItem2);
            }
            #endregion

            #region 目标代码由工具自动生成 不要手动修改

            public TowerItem() { }

            public TowerItem(GameObject go)
            {
                GameObject = go;
            }
        
            private int mTowerID = 0;
            private int mIndex = 0;
            private UIRouteItem mUIRouteItem1;
            private UIRouteItem mUIRouteItem2;

            public void BindData(int towerID, int index)
            {
                mTowerID = towerID;
                mIndex = index;
                
                RefreshView();
            }

            private void RefreshView()
            {
                // An ID without a config entry returns before any view changes, leaving the row as
                // it was.
                if (CRoute.I(mTowerID) == null) return;
                
                // Rows alternate layouts by index parity: indices 0 and 2 use Type1, indices 1 and
                // 3 use Type2, and only the visible variant's route item is bound.
                bool type1 = mIndex % 2 == 0;
                mGoType1.SetActive(type1);
                mGoType2.SetActive(!type1);
                if (type1)
                {
                    mUIRouteItem1.BindData(mTowerID);
                }
                else
                {
                    mUIRouteItem2.BindData(mTowerID);
                }
            }
            #endregion
        }
        #endregion
    }
}
