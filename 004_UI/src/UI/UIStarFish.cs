/*
 * Runs a trading panel for item 13000 in one of three modes set by Data.OpType: buy it, sell to
 * the acquirer keyed by the local player's ID, or sell to the acquirer keyed by another player's
 * cached ID. OnShown lays out the mode, resets the chosen amount to 0 and calls Refresh. Refresh
 * redraws stock, prices and NPC text, then re-clamps the amount through SetOpNum. The step buttons
 * change mOpNum only through SetOpNum, which clamps it to the current limit and updates the total.
 * Buy and sell buttons send requests, and the result events trigger another Refresh.
 */
using System;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using alteria;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Const = GameCommon.Const;

namespace UI
{
    [Identifier(-2042979869)]
    [UIDescribe("Assets/Res/UI/Prefab/StarFish/UIStarFish.prefab", nameof(UILayer.Window), UILabel.Btn)]
    public class UIStarFish: UIBase<UIStarfishData>
    {
    	protected GameObject     mGoBuyBg;
    	protected GameObject     mGoSellBg;
    	protected GARBEZOText        mTextSpeech;
    	protected GARBEZOImage       mImgRole;
    	protected GARBEZOText        mTextSellGoldTotal;
    	protected GARBEZOText        mTextBuyGoldTotal;
    	protected GARBEZOText        mTextHaveCount;
    	protected GARBEZOText        mTextAvgPrice;
    	protected GARBEZOImage       mImgItemIcon;
    	protected GARBEZOText        mTextCurPrice;
    	protected GARBEZOText        mTextNum;
    	protected GARBEZOText        mTextLeftSellNum;
    	protected GameObject     mBtnSell;
    	protected GameObject     mBtnBuy;
    	protected GameObject     mBtnIllustrate;
    	protected GameObject     mBtnMaxNum;
    	protected GameObject     mBtnReduceOne;
    	protected GameObject     mBtnAddOne;
    	protected GameObject     mBtnAddTen;
    	protected GameObject     mBtnReduceTen;
    	/// <summary>
    	/// Quantity chosen for the next trade, shared by every handler. It is written only by
    	/// SetOpNum after clamping and by OnShown's reset.
    	/// </summary>
    	private int              mOpNum;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
    
        void OnAutoLoad()
        {
    		// The paths must match the prefab hierarchy; renaming or moving a node leaves the
    		// matching field null.
    		mGoBuyBg = GameObject.FindByFullPath("Root/CollectContent/Content/Bg/Buy");
    		mGoSellBg = GameObject.FindByFullPath("Root/CollectContent/Content/Bg/Sell");
    		mTextSpeech = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Role/Speech/Txt");
    		mImgRole = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Role/Img");
    		mTextSellGoldTotal = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/Btn/UIBtnPriceBlue/Root/Txt");
    		mTextBuyGoldTotal = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/Btn/UIBtnPriceGreen/Root/Txt");
    		mTextHaveCount = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/Backpack/Have");
    		mTextAvgPrice = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/Backpack/Price/Num");
    		mImgItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Content/ItemIcon");
    		mTextCurPrice = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/Price/Num");
    		mTextNum = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/NumSelection/Num/Txt");
    		mTextLeftSellNum = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Content/SellNumMax");
    		// AddListener also returns the button object, which OnShown uses to show the buy or
    		// the sell button. The blue sell button's text is mTextSellGoldTotal and the green buy
    		// button's text is mTextBuyGoldTotal.
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/Btn/UIBtnPriceBlue", OnBtnSellTrigger, out mBtnSell);
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/Btn/UIBtnPriceGreen", OnBtnBuyTrigger, out mBtnBuy);
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/Illustrate", OnBtnIllustrateTrigger, out mBtnIllustrate);
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/NumSelection/MaxBtn", OnBtnMaxNumTrigger, out mBtnMaxNum);
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/NumSelection/ReduceBtn", OnBtnReduceOneTrigger, out mBtnReduceOne);
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/NumSelection/AddBtn", OnBtnAddOneTrigger, out mBtnAddOne);
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/NumSelection/Add10Btn", OnBtnAddTenTrigger, out mBtnAddTen);
    		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/CollectContent/Content/NumSelection/Reduce10Btn", OnBtnReduceTenTrigger, out mBtnReduceTen);
        }
        
        protected override void OnShown()
        {
	        base.OnShown();
	        
	        // Both sell modes share one layout; they differ only in which player ID and price
	        // multiple the other methods read.
	        switch (Data.OpType)
	        {
		        case UIStarfishData.OperateType.Buy:
			        mGoBuyBg.SetActive(true);
			        mGoSellBg.SetActive(false);
			        mBtnBuy.SetActive(true);
			        mBtnSell.SetActive(false);
			        break;
		        case UIStarfishData.OperateType.SellToSelf:
			        mGoBuyBg.SetActive(false);
			        mGoSellBg.SetActive(true);
			        mBtnBuy.SetActive(false);
			        mBtnSell.SetActive(true);
			        break;
		        case UIStarfishData.OperateType.SellToOther:
			        mGoBuyBg.SetActive(false);
			        mGoSellBg.SetActive(true);
			        mBtnBuy.SetActive(false);
			        mBtnSell.SetActive(true);
			        break;
	        }

	        // The amount is reset before Refresh so each opening starts at 0, and SetOpNum inside
	        // Refresh writes the matching zero total.
	        mOpNum = 0;
			Refresh();
        }
        
        protected override void RegisterEvent()
        {
	        base.RegisterEvent();

	        // All three handlers are registered with this as owner, so UnregisterEvent(this)
	        // removes them together.
	        EventMgr.I.RegisterEvent(TEventType.StarfishNpcInfoChanged, OnStarfishNpcInfoChanged, this);
	        EventMgr.I.RegisterEvent<int, ErrorCode>(TEventType.StarfishBuy, OnStarfishBuy, this);
	        EventMgr.I.RegisterEvent<long, int, ErrorCode>(TEventType.StarfishSell, OnStarfishSell, this);
        }

        protected override void UnregisterEvent()
        {
	        base.UnregisterEvent();
	        
	        EventMgr.I.UnregisterEvent(this);
        }

        private void Refresh()
        {
	        // Re-clamps the current amount without a tip, because a trade or NPC change may have
	        // lowered the limit. For example, 8 selected with 5 left becomes 5 silently.
	        SetOpNum(mOpNum, false);
	        
	        var itemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(13000, ItemQualityType.White);
	        mTextHaveCount.text = LocalizationMgr.Format("Text_StarFish_Have_Num", UIHelper.ThreeDigitsCommaSeparated(itemNum));
	        var starfishMeta = G.Player.GetMeta<StarfishMeta>();
	        // Average cost per buy this cycle, or 0 before any buy. For example, 900 gold over 4
	        // buys shows 225.
	        var starfishCost = starfishMeta.BuyCountInCycle <= 0 ? 0 : starfishMeta.CostGoldsInCycle / starfishMeta.BuyCountInCycle;
	        mTextAvgPrice.text = UIHelper.ThreeDigitsCommaSeparated(starfishCost);
	        
	        // 根据交易类型显示对应信息
	        int curUnitPrice;
	        int npcType;
	        string npcDisplayKey;
	        string npcSpeech;
	        switch (Data.OpType)
	        {
		        // 购买摘星草
		        case UIStarfishData.OperateType.Buy:
		        {
			        // The buy unit price comes from this cycle's buy count; the remaining-buy
			        // limit is applied in SetOpNum.
			        Const.StarfishUtil.GetBuyStarfishLimit(Logic.G.Player.GetMeta<StarfishMeta>().BuyCountInCycle, out var buyNumLeft, out curUnitPrice);
			        npcType = 1;
			        // Buy mode has no sell limit, so its label is blanked.
			        mTextLeftSellNum.text = string.Empty;
			        break;
		        }
		        // 出售给摘星人
		        case UIStarfishData.OperateType.SellToSelf:
		        {
			        // Own-acquirer price uses the local meta's multiple; SellToOther uses the
			        // multiple cached for the other player.
			        curUnitPrice = Const.StarfishUtil.CalcSundayStarfishSellPrice(G.Player.GetMeta<StarfishMeta>().StarfishSellPriceMultiple);
			        npcType = 3;
			        var curCount = G.Player.GetMeta<StarfishMeta>().GetRemainingSellToAcquirerCount(G.PlayerID);
			        // Shown as remaining over the configured maximum, for example "3/10".
			        mTextLeftSellNum.text = LocalizationMgr.Format("Text_StarFish_Acquisition_Num", string.Format("{0}/{1}", curCount, CConstCfg.Instance.StarfishSellNumMax));
			        break;
		        }
		        // 出售给其他摘星人
		        case UIStarfishData.OperateType.SellToOther:
		        {
			        curUnitPrice = Const.StarfishUtil.CalcSundayStarfishSellPrice(Data.PlayerCacheInfo.StarfishInfo.starfishPriceMultiple);
			        npcType = 3;
			        var curCount = G.Player.GetMeta<StarfishMeta>().GetRemainingSellToAcquirerCount(Data.PlayerCacheInfo.playerID);
			        mTextLeftSellNum.text = LocalizationMgr.Format("Text_StarFish_Acquisition_Num", string.Format("{0}/{1}", curCount, CConstCfg.Instance.StarfishSellNumMax));
			        break;
		        }
		        default:
			        // Data.OpType must be one of the three modes; any other value throws here and
			        // in SetOpNum and OnBtnMaxNumTrigger.
			        throw new ArgumentOutOfRangeException();
	        }
	        mTextCurPrice.text = UIHelper.ExchangeValue(curUnitPrice);
	        
	        (npcDisplayKey, npcSpeech) = Const.StarfishUtil.GetNpcShowInfo(npcType, curUnitPrice);
	        UIHelper.SetImageWithDisplayKey(mImgRole, npcDisplayKey, false);
	        mTextSpeech.text = npcSpeech;
        }

        private void SetOpNum(int num, bool showTips)
        {
	        // 计算交易价格
	        switch (Data.OpType)
	        {
		        // 购买摘星草
		        case UIStarfishData.OperateType.Buy:
		        {
			        // 限制数量
			        Const.StarfishUtil.GetBuyStarfishLimit(G.Player.GetMeta<StarfishMeta>().BuyCountInCycle, out var buyNumLeft, out var curUnitPrice);
			        // The amount is kept between 0 and the buys left this cycle. When showTips is
			        // set and clamping leaves the amount unchanged, the press was refused and a
			        // tip appears. For example, at 5 with 5 left, +1 clamps back to 5 and pops the
			        // limit tip.
			        num = Math.Clamp(num, 0, buyNumLeft);
			        if (showTips && num == mOpNum)
			        {
				        UIHelper.PopErrCodeTips(ErrCode.ErrCodeStarfishBuyCountLimit);
			        }
			        mOpNum = num;
			        mTextNum.text = mOpNum.ToString();
			        // The total comes from StarfishUtil given the unit price and amount, not from
			        // a multiplication done here.
			        var totalPrice = Const.StarfishUtil.CalcSundayStarfishBuyPriceTotal(curUnitPrice, mOpNum);
			        mTextBuyGoldTotal.text = UIHelper.ExchangeValue(totalPrice);
			        break;
		        }
		        // 出售给摘星人
		        case UIStarfishData.OperateType.SellToSelf:
		        {
			        // 限制数量
			        var storageNum = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(13000, ItemQualityType.White);
			        var sellNumLeft = G.Player.GetMeta<StarfishMeta>().GetRemainingSellToAcquirerCount(G.PlayerID);
			        // The cap is the smaller of stock and remaining sells. For example, stock 7
			        // and 3 sells left cap the amount at 3. The clamp runs in long and is then
			        // cast to int.
			        long maxNum = storageNum < sellNumLeft ? storageNum : sellNumLeft;
			        num = (int) Math.Clamp(num, 0, maxNum);
			        if (showTips && num == mOpNum)
			        {
				        // The tip names the tighter limit. Stock 2 with 5 sells left reports low
				        // storage; if the sell count is lower or the two are equal, it reports the
				        // sell limit.
				        if (storageNum < sellNumLeft)
				        {
					        UIHelper.PopErrCodeTips(ErrCode.ErrCodeStorageNotEnough);
				        }
				        else
				        {
					        UIHelper.PopErrCodeTips(ErrCode.ErrCodeStarfishSellCountLimit);
				        }
			        }
			        mOpNum = num;
			        mTextNum.text = mOpNum.ToString();
			        var totalPrice = Const.StarfishUtil.CalcSundayStarfishSellPriceTotal(G.Player.GetMeta<StarfishMeta>().StarfishSellPriceMultiple, mOpNum);
			        mTextSellGoldTotal.text = UIHelper.ExchangeValue(totalPrice);
			        break;
		        }
		        // 出售给其他摘星人
		        case UIStarfishData.OperateType.SellToOther:
		        {
			        // 限制数量
			        var storageNum = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(13000, ItemQualityType.White);
			        // Same as SellToSelf, but the remaining count is keyed by the other player's
			        // ID and the price uses that player's cached multiple.
			        var sellNumLeft = G.Player.GetMeta<StarfishMeta>().GetRemainingSellToAcquirerCount(Data.PlayerCacheInfo.playerID);
			        long maxNum = storageNum < sellNumLeft ? storageNum : sellNumLeft;
			        num = (int) Math.Clamp(num, 0, maxNum);
			        if (showTips && num == mOpNum)
			        {
				        if (storageNum < sellNumLeft)
				        {
					        UIHelper.PopErrCodeTips(ErrCode.ErrCodeStorageNotEnough);
				        }
				        else
				        {
					        UIHelper.PopErrCodeTips(ErrCode.ErrCodeStarfishSellCountLimit);
				        }
			        }
			        mOpNum = num;
			        mTextNum.text = mOpNum.ToString();
			        var totalPrice = Const.StarfishUtil.CalcSundayStarfishSellPriceTotal(Data.PlayerCacheInfo.StarfishInfo.starfishPriceMultiple, mOpNum);
			        mTextSellGoldTotal.text = UIHelper.ExchangeValue(totalPrice);
			        break;
		        }
		        default:
			        throw new ArgumentOutOfRangeException();
	        }
	        
        }
        
        // 摘星草Npc信息变化事件
        private void OnStarfishNpcInfoChanged()
        {
	        Refresh();
        }
        
        // 收到购买结果
        private void OnStarfishBuy(int count, ErrorCode errCode)
        {
	        // When errCode tests false, the panel is not refreshed and no popup appears.
	        if (!errCode)
	        {
		        return;
	        }
	        Refresh();
	        // Shows the bought count as an ITEM drop of item 13000 with the Endow source.
	        PopupMgr.Instance.Push<UIItemReceive>(new UIItemReceiveData
	        {
		        source = UIItemReceiveData.Source.Endow,
		        items = new EndowItemData[]
		        {
			        new EndowItemData
			        {
				        itemID = 13000,
				        itemType = (int) DropType.ITEM,
				        num = count
			        }
		        }
	        });
	        
	        // Runs after Refresh with the updated buy count. If the unit price has stepped up, the
	        // price-up popup is pushed after the item popup.
	        if (Const.StarfishUtil.TryGetStarfishBuyPriceUpInfo(Logic.G.Player.GetMeta<StarfishMeta>().BuyCountInCycle, out var lastPrice, out var currentPrice))
	        {
		        PopupMgr.Instance.Push<UIStarFishPriceUp>(new UIStarfishPriceUpData()
		        {
			        LastPrice = lastPrice,
			        CurrentPrice = currentPrice,
		        });
	        }
        }

        // 收到售卖结果
        private void OnStarfishSell(long playerID, int count, ErrorCode errCode)
        {
	        // A sell result that tests false leaves the panel as it was.
	        if (!errCode)
	        {
		        return;
	        }
	        Refresh();
        }

        private void OnBtnSellTrigger(GameObject go, PointerEventData data)
        {
	        // The ID sent decides which acquirer receives the sale; in Buy mode this button is
	        // hidden and the handler does nothing. A request that returns an error is handled by
	        // CheckErrorCode, and the StarfishSell event later refreshes the panel.
	        if (Data.OpType == UIStarfishData.OperateType.SellToSelf)
	        {
		        // 出售给摘星人
		        UIHelper.CheckErrorCode(G.Player.GetMeta<StarfishMeta>().RequestSellStarfish(G.PlayerID, mOpNum));
        	}
	        else if (Data.OpType == UIStarfishData.OperateType.SellToOther)
	        {
		        // 出售给其他摘星人
		        UIHelper.CheckErrorCode(G.Player.GetMeta<StarfishMeta>().RequestSellStarfish(Data.PlayerCacheInfo.playerID, mOpNum));
		        
	        }
        }

        private void OnBtnBuyTrigger(GameObject go, PointerEventData data)
        {
	        // Sends the amount as currently clamped; the StarfishBuy event then refreshes the
	        // panel and shows the receive popup.
	        UIHelper.CheckErrorCode(G.Player.GetMeta<StarfishMeta>().RequestBuyStarfish(mOpNum));
        }
        
        private void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
        {
	        // 摘星草说明
	        UIHelper.ShowRuleTips(10001);
        }

        private void OnBtnReduceOneTrigger(GameObject go, PointerEventData data)
        {
	        // Decreases pass no tip, so reaching 0 is silent; increases at 569 and 579 pass true
	        // so hitting the cap shows a tip.
	        SetOpNum(mOpNum - 1, false);
        }

        private void OnBtnAddOneTrigger(GameObject go, PointerEventData data)
        {
	        SetOpNum(mOpNum + 1, true);
        }
        
        private void OnBtnReduceTenTrigger(GameObject go, PointerEventData data)
        {
	        SetOpNum(mOpNum - 10, false);
        }

        private void OnBtnAddTenTrigger(GameObject go, PointerEventData data)
        {
	        SetOpNum(mOpNum + 10, true);
        }

        private void OnBtnMaxNumTrigger(GameObject go, PointerEventData data)
        {
	        // Jumps straight to the mode's limit without a tip, using the same limits SetOpNum
	        // clamps to.
	        switch (Data.OpType)
	        {
		        case UIStarfishData.OperateType.Buy:
		        {
			        Const.StarfishUtil.GetBuyStarfishLimit(Logic.G.Player.GetMeta<StarfishMeta>().BuyCountInCycle, out var buyNumLeft, out var curUnitPrice);
			        SetOpNum(buyNumLeft, false);
			        break;
		        }
		        case UIStarfishData.OperateType.SellToSelf:
		        {
			        var storageNum = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(13000, ItemQualityType.White);
			        var sellNumLeft = G.Player.GetMeta<StarfishMeta>().GetRemainingSellToAcquirerCount(G.PlayerID);
			        SetOpNum(Math.Min((int) storageNum, sellNumLeft), false);
			        break;
		        }
		        case UIStarfishData.OperateType.SellToOther:
		        {
			        var storageNum = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(13000, ItemQualityType.White);
			        var sellNumLeft = G.Player.GetMeta<StarfishMeta>().GetRemainingSellToAcquirerCount(Data.PlayerCacheInfo.playerID);
			        SetOpNum(Math.Min((int) storageNum, sellNumLeft), false);
			        break;
		        }
		        default:
			        throw new ArgumentOutOfRangeException();
	        }
        }
    }

    /// <summary>
    /// Open parameters for UIStarFish. PlayerCacheInfo is read only in SellToOther mode, where its
    /// playerID and StarfishInfo must be set.
    /// </summary>
    public class UIStarfishData : UIData
    {
        public OperateType OpType { get; set; }

        public PlayerCacheInfoNew PlayerCacheInfo { get; set; }

        public enum OperateType
        {
            Buy = 0,
            SellToSelf = 1,
            SellToOther = 2,
        }
    }
}
