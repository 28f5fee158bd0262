/*
 * Builds the alliance warehouse donation window, where the player picks an item, chooses a count,
 * previews the rewards and donates. On each show it collects the nonzero warehouse donate slot
 * items, then item 1002, then the season donate item when one exists, and binds them to a recycled
 * scroll of MaterialItem tiles. Clicking a tile fires UnionDonateMaterialItemSelect, which
 * re-highlights the tiles and makes the window reset the count range and the reward texts. Each
 * change through UICommonUseCount reruns RefreshContent, and confirming the dialog calls
 * UnionDonateItem and closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using GARBEZO.UI;
using UnityEngine.UI;
using Logic;
using Utils;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine.EventSystems;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using UI;

namespace UI
{
	[GameCommon.Identifier(-2052393745)]
	[UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceWarehouseDonate.prefab", "Window", UILabel.WINDOW)]
	public class UIAllianceWarehouseDonate : UIBase<UIAllianceWarehouseDonateData>
	{
		#region Members

		/// <summary>
		/// The stepper's Cur value is the donate count used both for the reward preview and for the
		/// donation request.
		/// </summary>
		private UICommonUseCount                  mCommonUseCount;
		private int                               mSelectItemID;
		/// <summary>
		/// Cells index into this list, so it must be rebuilt before the scroll's cell count is set.
		/// </summary>
		private List<int>                         mDonateItemIDs = new List<int>();
		protected GameObject                      mGoMaterialItem;
		protected GameObject                      mGoUseCount;
		protected GameObject                      mGoMp;
		protected GameObject                      mGoGetEffect;
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollItem;
		protected GARBEZOText                         mTextAmountUse;
		protected ItemUnitView                    mItemUnitViewUse;
		protected ItemUnitView                    mItemUnitViewGet;
		protected GARBEZOText                         mTextContributeNum;
		protected GARBEZOText                         mTextAmountGet;
		protected GARBEZOText                         mTextCountLimit;
		protected GARBEZOText                         mTextBeerValue;
		protected GARBEZOImage                        mImageMpIcon;
		protected GARBEZOText                         mTextMpValue;
		protected GameObject                      mBtnReturn;
		protected GameObject                      mBtnDonate;

		#endregion

		#region Properties

		public override bool IsInputDataRequired => false;

		#endregion

		#region Inherit interface

		/// <summary>
		/// OnAutoLoad must run first because the scroll factory and the stepper use the nodes it
		/// finds.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			LoopScrollFactory.Create<MaterialItem>(mLoopScrollItem, mGoMaterialItem, ProvideMaterialItemData, WidgetContainer);
			mCommonUseCount = new UICommonUseCount(mGoUseCount) { OnValueChange = OnItemSelectCountChanged };
		}

		protected override void OnShown()
		{
			base.OnShown();
			UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
			// Cleared on every show so IDs from an earlier opening are not added twice.
			mDonateItemIDs.Clear();
			if (unionMeta.UnionWarehouseInfo != null)
			{
				foreach (var p in unionMeta.UnionWarehouseInfo.donateItems)
				{
					// Zero slot values are skipped, so empty slots add no tiles.
					if (p.Value != 0)
					{
						mDonateItemIDs.Add(p.Value);
					}
				}
			}
			mDonateItemIDs.Add(1002);
			// A result above zero means the current expedition season has an extra donate item,
			// which is listed last and turns the Mp node on.
			var spid = Utils.UnionUtils.GetSeasonMpDonateItemID(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
			if (spid > 0)
			{
				mGoMp.SetActive(true);
				mDonateItemIDs.Add(spid);
			}
			else
			{
				mGoMp.SetActive(false);
			}
			mSelectItemID = mDonateItemIDs.Count > 0 ? mDonateItemIDs[0] : 0;
			if (mDonateItemIDs.Count > 0)
			{
				mSelectItemID = mDonateItemIDs[0];
				// A requested item is used only if it is in the list; otherwise the first entry
				// stays selected.
				if (mDonateItemIDs.Contains(Data.selectItemID))
				{
					mSelectItemID = Data.selectItemID;
				}
			}
			RefreshView();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<int>(TEventType.UnionDonateMaterialItemSelect, OnUnionDonateMaterialItemSelect, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// Tiles update their own highlight from the same event, so no scroll refresh is needed
		/// here.
		/// </summary>
		private void OnUnionDonateMaterialItemSelect(int itemID)
		{
			OnItemSelect(itemID);
		}

		private void OnItemSelectCountChanged(int last, int cur)
		{
			RefreshContent();
		}

		#endregion

		#region Methods

		private void RefreshView()
		{
			// The cell count matches mDonateItemIDs so ProvideMaterialItemData never indexes past
			// its end.
			mLoopScrollItem.totalCount = mDonateItemIDs.Count;
			mLoopScrollItem.RefreshCells();
			OnSelectChanged();
		}

		/// <summary>检查当前选中道具可以捐赠数量</summary>
		private void OnSelectChanged()
		{
			// The long stock count is clamped to int.MaxValue before the cast so it cannot wrap
			// negative. It is then raised to at least 1 so the stepper's max never falls below its
			// min; for example, zero in stock still gives a range of 1 to 1.
			var num = G.Player.GetMeta<StorageMeta>().GetItemNum(mSelectItemID, alteria.ItemQualityType.White, true);
			if (num > int.MaxValue) num = int.MaxValue;
			var maxv = System.Math.Max(1, (int)num);
			// Items other than 1002 are also capped by the remaining donate allowance. For
			// example, 500 in stock with 120 left gives a max of 120, and a remaining allowance of
			// 0 still gives 1.
			if (mSelectItemID != 1002)
			{
				var left = G.Player.GetMeta<UnionMeta>().GetLeftDonateItemNum();
				maxv = System.Math.Min(maxv, System.Math.Max(1, (int)left));
			}
			// The count resets to 1 on every selection change, so the preview is redrawn right
			// after.
			mCommonUseCount.SetMinMaxWithCur(1, maxv, 1, 1, false);
			RefreshContent();
		}

		private void RefreshContent()
		{
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			// The count is held as a long so the per-unit products below are computed in 64-bit.
			long count = mCommonUseCount.Cur;
			mItemUnitViewUse.Refresh(mSelectItemID, 0, 0);
			mTextAmountUse.text = LocalizationMgr.Format("Text_Guild_Donate_Count", UIHelper.ThreeDigitsCommaSeparated(count));
			long guildDonateCoin = 0;
			long guildDonateAward = 0;
			long guildDonateBeer = 0;
			long guildDonateMP = 0;
			// Each reward is the count times its per-unit config value; for example, 3 items at
			// GuildDonateCoin 50 show 150. An item with no DonateItemInfos entry shows zero for
			// all rewards.
			if (CItem.Instance.DonateItemInfos.TryGetValue(mSelectItemID, out CDonateItemInfo cfg))
			{
				guildDonateCoin = count * cfg.GuildDonateCoin;
				guildDonateAward = count * cfg.GuildDonateAward;
				guildDonateBeer = count * cfg.GuildDonateBeer;
				guildDonateMP = count * cfg.GuildDonateMP;
			}
			var expdID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
			// Item 1502 and the effect node appear only when the MP reward is positive and a
			// season ID is set; otherwise item 1024 is shown.
			mItemUnitViewGet.Refresh(guildDonateMP > 0 && expdID > 0 ? 1502 : 1024, 0, 0);
			mGoGetEffect.SetActive(guildDonateMP > 0 && expdID > 0);
			// The single "get" amount shows MP when it is positive during an active season and
			// coin otherwise, matching the icon chosen above.
			mTextAmountGet.text = LocalizationMgr.Format("Text_Guild_Exchange_Count", UIHelper.ThreeDigitsCommaSeparated(guildDonateMP > 0 && expdID > 0 ? guildDonateMP : guildDonateCoin));
			mTextContributeNum.text = "x" + UIHelper.ThreeDigitsCommaSeparated(guildDonateAward);
			mTextBeerValue.text = "x" + UIHelper.ThreeDigitsCommaSeparated(guildDonateBeer);
			mGoMp.SetActive(false);
			// Hidden for item 1002, which OnSelectChanged also leaves out of the donate cap.
			mTextCountLimit.gameObject.SetActive(mSelectItemID != 1002);
			// Looked up by today's day; if there is no entry, the limit text keeps whatever it
			// last showed.
			var unc = CUnionDonate.I(GameTime.Today.Day);
			if (unc != null)
			{
				mTextCountLimit.text = LocalizationMgr.Format("Text_Donate_Material_Cap", new object[] { UIHelper.ThreeDigitsCommaSeparated(unionMeta.UnionResDonateNum), UIHelper.ThreeDigitsCommaSeparated(unc.MaxDonateCount) });
			}
		}

		private void OnItemSelect(int itemID)
		{
			mSelectItemID = itemID;
			OnSelectChanged();
		}

		/// <summary>
		/// The highlight comes from mSelectItemID, so recycled cells show the current choice.
		/// </summary>
		private void ProvideMaterialItemData(MaterialItem model, int index)
		{
			var itemID = mDonateItemIDs[index];
			model.Refresh(itemID);
			model.SetSelect(mSelectItemID == itemID);
		}

		/// <summary>
		/// One tile of the donate list: it shows the item with its stock count and marks the season
		/// donate item with an effect.
		/// </summary>
		[UINodeDescribe(typeof(UIAllianceWarehouseDonate), "Root/Animation/ItemScroll/ViewPoint/Content/MaterialItem")]
		class MaterialItem : UIWidget
		{
			int mItemID;
			private GameObject mGoMaterialEffect;
			private ItemUnitView mItemUnitView;
			private GameObject mBtnTouch;

			public GameObject GoMaterialEffect => mGoMaterialEffect;
			public ItemUnitView ItemUnitView => mItemUnitView;
			public GameObject BtnTouch => mBtnTouch;

			public MaterialItem()
			{
			}

			public MaterialItem(GameObject go)
			{
				GameObject = go;
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			protected override void UnregisterEvent()
			{
				GameEvent.EventMgr.I.UnregisterEvent(this);
			}

			protected override void RegisterEvent()
			{
				// Every live tile listens for this event, so a click on one tile clears the
				// highlight on the others.
				GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.UnionDonateMaterialItemSelect, OnUnionDonateMaterialItemSelect, this);
			}

			public void Refresh(int itemID)
			{
				mItemID = itemID;
				// Stock is read at bind time, so the shown count changes only when the cell is
				// bound again.
				var num = G.Player.GetMeta<StorageMeta>().GetItemNum(mItemID, alteria.ItemQualityType.White, true);
				mItemUnitView.Refresh(itemID, num, -1);
				var spid = Utils.UnionUtils.GetSeasonMpDonateItemID(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
				// The effect marks the tile whose ID equals the current season's donate item.
				mGoMaterialEffect.SetActive(spid == mItemID);
			}

			public void SetSelect(bool select)
			{
				mItemUnitView.SetSelected(select);
			}

			private void OnUnionDonateMaterialItemSelect(int itemID)
			{
				SetSelect(mItemID == itemID);
			}

			private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
			{
				// The tile changes no state here; its highlight updates only when this event comes
				// back to it.
				GameEvent.EventMgr.I.FireEvent<int>(GameEvent.TEventType.UnionDonateMaterialItemSelect, mItemID);
			}

			private void OnAutoLoad()
			{
				mGoMaterialEffect = GameObject.FindByFullPath("Effect");
				mItemUnitView = GameObject.GetComponent<ItemUnitView>("UIItemTemplate");
				mBtnTouch = GameObject.FindByFullPath("Touch");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnTouch, OnBtnTouchTrigger, false);
			}

		}

		#endregion

		#region Callbacks

		/// <summary>
		/// The selection is validated before the prompt; a failing result shows its error tip and
		/// stops.
		/// </summary>
		private void OnBtnDonateTrigger(GameObject go, PointerEventData data)
		{
			var ret = G.Player.GetMeta<UnionMeta>().CheckDonateItemLegal(mSelectItemID);
			if (!ret)
			{
				UIHelper.PopErrCodeTips(ret);
				return;
			}

			string itemName;
			var item = CItem.I(mSelectItemID);
			// An item with no config shows an empty name in the prompt.
			itemName = (item != null ? item.Name : "");
			string msg = LocalizationMgr.Format("Text_Guild_Donate_Material_tip",
				 LocalizationMgr.Get(itemName),
				 mCommonUseCount.Cur);
			UIHelper.ShowMsgBoxOptions(null, msg, () =>
			{
				// The count is read from the stepper when the player confirms, not when the dialog
				// opened.
				var errorCode = G.Player.GetMeta<UnionMeta>().UnionDonateItem(mSelectItemID, mCommonUseCount.Cur);
				if (!errorCode)
				{
					UIHelper.PopErrCodeTips(errorCode);
				}
				// The window closes whether or not the donation succeeded.
				CloseSelf();
			});
		}

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// These paths must match the prefab, because OnLoad and the refresh methods use every
		/// field filled here.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoMaterialItem = GameObject.FindByFullPath("Root/Animation/ItemScroll/ViewPoint/Content/MaterialItem");
			mGoUseCount = GameObject.FindByFullPath("Root/Animation/Resource/UseCount");
			mGoMp = GameObject.FindByFullPath("Root/Animation/txt_reward/Mp");
			mGoGetEffect = GameObject.FindByFullPath("Root/Animation/Resource/GetItem/Effect");
			mLoopScrollItem = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/ItemScroll");
			mTextAmountUse = GameObject.GetComponent<GARBEZOText>("Root/Animation/Resource/UseItem/txt_Amount");
			mItemUnitViewUse = GameObject.GetComponent<ItemUnitView>("Root/Animation/Resource/UseItem/UIItemTemplate");
			mItemUnitViewGet = GameObject.GetComponent<ItemUnitView>("Root/Animation/Resource/GetItem/UIItemTemplate");
			mTextContributeNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_reward/Contribution/txt_value");
			mTextAmountGet = GameObject.GetComponent<GARBEZOText>("Root/Animation/Resource/GetItem/txt_Amount");
			mTextCountLimit = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_Count");
			mTextBeerValue = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_reward/Beer/txt_value");
			mImageMpIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/txt_reward/Mp/Icon");
			mTextMpValue = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_reward/Mp/txt_value");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnDonate", OnBtnDonateTrigger, out mBtnDonate);
		}
		#endregion
	}
}
