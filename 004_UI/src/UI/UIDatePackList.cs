/*
 * Shows the date item shop panel with four slots. One is a gem purchase for the shop item whose ID
 * is CConstCfg.DateItemInShop; the other three are gift packs with IDs 110001, 110002 and 110003.
 * RefreshView rebuilds every slot from the shop and gift state. It runs on show, on a purchase, on
 * an item refresh, and on a shop refresh that includes the date item. Each press of the gem slot
 * buys one unit after checking that purchases remain. The pack buttons are purchase widgets shown
 * with their pack ID.
 */
using UnityEngine;
using GameCommon;
using GameEvent;
using System;
using System.Collections.Generic;
using Logic;
using DataModel;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cfg = GameCommon.Cfg;

namespace UI
{
    [Identifier(524602)]
    [UIDescribe("Assets/Res/UI/Prefab/Memory/UIDatePackList.prefab")]
    public class UIDatePackList : UIBase
    {
        private UIBtnGemUnlock mUIBtnGem;
        /// <summary>
        /// Purchase widgets for the three packs, held in prefab slots Item (2), Item (3) and Item
        /// (4); the gem slot is Item.
        /// </summary>
        private UIBtnPurchase mUIBtnPurchase1;
        private UIBtnPurchase mUIBtnPurchase2;
        private UIBtnPurchase mUIBtnPurchase3;

        protected GameObject mGoUIBtnPurchase3;
        protected GameObject mGoUIBtnPurchase1;
        protected GameObject mGoUIBtnPurchase2;
        protected GameObject mGoLimit;
        protected GameObject mGoLimit1;
        protected GameObject mGoLimit2;
        protected GameObject mGoLimit3;
        protected GameObject mGoUIBtnGemUnlock;
        protected GARBEZOText mTextPackName1;
        protected GARBEZOText mTextPackName;
        protected GARBEZOText mTextPackName2;
        protected GARBEZOText mTextPackName3;
        protected GARBEZOText mTextLimitCount;
        protected GARBEZOText mTextLimitCount2;
        protected GARBEZOText mTextLimitCount1;
        protected GARBEZOText mTextLimitCount3;
        protected GameObject mBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGem = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
            // The purchase widgets are added through WidgetContainer, while the gem button is
            // built directly; OnHidden hides all four.
            mUIBtnPurchase1 = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase1);
            mUIBtnPurchase2 = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase2);
            mUIBtnPurchase3 = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase3);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            mUIBtnGem.Hide();
            mUIBtnPurchase1.Hide();
            mUIBtnPurchase2.Hide();
            mUIBtnPurchase3.Hide();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // All three shop events lead to RefreshView; only OnShopRefresh filters by shop item.
            EventMgr.I.RegisterEvent<int>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            EventMgr.I.RegisterEvent(TEventType.OnShopItemRefresh, OnShopItemRefresh, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnShopRefresh, OnShopRefresh, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnShopItemBuyItem(int shopItemID)
        {
            RefreshView();
        }

        private void OnShopItemRefresh()
        {
            RefreshView();
        }

        private void OnShopRefresh(HashSet<int> shopIdHashSet)
        {
            //如果商店礼包相关的商店itemid里有它
            if (!shopIdHashSet.Contains(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop))
            {
                return;
            }

            RefreshView();
        }

        private void RefreshView()
        {
            // Every limit row is hidden first, so a slot whose config has no limit does not keep a
            // row left over from an earlier refresh.
            mGoLimit.SetActive(false);
            mGoLimit1.SetActive(false);
            mGoLimit2.SetActive(false);
            mGoLimit3.SetActive(false);
            // Remaining purchases of the date item. This value also decides whether the gem and
            // pack buttons accept clicks.
            var fastBuyNum = Logic.G.Player.GetMeta<ShopMeta>().GetShopItemRemainBuyNum(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop);
            mTextLimitCount.text = string.Format("{0}", fastBuyNum);
            // The limit row is shown for any remaining count other than 999999.
            mGoLimit.SetActive(fastBuyNum != 999999);
            // With a remaining count of 0 or less, the gem button ignores clicks.
            UIHelper.SetEventEnabled(mUIBtnGem.GameObject, fastBuyNum > 0);
            var shopCfg = GameCommon.Cfg.CShopItemCfg.I(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop);
            // Without a shop config, the gem button gets no price or callbacks on this refresh.
            if (shopCfg != null)
            {
                mUIBtnGem.ShowGem(shopCfg.Price, OnGemBuy, OnGemBuyCheck);
            }
            var giftMeta = Logic.G.Player.GetMeta<GiftMeta>();
            var packCfg = Cfg.CPack.I(110001);
            if (packCfg != null)
            {
                mTextPackName1.text = packCfg.Name;
                // A pack with a BuyCount of zero or less shows no limit row and leaves its
                // button's enabled state unchanged.
                if (packCfg.BuyCount > 0)
                {
                    mGoLimit1.SetActive(true);
                    var packNum = giftMeta.GetGiftLeftPurchaseNum(110001);
                    mTextLimitCount1.text = string.Format("{0}", packNum);
                    mUIBtnPurchase1.SetEventEnabled(fastBuyNum > 0);
                }
            }
            // The pack button is shown even when the pack config is missing.
            mUIBtnPurchase1.Show(110001);

            var packCfg2 = Cfg.CPack.I(110002);
            if (packCfg2 != null)
            {
                mTextPackName2.text = packCfg2.Name;
                if (packCfg2.BuyCount > 0)
                {
                    mGoLimit2.SetActive(true);
                    var packNum2 = giftMeta.GetGiftLeftPurchaseNum(110002);
                    mTextLimitCount2.text = string.Format("{0}", packNum2);
                    mUIBtnPurchase2.SetEventEnabled(fastBuyNum > 0);
                }
            }
            mUIBtnPurchase2.Show(110002);

            var packCfg3 = Cfg.CPack.I(110003);
            if (packCfg3 != null)
            {
                mTextPackName3.text = packCfg3.Name;
                if (packCfg3.BuyCount > 0)
                {
                    mGoLimit3.SetActive(true);
                    var packNum3 = giftMeta.GetGiftLeftPurchaseNum(110003);
                    mTextLimitCount3.text = string.Format("{0}", packNum3);
                    mUIBtnPurchase3.SetEventEnabled(fastBuyNum > 0);
                }
            }
            mUIBtnPurchase3.Show(110003);
        }

        private bool OnGemBuyCheck()
        {
            // Passed to the gem button as a pre-check. Returning false stops the purchase, and a
            // tip says the item is sold out.
            if (Logic.G.Player.GetMeta<ShopMeta>().GetShopItemRemainBuyNum(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop) <= 0)
            {
                UIHelper.PopTips("Text_Shop_goods_empty_tip");
                return false;
            }
            return true;
        }

        private void OnGemBuy()
        {
            var shopMeta = Logic.G.Player.GetMeta<ShopMeta>();
            // Checks the remaining count again before buying and shows the same sold-out tip if
            // nothing is left.
            if (shopMeta.GetShopItemRemainBuyNum(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop) <= 0)
            {
                UIHelper.PopTips("Text_Shop_goods_empty_tip");
                return;
            }
            // Buys exactly one unit per press. The panel stays open, and this handler does not
            // refresh the view itself.
            ErrorCode ret = shopMeta.BuyItem(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop, 1);
            if (!ret)
            {
                // A failure shows an error tip and nothing is closed.
                UIHelper.PopErrCodeTips(ret);
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoUIBtnPurchase3 = GameObject.FindByFullPath("Root/BG (1)/Item (4)/Btn/UIBtnPurchase");
            mGoUIBtnPurchase1 = GameObject.FindByFullPath("Root/BG (1)/Item (2)/Btn/UIBtnPurchase");
            mGoUIBtnPurchase2 = GameObject.FindByFullPath("Root/BG (1)/Item (3)/Btn/UIBtnPurchase");
            mGoLimit = GameObject.FindByFullPath("Root/BG (1)/Item/Limit");
            mGoLimit1 = GameObject.FindByFullPath("Root/BG (1)/Item (2)/Limit");
            mGoLimit2 = GameObject.FindByFullPath("Root/BG (1)/Item (3)/Limit");
            mGoLimit3 = GameObject.FindByFullPath("Root/BG (1)/Item (4)/Limit");
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/BG (1)/Item/Btn/UIBtnGemUnlock");
            mTextPackName1 = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item (2)/Bg/Bg (1)/bg (1)/Txt (2)");
            mTextPackName = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item/Bg/bg/Txt (1)");
            mTextPackName2 = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item (3)/Bg/Bg (1)/bg (1)/Buff (1)/PackName");
            mTextPackName3 = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item (4)/Bg/Bg (1)/bg (1)/Buff (2)/PackName");
            mTextLimitCount = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item/Limit/Buff (1)/Count");
            mTextLimitCount2 = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item (3)/Limit/Buff (1)/Count");
            mTextLimitCount1 = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item (2)/Limit/Buff (1)/Count");
            mTextLimitCount3 = GameObject.GetComponent<GARBEZOText>("Root/BG (1)/Item (4)/Limit/Buff (1)/Count");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG (1)/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
