// ------------------------------------------------------------
// This file is generated automatically, please do not modify it
// Generation time: 2025/08/18 14:05:50
// ------------------------------------------------------------
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.Scripting;

using GameCommon.Cfg;
using Logic;

namespace UI
{
	/// <summary>
	/// A window that lists attribute totals from one player system, chosen by Data.attrType, in a
	/// recycled vertical list of AttrItem rows. It shows an empty placeholder when there are none.
	/// Each time the window is shown, RefreshView rebuilds mProps as (affix key, value) pairs.
	/// Sources that hold several groups of attributes are summed per key first. Affix key
	/// PowerUpgradeAffixKey is always left out. ProvideItemData hands each pair to a row, which
	/// formats its name and value through UIHelper, and the close button closes the window.
	/// </summary>
	[GameCommon.IdentifierAttribute(1843030190), UIDescribeAttribute("Assets/Res/UI/Prefab/Role/UIAttributeAll.prefab", "Window", UILabel.NONE)]
	public class UIAttributeAll : UIBase<UIAttributeAllData>
	{
		#region 组件自动创建代码
		protected GameObject mGoEmpty;
		protected GameObject mGoUIOverallItemTemplate;
		protected LoopVerticalScrollRect mLoopScroll;
		protected GameObject mBtnClose;

		private void OnAutoLoad()
		{
			mGoEmpty = GameObject.FindByFullPath("Root/Content/ItemList/Null");
			mGoUIOverallItemTemplate = GameObject.FindByFullPath("Root/Content/ItemList/ScrollRect/Viewport/Content/UIOverallItemTemplate");
			mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/ItemList/ScrollRect");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
		}
		#endregion
		/// <summary>
		/// Row widget bound to the template node under the scroll content; the factory in OnLoad
		/// instantiates it per visible cell.
		/// </summary>
		[UINodeDescribe(typeof(UIAttributeAll), "Root/Content/ItemList/ScrollRect/Viewport/Content/UIOverallItemTemplate")]
		private class AttrItem : UIWidget
		{
			private GARBEZOText mTextAttr;
			
			public AttrItem() {}
			public AttrItem(GameObject go)
			{
				GameObject = go;
			}
			
			public GARBEZOText TextAttr
			{
				get { return mTextAttr; }
			}
			#region 组件自动创建代码
			private void OnAutoLoad()
			{
				mTextAttr = mGo.GetComponent<GARBEZOText>("txtName");
			}
			#endregion
			protected override void OnLoad()
			{
				OnAutoLoad();
			}
			
			/// <summary>
			/// Item1 is the affix key and Item2 its raw value; the name is localized, the value is
			/// formatted per key by GetAffixShowVal, and the two are joined with a space.
			/// </summary>
			public void Refresh((int, long) prop)
			{
				string nameStr = GARBEZO.Localization.LocalizationMgr.Get(UIHelper.GetAffixName(prop.Item1));
				string valStr = UIHelper.GetAffixShowVal(prop.Item1, prop.Item2);

				mTextAttr.text = nameStr + " " + valStr;
			}
		}
		protected override void OnLoad()
		{
			OnAutoLoad();
			LoopScrollFactory.Create<AttrItem>(mLoopScroll, mGoUIOverallItemTemplate, ProvideItemData, WidgetContainer);
		}

		protected override void OnShown()
		{
			base.OnShown();
			RefreshView();
		}

		private void RefreshView()
		{
			// Cleared on every rebuild so switching attrType or data changes never leaves old rows
			// behind.
			mProps.Clear();
			switch (Data.attrType)
			{
				case AttrType.TotalFavor:
				{
					var hm = G.Player.GetMeta<HeroMeta>();
					// Total-favor attributes come from the rewarded levels and the highest
					// received level, already keyed by affix.
					var attrs = GameCommon.Hero.HeroUtils.GetTotalFavorAttrs(hm.TotalFavorLevelRewards, hm.ReceivedTotalFavorCfgLevel);
					foreach (var attr in attrs)
					{
						if (attr.Key != PowerUpgradeAffixKey)
						{
							mProps.Add((attr.Key, attr.Value));
						}
					}
				}
					break;
				case AttrType.Memory:
				{
					// When GetNumericData returns false nothing is added, and the window falls
					// through to the empty placeholder.
					if (G.Player.GetMeta<DateMemoryMeta>().GetNumericData(out var memoryAttrUnitCounter, out var _))
					{
						Dictionary<int, long> attrs = new Dictionary<int, long>();
						foreach (var memoryAttrUnit in memoryAttrUnitCounter)
						{
							foreach (var attr in memoryAttrUnit.Value)
							{
								// Summing across groups: if two groups both hold key 101 with
								// values 30 and 20, the row shows key 101 with 50.
								attrs[attr.Key] = attrs.GetValueOrDefault(attr.Key, 0) + attr.Value;
							}
						}
						foreach (var attr in attrs)
						{
							if (attr.Key != PowerUpgradeAffixKey)
							{
								mProps.Add((attr.Key, attr.Value));
							}
						}
					}
				}
					break;
				case AttrType.SoldierEnhance:
				{
					if (G.Player.GetMeta<Entity.Player.SoldierEnhanceMeta>().GetNumericData(out var soldierEnhanceLevelCounter, out var _))
					{
						// Only the group keyed 1L is read; the indexer throws KeyNotFoundException
						// if that key is absent.
						var attrs = soldierEnhanceLevelCounter[1L];
						foreach (var attr in attrs)
						{
							if (attr.Key != PowerUpgradeAffixKey)
							{
								mProps.Add((attr.Key, attr.Value));
							}
						}
					}
				}
					break;
				case AttrType.MemorialCard:
				{
					if (G.Player.GetMeta<MemorialCardMeta>().GetNumericData(out var memorialCardAttrUnitCounter, out var _))
					{
						Dictionary<int, long> attrs = new Dictionary<int, long>();
						foreach (var memorialCardAttrUnit in memorialCardAttrUnitCounter)
						{
							foreach (var attr in memorialCardAttrUnit.Value)
							{
								attrs[attr.Key] = attrs.GetValueOrDefault(attr.Key, 0) + attr.Value;
							}
						}
						foreach (var attr in attrs)
						{
							if (attr.Key != PowerUpgradeAffixKey)
							{
								mProps.Add((attr.Key, attr.Value));
							}
						}
					}
				}
					break;
				case AttrType.Furniture:
				{
					var furnitureAllAffixData = G.Player.GetMeta<FurnitureMeta>().GetFurnitureAllAffixData();
					foreach (var attr in furnitureAllAffixData)
					{
						if (attr.Key != PowerUpgradeAffixKey)
						{
							mProps.Add((attr.Key, attr.Value));
						}
					}
					break;
				}
				// Unhandled types leave mProps empty, so the placeholder is shown.
				default:
					break;
			}
			// totalCount must be set before RefreshCells so the list knows how many rows to
			// request.
			mLoopScroll.totalCount = mProps.Count;
			mLoopScroll.RefreshCells();
			// The placeholder and the list are toggled together, so exactly one of them is
			// visible.
			bool isEmpty = mProps.Count == 0;
			mGoEmpty.SetActive(isEmpty);
			mLoopScroll.gameObject.SetActive(!isEmpty);
		}
		
		private void ProvideItemData(AttrItem model, int index)
		{
			// Has no range check of its own and relies on the list asking only for indexes below
			// totalCount, which equals mProps.Count.
			model.Refresh(mProps[index]);
		}

		private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// Excluded in every branch of RefreshView, so this affix never gets a row.
		/// </summary>
		private const int PowerUpgradeAffixKey = 11007;

		/// <summary>
		/// Rebuilt by RefreshView and read by index in ProvideItemData; order follows each source's
		/// enumeration order.
		/// </summary>
		private List<(int, long)> mProps = new List<(int, long)>();
	}
}

// Tabs = 2, start at Line = 78, TableCount = 8
// All Fields:
// GameObject	mGoEmpty	Root/Content/ItemList/Null
// GameObject	mGoUIOverallItemTemplate	Root/Content/ItemList/ScrollRect/Viewport/Content/UIOverallItemTemplate
// LoopVerticalScrollRect	mLoopScroll	Root/Content/ItemList/ScrollRect
// GameObject	mBtnClose	Root/Content/Top/btn_close
// end
