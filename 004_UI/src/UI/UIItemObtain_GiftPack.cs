/*
 * Displays one buyable gift pack at a time among those that contain the target item, with left and
 * right arrows to cycle through them. SetData collects candidate pack IDs from the given obtain
 * configs and keeps those whose contents include the item. It sorts them by the amount of the item
 * granted and picks a starting pack. Refresh draws the selected pack's name, discount and limit
 * info, contents list and purchase button. The contents loop list fills each cell through
 * ProvidePackEndow, which reads mEndowItemIndexes so that the target item sits in the first cell.
 * OnLoad must run before SetData, since it binds the nodes, the purchase button and the loop list.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EventType = GameEvent.TEventType;
using Quality = alteria.ItemQualityType;

namespace UI
{
	public partial class UIItemObtain : UIBase<UIItemObtainData>
	{
		[UINodeDescribe(typeof(UIItemObtain),"CentreOther/Root/Content/Obtain/LoopScroll/Viewport/Content/Pack")]
		private class GiftPack : UIWidget
		{
			private UIBtnPurchase mBtnPurchase;

			private GameObject mGoDiscount;
			private GameObject mGoBtnPurchase;
			private GameObject mGoUIItemTemplate;
			private GameObject mGoArrow;
			private GARBEZOText mTextPackName;
			private GARBEZOText mTextLimitCount;
			private LoopHorizontalScrollRect mLoopListPackEndow;
			private GameObject mBtnLeft;
			private GameObject mBtnRight;

			public GiftPack()
			{
			}

			public GiftPack(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoDiscount => mGoDiscount;
			public GameObject GoBtnPurchase => mGoBtnPurchase;
			public GameObject GoUIItemTemplate => mGoUIItemTemplate;
			public GameObject GoArrow => mGoArrow;
			public GARBEZOText TextPackName => mTextPackName;
			public GARBEZOText TextLimitCount => mTextLimitCount;
			public LoopHorizontalScrollRect LoopListPackEndow => mLoopListPackEndow;
			public GameObject BtnLeft => mBtnLeft;
			public GameObject BtnRight => mBtnRight;

			private void OnAutoLoad()
			{
				mGoDiscount = mGo.FindByFullPath("Discount");
				mGoBtnPurchase = mGo.FindByFullPath("UIBtnPurchase");
				mGoUIItemTemplate = mGo.FindByFullPath("LoopList/Viewport/Content/UIItemTemplate");
				mGoArrow = mGo.FindByFullPath("Arrow");
				mTextPackName = mGo.GetComponent<GARBEZOText>("Name");
				mTextLimitCount = mGo.GetComponent<GARBEZOText>("Limit");
				mLoopListPackEndow = mGo.GetComponent<LoopHorizontalScrollRect>("LoopList");
				mBtnLeft = mGo.FindByFullPath("Arrow/Left");
				UIHelper.AddListener(EventTriggerType.Click, mBtnLeft, OnBtnLeftTrigger, false);
				mBtnRight = mGo.FindByFullPath("Arrow/Right");
				UIHelper.AddListener(EventTriggerType.Click, mBtnRight, OnBtnRightTrigger, false);
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				
				// The purchase button is its own widget; Refresh shows it for the selected pack,
				// and OnHide hides it.
				mBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoBtnPurchase);
				
				// ProvidePackEndow fills each cell cloned from the item template; the cell count
				// comes from totalCount, set in Refresh.
				LoopScrollFactory.Create(mLoopListPackEndow, mGoUIItemTemplate, ProvidePackEndow);
			}

			/// <summary>
			/// The purchase button widget is hidden explicitly together with the pack.
			/// </summary>
			protected override void OnHide()
            {
                base.OnHide();

                mBtnPurchase.Hide();
            }

            /// <summary>
            /// Copy of the source data; Refresh uses its itemID to move the target item to the
            /// front.
            /// </summary>
            ItemObtainSourceData mSourceData;
			List<int> mGiftPackCfgIDs = new();
			/// <summary>
			/// Index into mGiftPackCfgIDs. It is -1 when no pack qualifies, which Refresh treats as
			/// nothing to draw.
			/// </summary>
			private int mCurGiftPackIndex;

			/// <summary>
			/// Rebuilds the candidate list from scratch on every call, so earlier packs never carry
			/// over.
			/// </summary>
			public void SetData(ref ItemObtainSourceData sourceData, List<int> obtainCfgIDs)
			{
				mSourceData = sourceData;
				mGiftPackCfgIDs.Clear();
				// Pooled map from pack ID to the amount of the target item it grants, and pooled
				// set of pack IDs; both are disposed at method end through their using handles.
				using var c = DictionaryPool<int, long>.Get(out var nums);
				// The set removes duplicate pack IDs that several obtain configs may yield. Null
				// obtain configs are skipped.
				using var d = HashSetPool<int>.Get(out var enumeratedCfgIDs);
				foreach (var obtainCfgID in obtainCfgIDs)
				{
					var obtainCfg = CItemObtain.I(obtainCfgID);
					if (obtainCfg != null)
					{
						enumeratedCfgIDs.UnionWith(UIHelper.EnumerateBuyableGiftPackCfgIDs(sourceData.itemID, obtainCfg));
					}
				}
				// For each unique pack, the first content entry matching itemID records its amount
				// and keeps the pack. Packs without the item are dropped and have no entry in
				// nums.
				foreach (var cfgID in enumeratedCfgIDs)
				{
					UIHelper.GetPackEndowItems(cfgID, out var _, out var endowItems, true);
					foreach (var item in endowItems)
					{
						if (item.itemID == sourceData.itemID)
						{
							nums[cfgID] = item.num;
							mGiftPackCfgIDs.Add(cfgID);
							break;
						}
					}
				}

				// Ascending by granted amount. The loop then picks the smallest pack that covers
				// needCount. For example, amounts 5, 20 and 50 with need 15 give index 1. With
				// need 60 none qualifies, so the fallback index 2 (the largest pack) stays
				// selected.
				mGiftPackCfgIDs.Sort((a, b) => nums[a].CompareTo(nums[b]));
				mCurGiftPackIndex = mGiftPackCfgIDs.Count - 1;
				for (var i = 0; i < mGiftPackCfgIDs.Count; i++)
				{
					var packID = mGiftPackCfgIDs[i];
					if (nums[packID] >= sourceData.needCount)
					{
						mCurGiftPackIndex = i;
						break;
					}
				}

				// The arrows appear only when there is more than one pack to cycle through.
				mGoArrow.SetActive(mGiftPackCfgIDs.Count > 1);
				Refresh();
			}
			
			#region 刷新
			
			/// <summary>
			/// Content list of the selected pack, replaced through the out parameter on each
			/// Refresh.
			/// </summary>
			private List<alteria.EndowItemData> mPackEndowItemDatas;
			/// <summary>
			/// Display order of the content list: position i shows
			/// mPackEndowItemDatas[mEndowItemIndexes[i]].
			/// </summary>
			List<int> mEndowItemIndexes = new();

			private void Refresh()
			{
				// An empty candidate list leaves index -1, so the labels, list and button keep
				// their previous state.
				if (mCurGiftPackIndex < 0 || mCurGiftPackIndex >= mGiftPackCfgIDs.Count)
				{
					return;
				}
				var giftCfgID = mGiftPackCfgIDs[mCurGiftPackIndex];
				var giftPackCfg = CPack.I(giftCfgID);
				mTextPackName.text = giftPackCfg.Name;
				UIHelper.SetPackBasicInfo(giftCfgID, 0, null, null, null, null, mGoDiscount, null, null, mTextLimitCount);
				UIHelper.GetPackEndowItems(giftCfgID, out var _, out mPackEndowItemDatas, true);
				mEndowItemIndexes.Clear();
				// Finds the target item's position; without a break, the last match wins. Swapping
				// it with position 0 puts it in the first cell and sends the first item to its old
				// spot. For example, contents A, B, T, C display as T, B, A, C.
				var selectedIndex = 0;
				for (var i = 0; i < mPackEndowItemDatas.Count; i++)
				{
					if (mPackEndowItemDatas[i].itemID == mSourceData.itemID)
					{
						selectedIndex = i;
					}
					mEndowItemIndexes.Add(i);
				}
				if (selectedIndex > 0)
				{
					(mEndowItemIndexes[0], mEndowItemIndexes[selectedIndex]) = (mEndowItemIndexes[selectedIndex], mEndowItemIndexes[0]);
				}
				// RefreshCells redraws the visible cells through ProvidePackEndow using the new
				// count and order.
				mLoopListPackEndow.totalCount = mPackEndowItemDatas.Count;
				mLoopListPackEndow.RefreshCells();

				mBtnPurchase.Show(giftCfgID);
				// Replaced on each Refresh, and captures this pack's ID. After a purchase, the
				// discount and limit texts are refreshed only if that pack is still the selected
				// one, because the player may have cycled away.
				mBtnPurchase.OnBuySuccessEvent = () =>
				{
					if (giftCfgID == mGiftPackCfgIDs[mCurGiftPackIndex])
					{
						UIHelper.SetPackBasicInfo(giftCfgID, 0, null, null, null, null, mGoDiscount, null, null, mTextLimitCount);
					}
				};
			}

			#region 列表

			/// <summary>
			/// Maps the cell index through the display order before reading the item data; cells
			/// without an ItemUnitView are left untouched.
			/// </summary>
			private void ProvidePackEndow(Transform trans, int index)
			{
				if (trans.TryGetComponent(out ItemUnitView template))
				{
					var itemIndex = mEndowItemIndexes[index];
					var itemData = mPackEndowItemDatas[itemIndex];
					template.Refresh(itemData);
				}
			}

			#endregion

            #endregion
            
            #region 事件

            /// <summary>
            /// Wraps from the first pack to the last, so with three packs the index goes 0 to 2.
            /// </summary>
            void OnBtnLeftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				mCurGiftPackIndex--;
				if (mCurGiftPackIndex < 0)
				{
					mCurGiftPackIndex = mGiftPackCfgIDs.Count - 1;
				}
				Refresh();
			}

			/// <summary>
			/// Wraps from the last pack back to the first, so with three packs the index goes 2 to
			/// 0.
			/// </summary>
			void OnBtnRightTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				mCurGiftPackIndex++;
				if (mCurGiftPackIndex >= mGiftPackCfgIDs.Count)
				{
					mCurGiftPackIndex = 0;
				}
				Refresh();
			}

			#endregion
		}
	}
}
