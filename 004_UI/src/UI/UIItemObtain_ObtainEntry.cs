/*
 * Shows one ItemObtain config as a row: an item or function icon, a name, a description, and a
 * use, buy or jump button chosen by ObtainType, plus an optional bubble offering a bulk use or
 * buy. Refresh hides the row when the config is missing. Otherwise it stores the source data and
 * config ID, then calls RefreshBasicInfo and RefreshButtons; the latter calls
 * RefreshBubbleContents for types 1 and 2. Each button handler passes the stored source data and
 * config ID to a UIHelper action. The jump button also closes the UIItemObtain window.
 */
using System.Linq;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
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
		[UINodeDescribe(typeof(UIItemObtain),"CentreOther/Root/Content/Obtain/LoopScroll/Viewport/Content/ChildGroup/Obtain")]
		private class ObtainEntry : UIWidget
		{
			private GameObject mGoFunction;
			private GameObject mGoBubble;
			private GameObject mGoGame;
			private ItemUnitView mItemTemplate0;
			private GARBEZOImage mImageFunctionIcon;
			private GARBEZOText mTextName;
			private GARBEZOText mTextDesc;
			private GARBEZOText mTextBtnBubbleUse;
			private GARBEZOImage mImgBubbleBtnBuyIcon;
			private GARBEZOText mTextBubbleBtnBuyNum;
			private GARBEZOText mTextBubbleBuyTitle;
			private GARBEZOText mTextBtnBuyTitle;
			private GARBEZOImage mImgBtnBuyIcon;
			private GARBEZOText mTextBtnBuyNum;
			private GameObject mBtnBubbleUse;
			private GameObject mBtnUse;
			private GameObject mBtnBuy;
			private GameObject mBtnJump;
			private GameObject mBtnBubbleBuy;

			public ObtainEntry()
			{
			}

			public ObtainEntry(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoFunction => mGoFunction;
			public GameObject GoBubble => mGoBubble;
			public GameObject GoGame => mGoGame;
			public ItemUnitView ItemTemplate0 => mItemTemplate0;
			public GARBEZOImage ImageFunctionIcon => mImageFunctionIcon;
			public GARBEZOText TextName => mTextName;
			public GARBEZOText TextDesc => mTextDesc;
			public GARBEZOText TextBtnBubbleUse => mTextBtnBubbleUse;
			public GARBEZOImage ImgBubbleBtnBuyIcon => mImgBubbleBtnBuyIcon;
			public GARBEZOText TextBubbleBtnBuyNum => mTextBubbleBtnBuyNum;
			public GARBEZOText TextBubbleBuyTitle => mTextBubbleBuyTitle;
			public GARBEZOText TextBtnBuyTitle => mTextBtnBuyTitle;
			public GARBEZOImage ImgBtnBuyIcon => mImgBtnBuyIcon;
			public GARBEZOText TextBtnBuyNum => mTextBtnBuyNum;
			public GameObject BtnBubbleUse => mBtnBubbleUse;
			public GameObject BtnUse => mBtnUse;
			public GameObject BtnBuy => mBtnBuy;
			public GameObject BtnJump => mBtnJump;
			public GameObject BtnBubbleBuy => mBtnBubbleBuy;

			private void OnAutoLoad()
			{
				// The bubble has its own use and buy buttons and price texts, separate from the
				// row's main buttons, so both sets are bound here.
				mGoFunction = mGo.FindByFullPath("Game/Function");
				mGoBubble = mGo.FindByFullPath("Game/Bubble");
				mGoGame = mGo.FindByFullPath("Game");
				mItemTemplate0 = mGo.GetComponent<ItemUnitView>("Game/UIItemTemplate");
				mImageFunctionIcon = mGo.GetComponent<GARBEZOImage>("Game/Function/Img");
				mTextName = mGo.GetComponent<GARBEZOText>("Game/Name");
				mTextDesc = mGo.GetComponent<GARBEZOText>("Game/Desc");
				mTextBtnBubbleUse = mGo.GetComponent<GARBEZOText>("Game/Bubble/Btn/UIBtnUse/title");
				mImgBubbleBtnBuyIcon = mGo.GetComponent<GARBEZOImage>("Game/Bubble/Btn/UIBtnGoldUnlock/CostBg/cost/icon");
				mTextBubbleBtnBuyNum = mGo.GetComponent<GARBEZOText>("Game/Bubble/Btn/UIBtnGoldUnlock/CostBg/cost/GoldCost");
				mTextBubbleBuyTitle = mGo.GetComponent<GARBEZOText>("Game/Bubble/Btn/UIBtnGoldUnlock/title");
				mTextBtnBuyTitle = mGo.GetComponent<GARBEZOText>("Game/UIBtnGoldUnlock/title");
				mImgBtnBuyIcon = mGo.GetComponent<GARBEZOImage>("Game/UIBtnGoldUnlock/CostBg/cost/icon");
				mTextBtnBuyNum = mGo.GetComponent<GARBEZOText>("Game/UIBtnGoldUnlock/CostBg/cost/GoldCost");
				mBtnBubbleUse = mGo.FindByFullPath("Game/Bubble/Btn/UIBtnUse");
				UIHelper.AddListener(EventTriggerType.Click, mBtnBubbleUse, OnBtnBubbleUseTrigger, false);
				mBtnUse = mGo.FindByFullPath("Game/UIBtnUse");
				UIHelper.AddListener(EventTriggerType.Click, mBtnUse, OnBtnUseTrigger, false);
				mBtnBuy = mGo.FindByFullPath("Game/UIBtnGoldUnlock");
				UIHelper.AddListener(EventTriggerType.Click, mBtnBuy, OnBtnBuyTrigger, false);
				mBtnJump = mGo.FindByFullPath("Game/UIBtnCommon");
				UIHelper.AddListener(EventTriggerType.Click, mBtnJump, OnBtnJumpTrigger, false);
				mBtnBubbleBuy = mGo.FindByFullPath("Game/Bubble/Btn/UIBtnGoldUnlock");
				UIHelper.AddListener(EventTriggerType.Click, mBtnBubbleBuy, OnBtnBubbleBuyTrigger, false);
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			/// <summary>
			/// Stored copy of the source data, passed by ref to the UIHelper actions in the click
			/// handlers.
			/// </summary>
			ItemObtainSourceData mSourceData;

			/// <summary>
			/// Config ID kept for RefreshBubbleContents and the click handlers, which look the
			/// config up again.
			/// </summary>
			int mItemObtainCfgID;

			/// <summary>
			/// A missing config hides the row. Otherwise the row is shown before it is filled, and
			/// the basic info is filled before the buttons, because the bubble step for type 1
			/// redraws the item template count that the basic info set.
			/// </summary>
			public void Refresh(ref ItemObtainSourceData sourceData, int itemObtainCfgID)
			{
				var obtainCfg = CItemObtain.I(itemObtainCfgID);
				if (obtainCfg == null)
				{
					Hide();
					return;
				}

				mSourceData = sourceData;
				mItemObtainCfgID = itemObtainCfgID;
				Show();
				RefreshBasicInfo(obtainCfg);
				RefreshButtons(obtainCfg);
			}
			
			#region 刷新

			/// <summary>
			/// Game starts hidden and is shown only by a case that succeeds, so a bad Value field
			/// or an unhandled type such as 7 leaves the row's main content hidden. After the
			/// switch, lock prompts may override the description.
			/// </summary>
			private void RefreshBasicInfo(CItemObtainCfg obtainCfg)
			{
				mGoGame.SetActive(false);
				switch (obtainCfg.ObtainType)
				{
					case 1: //道具
					{
						// For type 1, Value[0] is an item config ID. An empty Value or an unknown
						// item logs an error and leaves Game hidden.
						if (obtainCfg.Value != null && obtainCfg.Value.Count > 0)
						{
							var itemCfg = CItem.I(obtainCfg.Value[0]);
							if (itemCfg != null)
							{
								mGoGame.SetActive(true);
								mGoFunction.SetActive(false);
								
								mItemTemplate0.gameObject.SetActive(true);
								// The shown count is the White-quality storage count of that item.
								var curCount = G.Player.GetMeta<StorageMeta>().GetItemNum(itemCfg.ID, Quality.White);
								mItemTemplate0.Refresh(itemCfg.ID, curCount);
								mTextName.text = itemCfg.Name;
								mTextDesc.text = itemCfg.Desc;
							}
							else
							{
								D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
							}
						}
						else
						{
							D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
						}
						break;
					}
					case 2: //商店商品道具
					{
						if (obtainCfg.Value != null && obtainCfg.Value.Count > 0)
						{
							// For type 2, Value[0] is a shop item config ID. The template shows
							// the item with its purchase quantity BuyNum.
							var shopItemCfg = CShopItemCfg.I(obtainCfg.Value[0]);
							if (shopItemCfg != null)
							{
								mGoGame.SetActive(true);
								mGoFunction.SetActive(false);
								
								mItemTemplate0.gameObject.SetActive(true);
								mItemTemplate0.Refresh(shopItemCfg.ItemID, shopItemCfg.BuyNum);
								var itemCfg = CItem.I(shopItemCfg.ItemID);
								mTextName.text = itemCfg.Name;
								mTextDesc.text = itemCfg.Desc;
								// The currency icon is set on both the main and the bubble buy
								// buttons, but only when the consumed item's config exists.
								var consumeItemCfg = CItem.I(shopItemCfg.ConsumeItem);
								if (consumeItemCfg != null)
								{
									UIHelper.SetImageWithDisplayKey(mImgBtnBuyIcon, consumeItemCfg.DKIcon);
									UIHelper.SetImageWithDisplayKey(mImgBubbleBtnBuyIcon, consumeItemCfg.DKIcon);
								}
								mTextBtnBuyTitle.text = itemCfg.Type == 11 ? "Text_Btn_Buy_Use" : "Text_Customer_Sell_Btn";
								mTextBtnBuyNum.text = UIHelper.ExchangeValue(shopItemCfg.Price, 1);
								var selfCount = G.Player.GetMeta<StorageMeta>().GetItemNum(shopItemCfg.ConsumeItem, Quality.White);
								// The unit price text is colored by whether the owned amount of
								// the consumed item covers one purchase.
								UIHelper.SetColorToWhiteOrRed(mTextBtnBuyNum, selfCount >= shopItemCfg.Price);
							}
							else
							{
								D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
							}
						}
						else
						{
							D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
						}
						break;
					}
					// These types show the obtain config's own icon, name and description in the
					// Function node instead of an item template.
					case 3: //小屋功能
					case 4: //商店功能
					case 5: //活动功能
					case 6: //系统奖励功能
					{
						mGoGame.SetActive(true);
						mItemTemplate0.gameObject.SetActive(false);
						mGoFunction.SetActive(true);
						UIHelper.SetImageWithDisplayKey(mImageFunctionIcon, obtainCfg.ObtainIcon);
						mTextName.text = obtainCfg.ObtainName;
						mTextDesc.text = obtainCfg.ObtainDesc;
						break;
					}
				}

				// If the config's function is locked and its unlock config exists, the unlock
				// prompt replaces the description, and the shop check below is skipped. A locked
				// function without an unlock config falls through.
				if (!UIHelper.FunctionIsUnlock(obtainCfg.FunctionUnlockID))
                {
                    var funcCfg = CFunctionUnlock.I(obtainCfg.FunctionUnlockID);
                    if (funcCfg != null)
                    {
                        mTextDesc.text = funcCfg.Prompt;
                        return;
                    }
                }

                // For shop-function entries, the shop group's own unlock is checked as well; its
                // prompt can overwrite the description.
                if (obtainCfg.ObtainType == 4)
                {
                    var shopCfg = UIHelper.GetShopGroupCfgFromItemObtain(obtainCfg);
                    if (shopCfg != null && !UIHelper.FunctionIsUnlock(shopCfg.UnlockID))
                    {
                        var funcCfg = CFunctionUnlock.I(shopCfg.UnlockID);
                        if (funcCfg != null)
                        {
                            mTextDesc.text = funcCfg.Prompt;
                        }
                    }
                }
			}

			//是否需要显示气泡
			bool mCanShowBubble;

			/// <summary>
			/// Resets the bubble and both bubble buttons first, so a row refreshed for a new config
			/// does not keep an earlier bubble. The bubble is allowed only for types 1 and 2, and
			/// only when a needed count is set. Type 4 shows Jump only when both the entry's
			/// function and its shop group are unlocked. Type 7 shows no main button.
			/// </summary>
			void RefreshButtons(CItemObtainCfg obtainCfg)
			{
				mCanShowBubble = false;
				mGoBubble.SetActive(false);
				mBtnBubbleUse.SetActive(false);
				mBtnBubbleBuy.SetActive(false);
				switch (obtainCfg.ObtainType)
				{
					case 1: //道具
					{
						mBtnUse.SetActive(true);
						mBtnBuy.SetActive(false);
						mBtnJump.SetActive(false);
						mCanShowBubble = mSourceData.needCount > 0;
						RefreshBubbleContents();
						break;
					}
					case 2: //商店售卖
					{
						mBtnUse.SetActive(false);
						mBtnBuy.SetActive(true);
						mBtnJump.SetActive(false);
						mCanShowBubble = mSourceData.needCount > 0;
						RefreshBubbleContents();
						break;
					}
					case 3: //小屋功能
					case 5: //活动功能
					case 6: //系统奖励功能
					{
						mBtnUse.SetActive(false);
						mBtnBuy.SetActive(false);
						mBtnJump.SetActive(true);
						break;
					}
					case 4: //商店功能
					{
						mBtnUse.SetActive(false);
						mBtnBuy.SetActive(false);
						var show = false;
						if (UIHelper.FunctionIsUnlock(obtainCfg.FunctionUnlockID))
						{
							var shopCfg = UIHelper.GetShopGroupCfgFromItemObtain(obtainCfg);
							if (shopCfg != null)
							{
								show = UIHelper.FunctionIsUnlock(shopCfg.UnlockID);
							}
						}
						mBtnJump.SetActive(show);
						break;
					}
					case 7: //挑战关联功能
					{
						mBtnUse.SetActive(false);
						mBtnBuy.SetActive(false);
						mBtnJump.SetActive(false);
						break;
					}
				}
			}

			/// <summary>
			/// Re-reads the config by the stored ID. For type 1, UIHelper supplies the held and
			/// needed counts. The bubble appears when more than one use is needed. The label offers
			/// the needed amount when min(selfCount, ItemUseCountMaxLimit) covers it; otherwise it
			/// offers to use all. For example, with 8 held, need 3 and a limit of at least 8, the
			/// label is the Text_Obtain_Use_More format with 3. With 2 held and need 3, it is
			/// Text_Obtain_Use_All.
			/// </summary>
			void RefreshBubbleContents()
			{
				var obtainCfg = CItemObtain.I(mItemObtainCfgID);
				if (obtainCfg.ObtainType == 1) //道具
				{
					UIHelper.CalcSupplyItemNeedTreasureInfo(mSourceData.itemID, mSourceData.needCount, mItemObtainCfgID,
						out var selfCount, out var needCount);
					if (needCount > 1 && mCanShowBubble)
					{
						mGoBubble.SetActive(true);
						mBtnBubbleUse.SetActive(true);
					}
					// Redraws the template count with the held count from UIHelper, replacing the
					// count set in RefreshBasicInfo.
					mItemTemplate0.Refresh(obtainCfg.Value[0], selfCount);
					var bubbleNeedCount = System.Math.Min(selfCount, CConstCfg.Instance.ItemUseCountMaxLimit);
					mTextBtnBubbleUse.text = bubbleNeedCount >= needCount ?
						LocalizationMgr.Format("Text_Obtain_Use_More", needCount)
						: "Text_Obtain_Use_All";
				}
				else if (obtainCfg.ObtainType == 2) //商店售卖
				{
					// For type 2, the needed purchase count drives both the bubble's visibility
					// and its title.
					UIHelper.CalcSupplyItemNeedShopItemInfo(mSourceData.itemID, mSourceData.needCount, mItemObtainCfgID, out var needCount);
					if (needCount > 1 && mCanShowBubble)
					{
						mGoBubble.SetActive(true);
						mBtnBubbleBuy.SetActive(true);
					}
					mTextBubbleBuyTitle.text = LocalizationMgr.Format("Text_Obtain_Buy_More", needCount);
					
					var obtainItemCfg = CItemObtain.I(mItemObtainCfgID);
					if (obtainItemCfg != null && obtainItemCfg.Value is { Count: > 0 })
					{
						var shopCfg = CShopItemCfg.I(obtainItemCfg.Value[0]);
						if (shopCfg != null)
						{
							var consumeCount = G.Player.GetMeta<StorageMeta>().GetItemNum(shopCfg.ConsumeItem, Quality.White);
							UIHelper.SetColorToWhiteOrRed(mTextBtnBuyNum, consumeCount >= shopCfg.Price);
							// The bulk cost is the unit price times the needed count: price 50 and
							// 4 needed give 200, colored by whether the owned currency reaches
							// 200. The main price text is recolored here as well.
							var bubbleCost = shopCfg.Price * needCount;
							mTextBubbleBtnBuyNum.text = UIHelper.ExchangeValue(bubbleCost, 1);
							UIHelper.SetColorToWhiteOrRed(mTextBubbleBtnBuyNum, consumeCount >= bubbleCost);
						}
					}
				}
			}
			#endregion

			#region 回调

			/// <summary>
			/// The main use button requests a count of 1, unlike the bubble button's null.
			/// </summary>
			void OnBtnUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				UIHelper.UseTreasureForItemObtain(ref mSourceData, mItemObtainCfgID, 1);
			}

			void OnBtnBubbleUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				UIHelper.UseTreasureForItemObtain(ref mSourceData, mItemObtainCfgID, null);
			}

			/// <summary>
			/// The main buy button requests a count of 1, unlike the bubble buy button's null.
			/// </summary>
			void OnBtnBuyTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				UIHelper.BuyShopItemForItemObtain(ref mSourceData, mItemObtainCfgID, 1);
			}

			void OnBtnBubbleBuyTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				UIHelper.BuyShopItemForItemObtain(ref mSourceData, mItemObtainCfgID, null);
			}

			/// <summary>
			/// After the jump, the whole obtain window is closed, not only this row.
			/// </summary>
			void OnBtnJumpTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				UIHelper.ItemObtainJump(ref mSourceData, mItemObtainCfgID);
				CloseUIItemObtain();
			}

			/// <summary>
			/// Static helper: it closes the window through WndMgr by type, without needing a
			/// reference to the window instance.
			/// </summary>
			private static void CloseUIItemObtain()
			{
				WndMgr.Hide<UIItemObtain>();
			}

			#endregion
		}
	}
}
