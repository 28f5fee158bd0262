/*
 * Shows wonders grouped by sea area, plus the territory buffs gained from occupied wonders.
 * OnShown asks the union meta for wonder info. It builds a sea-area priority list: Center first,
 * then the player's origin sea area, then the rest in configured order. It then clears the cached
 * data, so both scroll lists show empty. When the ack event arrives, the handler groups wonders
 * per sea area, sorts the areas by that priority and refills the outer scroll. Each outer cell
 * sorts and shows its own wonders in a nested list. The handler also rebuilds the buff list.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [GameCommon.Identifier(-385247140)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWonderList.prefab", "Window", UILabel.Activity)]
    public class UIActvWonderList : UIBase
    {
        /// <summary>
        /// One collapsible section for a single sea area: a title, an expand toggle and a nested
        /// list of wonder bars.
        /// </summary>
        private class UIActvWonderSlotItem : UIWidget
        {
            /// <summary>
            /// Starts expanded, and BindData resets it to expanded each time the section is
            /// rebound.
            /// </summary>
            private bool mExpand = true;
            /// <summary>
            /// Holds the section's own copy of the infos, so sorting it here never reorders the
            /// parent window's per-area list.
            /// </summary>
            private List<alteria.ActivityWonderInfo> mWonderInfos = new List<alteria.ActivityWonderInfo>();

            public UIActvWonderSlotItem()
            {
            }

            public UIActvWonderSlotItem(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // Registers ProviderData as the fill callback for each child bar. It must run
                // after OnAutoLoad, which looks up the controller.
                mChildGroupControllerWonderList.AddRefreshBarEvent<ActvWonderSlotItem>(ProviderData);
            }

            public void BindData(alteria.SeaAreaFlag seaArea, List<alteria.ActivityWonderInfo> wonderInfos)
            {         
                mExpand = true;
                mWonderInfos.Clear();
                // A sea area without a configured name gets an empty title.
                mGARBEZOTextTxtTitle.text = GameCommon.Const.SeaAreaConst.OriginSeaArea2Name.GetValueOrDefault(seaArea, "");
                mWonderInfos.AddRange(wonderInfos);
                // Wonders with unionSignUp come first; within each group, higher config Order
                // comes first. Example: A(signed, Order 1), B(unsigned, Order 5), C(signed, Order
                // 3) sorts to C, A, B.
                mWonderInfos.Sort((a, b) =>
                {
                    int aOrder = GameCommon.Cfg.CUnitConfigWonder.I(a.typeId).Order;
                    int bOrder = GameCommon.Cfg.CUnitConfigWonder.I(b.typeId).Order;
                    if (a.unionSignUp)
                    {
                        if (b.unionSignUp)
                            return bOrder.CompareTo(aOrder);

                        return -1;
                    }
                    
                    if (b.unionSignUp)
                        return 1;
                        
                    return bOrder.CompareTo(aOrder);
                });
                // The count is set after sorting, so ProviderData reads the bars in sorted order.
                mChildGroupControllerWonderList.RefreshChildCount(mWonderInfos.Count);
                RefreshExpand();
            }

            /// <summary>
            /// Does nothing when the state is unchanged. Because BindData already expands, a
            /// SetExpand(true) right after it returns here.
            /// </summary>
            public void SetExpand(bool expand)
            {
                if (mExpand == expand)
                    return;

                mExpand = expand;
                RefreshExpand();
            }

            private void ProviderData(int index, ActvWonderSlotItem unit)
            {
                // An out-of-range index binds nothing, so the bar keeps whatever it showed before.
                if (index < 0 || index >= mWonderInfos.Count)
                    return;

                unit.BindData(mWonderInfos[index]);
            }
            
            private void RefreshExpand()
            {
                // The Open marker shows while expanded and the Close marker while collapsed. The
                // nested list is visible only when expanded.
                mGoClose.SetActive(!mExpand);
                mGoOpen.SetActive(mExpand);
                mGoWonderList.SetActive(mExpand);
            }

            private void OnBtnExpandTrigger(GameObject go, PointerEventData data)
            {
                mExpand = !mExpand;
                RefreshExpand();
            }

            private GameObject mGoActvWonderTemplate;
            private GameObject mGoOpen;
            private GameObject mGoClose;
            private GameObject mGoWonderList;
            private GARBEZOText mGARBEZOTextTxtTitle;
            private ChildGroupController mChildGroupControllerWonderList;
            private GameObject mBtnExpand;

            public GameObject GoActvWonderTemplate => mGoActvWonderTemplate;
            public GameObject GoOpen => mGoOpen;
            public GameObject GoClose => mGoClose;
            public GameObject GoWonderList => mGoWonderList;
            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;
            public ChildGroupController ChildGroupControllerWonderList => mChildGroupControllerWonderList;
            public GameObject BtnExpand => mBtnExpand;

            /// <summary>
            /// Paths are relative to this section's own object, and the click listener goes on the
            /// Top/Expand node.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoActvWonderTemplate = mGo.FindByFullPath("WonderList/ActvWonderTemplate");
                mGoOpen = mGo.FindByFullPath("Top/Expand/Open");
                mGoClose = mGo.FindByFullPath("Top/Expand/Close");
                mGoWonderList = mGo.FindByFullPath("WonderList");
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("Top/txt_title");
                mChildGroupControllerWonderList = mGo.GetComponent<ChildGroupController>("WonderList");
                mBtnExpand = mGo.FindByFullPath("Top/Expand");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnExpand, OnBtnExpandTrigger, false);
            }
        }
        
        /// <summary>
        /// Pairs of affix key and occupy count, copied from the ack's occupyWonderAffixInfo and
        /// passed to each buff item in that order.
        /// </summary>
        private List<(int, long)> mBuffInfos = new List<(int, long)>();
        /// <summary>
        /// Filled only by the ack handler. Its key count sets the outer scroll's cell count.
        /// </summary>
        private Dictionary<alteria.SeaAreaFlag, List<alteria.ActivityWonderInfo>> mWonderInfos =
            new Dictionary<alteria.SeaAreaFlag, List<alteria.ActivityWonderInfo>>();
        /// <summary>
        /// Distinct sea areas from the latest ack, sorted by mSortIndexes. Outer cell N shows
        /// mSeaAreas[N].
        /// </summary>
        private List<alteria.SeaAreaFlag> mSeaAreas = new List<alteria.SeaAreaFlag>();
        /// <summary>
        /// Sea-area priority order, rebuilt on every show. The ack handler's sort reads it.
        /// </summary>
        private List<alteria.SeaAreaFlag> mSortIndexes = new List<alteria.SeaAreaFlag>();

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The outer scroll uses mGoTroopTemplate as its cell, and each cell is a
            // UIActvWonderSlotItem.
            LoopScrollFactory.Create<UIActvWonderSlotItem>(mLoopVerticalScrollRectScrollRect, mGoTroopTemplate, ProviderData, WidgetContainer);
            LoopScrollFactory.Create<UIActvTerritoryBuffItem>(mBuffLoopVerticalScrollRect, mGoTerritoryBuffItem, ProviderBuffData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The reply comes back later through OnGetActivityWonderInfoAck. The lists below stay
            // empty until then.
            unionMeta.ReqGetWonderInfo(false);
            mSortIndexes.Clear();
            mSortIndexes.Add(alteria.SeaAreaFlag.Center);
            var originSeaArea = G.Player.GetMeta<BasicMeta>().OriginSeaArea;
            // Added without a duplicate check. If the origin is Center it appears twice, but
            // IndexOf returns the first position, so ordering is unchanged.
            mSortIndexes.Add(originSeaArea);
            // Appends every remaining sea area in SortedSeaArea order, skipping those already
            // placed.
            foreach (var item in GameCommon.Const.SeaAreaConst.SortedSeaArea)
            {
                if (!mSortIndexes.Contains(item))
                {
                    mSortIndexes.Add(item);
                }
            }
            // mSeaAreas is not cleared here. No outer cell is bound, though, because
            // ShowWonderInfo takes its count from the now-empty dictionary.
            mWonderInfos.Clear();
            mBuffInfos.Clear();
            ShowWonderInfo();
            ShowOccupyBuffInfo();
            // The join button is offered only to players without a union.
            mGoJoinAllicenBtn.SetActive(!unionMeta.HaveUnion);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both handlers are registered with this window as owner, which lets UnregisterEvent
            // remove them all at once.
            EventMgr.I.RegisterEvent<long, alteria.GetActivityWonderInfoAck>(TEventType.OnGetActivityWonderInfoAck, OnGetActivityWonderInfoAck, this);
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void ShowWonderInfo()
        {
            // After an ack, the key count equals mSeaAreas.Count, because each sea area is added
            // to both in the same loop.
            mLoopVerticalScrollRectScrollRect.totalCount = mWonderInfos.Count;
            mLoopVerticalScrollRectScrollRect.RefreshCells();
        }

        private void OnDayUpdate()
        {
            G.Player.GetMeta<UnionMeta>().ReqGetWonderInfo(false);
        }
        
        private void ShowOccupyBuffInfo()
        {
            mBuffLoopVerticalScrollRect.totalCount = mBuffInfos.Count;
            mBuffLoopVerticalScrollRect.RefreshCells();   
            // The no-territory hint shows exactly when there are no buffs.
            mGoNoTerritory.SetActive(mBuffInfos.Count == 0);
        }

        private void ProviderData(UIActvWonderSlotItem unit, int index)
        {
            if (index < 0 || index >= mSeaAreas.Count)
                return;

            var seaArea = mSeaAreas[index];
            // The dictionary lookup cannot miss, because every area in mSeaAreas got a list in the
            // same ack loop.
            unit.BindData(seaArea, mWonderInfos[seaArea]);
            // Each rebind, for example when scrolling reuses a cell, leaves the section expanded
            // and drops any collapse the player made.
            unit.SetExpand(true);
        }

        private void ProviderBuffData(UIActvTerritoryBuffItem unit, int index)
        {
            if (index < 0 || index >= mBuffInfos.Count)
                return;

            var (buff, occupyCount) = mBuffInfos[index];
            unit.BindData(buff, occupyCount);
        }

        protected override void OnDestroyed()
        {
        }

        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnJoinAllicenTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Does nothing if the player already has a union or the union function is still
            // locked. Otherwise it opens the alliance list and closes this window.
            if (unionMeta.HaveUnion)
                return;

            var functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            if (!functionUnlockMeta.IsUnlock(GameCommon.Const.FunctionType.Union, true))
                return;
            
            WndMgr.Show<UIAllianceList>();
            CloseSelf();
        }

        private void OnBtnMiniMapTrigger(GameObject go, PointerEventData data)
        {
            GotoMiniMapAsync().Forget();
        }
        
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(GameCommon.Cfg.CConstCfg.Instance.WonderRules);
        }

        /// <summary>
        /// Static, so it looks the window up through WndMgr after the await instead of using an
        /// instance. It stops if the world-map switch returns false. Otherwise it reopens this list
        /// if it is missing or inactive, then shows the world map.
        /// </summary>
        private static async UniTaskVoid GotoMiniMapAsync()
        {
            if (!await UIHelper.GoToWorldMapAsync(G.GetCancellationTokenOnPlayerDestroyed()))
                return;
            
            var uiWonder = WndMgr.Get<UIActvWonderList>();
            if (uiWonder == null || !uiWonder.IsActive)
                WndMgr.Show<UIActvWonderList>();
            WndMgr.Show<UIWorldMap>();
        }

        private void OnGetActivityWonderInfoAck(long activityId, alteria.GetActivityWonderInfoAck ack)
        {
            // Rebuilds everything from scratch on each ack, so an ack with no infos empties the
            // wonder list.
            mWonderInfos.Clear();
            mSeaAreas.Clear();
            foreach (var wonderInfo in ack.infos)
            {
                var seaArea = wonderInfo.seaArea;
                if (!mWonderInfos.TryGetValue(seaArea, out var list))
                {
                    list = new List<alteria.ActivityWonderInfo>();
                    mWonderInfos.Add(seaArea, list);
                }
                
                list.Add(wonderInfo);
                if (!mSeaAreas.Contains(seaArea))
                {
                    mSeaAreas.Add(seaArea);
                }
            }

            // Orders areas by their position in mSortIndexes. An area missing from that list gets
            // -1 and sorts first. Example: priorities [Center, X, Y, Z] and ack order Z, Center
            // give Center, Z.
            mSeaAreas.Sort((a, b) =>
            {
                int indexA = mSortIndexes.IndexOf(a);
                int indexB = mSortIndexes.IndexOf(b);
                return indexA.CompareTo(indexB);
            });
            ShowWonderInfo();

            mBuffInfos.Clear();
            // Copies each dictionary entry as a (key, count) pair.
            foreach (var pair in ack.occupyWonderAffixInfo)
            {
                mBuffInfos.Add((pair.Key, pair.Value));
            }
            // Buffs are ordered by UIHelper.AffixComparison on their affix keys only.
            mBuffInfos.Sort((a, b) =>
            {
               return UIHelper.AffixComparison(a.Item1, b.Item1);
            });
            ShowOccupyBuffInfo();
        }

        protected GameObject mGoJoinAllicenBtn;
        protected GameObject mGoTerritoryBuffItem;
        protected GameObject mGoBuffScrollRect;
        protected GameObject mGoNoTerritory;
        protected GameObject mGoTroopTemplate;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected LoopVerticalScrollRect mBuffLoopVerticalScrollRect;
        protected GameObject mBtnReturnBtn;
        protected GameObject mBtnJoinAllicen;
        protected GameObject mBtnMiniMap;
        protected GameObject mBtnInfo;

        /// <summary>
        /// Paths are relative to the window root. Each button gets its click handler, and its
        /// object is stored through the out parameter.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoJoinAllicenBtn = GameObject.FindByFullPath("Root/JoinAllicenBtn");
            mGoTerritoryBuffItem = GameObject.FindByFullPath("Root/Info/ScrollRect/Viewport/TerritoryBuffItem");
            mGoBuffScrollRect = GameObject.FindByFullPath("Root/Info/ScrollRect");
            mGoNoTerritory = GameObject.FindByFullPath("Root/Info/NoTerritory");
            mGoTroopTemplate = GameObject.FindByFullPath("Root/ScrollRect/Viewport/Content/TroopTemplate");
            mLoopVerticalScrollRectScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/ScrollRect");
            mBuffLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Info/ScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/JoinAllicenBtn", OnBtnJoinAllicenTrigger, out mBtnJoinAllicen);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/MiniMap", OnBtnMiniMapTrigger, out mBtnMiniMap);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
        }
    }
}
