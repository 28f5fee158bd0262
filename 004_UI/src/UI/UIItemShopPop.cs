/*
 * Shows a pop-up for buying a shop item or redeeming an activity exchange, letting the player pick
 * a quantity and optionally a discount coupon before confirming. OnShown picks the shop or
 * exchange path from Data.PopType, reads the config, fills mCostID and the set of allowed coupon
 * config IDs, and sets the quantity range. RefreshDiscountView then resets the coupon selection.
 * RefreshNum recomputes the original and discounted totals and colours them by affordability.
 * Slider, buttons, input field, resource changes and coupon-selection events all feed back into
 * RefreshNum, and Confirm sends the chosen count and coupon to ShopMeta or ActivityMeta.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Sirenix.Utilities;
using System.Linq;
using alteria;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	[Identifier(943272571)]
	[UIDescribe("Assets/Res/UI/Prefab/Shop/UIItemShopPop.prefab", "Window")]
	public class UIItemShopPop : UIBase<UIItemShopPopData>
	{
		protected GameObject mGoDiscount;
		protected GameObject mGoSelectItem;
		protected GameObject mGoUnSelectItem;
		protected GameObject mGoPrice;
		protected GameObject mGoDiscountItem;
		protected ItemUnitView mItemUnitView;
		protected GARBEZOText mTextBtnNum;
		protected GARBEZOText mTextName;
		protected GARBEZOText mTextDesc;
		protected GARBEZOImage mImageBtnIcon;
		protected GARBEZOInputField mInputFieldNum;
		protected Slider mSliderNum;
		protected GARBEZOText mGARBEZOTextDiscountCost;
		protected GARBEZOText mGARBEZOTextOriginalCost;
		protected GARBEZOImage mGARBEZOImageIcon;
		protected ItemUnitView mItemUnitViewUIItemTemplate;
		protected GARBEZOText mGARBEZOTextText;
		protected GameObject mBtnConfirm;
		protected GameObject mBtnReduce;
		protected GameObject mBtnAdd;
		protected GameObject mBtnReturn;
		protected GameObject mBtnBlueprint;
		protected GameObject mBtnBtnChange;
		protected GameObject mBtnBtnSelect;

		/// <summary>
		/// Coupon config IDs accepted for the current item; refilled from config by RefreshView or
		/// RefreshExchangeView, and an empty set hides the coupon panel.
		/// </summary>
		private HashSet<int> mDiscountItemConfigIds = new HashSet<int>();
		/// <summary>
		/// Item ID of the currency being spent; OnResChanged compares against it so only changes to
		/// that resource refresh the totals.
		/// </summary>
		private int mCostID;
		private int mMinNum; //可购买的最小数量
		private int mMaxNum; //可购买的最大数量
		private int mCurNum; //当前选择数量
		/// <summary>
		/// Storage instance ID of the chosen coupon (not its config ID); 0 means no coupon, and
		/// this value is sent with the purchase request.
		/// </summary>
		private long mSelectDiscountItemID;


		void OnAutoLoad()
		{
			mGoDiscount = GameObject.FindByFullPath("Root/blow_btn/Confirm/Discount");
			mGoSelectItem = GameObject.FindByFullPath("Root/Discount/2");
			mGoUnSelectItem = GameObject.FindByFullPath("Root/Discount/1");
			mGoPrice = GameObject.FindByFullPath("Root/blow_btn/Confirm/Price");
			mGoDiscountItem = GameObject.FindByFullPath("Root/Discount");
			mItemUnitView = GameObject.GetComponent<ItemUnitView>("Root/Content/Item/UIItemTemplate");
			mTextBtnNum = GameObject.GetComponent<GARBEZOText>("Root/blow_btn/Confirm/Price/Num");
			mTextName = GameObject.GetComponent<GARBEZOText>("Root/Content/Item/Name");
			mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Content/Item/Desc");
			mImageBtnIcon = GameObject.GetComponent<GARBEZOImage>("Root/blow_btn/Confirm/Price/Icon");
			mInputFieldNum = GameObject.GetComponent<GARBEZOInputField>("Root/Content/Num/InputNum/Input");
			mSliderNum = GameObject.GetComponent<Slider>("Root/Content/Num/Slider");
			mGARBEZOTextDiscountCost = GameObject.GetComponent<GARBEZOText>("Root/blow_btn/Confirm/Discount/DiscountCost");
			mGARBEZOTextOriginalCost = GameObject.GetComponent<GARBEZOText>("Root/blow_btn/Confirm/Discount/OriginalCost");
			mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/blow_btn/Confirm/Discount/icon");
			mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("Root/Discount/2/UIItemTemplate");
			mGARBEZOTextText = GameObject.GetComponent<GARBEZOText>("Root/Discount/1/BtnSelect/Count/Text");

			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/blow_btn/Confirm", OnBtnConfirmTrigger, out mBtnConfirm);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/Num/BtnReduce", OnBtnReduceTrigger, out mBtnReduce);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/Num/BtnAdd", OnBtnAddTrigger, out mBtnAdd);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/blow_btn/BtnBlueprint", OnBtnBlueprintTrigger, out mBtnBlueprint);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Discount/2/BtnChange", OnBtnBtnChangeTrigger, out mBtnBtnChange);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Discount/1/BtnSelect", OnBtnBtnSelectTrigger, out mBtnBtnSelect);
		}
		protected override void OnLoad()
		{
			this.OnAutoLoad();

			// Registered after OnAutoLoad, because the slider and input field are only assigned
			// there.
			mSliderNum.onValueChanged.AddListener(OnSliderValueChanged);
			mInputFieldNum.onEndEdit.AddListener(OnEditEnd);
		}

		protected override void OnShown()
		{
			base.OnShown();

			switch (Data.PopType)
			{
			case ItemPopType.Shop:
				RefreshView();
				break;
			case ItemPopType.ExchangeActivity:
			case ItemPopType.ExchangeHeroPieceActivity:
				RefreshExchangeView();
				break;
			}

			// Runs after the view refresh so the coupon panel reads the newly filled set; the
			// default argument of 0 also clears any coupon left selected from an earlier showing.
			RefreshDiscountView();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();

			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.ResChanged, OnResChanged, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.DiscountItemUpdate, OnDiscountItemUpdate, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();

			// Removes every handler registered with this window as owner, so both events from
			// RegisterEvent are dropped together.
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		protected override void OnDestroyed()
		{
		}

		private void OnResChanged(int resID, long count, string reason)
		{
			if (resID == mCostID)
			{
				RefreshNum();
			}
		}

		private void OnDiscountItemUpdate(long discountItemId)
		{
			// Coupon updates are ignored for items that accept no coupons.
			if (mDiscountItemConfigIds.Count <= 0)
			{
				return;
			}

			RefreshDiscountView(discountItemId);
		}

		private void RefreshView()
		{
			mBtnBlueprint.SetActive(false);
			mDiscountItemConfigIds.Clear();

			CShopItemCfgCfg shopItemCfg = CShopItemCfg.I(Data.ShopItemID);
			if (shopItemCfg == null)
			{
				return;
			}

			mDiscountItemConfigIds.AddRange(shopItemCfg.DiscountCoupon);
			mCostID = shopItemCfg.ConsumeItem;

			// A BuyNum of 1 or less is passed to the item view as 0.
			int buyNum = shopItemCfg.BuyNum > 1 ? shopItemCfg.BuyNum : 0;
			switch (shopItemCfg.ItemType)
			{
				case 1:
					mItemUnitView.Refresh(shopItemCfg.ItemID, buyNum, 0);
					break;

				case 2:
					mItemUnitView.Refresh(new EndowItemData()
					{
						itemType = (int)GameCommon.Endow.EndowItemType.Blueprints,
						itemID = shopItemCfg.ItemID
					});
					mBtnBlueprint.SetActive(true);
					break;
			}

			CItemCfg cItemCfg = CItem.I(shopItemCfg.ItemID);
			if (cItemCfg == null)
			{
				return;
			}

			mTextName.text = cItemCfg.Name;
			mTextDesc.text = cItemCfg.Desc;


			CItemCfg costItemCfg = CItem.I(shopItemCfg.ConsumeItem);
			if (costItemCfg == null)
			{
				return;
			}

			var storageMeta = G.Player.GetMeta<StorageMeta>();

			if (shopItemCfg.DiscountCoupon.Count > 0)
			{
				int totalCount = 0;
				// Sums itemNum over every stack of every allowed coupon config, so the select
				// button shows the total number of usable coupons.
				foreach (var discountCoupon in shopItemCfg.DiscountCoupon)
				{
					var listItemDiscountCoupon = storageMeta.GetItemDatasByConfigID(discountCoupon);
					if (listItemDiscountCoupon != null)
					{
						totalCount += listItemDiscountCoupon.Sum(itemData => itemData.itemNum);
					}
				}

				UIHelper.SetIntText(mGARBEZOTextText, totalCount);
			}
			
			UIHelper.SetImageWithDisplayKey(mImageBtnIcon, costItemCfg.DKIcon);
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, costItemCfg.DKIcon);

			mMinNum = 1;
			mMaxNum = 1;

			int remainBuyNum = G.Player.GetMeta<ShopMeta>().GetShopItemRemainBuyNum(Data.ShopItemID);
			long affordableNum = G.Player.GetMeta<StorageMeta>().GetItemNum(costItemCfg.ID) / shopItemCfg.Price;
			// Example: BuyMax 5, 2 purchases left and Price 30 with 100 owned (affordable 3) gives
			// 2. If nothing is affordable the result is 0, but the next line raises the maximum to
			// 1 so the slider still has a valid range.
			long maxBuyNum = System.Math.Min(System.Math.Min(shopItemCfg.BuyMax, remainBuyNum), affordableNum);
			mMaxNum = System.Math.Max(1, (int)maxBuyNum);

			mSliderNum.maxValue = mMaxNum;
			mSliderNum.minValue = mMinNum;

			// Always yields 1 because mMinNum is 1 and mMaxNum is at least 1.
			mCurNum = Mathf.Clamp(1, mMinNum, mMaxNum);
			// Setting the slider value can fire OnSliderValueChanged, but mCurNum already matches,
			// so RefreshNum is called explicitly below.
			mSliderNum.value = mCurNum;

			RefreshNum();
		}

		private void RefreshDiscountView(long discountItemId = 0)
		{
			// The coupon panel shows only when the item accepts coupons.
			mGoDiscountItem.SetActive(mDiscountItemConfigIds.Count > 0);

			// Zero or a negative ID clears the selection and switches back to the plain price
			// display.
			if (discountItemId <= 0)
			{
				mSelectDiscountItemID = discountItemId;

				mGoUnSelectItem.SetActive(true);
				mGoSelectItem.SetActive(false);

				mGoDiscount.SetActive(false);
				mGoPrice.SetActive(true);
				return;
			}
			else
			{
				// Selecting the coupon already chosen changes nothing.
				if (discountItemId == mSelectDiscountItemID)
				{
					return;
				}

				var itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(discountItemId);
				// The coupon must still be in storage with a positive count and belong to an
				// allowed config. Otherwise the call returns and the previous selection stays in
				// place.
				if ((itemData?.itemNum ?? 0) <= 0)
				{
					return;
				}

				if (!mDiscountItemConfigIds.Contains(itemData.cfgID))
				{
					return;
				}

				mGoDiscount.SetActive(true);
				mGoPrice.SetActive(false);

				mGoUnSelectItem.SetActive(false);
				mGoSelectItem.SetActive(true);
				mSelectDiscountItemID = discountItemId;
				// The selected slot always shows one coupon, since one coupon is applied per
				// purchase.
				mItemUnitViewUIItemTemplate.Refresh(new EndowItemData()
				{
					itemID = itemData.cfgID,
					num = 1,
				});
			}

			// Recomputes the discounted total for the newly chosen coupon.
			RefreshNum();
		}
		private void RefreshExchangeView()
		{
			mDiscountItemConfigIds.Clear();
			
			CActvExchangeCfg actvExchangeCfg = CActvExchange.I(Data.ExchangeItemID);
			if (actvExchangeCfg == null)
			{
				return;
			}

			mDiscountItemConfigIds.AddRange(actvExchangeCfg.DiscountCoupon);
			mCostID = actvExchangeCfg.NeedItem;
			
			mItemUnitView.Refresh(actvExchangeCfg.ChangeItem, actvExchangeCfg.ChangeItemNum);

			CItemCfg changeItemCfg = CItem.I(actvExchangeCfg.ChangeItem);
			if (changeItemCfg != null)
			{
				mTextName.text = changeItemCfg.Name;
				mTextDesc.text = changeItemCfg.Desc;
			}

			
			CItemCfg costItemCfg = CItem.I(actvExchangeCfg.NeedItem);
			if (costItemCfg != null)
			{
				UIHelper.SetImageWithDisplayKey(mImageBtnIcon, costItemCfg.DKIcon);
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, costItemCfg.DKIcon);
			}

			var storageMeta = G.Player.GetMeta<StorageMeta>();

			if (actvExchangeCfg.DiscountCoupon.Count > 0)
			{
				var totalCount = 0;
				foreach (var discountCoupon in actvExchangeCfg.DiscountCoupon)
				{
					var listItemDiscountCoupon = storageMeta.GetItemDatasByConfigID(discountCoupon);
					totalCount += listItemDiscountCoupon?.Sum(itemData => itemData.itemNum) ?? 0;
				}

				UIHelper.SetIntText(mGARBEZOTextText, totalCount);
			}
			

			mMinNum = 1;
			mMaxNum = 1;
			int exchangeNum = G.Player.GetMeta<ActivityMeta>().GetActivityExchangeNum(Data.ActivityID, Data.ExchangeItemID);
			long affordableNum = G.Player.GetMeta<StorageMeta>().GetItemNum(actvExchangeCfg.NeedItem) / actvExchangeCfg.NeedItemNum;
			// A Limit of 0 is treated as a cap of 999. Otherwise the cap is the remaining
			// exchanges. Example: Limit 10 with 7 used and 5 affordable gives 3.
			long maxBuyNum = System.Math.Min(actvExchangeCfg.Limit == 0 ? 999 : actvExchangeCfg.Limit - exchangeNum, affordableNum);
			mMaxNum = System.Math.Max(1, (int)maxBuyNum);

			mSliderNum.maxValue = mMaxNum;
			mSliderNum.minValue = mMinNum;

			mCurNum = Mathf.Clamp(1, mMinNum, mMaxNum);
			mSliderNum.value = mCurNum;

			RefreshNum();
		}

		private void OnSliderValueChanged(float value)
		{
			// Floors the slider value. RefreshNum runs only when the whole number actually
			// changes, so repeated callbacks with the same count do no work.
			int num = (int)Mathf.Floor(value);
			if (num != mCurNum)
			{
				mCurNum = num;
				RefreshNum();
			}
		}

		private void OnEditEnd(string str)
		{
			int num = 0;
			if (int.TryParse(str, out num))
			{
				// Typed values are clamped to the slider's range, and text that does not parse is
				// ignored without changing the count.
				mCurNum = Mathf.Clamp(num, mMinNum, mMaxNum);
				// The slider callback sees no change once mCurNum is set, so the text, cost and
				// colours are refreshed here.
				mSliderNum.value = mCurNum;
				RefreshNum();
			}
		}

		private void RefreshNum()
		{
			// The count is shown as "x" plus a comma-grouped number. Because the field is
			// rewritten, the player's typed text is replaced by this format.
			mInputFieldNum.text = "x" + UIHelper.ThreeDigitsCommaSeparated(mCurNum);
			UIHelper.SetEventEnabled(mBtnConfirm, mCurNum > 0);

			// A percentage of the full price, so 100 means no discount. It stays 100 when no
			// coupon is chosen or when the coupon's item data or config is not found.
			int discountNum = 100;

			if (mSelectDiscountItemID > 0)
			{
				var itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(mSelectDiscountItemID);

				// The coupon's first UseParameter is read as the percentage to pay.
				discountNum = CItem.I(itemData?.cfgID ?? 0)?.UseParameter[0] ?? 100;
			}

			switch (Data.PopType)
			{
				case ItemPopType.Shop:
					CShopItemCfgCfg cShopItemCfgCfg = CShopItemCfg.I(Data.ShopItemID);
					if (cShopItemCfgCfg == null)
					{
						return;
					}

					int totalCost = cShopItemCfgCfg.Price * mCurNum;
					
					// Adding 99 before dividing rounds up, so the discounted cost is never below
					// the exact value. Example: 15 at 70% gives (1050+99)/100 = 11, not 10.
					int totalCostDiscount = (totalCost * discountNum + 99) / 100;
					UIHelper.SetIntText(mTextBtnNum, totalCost);
					UIHelper.SetIntText(mGARBEZOTextOriginalCost, totalCost);
					UIHelper.SetIntText(mGARBEZOTextDiscountCost, totalCostDiscount);

					var shopItemRet = G.Player.GetMeta<StorageMeta>().CheckItemEnough(cShopItemCfgCfg.ConsumeItem, totalCost);
					// The plain and original-cost labels turn red when the full total is
					// unaffordable. The discounted label is checked separately against the
					// discounted total.
					UIHelper.SetColorToWhiteOrRed(mTextBtnNum, shopItemRet);
					UIHelper.SetColorToWhiteOrRed(mGARBEZOTextOriginalCost, shopItemRet);
					UIHelper.SetColorToWhiteOrRed(mGARBEZOTextDiscountCost, G.Player.GetMeta<StorageMeta>().CheckItemEnough(cShopItemCfgCfg.ConsumeItem, totalCostDiscount));
					break;
				case ItemPopType.ExchangeActivity:
				case ItemPopType.ExchangeHeroPieceActivity:
					CActvExchangeCfg exchangeCfg = CActvExchange.I(Data.ExchangeItemID);
					if (exchangeCfg == null)
					{
						return;
					}

					int totalNum = exchangeCfg.NeedItemNum * mCurNum;
					
					// Same round-up discount as the shop case, applied to the total exchange cost.
					int totalNumDiscount = (totalNum * discountNum + 99) / 100;
					UIHelper.SetIntText(mTextBtnNum, totalNum);
					UIHelper.SetIntText(mGARBEZOTextOriginalCost, totalNum);
					UIHelper.SetIntText(mGARBEZOTextDiscountCost, totalNumDiscount);
					var exchangeRet = G.Player.GetMeta<StorageMeta>().CheckItemEnough(exchangeCfg.NeedItem, totalNum);
					UIHelper.SetColorToWhiteOrRed(mTextBtnNum, exchangeRet);
					UIHelper.SetColorToWhiteOrRed(mGARBEZOTextOriginalCost, exchangeRet);
					UIHelper.SetColorToWhiteOrRed(mGARBEZOTextDiscountCost, G.Player.GetMeta<StorageMeta>().CheckItemEnough(exchangeCfg.NeedItem, totalNumDiscount));
					break;
			}
		}

		void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
		{
			var errCode = ErrCodeCommon.ErrCodeSuccess;
			switch (Data.PopType)
			{
				case ItemPopType.Shop:
					// mSelectDiscountItemID is 0 when no coupon is chosen.
					errCode = G.Player.GetMeta<ShopMeta>().BuyItem(Data.ShopItemID, mCurNum, null, mSelectDiscountItemID);
					break;
				case ItemPopType.ExchangeActivity:
					errCode = G.Player.GetMeta<ActivityMeta>().ReqActivityExchange(Data.ActivityID, Data.ExchangeItemID, mCurNum, GameCommon.Const.ActivityConst.Exchange, mSelectDiscountItemID);
					break;
				case ItemPopType.ExchangeHeroPieceActivity:
					errCode = G.Player.GetMeta<ActivityMeta>().ReqActivityExchange(Data.ActivityID, Data.ExchangeItemID, mCurNum, GameCommon.Const.ActivityConst.ExchangeHeroPiece, mSelectDiscountItemID);
					break;
				default:
					break;
			}
			
			// The pop-up closes only when the request's error code passes UIHelper.CheckErrorCode;
			// otherwise it stays open.
			if (UIHelper.CheckErrorCode(errCode))
			{
				CloseSelf();
			}
		}

		void OnBtnReduceTrigger(GameObject go, PointerEventData data)
		{
			int num = mCurNum - 1;
			if (num < mMinNum)
			{
				num = mMinNum;
			}
			// Only the slider is moved, which triggers OnSliderValueChanged to update mCurNum and
			// the totals. At the minimum the value does not change, so nothing refreshes.
			mSliderNum.value = num;
		}

		void OnBtnAddTrigger(GameObject go, PointerEventData data)
		{
			int num = mCurNum + 1;
			if (num > mMaxNum)
			{
				num = mMaxNum;
			}
			// Capped at mMaxNum. The update then flows through the slider callback, as with the
			// reduce button.
			mSliderNum.value = num;
		}

		void OnBtnBlueprintTrigger(GameObject go, PointerEventData data)
		{
			// The shop config is looked up again to find the blueprint's item ID.
			var shopItemCfg = CShopItemCfg.I(Data.ShopItemID);
			if (shopItemCfg != null)
			{
				UIHelper.ShowBlueprintsDetailInfo(shopItemCfg.ItemID);
			}
		}

		void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		void OnBtnBtnChangeTrigger(GameObject go, PointerEventData data)
		{
			// The coupon selector receives the current selection and the allowed configs. The
			// choice is expected to come back through the DiscountItemUpdate event.
			var selectData = new UILifeTimeItemSelectData()
			{
				selectDiscountItemId = mSelectDiscountItemID,
				discountItemConfigIds = mDiscountItemConfigIds,
			};
			selectData.discountItemConfigIds.AddRange(mDiscountItemConfigIds);
			WndMgr.Show<UILifeTimeItemSelect>(selectData);
		}
		void OnBtnBtnSelectTrigger(GameObject go, PointerEventData data)
		{
			// Same request as the change button, but opened from the unselected state.
			var selectData = new UILifeTimeItemSelectData()
			{
				selectDiscountItemId = mSelectDiscountItemID,
				discountItemConfigIds = mDiscountItemConfigIds,
			};
			selectData.discountItemConfigIds.AddRange(mDiscountItemConfigIds);
			WndMgr.Show<UILifeTimeItemSelect>(selectData);
		}
	}
}
