/*
 * Lists ship equipment, and optionally box items, in a looping vertical scroll filtered by a
 * quality tab. ReloadShowEquip builds mList from the player's equipment and storage, sorts it with
 * mComparer, indexes it in mItemDic, and keeps or resets the selection. Scroll cells are filled
 * from mList by RefreshEquipEvent. The selection lives in SelectID: its setter redraws the old and
 * new cells, may clear the new flag, and raises selectEvent. Tab clicks reload the list and report
 * the tab's quality through onTabChange. ShowWearEquip and ShowItem take effect only on the next
 * reload.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using GARBEZO;
using GARBEZO.UI;
using Logic;
using GARBEZO.Localization;
using UnityEngine.EventSystems;

namespace UI
{
	/* Auto Generate By Script
	 * Name : UIEquipWarehouse
	 * Path : Assets/Res/UI/Prefab/Ship/UIEquipWarehouse.prefab
	*/
    [UINodeDescribe(typeof(UIShipEquipMain), "Root/Wearhouse")]
	public class UIEquipWarehouse : UIWidget
	{
		private GameObject mGoUIWarehouseEquip;
		private GameObject mGoEmptyTips;
		
		TabGroupController mTabGroupControllerTabs;
		private UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectEquips;

		public Action<long> selectEvent;
		public Action<int> onTabChange;
		/// <summary>
		/// The equipment fitted on the part chosen by SetSortShip, or 0 when none is fitted. It
		/// marks that cell and is also given to the comparer.
		/// </summary>
		private long mCurShipEquipId = 0;
		/// <summary>
		/// When false, each tab is shown as available only if ShipUtils.CanCompose allows its
		/// quality value.
		/// </summary>
		private bool mShowAllTab = false;
		private int mShipId = 0;
		private int mShipPartId = 0;

		/// <summary>
		/// Lets the owner add to each cell after the default fill.
		/// </summary>
		public Action<UIWarehouseEquipItem, IIDVal> refreshEquipEvent;
		public Action<IIDVal> checkEquipEvent;
		

		public UIEquipWarehouse() {}
		public UIEquipWarehouse(GameObject go)
		{
		    GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoUIWarehouseEquip = mGo.FindByFullPath("Bg_pages/Equips/View/Content/UIWarehouseEquip");
			mGoEmptyTips = mGo.FindByFullPath("Bg_pages/EmptyTips");
			
			mTabGroupControllerTabs = mGo.GetComponent<TabGroupController>("Bg_pages/Tabs");
			mLoopVerticalScrollRectEquips = mGo.GetComponent<LoopVerticalScrollRect>("Bg_pages/Equips");
		}

        LoopScrollHelper mHelper;

		protected override void OnLoad()
		{
			OnAutoLoad();

            // The helper builds cells from the template and calls RefreshEquipEvent for each
            // visible index.
            mHelper = LoopScrollFactory.Create<UIWarehouseEquipItem>(mLoopVerticalScrollRectEquips, mGoUIWarehouseEquip, RefreshEquipEvent);

            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            mTabGroupControllerTabs.AddStyleEvent(ButtonStyle.Lock, OnCheckTab);
            mTabGroupControllerTabs.AddInitItemEvent(OnInitTab);
            // Visibility is refreshed after the events are registered, so OnCheckTab already
            // applies to the first state.
            mTabGroupControllerTabs.RefreshButtonVisible();
		}

        /// <summary>
        /// Maps a tab index to its quality value: index 0 gives 0, which means no quality filter,
        /// and index 5 gives 10. Tab indices must stay within this list.
        /// </summary>
        private static List<int> TabTermCount = new List<int>() {0,1,2,3,4,10 };

        private void OnInitTab(int index, GameObject obj)
        {
            // Each tab's red point is keyed by that tab's quality value.
            RedPointComponentHelper.AddRedPoint(obj, Red.RedPointType.ShipWarehouseTab, TabTermCount[index]);
        }


        private bool OnCheckTab(int index, bool tips)
        {
            if (!mShowAllTab)
            {
                return ShipUtils.CanCompose(TabTermCount[index]);
            }
            return true;
        }


        /// <summary>
        /// 刷新船装备显示，选中框等
        /// </summary>
        private void RefreshEquipEvent(UIWarehouseEquipItem unit, int index)
        {
            // Guards against cells that ask for an index outside the current list, for example
            // after a reload that shortened it.
            if(index < 0 || index >= mList.Count)
                return;

            IIDVal iid = mList[index];
            unit.RefreshWarehouse(iid);
            unit.onClick = OnClickEquipUnit;

            unit.SetSelected(iid.ID == SelectID);
            if (iid is ShipEquipData data)
            {
                // The own-equipment mark applies only to ship equipment whose ID matches a
                // positive mCurShipEquipId.
                unit.SetSelfSignVisible(mCurShipEquipId > 0 && mCurShipEquipId == data.equipId);
            }
			
            refreshEquipEvent?.Invoke(unit, iid);
        }

        /// <summary>
        /// 仓库上方跳转，用于最后关联船武器
        /// </summary>
        public void SetSortShip(int shipId, int shipPartId)
        {
            mShipId = shipId;
            mShipPartId = shipPartId;

            ShipEquipData shipEquipData = G.Player.GetMeta<ShipMeta>().GetShipPartEquipData(mShipId, mShipPartId);
            // A part with no equipment gives null, which becomes 0 through ?. and ??.
            mCurShipEquipId = shipEquipData?.equipId ?? 0;

            // Updates the comparer only; the new order appears on the next ReloadShowEquip.
            if (mComparer != null && mComparer.shipEquipID != mCurShipEquipId)
            {
                mComparer.shipEquipID = mCurShipEquipId;
            }
        }

        public void ChangeTab(int showEquipQuality = 0)
        {
            // A value of -1 reruns the current tab's click handler, reloading the list without
            // switching tabs.
            if (showEquipQuality == -1)
            {
                OnClickTab(mTabGroupControllerTabs.ActivaIndexGet());
                return;
            }

            // IndexOf returns -1 for an unknown quality, which is raised to 0: a quality of 10
            // selects index 5, and 7 selects index 0.
            int index = UnityEngine.Mathf.Max(TabTermCount.IndexOf(showEquipQuality),0);
            
            mTabGroupControllerTabs.SwitchTab(index, true);
        }

        public int CurTab { get { return mTabGroupControllerTabs.ActivaIndexGet(); } }

        public void SetSelectEquip(long selectId)
		{
			// IDs of 0 or below are ignored and the current selection is kept. A real change goes
			// through the SelectID setter and its side effects.
			SelectID = selectId > 0 ? selectId : SelectID;		
		}

		public void ReloadEquip()
		{
			ReloadShowEquip();

			// The scroll count must be updated after the list is rebuilt, or the cells would index
			// the old length.
			mLoopVerticalScrollRectEquips.totalCount = mList.Count;
			mLoopVerticalScrollRectEquips.RefreshCells();
			mGoEmptyTips.SetActive(mList.Count == 0);
		}

		public void RefreshCurShipEquip()
		{
			// Redraws the visible cells from the current mList without rebuilding it.
			mLoopVerticalScrollRectEquips.RefreshCells();
		}

		public void RefreshItem(long id)
		{
			// IDs not in the list, including the initial -1 and the empty 0, are ignored.
			int index = mList.FindIndex(p => p.ID == id);
			if (index < 0)
			{
				return;
			}
			mHelper.Refresh(index);
		}

		/// <summary>
		/// Searches forward from the item after the current one, then wraps from the start up to
		/// just before it. With 5 items and index 3 selected, it checks 4, 0, 1 and 2. Entries that
		/// are not ship equipment are skipped. If nothing matches, the selection stays.
		/// </summary>
		public void MoveNext(Func<ShipEquipData,bool> check)
		{
			int index = mList.FindIndex(p => p.ID == SelectID);
			if (index < 0)
			{
				return;
			}

			for (int i = index + 1; i < mList.Count; i++)
			{
				ShipEquipData data = mList[i] as ShipEquipData;
				if(data!=null && check(data))
				{
					ChangeSelectEquip(data.equipId);
					return;
				}
			}

			for (int i = 0; i < index; i++)
			{
				ShipEquipData data = mList[i] as ShipEquipData;
				if(data!=null && check(data))
				{
					ChangeSelectEquip(data.equipId);
					return;
				}
			}

		}

		
		/// <summary>
		/// Starts at -1, so the first reload always picks a selection. After a reload of an empty
		/// list it is 0.
		/// </summary>
		private long mSelectID = -1;
        private long SelectID 
		{
            get => mSelectID;
            set
            {
                if (mSelectID != value)
                {
                    long orginSelect = mSelectID;
                    mSelectID = value;
					// mSelectID is already assigned, so SelectData here returns the newly selected
					// entry.
					if(SelectData is ShipEquipData shipEquipData && shipEquipData.isNew)
					{
						G.Player.GetMeta<ShipMeta>().ReqChangeShipEquipIsNew(shipEquipData.equipId);
					}
					
                    // Both the old and new cells are redrawn so the selection frame moves.
                    RefreshItem(orginSelect);
                    RefreshItem(value);
                    selectEvent?.Invoke(mSelectID);
                }
            }
        }

		/// <summary>
		/// mList order drives the scroll indices, and mItemDic indexes the same entries by ID for
		/// SelectData. Both are rebuilt together in ReloadShowEquip.
		/// </summary>
		List<IIDVal> mList = new List<IIDVal>();
		Dictionary<long, IIDVal> mItemDic = new  Dictionary<long, IIDVal>();
		
		private ShipEquipIDComparer mComparer = new ShipEquipIDComparer();
        public void ReloadShowEquip()
        {
	        int tab = GetEquipQualityTab();
	        mList.Clear();
	        IReadOnlyDictionary<long, ShipEquipData> equips = G.Player.GetMeta<ShipMeta>().Equips;
	        

	        // Tab 0 takes every quality. Fitted equipment (equipedShipId above 0) is included only
	        // when ShowWearEquip is true.
	        if (tab == 0)
	        {
		        if (ShowWearEquip)
		        {
			        mList.AddRange(equips.Values);
		        }
		        else
		        {
			        foreach (var value in equips)
			        {
				        if (value.Value.equipedShipId <= 0)
				        {
					        mList.Add(value.Value);
				        }
			        }
		        }
	        }
	        else
	        {
		        foreach (var value in equips)
		        {
			        CShipEquipCfg cfg = CShipEquip.I(value.Value.cfgId);
			        // Equipment whose config lookup returns null is left out of every quality tab.
			        if (cfg != null && cfg.EquipQuality == tab)
			        {
				        if (ShowWearEquip || value.Value.equipedShipId <= 0)
				        {
					        mList.Add(value.Value);
				        }
			        }
		        }
	        }

	        if (ShowItem)
	        {
		        StorageMeta storageMeta = G.Player.GetMeta<StorageMeta>();
		        ShipUtils.ForeachShipBoxItemIDs(tab, id =>
		        {
			        var itemData = storageMeta.GetItemDataByConfigID(id);
			        // Only box items with a positive quantity are listed.
			        if (itemData != null && itemData.Val > 0)
			        {
				        mList.Add(itemData);
			        }
			        return false;
		        });
	        }
			
	        // Sorting runs after the items are added, so items and equipment are ordered together
	        // by one comparer.
	        mList.Sort(mComparer);

	        mItemDic.Clear();
	        foreach (IIDVal iidVal in mList)
	        {
		        // The indexer is used, so a duplicate ID keeps the last entry rather than
		        // throwing.
		        mItemDic[iidVal.ID] = iidVal;
	        }
			
	        // The selection is kept if it is still listed. Otherwise it moves to the first entry,
	        // or to 0 for an empty list, through the setter.
	        if (SelectID <= 0 || mList.FindIndex(p => p.ID == SelectID) < 0)
	        {
		        SelectID = mList.Count > 0 ? mList[0].ID : 0;
	        }
		}

        public void ChangeSelectEquip(long selectId)
        {
            if (SelectID != selectId)
            {
                SelectID = selectId;
                selectEvent?.Invoke(selectId);
            }
        }

        public int GetEquipQualityTab()
        {
            // A negative index means no active tab and is treated as quality 0, which shows
            // everything.
            int index = mTabGroupControllerTabs.ActivaIndexGet();
            if (index >= 0)
            {
                return TabTermCount[index];
            }

            return 0;
        }

        private void OnClickTab(int index)
        {
	        // The list is rebuilt before onTabChange, so listeners see the new contents.
	        ReloadShowEquip();
	        onTabChange?.Invoke(TabTermCount[index]);
	        
	        mLoopVerticalScrollRectEquips.totalCount = mList.Count;
	        mLoopVerticalScrollRectEquips.RefreshCells(true);
	        mGoEmptyTips.SetActive(mList.Count == 0);
	        
        }

        private void OnClickEquipUnit(UIWarehouseEquipItem equip)
		{
			// Clicking the already selected cell does nothing.
			if (equip != null && equip.mIDVal.ID != SelectID)
			{
				ChangeSelectEquip(equip.mIDVal.ID) ;
			}
		}

		
		public IIDVal SelectData
		{
			get
			{
				// IDs of 0 or -1 give null, and an ID missing from mItemDic also gives null.
				if (SelectID <= 0)
				{
					return null;
				}
				return mItemDic.GetValueOrDefault(SelectID);
			}
		}
		public ShipEquipData SelectShipEquip { get { return SelectData as ShipEquipData; } }
		public ItemData SelectItemData { get { return SelectData as ItemData; } }
		
		public bool ShowAllTab
		{
			get
			{
				return mShowAllTab;
			}
			set
			{
				// Tab visibility is refreshed only on a real change, so OnCheckTab's rule is
				// reapplied.
				if (mShowAllTab != value)
				{
					mShowAllTab = value;
					mTabGroupControllerTabs.RefreshButtonVisible();
				}
			}
		}

		/// <summary>
		/// Both flags are read only by ReloadShowEquip.
		/// </summary>
		public bool ShowWearEquip { get; set; }
		public bool ShowItem { get; set; }
	}
}
