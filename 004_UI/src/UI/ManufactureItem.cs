/*
 * Shows one blueprint card in a crafting list. The card carries the produced item's name, tier,
 * icon and backgrounds, a timed "new" badge, a material list or a progress bar, a building or
 * worker requirement hint, the count of queued orders and the stored count of the item. Show
 * stores the MFItemData and calls RefreshView, which resolves the blueprint and item configs and
 * branches on the blueprint state and the building-level check. Game events re-run either the full
 * refresh or only the part they affect. Clicking the card tries to queue an order through
 * ManufactureMeta.AddOrder and routes each failure code to a dialog, a tip or a jump. OnLoad must
 * run before Show, because it binds the child nodes and the material row controller that reads
 * mCosts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using alteria;
using GameCommon.Const;
using GameCommon.Cfg;
using GameEvent;
using GameCommon;

namespace UI
{
	public class ManufactureItem : UIWidget
	{
		/// <summary>
		/// Material rows for the card, rebuilt by ShowSource and read by index in
		/// ProvideSourceData, so the child count set from it must stay equal to its length.
		/// </summary>
		List<(int, int, int)> mCosts = new List<(int, int, int)>();
		
		GameObject mGoResourceContent;
		GameObject mGoMFNeedItem;
		GameObject mGoContent;
		GameObject mGoUnlock;
		GameObject mGoLock;
		GameObject mGoSelect;
		GameObject mGoBagNum;
		GameObject mGoWorkers;
		GameObject mGoCraftingNum;
		GameObject mGoBottom;
		GameObject mGoNew;
		
		GARBEZOText mTextTier;
		GARBEZOText mTextProgress;
		GARBEZOImage mImageNextIcon;
		GARBEZOText mTextName;
		GARBEZOImage mImageItemIcon;
		GARBEZOImage mImageBgUnlock;
		GARBEZOText mTextUnlockNum;
		GARBEZOImage mImageWorkerIcon;
		GARBEZOImage mImageCraftNum;
		GARBEZOText mTextCraftNum;
		GARBEZOText mTextBagNum;
		GARBEZOText mTextWorkerLvTip;
		GARBEZOText mTextWorkerLv;
		GARBEZOText mTextUnlockDesc;
		GARBEZOImage mImagePreIcon;
		GARBEZOImage mImageBgLocked;
		GARBEZOImage mImageNameBgUnlock;
		GARBEZOImage mImageNameBgLocked;
		GARBEZOImage mImageItemBgLocked;
		GARBEZOImage mImageItemBgUnlock;
		Slider mProgressBar;
		GARBEZOImage mImageBottomBpBg;
		GARBEZOImage mImageNameBgMaster;
		GARBEZOImage mImageBgMaster;

		GameObject mBtnFavorite;
		GameObject mBtnItem;
		GameObject mBtnInfo;
		
		private ChildGroupController mChildGroupController;
		
		private MFItemData mData;
		
		/// <summary>
		/// Tween that hides the "new" badge after a delay; UnregisterEvent kills it so its callback
		/// stops touching mGoNew.
		/// </summary>
		private Sequence mSequence;
		public ManufactureItem()
		{
		}

		public ManufactureItem(GameObject go): this()
		{
			this.GameObject = go;
		}
		
		/// <summary>
		/// Each node is found by its full hierarchy path, so renaming or moving a node in the
		/// prefab leaves the matching field unresolved; the three click handlers are wired here as
		/// well.
		/// </summary>
		void OnAutoLoad()
		{
			mGoResourceContent = mGo.FindByFullPath("Item/UnLock/Content/Viewport/ResourceContent");
			mGoMFNeedItem = mGo.FindByFullPath("Item/UnLock/Content/Viewport/ResourceContent/MFNeedItem");
			mGoContent = mGo.FindByFullPath("Item/UnLock/Content");
			mGoUnlock = mGo.FindByFullPath("Item/UnLock/Bottom/Unlock");
			mGoLock = mGo.FindByFullPath("Item/UnLock/Bottom/Lock");
			mGoSelect = mGo.FindByFullPath("Item/Select");
			mGoBagNum = mGo.FindByFullPath("Item/UnLock/BagNum");
			mGoWorkers = mGo.FindByFullPath("Item/UnLock/Workers");
			mGoCraftingNum = mGo.FindByFullPath("Item/UnLock/CraftingNum");
			mGoBottom = mGo.FindByFullPath("Item/UnLock/Bottom");
			mGoNew = mGo.FindByFullPath("Item/New");
			
			mTextTier = mGo.GetComponent<GARBEZOText>("Item/UnLock/Tier/txt");
			mTextProgress = mGo.GetComponent<GARBEZOText>("Item/UnLock/Bottom/Unlock/txt");
			mImageNextIcon = mGo.GetComponent<GARBEZOImage>("Item/UnLock/Bottom/Unlock/Icon");
			mTextName = mGo.GetComponent<GARBEZOText>("Item/UnLock/Name/txt");
			mImageItemIcon = mGo.GetComponent<GARBEZOImage>("Item/UnLock/ItemIcon/Item");
			mImageBgUnlock = mGo.GetComponent<GARBEZOImage>("Item/UnLock/BgUnlock");
			mTextUnlockNum = mGo.GetComponent<GARBEZOText>("Item/UnLock/Bottom/Lock/UnlockNum");
			mImageWorkerIcon = mGo.GetComponent<GARBEZOImage>("Item/UnLock/Workers/Icon/Worker");
			mImageCraftNum = mGo.GetComponent<GARBEZOImage>("Item/UnLock/CraftingNum/Bg3");
			mTextCraftNum = mGo.GetComponent<GARBEZOText>("Item/UnLock/CraftingNum/txt");
			mTextBagNum = mGo.GetComponent<GARBEZOText>("Item/UnLock/BagNum/txt");
			mTextWorkerLvTip = mGo.GetComponent<GARBEZOText>("Item/UnLock/Workers/Desc/txt");
			mTextWorkerLv = mGo.GetComponent<GARBEZOText>("Item/UnLock/Workers/Icon/Level/txt");
			mTextUnlockDesc = mGo.GetComponent<GARBEZOText>("Item/UnLock/Bottom/Unlock/UnlockDesc");
			mImagePreIcon = mGo.GetComponent<GARBEZOImage>("Item/UnLock/Bottom/Unlock/PreIcon");
			mImageBgLocked = mGo.GetComponent<GARBEZOImage>("Item/UnLock/BgLocked");
			mImageNameBgUnlock = mGo.GetComponent<GARBEZOImage>("Item/UnLock/Name/NameBgUnlock");
			mImageNameBgLocked = mGo.GetComponent<GARBEZOImage>("Item/UnLock/Name/NameBgLocked");
			mImageItemBgLocked = mGo.GetComponent<GARBEZOImage>("Item/UnLock/ItemIcon/ItemBgLocked");
			mImageItemBgUnlock = mGo.GetComponent<GARBEZOImage>("Item/UnLock/ItemIcon/ItemBgUnlock");
			mProgressBar = mGo.GetComponent<Slider>("Item/UnLock/Bottom/Unlock/Slider");
			mImageBottomBpBg = mGo.GetComponent<GARBEZOImage>("Item/UnLock/Bottom/Unlock/IconBg");
			mImageNameBgMaster = mGo.GetComponent<GARBEZOImage>("Item/UnLock/Name/NameBgMaster");
			mImageBgMaster = mGo.GetComponent<GARBEZOImage>("Item/UnLock/BgMaster");
			
			mBtnFavorite = mGo.FindByFullPath("Item/UnLock/Favorite");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnFavorite, OnBtnFavoriteTrigger, false);
			
			mBtnItem = mGo.FindByFullPath("Item");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnItem, OnBtnItemTrigger, false);
			
			mBtnInfo = mGo.FindByFullPath("Item/UnLock/Bottom/Info");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnInfo, OnBtnInfoTrigger, false);
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			// The row controller is bound to the ResourceContent node, and each MFNeedItem row it
			// refreshes is filled by ProvideSourceData with that row's index.
			mChildGroupController = ChildGroupController.Get(mGoResourceContent);
			mChildGroupController.AddRefreshBarEvent<MFNeedItem>(ProvideSourceData);
		}

		/// <summary>
		/// SetData must come before RefreshView because every refresh step reads mData; the object
		/// name carries the blueprint ID, so ID 1001 gives ManufactureItem_1001.
		/// </summary>
		public void Show(MFItemData blueprintData)
		{
			Show();
			GameObject.name = $"ManufactureItem_{blueprintData.bpCfgID}";
			SetData(blueprintData);
			RefreshView();
		}

		protected override void OnShow()
		{
		}

		protected override void OnHide()
		{
			// Stops the countdown that ShowMakingNum starts on the crafting-count text, so it no
			// longer updates the hidden card.
			UIHelper.StopTiming(mTextCraftNum);
		}
		
		protected override void RegisterEvent()
		{
			// Order events redraw only the crafting count and storage changes only the stored
			// count, while the last three events redraw the whole card.
			base.RegisterEvent();
			EventMgr.I.RegisterEvent(TEventType.AddOrder, OnAddOrder, this);
			EventMgr.I.RegisterEvent(TEventType.CancelOrder, OnCancelOrder, this);
			EventMgr.I.RegisterEvent(TEventType.OnBPTaskRefresh, OnBPTaskRefresh, this);
			EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
			EventMgr.I.RegisterEvent(TEventType.OnFastSelectAndBuy, OnFastSelectAndBuy, this);
			EventMgr.I.RegisterEvent(TEventType.OnMakeItemCostResHalfNumChanged, OnMakeItemCostResHalfNum, this);
		}
		
		protected override void UnregisterEvent()
		{
			// One call drops every handler registered with this widget as owner.
			EventMgr.I.UnregisterEvent(this);
			mSequence?.Kill();
		}
		
		/// <summary>
		/// The set of changed IDs is not consulted: any storage change re-resolves the configs and
		/// re-reads this blueprint's item count, and it logs and stops if either config is missing.
		/// </summary>
		private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
		{
			var blueprintCfg = CBlueprints.I(mData.bpCfgID);
			if (blueprintCfg == null)
			{
				D.I?.ErrorFormat("Can not find blueprint by ID {0}", mData.bpCfgID);
				return;
			}
			var itemCfg = CItem.I(blueprintCfg.ItemLink);
			if (itemCfg == null)
			{
				D.I?.ErrorFormat("Can not find item by ID {0}", blueprintCfg.ItemLink);
				return;
			}
			ShowHaveNum(itemCfg);
		}
		
		private void OnAddOrder()
		{
			ShowMakingNum();
		}
		
		private void OnCancelOrder()
		{
			ShowMakingNum();
		}
		
		
		private void OnBPTaskRefresh()
		{
			// A null mData means Show has not run yet, and inactive cards are skipped; they redraw
			// on their next Show.
			if (mData != null && mGo.activeSelf)
			{
				RefreshView();
			}
		}

		private void OnFastSelectAndBuy()
		{
			if (mData != null && mGo.activeSelf)
			{
				RefreshView();
			}
		}
		
		private void OnMakeItemCostResHalfNum()
		{
			if (mData != null && mGo.activeSelf)
			{
				RefreshView();
			}
		}
		
		public void SetData(MFItemData blueprintData)
		{
			mData = blueprintData;
		}

		public void SetSelect(bool select)
		{
			// Only toggles the highlight node; the card's own data is untouched.
			mGoSelect.SetActive(select);
		}
		
		/// <summary>
		/// Needs mData to be set. If the blueprint or item config is missing, it logs an error and
		/// returns, leaving the previous content on screen.
		/// </summary>
		public void RefreshView()
		{
			var blueprintCfg = CBlueprints.I(mData.bpCfgID);
			if (blueprintCfg == null)
			{
				D.I?.ErrorFormat("Can not find blueprint by ID {0}", mData.bpCfgID);
				return;
			}
			var itemCfg = CItem.I(blueprintCfg.ItemLink);
			if (itemCfg == null)
			{
				D.I?.ErrorFormat("Can not find item by ID {0}", blueprintCfg.ItemLink);
				return;
			}
			
			//头顶
			mTextName.text = itemCfg.Name;
			mTextTier.text = $"{itemCfg.Tier}";
			mImageItemIcon.SetImageWithDisplayKey(itemCfg.DKIcon);
			
			mImageItemBgUnlock.SetImageWithDisplayKey(blueprintCfg.DKCircleBg);
			mImageBgUnlock.SetImageWithDisplayKey(blueprintCfg.BgUnlock);
			mImageBgMaster.SetImageWithDisplayKey(blueprintCfg.BgMaster);
			
			//检查新建
			if (Logic.G.Player.GetMeta<Logic.ManufactureMeta>().AcquireBlueprintTime.TryGetValue(mData.bpCfgID,
				    out var acquireTime))
			{
				// Times are compared in milliseconds, with NewBPTipsTime in seconds. For
				// NewBPTipsTime 10, acquired at 5000 and now 12000: 5000 + 10000 - 12000 = 3000 >
				// 0, so the badge shows. The tween then waits the full NewBPTipsTime seconds
				// counted from this refresh.
				if (acquireTime + CConstCfg.Instance.NewBPTipsTime*1000 - GameCommon.GameTime.Time > 0)
				{
					mGoNew.SetActive(true);
					mSequence = DOTween.Sequence();
					mSequence.AppendInterval(CConstCfg.Instance.NewBPTipsTime).AppendCallback(()=>
					{
						mGoNew.SetActive(false);
					});
				}
				else
				{
					mGoNew.SetActive(false);
				}
			}
			else
			{
				mGoNew.SetActive(false);
			}
			
			//建筑等级检查
			var err = Logic.G.Player.GetMeta<Logic.ManufactureMeta>().CheckMakeBuildingLevel(blueprintCfg.ID);
			// err gates the layout. In the acquired states, true shows materials and the progress
			// bar, and false shows the worker requirement hint instead.
			switch(mData.status)
			{
				case BlueprintState.Unacquired:
				{
					// A non-zero FromID means a prerequisite blueprint exists. The bar then tracks
					// that prerequisite, the worker hint appears only when there is no
					// prerequisite and err is false, and materials stay hidden in this state.
					var wait = blueprintCfg.FromID != 0;
					ShowItemBg(MFStatus.Grey);
					ShowSource(false, blueprintCfg);
					ShowBar(wait);
					ShowWorker(!wait && !err);
					break;
				}
				case BlueprintState.Unlocked:
				case BlueprintState.Acquired:
				case BlueprintState.Skillful:
				{
					// The master look is decided by the meta query, not by the Skillful status
					// value, so an Unlocked or Acquired entry can still get the master background.
					var skillful = Logic.G.Player.GetMeta<Logic.ManufactureMeta>().IsSkillfulByID(mData.bpCfgID);
					if(skillful)
					{
						ShowItemBg(MFStatus.Master);
					}
					else
					{
						ShowItemBg(MFStatus.Normal);
					}
					ShowSource(err, blueprintCfg);
					ShowBar(err);
					ShowWorker(!err);
					break;
				}
			}
			//底部
			ShowMakingNum();
			ShowHaveNum(itemCfg);
		}
		
		/// <summary>
		/// The three background sets are mutually exclusive. Grey alone also shows the prerequisite
		/// icon and the unlock description.
		/// </summary>
		private void ShowItemBg(MFStatus status)
		{
			switch (status)
			{
				case MFStatus.Grey:
					mImageBgUnlock.gameObject.SetActive(false);
					mImageBgLocked.gameObject.SetActive(true);
					mImageBgMaster.gameObject.SetActive(false);
					mImageItemBgUnlock.gameObject.SetActive(false);
					mImageItemBgLocked.gameObject.SetActive(true);
					mImageNameBgUnlock.gameObject.SetActive(false);
					mImageNameBgLocked.gameObject.SetActive(true);
					mImageNameBgMaster.gameObject.SetActive(false);
					mImagePreIcon.gameObject.SetActive(true);
					mTextUnlockDesc.gameObject.SetActive(true);
					break;
				case MFStatus.Normal:
					mImageBgUnlock.gameObject.SetActive(true);
					mImageBgLocked.gameObject.SetActive(false);
					mImageBgMaster.gameObject.SetActive(false);
					mImageItemBgUnlock.gameObject.SetActive(true);
					mImageItemBgLocked.gameObject.SetActive(false);
					mImageNameBgUnlock.gameObject.SetActive(true);
					mImageNameBgLocked.gameObject.SetActive(false);
					mImageNameBgMaster.gameObject.SetActive(false);
					mImagePreIcon.gameObject.SetActive(false);
					mTextUnlockDesc.gameObject.SetActive(false);
					break;
				case MFStatus.Master:
					mImageBgUnlock.gameObject.SetActive(false);
					mImageBgLocked.gameObject.SetActive(false);
					mImageBgMaster.gameObject.SetActive(true);
					mImageItemBgUnlock.gameObject.SetActive(true);
					mImageItemBgLocked.gameObject.SetActive(false);
					mImageNameBgUnlock.gameObject.SetActive(false);
					mImageNameBgLocked.gameObject.SetActive(false);
					mImageNameBgMaster.gameObject.SetActive(true);
					mImagePreIcon.gameObject.SetActive(false);
					mTextUnlockDesc.gameObject.SetActive(false);
					break;
			}
		}

		//师傅等级不足
		private void ShowWorker(bool show)
		{
			mGoWorkers.SetActive(show);
			if (!show)
			{
				return;
			}
			var cfg = CBlueprints.I(mData.bpCfgID);
			foreach (var build in cfg.BuildingLevels)
			{
				var level = Logic.G.Player.GetMeta<Logic.BuildingMeta>().GetBuildingLevel(build.Key);
				if (level < build.Value)
				{
					var buildCfg = Logic.G.Player.GetMeta<Logic.BuildingMeta>().GetBuildingCfg(build.Key);
					mTextWorkerLvTip.text = LocalizationMgr.Format("Text_Workers_Require", build.Value, LocalizationMgr.Get(buildCfg.Name));
					mTextWorkerLv.text = $"{level}";
					mImageWorkerIcon.SetImageWithDisplayKey(CHero.I(buildCfg.HeroID).DKHeadIcon);
					break;
				}
			}
		}
		
		/// <summary>
		/// Only materials whose second element is positive are kept. The row list is then resized
		/// to that count, and rows read their data back through ProvideSourceData.
		/// </summary>
		private void ShowSource(bool show, CBlueprintsCfg bpCfg)
		{
			mGoContent.SetActive(show);
			if (!show)
			{
				return;
			}
			var sources = Logic.G.Player.GetMeta<Logic.ManufactureMeta>().GetMakeMaterials(bpCfg.ID);
			mCosts = sources.Values.Where(pair => pair.Item2 > 0).ToList();
			mChildGroupController.RefreshChildCount(mCosts.Count);
		}
		
		/// <summary>
		/// Unlocked, Acquired and Skillful all use the next-upgrade progress bar; Unacquired uses
		/// the prerequisite progress bar.
		/// </summary>
		private void ShowBar(bool show)
		{
			mGoBottom.SetActive(show);
			if (!show)
			{
				return;
			}
			switch (mData.status)
			{
				case BlueprintState.Unacquired:
					ShowUnacquiredBar();
					break;
				case BlueprintState.Unlocked:
				case BlueprintState.Acquired:
				case BlueprintState.Skillful:
					ShowUnlockedBar();
					break;
			}
		}

		//未解锁
		private void ShowUnacquiredBar()
		{
			mGoLock.SetActive(false);
			mGoUnlock.SetActive(true);
			mBtnInfo.SetActive(false);
			mImageBottomBpBg.gameObject.SetActive(false);
			mImageNextIcon.gameObject.SetActive(false);
			mTextUnlockDesc.gameObject.SetActive(true);
			
			//当前解锁进度，目前只有前置蓝图解锁进度
			var curBPCfg = CBlueprints.I(mData.bpCfgID);
			var fromData = Logic.G.Player.GetMeta<Logic.ManufactureMeta>().GetBlueprintByID(curBPCfg.FromID);
			var fromBpCfg = CBlueprints.I(curBPCfg.FromID);
			var needNum = 0;
			// The first matching upgrade step wins; needNum stays 0 if no step of the prerequisite
			// rewards this blueprint.
			foreach (var craftingData in fromBpCfg.CraftingUpDatas.Values)
			{
				//目前解锁类型只有解锁，前置蓝图需要在下一级的Rwd中才可以解锁
				if (craftingData.Type == (int)ManufatureConst.CraftingUpgradeType.UnlockBlueprint&&craftingData.Rwd.Contains(curBPCfg.ID))
				{
					needNum = craftingData.Need;
					break;
				}
			}
			var curNum = fromData?.totalCount ?? 0;
			mProgressBar.value = (float)curNum / (float)needNum;
			mTextProgress.text = $"{curNum}/{needNum}";
			var name = LocalizationMgr.Get(CItem.I(fromBpCfg.ItemLink).Name);
			mTextUnlockDesc.text = LocalizationMgr.Format("Text_Craft_Unlock_Num", needNum, name);
			
			//解锁图片
			var icon =CItem.I(fromBpCfg.ItemLink).DKIcon;
			mImagePreIcon.SetImageWithDisplayKey(icon);
		}
		
		//已解锁蓝图，未产蓝图
		private void ShowAcquiredBar()
		{
			mGoLock.SetActive(true);
			mGoUnlock.SetActive(false);
			mBtnInfo.SetActive(true);
			
			//当前蓝图解锁进度
			mImageBottomBpBg.gameObject.SetActive(false);
			mImagePreIcon.gameObject.SetActive(false);
			mImageNextIcon.gameObject.SetActive(false);
			mTextUnlockDesc.gameObject.SetActive(false);
		}
		
		//已产蓝图
		private void ShowUnlockedBar()
		{
			mGoLock.SetActive(false);
			mGoUnlock.SetActive(true);
			mBtnInfo.SetActive(true);
			
			//当前蓝图解锁进度，目前只有解锁蓝图
			mImagePreIcon.gameObject.SetActive(false);
			mImageNextIcon.gameObject.SetActive(true);
			mTextUnlockDesc.gameObject.SetActive(false);
			var curBPCfg = CBlueprints.I(mData.bpCfgID);
			var curData = Logic.G.Player.GetMeta<Logic.ManufactureMeta>().GetBlueprintByID(curBPCfg.ID);
			//获取当前等级进度，寻找下一个可达成的
			var curLevel = 0;
			// curLevel becomes the highest consecutive level whose Need is covered. With Needs 10,
			// 30 and 60 and a totalCount of 35, levels 1 and 2 pass and level 3 stops the loop, so
			// curLevel is 2 and the next level is 3.
			for (var i = 1; i <= curBPCfg.CraftingUpDatas.Count; i++)
			{
				var data = curBPCfg.CraftingUpDatas[i];
				if (curData.totalCount - data.Need < 0)
				{
					break;
				}

				curLevel = i;
			}

			var nextLevel = curLevel + 1;
			//满级
			if (nextLevel > curBPCfg.CraftingUpDatas.Count)
			{
				// Past the last step the bar is full, and both the text and the reward icon are
				// cleared.
				mImageNextIcon.gameObject.SetActive(false);
				mImageBottomBpBg.gameObject.SetActive(false);
				mProgressBar.value = 1f;
				mTextProgress.text = "";
			}
			else
			{
				// The reward icon depends on the upgrade type. Unlock steps use the item icon of
				// the first rewarded blueprint. Source and component reductions use the icon of
				// the first rewarded item. Value, time and quality steps use fixed keys from
				// CraftingUpgradeTypeDicIconDK, and any other type gives an empty key.
				var nextLevelData = curBPCfg.CraftingUpDatas[nextLevel];
				//展示双倍或者解锁配方
				var icon = nextLevelData.Type switch 
				{
					(int)ManufatureConst.CraftingUpgradeType.UnlockBlueprint => CItem
						.I(CBlueprints.I(nextLevelData.Rwd.First()).ItemLink)
						.DKIcon,
					(int)ManufatureConst.CraftingUpgradeType.Appreciation =>
						ManufatureConst.CraftingUpgradeTypeDicIconDK[ManufatureConst.CraftingUpgradeType.Appreciation],
					(int)ManufatureConst.CraftingUpgradeType.TimeReduction =>
						ManufatureConst.CraftingUpgradeTypeDicIconDK[ManufatureConst.CraftingUpgradeType.TimeReduction],
					(int)ManufatureConst.CraftingUpgradeType.SourceReduction => CItem
						.I(nextLevelData.Rwd.First()).DKIcon,
					(int)ManufatureConst.CraftingUpgradeType.ComponentReduction => CItem
						.I(nextLevelData.Rwd.First()).DKIcon,
					(int)ManufatureConst.CraftingUpgradeType.QualityIncrease =>
						ManufatureConst.CraftingUpgradeTypeDicIconDK[ManufatureConst.CraftingUpgradeType
							.QualityIncrease],
					_ => ""
				};
				
				// The icon backing frame appears only when the next reward unlocks a blueprint.
				mImageBottomBpBg.gameObject.SetActive(nextLevelData.Type == (int)ManufatureConst.CraftingUpgradeType.UnlockBlueprint);
				mImageNextIcon.SetImageWithDisplayKey(icon);
				var curNum = curData.totalCount;
				var needNum = nextLevelData.Need;
				// Continuing the earlier example, curNum is 35 - 30 = 5 and needNum is 60 - 30 =
				// 30, so the text reads "5/30" with the bar near 0.17. At level 0 the raw totals
				// are used, so a totalCount of 4 against Need 10 reads "4/10".
				if (curLevel > 0)
				{
					curNum = curData.totalCount - curBPCfg.CraftingUpDatas[curLevel].Need;
					needNum = nextLevelData.Need - curBPCfg.CraftingUpDatas[curLevel].Need;
				}
				mProgressBar.value = (float)curNum / (float)needNum;
				mTextProgress.text = $"{curNum}/{needNum}";
			}
		}
		
		//正在制作，固定显示队列中的第一个
		private void ShowMakingNum()
		{
			// The previous countdown is stopped first, so repeated order events never leave two
			// timers on the same text.
			UIHelper.StopTiming(mTextCraftNum);
			var orderTasks = Logic.G.Player.GetMeta<Logic.ManufactureMeta>().GetAllUnfinishedOrderTasks();
			var curTasks = orderTasks.Where(taskData => taskData.cfgID == mData.bpCfgID).ToList();
			
			if (curTasks.Count == 0)
			{
				mGoCraftingNum.SetActive(false);
				return;
			}
			mGoCraftingNum.SetActive(true);
			mTextCraftNum.text = $"{curTasks.Count}";
			// The fill is reset on every call. It stays at 0 unless the first queued task is
			// currently Making and has not yet passed its finish time.
			mImageCraftNum.fillAmount = 0;
			
			var firstTaskData = curTasks[0];

			if (firstTaskData.orderState != OrderState.Making || firstTaskData.finishTime <= GameTime.Time)
			{
				return;
			}
			
			// The timer runs until the first task's finishTime, and its formatter sets the fill to
			// elapsed time over durationTime, clamped at zero before the start. Starting at 1000
			// with a duration of 4000, the fill is 0.5 at 3000. The count text uses the list
			// captured here, so order events must call this method again to update it.
			UIHelper.StartTiming(mTextCraftNum, firstTaskData.finishTime,
				null, "", true, null, time =>
				{
					var passTime = GameTime.Time - firstTaskData.startTime;
					if (passTime < 0)
					{
						passTime = 0;
					}
					var fill = (float)passTime / (float)firstTaskData.durationTime;
					mImageCraftNum.fillAmount = fill;
					return $"{curTasks.Count}";
				}, true, 0.1f, null, 1);
		}
		
		//储物箱中图纸的原品数量
		private void ShowHaveNum(CItemCfg itemCfg)
		{
			// Only White-quality copies are counted, and the badge is hidden when the count is
			// zero.
			var num = Logic.G.Player.GetMeta<Logic.StorageMeta>()
				.GetItemNum(itemCfg.ID, ItemQualityType.White, true);
			mTextBagNum.text = $"{num}";
			mGoBagNum.SetActive(num > 0);
		}
		
		/// <summary>
		/// Called by the row controller for each row. A negative index is ignored; any other index
		/// must fall within mCosts.
		/// </summary>
		private void ProvideSourceData(int index, MFNeedItem model)
		{
			//index可能为-1
			if (index < 0)
			{
				return;
			}
			var costInfo = mCosts[index];
			model.SetData(costInfo);
		}
		
		/// <summary>
		/// When the click carries CustomPointerEventData, its CustomData is treated as guide data:
		/// the guide flag and extra value are copied, and the part after the first "|" in
		/// guideExtraData is parsed as the quality type. The click then runs three checks in order:
		/// building levels for missing, Unacquired or Acquired blueprints; a full queue; and
		/// finally AddOrder.
		/// </summary>
		private void OnBtnItemTrigger(GameObject arg0, PointerEventData arg1)
		{
			var customPointerEventData = arg1 as CustomPointerEventData;

			var isGuide = false;
			var qualityType = alteria.ItemQualityType.White;
			int guideExtra = 0;
			if (customPointerEventData != null)
			{
				var guideData = (GuideCustomData)customPointerEventData.CustomData;
				isGuide = guideData.isGuide;
				guideExtra = guideData.guideExtra;
				var paraArray = guideData.guideExtraData.Split("|");
				if (paraArray.Length > 1)
				{
					qualityType = (alteria.ItemQualityType)int.Parse(paraArray[1]);
				}
			}
			
			var manufacture = Logic.G.Player.GetMeta<Logic.ManufactureMeta>();
			var blueprintData = manufacture.GetBlueprintByID(mData.bpCfgID);
			var lackBuildingLevels = new Dictionary<int, int>();
			var err = Logic.G.Player.GetMeta<Logic.ManufactureMeta>().CheckMakeBuildingLevel(mData.bpCfgID, lackBuildingLevels);
			// Relies on CheckMakeBuildingLevel having filled lackBuildingLevels. It names only the
			// first lacking building and its required level, with a button that goes to that
			// building's upgrade.
			Action levelUp = ()=>
			{
				var pair = lackBuildingLevels.First();
						
				var btnParam = MsgBoxColorBtnParam.CreateBlue("Text_Mail_Go_To_Btn", () =>
				{
					UIHelper.GoToUpgradeBuilding(pair.Key);
				});
				var buildingName = LocalizationMgr.Get(CBuilding.I(pair.Key).Name);
				var msg = LocalizationMgr.Format("Text_Need_Build_Level_Up", buildingName, pair.Value);
				UIHelper.ShowMsgBoxSingle("Text_System_Promot_title", msg, btnParam);
			};
			//如果制作蓝图等级大于产蓝等级，则显示锁，不允许制作，判断资源不足不制作
			if (blueprintData == null || blueprintData.bpState == BlueprintState.Unacquired||blueprintData.bpState==BlueprintState.Acquired)
			{
				// For these states the click stops at the building prompt only when err is false;
				// otherwise it continues to the queue check.
				if (!err)
				{
					levelUp();
					return;
				}
			}
			
			//判断制作蓝图队列
			if (manufacture.IsQueueFull())
			{
				UIHelper.PopTips(LocalizationMgr.Get("Text_Craft_Slot_Full"));
				return;
			}
			var lackMaterials = new Dictionary<int, (int, int, int)>();
			//寻找是否锁或高品质
			List<long> tipsMaterials = new List<long>();
			// On failure, AddOrder fills lackMaterials with missing materials and tipsMaterials
			// with the material IDs that need confirmation.
			var addOrderResult = manufacture.AddOrder(mData.bpCfgID, isGuide, qualityType, lackMaterials, tipsMaterials);
			if (addOrderResult != GameCommon.ErrCodeCommon.ErrCodeSuccess)
			{
				// A shortage with entries opens purchase screens. A material-tips result asks for
				// confirmation and then retries through the single-argument AddOrder. An
				// unacquired blueprint jumps to blueprint crafting. Any other code shows the
				// building prompt when err is false, otherwise a generic error tip.
				if (addOrderResult == GameCommon.ErrCode.ErrCodeManufatureMaterialShortage&&lackMaterials.Count>0)
				{
					ShowLackMaterialTips(lackMaterials);
				}
				else if(addOrderResult == GameCommon.ErrCode.ErrCodeManufactureMaterialTips)
				{
					//制作扣资源之前才可以查询是否有锁或者高品质资源
					UIHelper.ShowItemLockOrHighQualityTips(tipsMaterials, () =>
					{
						manufacture.AddOrder(mData.bpCfgID);
					});
				}
				else if (addOrderResult == GameCommon.ErrCode.ErrCodeManufatureUnacquiredBP)
				{
					UIHelper.JumpBlueprintCrafting(mData.bpCfgID);
				}
				else
				{
					if (!err)
					{
						levelUp();
						return;
					}
					UIHelper.PopErrCodeTips(addOrderResult);
				}
				return;
			}
			//引导中制作后自动关闭
			if (manufacture.LeftOrderCount == 0 || guideExtra == 3 || guideExtra == 10)
			{
				// Also closes the manufacture window when no orders are left or when guideExtra is
				// 3 or 10.
				EventMgr.I.FireEvent(TEventType.CloseUIManufacture);
			}
		}

		/// <summary>
		/// Every missing material goes into the fast-buy list. If a material maps to a furniture
		/// entry the player owns none of, the manufacture window is hidden and that furniture's
		/// purchase window opens instead, ending the loop before fast buy is shown.
		/// </summary>
		private void ShowLackMaterialTips(Dictionary<int, (int, int, int)> lackMaterials)
		{
			var fastBuyData = new UIFastBuyData
			{
				CurIndex = 0,
				ItemInfos = new List<(int, int, int)>()
			};
			foreach (var materialPair in lackMaterials)
			{
				var material = materialPair.Value;
				fastBuyData.ItemInfos.Add((material.Item1, material.Item2, material.Item3));
				var furnitureCfgId = Logic.FurnitureMeta.GetFurnitureCfgIDByResourceID(material.Item1);
				var furnitureData = Logic.G.Player.GetMeta<Logic.FurnitureMeta>();
				if (furnitureCfgId > 0 && furnitureData.GetFurnitureCount(furnitureCfgId, true) <= 0)
				{
					WndMgr.Hide<UIManufacture>();
					WndMgr.Show<UIFunitureBuy>(new UIFunitureBuyData { idVal = new Logic.IDValView(material.Item1, material.Item2) });
					return;
				}
			}
			WndMgr.Show<UIFastBuy>(fastBuyData);
		}

		/// <summary>
		/// Each listed material is marked Locked when its quality is White and HighQuality
		/// otherwise; confirming the dialog queues this blueprint again.
		/// </summary>
		private void ShowItemLockOrHighQualityTips(List<long> tipsMaterials)
		{
			if (tipsMaterials.Count <= 0)
			{
				return;
			}
			var costItemData = new UICostItemData();
			foreach (var materialId in tipsMaterials)
			{
				var qualityType = ItemUtils.GetItemQualityType(materialId);
				costItemData.costItems[materialId] = qualityType == ItemQualityType.White ? UIHelper.TipsItemType.Locked : UIHelper.TipsItemType.HighQuality;
			}
			if (costItemData.costItems.Count == 0)
			{
				return;
			}
			costItemData.onConfirm = () =>
			{
				var manufacture = Logic.G.Player.GetMeta<Logic.ManufactureMeta>();
				manufacture.AddOrder(mData.bpCfgID);
			};
			WndMgr.Show<UICostItem>(costItemData);
		}
		
		private void OnBtnFavoriteTrigger(GameObject arg0, PointerEventData arg1)
		{
		}
		
		/// <summary>
		/// Passes both this blueprint's ID and the ID list held in mData to the detail view.
		/// </summary>
		private void OnBtnInfoTrigger(GameObject arg0, PointerEventData arg1)
		{
			//解锁界面
			UIHelper.ShowBlueprintsDetailInfo(mData.bpCfgID, mData.BpCfgIDs);
		}
	}
}
