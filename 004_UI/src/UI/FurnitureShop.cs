/*
 * Runs the furniture shop window, which lists decoration configs for the active tab page and shows
 * a gift pack strip beside the list. OnLoad binds the widgets, gives the loop scroll RefreshEvent,
 * which fills each cell from mShowConfigList by index, adds red points to the tab buttons and
 * registers OnTabClick. OnShown picks the start tab and an optional config to jump to, builds the
 * gift list, and then switches tab. OnTabClick rebuilds the list with GetShowConfig, and Refresh
 * scrolls to the pending jump target and clears the new-unlock marks of the tab that was left.
 * Placement, numeric, expansion and display events refresh the capacity label, and ScrollToTarget
 * moves the view within the current list.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(1781461611)]
    [UIDescribe("Assets/Res/UI/Prefab/Furniture/FurnitureShop.prefab", "Window", UILabel.FurnitureShop)]
    public class FurnitureShop : UIBase<UIFurnitureShopData>
    {
        /// <summary>
        /// Config ID to scroll to on the next Refresh; 0 means none, and Refresh sets it back to 0
        /// once the ID resolves to a config.
        /// </summary>
        private int                mSelectFurnitureCfgID;
        /// <summary>
        /// The PAGE_TYPES list of the last refreshed tab, compared by reference; its new-unlock
        /// marks are cleared when the tab changes and when the window hides.
        /// </summary>
        private List<int>          mLastSelectType;
        private UIFurnitureShopPackUnit mPackUnit;  
        protected GameObject mGoRoomSpace;
        protected GameObject mGoFurnitureShopUnit;
        protected GameObject mGoUIFurnitureShopPackUnit;
        protected TabGroupController mTabGroupControllerTitleBtn;
        protected LoopScrollRect mLoopScrollRectContent;
        protected GARBEZO.UI.GARBEZOText mResourceMaxNum;
        protected GameObject mBtnReturn;
        protected GameObject mBtnBtnAdd;
        protected GameObject mBtnPropBtn;
        public override bool IsInputDataRequired => false;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The scroll calls RefreshEvent for each visible cell, passing that cell's index into
            // mShowConfigList.
            LoopScrollFactory.Create<UIFurnitureShopUnit>(mLoopScrollRectContent, mGoFurnitureShopUnit, RefreshEvent);
            mTabGroupControllerTitleBtn.AddInitItemEvent(InitTagBarFunc);
            mTabGroupControllerTitleBtn.AddAnyButtonClickEvent(OnTabClick);
            mPackUnit =(UIFurnitureShopPackUnit) WidgetContainer.AddSingle<UIFurnitureShopPackUnit>(mGoUIFurnitureShopPackUnit);
        }

        /// <summary>
        /// 进入该界面时候 配置的页签
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            // Reset on every show so that a jump target from an earlier opening does not carry
            // over.
            mSelectFurnitureCfgID = 0;
            // The default tab is the one last clicked, which OnTabClick stores in PanelTabRecord;
            // a config ID in the data takes precedence over a type.
            int index = PanelTabRecord.TabIndex.FurnitureShopTab;
            if (Data.selectFurnitureCfgID.HasValue)
            {
                mSelectFurnitureCfgID = Data.selectFurnitureCfgID.Value;
                CFurnitureDecorateCfg cfg = CFurnitureDecorate.I(mSelectFurnitureCfgID);
                if (cfg != null)
                {
                    // If the ID does not resolve, the remembered tab is kept, and Refresh later
                    // finds no config, so the list starts at the top.
                    index = FurnitureConst.GetPageIndex(cfg.Type);
                }
            }else if (Data.selectFurnitureType.HasValue)
            {
                index = FurnitureConst.GetPageIndex(Data.selectFurnitureType.Value);
            }

            // Built before the tab switch because OnTabClick binds mGiftShowList to the pack unit.
            GetShowGiftConfig();
            mTabGroupControllerTitleBtn.SwitchTab(index, true);
        }

        protected override void OnHidden()
        {
            // The player may already be gone when the window hides, so the null-conditional skips
            // the clearing step.
            FurnitureMeta furnitureMeta = G.Player?.GetMeta<FurnitureMeta>();
            if (furnitureMeta != null)
            {
                furnitureMeta.ClearNewUnlockedFurniture(mLastSelectType);
            }
            // Reset to null so that the first Refresh after the next show counts as a tab change
            // without clearing the jump target set in OnShown.
            mLastSelectType = null;
            base.OnHidden();
        }

        private void InitTagBarFunc(int index, GameObject obj)
        {
            List<int> types = FurnitureConst.PAGE_TYPES[index];
            // Each tab's red point covers every furniture type on that page.
            RedPointComponentHelper.AddRedPoint(obj, RedPointType.Furniture, types, RedPointMode.Point, true);
        }

        private void OnTabClick(int index)
        {
            // Tab indexes with no PAGE_TYPES entry are ignored, and nothing is refreshed.
            if (index >= FurnitureConst.PAGE_TYPES.Count)
            {
                return;
            }
            PanelTabRecord.TabIndex.FurnitureShopTab = index;
            // The list must be rebuilt before Refresh, which sets the scroll count from it and
            // searches it for the jump target.
            GetShowConfig(FurnitureConst.PAGE_TYPES[index],mShowConfigList);
            Refresh();
            RefreshFurnitureNum();
            mPackUnit.BindData(mGiftShowList);
        }

        private void RefreshEvent(UIFurnitureShopUnit unit, int index)
        {
            CFurnitureDecorateCfg info = mShowConfigList[index];
            unit.Refresh(info);
        }

        #region 功能

        /// <summary>
        /// Orders entries by Sort group ascending (0 for an open time-limited item, 1 for an
        /// untimed item or any ID not in Sort, 2 for a closed time-limited item), then by
        /// UnlockLevel, CurrencyID, first currency value and ID. Example: an open limited item with
        /// unlock level 20 comes before an untimed item with level 5, because 0 &lt; 1.
        /// </summary>
        public  class FurnitureDecorateCfgCompare : IComparer<CFurnitureDecorateCfg>
        {
           public Dictionary<int,int> Sort=new  Dictionary<int,int>();
            public int Compare(CFurnitureDecorateCfg cfg1, CFurnitureDecorateCfg cfg2)
            {
                // A null on either side compares as equal.
                if (cfg1 == null || cfg2 == null)
                {
                    return 0;
                }

                int cfg1Sort = Sort.GetValueOrDefault(cfg1.ID, 1);
                int cfg2Sort = Sort.GetValueOrDefault(cfg2.ID, 1);
                if (cfg1Sort != cfg2Sort)
                {
                    return cfg1Sort.CompareTo(cfg2Sort);
                }
                if (cfg1.UnlockLevel != cfg2.UnlockLevel)
                {
                    return cfg1.UnlockLevel.CompareTo(cfg2.UnlockLevel);
                }
                if (cfg1.CurrencyID != cfg2.CurrencyID)
                {
                    return cfg1.CurrencyID.CompareTo(cfg2.CurrencyID);
                }
                // The first currency value is compared only when both lists are non-empty;
                // otherwise the ID decides. If both first values are equal, the result is 0 and
                // the ID is not consulted.
                if(cfg1.CurrencyValue != null && cfg2.CurrencyValue != null && cfg1.CurrencyValue.Count > 0 && cfg2.CurrencyValue.Count > 0)
                {
                    return cfg1.CurrencyValue[0].CompareTo(cfg2.CurrencyValue[0]);
                }
                return cfg1.ID.CompareTo(cfg2.ID);
            }
        }

        /// <summary>
        /// A single static comparer is shared, and GetShowConfig clears and refills its Sort map on
        /// each call, so the sort groups always come from the latest call.
        /// </summary>
        private static FurnitureDecorateCfgCompare  mFurnitureDecorateCfgCompare = new FurnitureDecorateCfgCompare();
        private readonly List<CFurnitureDecorateCfg> mShowConfigList = new();
        private readonly List<CFurnitureDecorateCfg> mGiftShowList = new();

        /// <summary>
        /// Clears showConfigs, then fills it with the configs of the given types that the player
        /// may see. Level-ready entries are sorted first, and entries still above the player's
        /// UnlockLevel are sorted separately and appended after them.
        /// </summary>
        public static void GetShowConfig(List<int> typ,List<CFurnitureDecorateCfg> showConfigs)
        {
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            int stallId = giftMeta.StallId;
            // With a stall set, the stall's furniture item gives, through its first UseParameter,
            // the config ID (existSkin) that ShowType 1 entries may show without being owned; if
            // there is no stall or no such item, this is 0.
            int sidebarSkin = stallId > 0 ? giftMeta.GetFurnitureId(stallId) : 0;
            int existSkin = sidebarSkin <= 0 ? 0 : CItem.I(sidebarSkin)?.UseParameter[0] ?? 0;
            showConfigs.Clear();
            int                         playerLevel   = G.Player.GetMeta<BasicMeta>().Level;
            BuildingMeta                buildingMeta  = G.Player.GetMeta<BuildingMeta>();
            FurnitureMeta               furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            TimeCycleMeta               timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();
            mFurnitureDecorateCfgCompare.Sort.Clear();
            // The pooled list goes back to the pool when the using variable is disposed at the end
            // of the method.
            using var _                    = ListPool<CFurnitureDecorateCfg>.Get(out List<CFurnitureDecorateCfg> tempConfigs);
            foreach (var furnitureDecorateCfg in CFurnitureDecorate.Instance.Configs.Values)
            {
                if (!typ.Contains(furnitureDecorateCfg.Type)||furnitureDecorateCfg.ShowLevel > playerLevel)
                {
                    continue;
                }
                int unlockNum = furnitureMeta.GetFurnitureCount(furnitureDecorateCfg.ID);
                // For a time-limited entry, an open cycle puts it in group 0 and a closed cycle in
                // group 2. A closed entry stays in the list only if it is owned, and it then sorts
                // after untimed ones.
                if (furnitureDecorateCfg.ShowTime > 0)
                {
                    bool isOpen = timeCycleMeta.IsTimeCycleOpen(furnitureDecorateCfg.ShowTime);
                    
                    mFurnitureDecorateCfgCompare.Sort[furnitureDecorateCfg.ID] = isOpen ? 0 : 2;
                    if(unlockNum <= 0 && !isOpen)
                    {
                        continue;
                    }
                }
                else
                {
                    mFurnitureDecorateCfgCompare.Sort[furnitureDecorateCfg.ID] = 1;
                }


                // ShowType 1 entries appear only if owned or if they are the current stall skin;
                // building and level rules are not applied to them.
                if (furnitureDecorateCfg.ShowType == 1)
                {
                    if (furnitureDecorateCfg.ID == existSkin || unlockNum > 0)
                    {
                        showConfigs.Add(furnitureDecorateCfg);
                    }
                }
                else
                {
                    // Owned entries always show. Unowned ones need Building 0, or an unlocked
                    // building whose level is at least BuildingLv.
                    if (unlockNum > 0)
                    {
                        showConfigs.Add(furnitureDecorateCfg);
                    }
                    else if ((furnitureDecorateCfg.Building > 0 && buildingMeta.IsBuildingUnlocked(furnitureDecorateCfg.Building) &&
                              !(buildingMeta.GetBuildingLevel(furnitureDecorateCfg.Building) < furnitureDecorateCfg.BuildingLv)) ||
                             furnitureDecorateCfg.Building == 0)
                    {
                        // Example: at player level 10, an entry with UnlockLevel 12 goes to the
                        // tail list, after every level-ready entry, whatever its sort group.
                        if (furnitureDecorateCfg.UnlockLevel > playerLevel)
                        {
                            tempConfigs.Add(furnitureDecorateCfg);
                        }
                        else
                        {
                            showConfigs.Add(furnitureDecorateCfg);
                        }
                    }
                }
            }

            // The two parts are sorted separately, so the comparer never moves a tail entry ahead
            // of a level-ready one.
            showConfigs.Sort(mFurnitureDecorateCfgCompare);
            tempConfigs.Sort(mFurnitureDecorateCfgCompare);
            showConfigs.AddRange(tempConfigs);
        }

        /// <summary>
        /// Collects, across every type, the configs with a Pack whose gift can still be bought,
        /// subject to the level, time-cycle, stall-skin and building rules. Ownership is not
        /// checked, and the list is left in dictionary enumeration order.
        /// </summary>
        private void GetShowGiftConfig()
        {
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            int stallId = giftMeta.StallId;
            int sidebarSkin = stallId > 0 ? giftMeta.GetFurnitureId(stallId) : 0;
            int existSkin = sidebarSkin <= 0 ? 0 : CItem.I(sidebarSkin)?.UseParameter[0] ?? 0;
            int                         playerLevel   = G.Player.GetMeta<BasicMeta>().Level;
            BuildingMeta                buildingMeta  = G.Player.GetMeta<BuildingMeta>();
            TimeCycleMeta               timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();
            mGiftShowList.Clear();
            
            foreach (var furnitureDecorateCfg in CFurnitureDecorate.Instance.Configs.Values)
            {
                if (furnitureDecorateCfg.ShowLevel > playerLevel || furnitureDecorateCfg.UnlockLevel > playerLevel)
                {
                    continue;
                }
                if(furnitureDecorateCfg.ShowTime > 0 &&!timeCycleMeta.IsTimeCycleOpen(furnitureDecorateCfg.ShowTime) )
                {
                    continue;
                }
                if (furnitureDecorateCfg.ShowType == 1 && furnitureDecorateCfg.ID != existSkin)
                {
                    continue;
                }
                if (furnitureDecorateCfg.Building > 0 && (!buildingMeta.IsBuildingUnlocked(furnitureDecorateCfg.Building) || buildingMeta.GetBuildingLevel(furnitureDecorateCfg.Building) < furnitureDecorateCfg.BuildingLv))
                {
                    continue;
                }
                if (furnitureDecorateCfg.Pack > 0)
                {
                    alteria.GiftInfo giftInfo = giftMeta.GetGiftInfoByID(furnitureDecorateCfg.Pack);
                    // Example: a gift with a buy limit of 3 and 3 purchases is left out, while one
                    // with 2 purchases is kept.
                    if (giftInfo != null && giftInfo.GetLimitBuyCount() > giftInfo.purchaseNum)
                    {
                        mGiftShowList.Add(furnitureDecorateCfg);
                    }
                }

            }
        }

        private void Refresh()
        {
            int index = mTabGroupControllerTitleBtn.ActivaIndexGet();
            // A negative active index is treated as no tab, and nothing is refreshed.
            if (index < 0)
            {
                return;
            }
            List<int> types = FurnitureConst.PAGE_TYPES[index];
            FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
           
            // 当类型切换的时候，需要清空之前的选中状态
            if (!ReferenceEquals(mLastSelectType,types))
            {
                furnitureMeta.ClearNewUnlockedFurniture(mLastSelectType);
                // The jump target is dropped only when switching away from an earlier tab; on the
                // first refresh after a show, mLastSelectType is null and the target is kept.
                if (mLastSelectType != null)
                {
                    mSelectFurnitureCfgID = 0;
                }
                mLastSelectType       = types;
            }

            int startItem = 0;
           if (mShowConfigList!=null)
           {
                CFurnitureDecorateCfg furcnfg = CFurnitureDecorate.I(mSelectFurnitureCfgID);
                if (furcnfg != null)
                {
                    mSelectFurnitureCfgID = 0;
                    // If the target config was filtered out of the list, IndexOf returns -1 and
                    // Max turns it into 0, so the list starts at the top.
                    startItem = Mathf.Max(0, mShowConfigList.IndexOf(furcnfg));
                }
            }
            RefreshShop(startItem);
        }

        private void RefreshShop(int startItem)
        {
            int count = mShowConfigList?.Count ?? 0;
            // The count must be set before RefreshCells so that the scroll builds cells for the
            // new list, starting at startItem.
            mLoopScrollRectContent.totalCount = count;
            mLoopScrollRectContent.RefreshCells(startItem);
        }

        protected override void OnDestroyed()
        {
        }

        #endregion

        #region 事件

        /// <summary>
        /// The int and long overloads exist so that events with either argument type can reuse the
        /// same capacity refresh.
        /// </summary>
        private void OnFurniturePlace(long id)
        {
            RefreshFurnitureNum();
        }

        private void OnFurniturePlace(int id)
        {
            RefreshFurnitureNum();
        }

        private void OnJumpToTarget(int cfgID)
        {
            // Only the scroll position changes; the list is not rebuilt, so the target must be in
            // the current tab's list to be scrolled to.
            mSelectFurnitureCfgID = cfgID;
            Refresh();
        }

        private void RefreshFurnitureNum()
        {
            int index = mTabGroupControllerTitleBtn.ActivaIndexGet();
            if (index < 0)
            {
                return;
            }
            List<int> types = FurnitureConst.PAGE_TYPES[index];
            // The room-space panel shows only on tabs whose type list contains 2.
            mGoRoomSpace.SetActive(types.Contains(2));

            FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            int maxCapacity = furnitureMeta.GetCapacity();
            int occupyCapacity = furnitureMeta.GetOccupyCapacity();
            // Example: 29/30 shows as plain text, while 30/30 or 31/30 is wrapped in the #ef8717
            // colour.
            mResourceMaxNum.text = maxCapacity > occupyCapacity ? $"{occupyCapacity}/{maxCapacity}" : UIHelper.WrapHtmlColor($"{occupyCapacity}/{maxCapacity}", "#ef8717") ?? "";
            // This button and OnBtnBtnAddTrigger both use item 2061.
            mBtnBtnAdd.SetActive(UIHelper.CanShowItemObtain(2061));
        }

        private void OnNumericChanged(long numericType, long arg2, long arg3)
        {
            // Only numeric type 1001 refreshes the capacity label; every other type is ignored.
            if (numericType == 1001L)
            {
                RefreshFurnitureNum();
            }
        }
        private void OnBuyGiftSuccess(long giftId, int cfgId)
        {
            mPackUnit.CheckDecorateGiftCfg(giftId, cfgId);
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnFurniturePlace, OnFurniturePlace, this);
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnNumericChanged, OnNumericChanged, this);
            // Display changes and room-expansion completion reuse the OnFurniturePlace overloads,
            // so both only refresh the capacity label.
            EventMgr.I.RegisterEvent<long>(TEventType.OnFurnitureDisplayChange, OnFurniturePlace, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnRoomExpansionFinished,  OnFurniturePlace, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ScrollToTarget, OnJumpToTarget, this);
            EventMgr.I.RegisterEvent<long,int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnPropBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIAttributeAll>(new UIAttributeAllData() { attrType = AttrType.Furniture });
        }
        
        private void OnBtnReturnTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        private void OnBtnBtnAddTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.ShowItemObtain(2061L);
        }

        private void OnAutoLoad()
        {
            // Lookups use full paths under the window's UIRoot.
            mGoRoomSpace = GameObject.FindByFullPath("UIRoot/Root/RoomSpace");
            mGoFurnitureShopUnit = GameObject.FindByFullPath("UIRoot/Root/Content/Viewport/Content/FurnitureShopUnit");
            mGoUIFurnitureShopPackUnit = GameObject.FindByFullPath("UIRoot/Root/UIFurnitureShopPackUnit");
            mTabGroupControllerTitleBtn = GameObject.GetComponent<TabGroupController>("UIRoot/Root/TitleBtn");
            mLoopScrollRectContent = GameObject.GetComponent<LoopScrollRect>("UIRoot/Root/Content");
            mResourceMaxNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("UIRoot/Root/RoomSpace/Num");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "UIRoot/Root/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "UIRoot/Root/RoomSpace/BtnAdd", OnBtnBtnAddTrigger, out mBtnBtnAdd);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "UIRoot/Root/PropBtn", OnBtnPropBtnTrigger, out mBtnPropBtn);
        }
        #endregion
    }
}
