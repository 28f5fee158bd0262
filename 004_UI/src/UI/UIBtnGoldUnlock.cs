/*
 * Drives an unlock button priced in resource 1001, with an optional player-level gate. The public
 * Refresh shows the widget, picks the free, discount or plain-cost panel, colours each price by
 * affordability and stores the inputs, then sets the click action. Resource events for 1001 redraw
 * from those stored inputs. A press is refused when the player level is below the limit or the
 * stored cost is unaffordable; otherwise the action runs.
 */
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;


namespace UI
{
    public class UIBtnGoldUnlock : UIWidget
    {
        private GameObject mGoTipLevel;
        private GameObject mGoLevellimit;
        private GameObject mGoCost;
        private GameObject mGoFree;
        private GameObject mGoDiscount;
        private GARBEZOText mTextLevel;
        private GARBEZOText mTextGoldCost;
        private GARBEZOText mTextTipTitle;
        private GARBEZOText mTextDiscountCost;
        private GARBEZOText mTextOriginalCost;
        /// <summary>
        /// Assigned after the inner Refresh and cleared in UnregisterEvent.
        /// </summary>
        public Action onClick;
        private int mPlayerLevelLimit;
        /// <summary>
        /// mGoldCost is what the press checks: the discount when that panel shows, otherwise the
        /// base cost. The three fields after it keep the raw inputs so redraws start from them.
        /// </summary>
        private long mGoldCost;
        private long mBaseGoldCost;
        private long mDiscountCost;
        private int mShowFreeCount;

        public UIBtnGoldUnlock()
        {
        }

        public UIBtnGoldUnlock(GameObject go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            mGoTipLevel = mGo.FindByFullPath("Levellimit/tip/TipLevel");
            mGoLevellimit = mGo.FindByFullPath("Levellimit");
            mGoCost = mGo.FindByFullPath("CostBg/cost");
            mGoFree = mGo.FindByFullPath("CostBg/Free");
            mGoDiscount = mGo.FindByFullPath("CostBg/Discount");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Levellimit/tip/TipLevel/level");
            mTextGoldCost = mGo.GetComponent<GARBEZOText>("CostBg/cost/GoldCost");
            mTextTipTitle = mGo.GetComponent<GARBEZOText>("Levellimit/tip/TipTitle");
            mTextDiscountCost = mGo.GetComponent<GARBEZOText>("CostBg/Discount/DiscountCost");
            mTextOriginalCost = mGo.GetComponent<GARBEZOText>("CostBg/Discount/OriginalCost");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Added once at load rather than in RegisterEvent, so UnregisterEvent leaves the
            // pointer listener in place.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnClickTrigger);
        }

        public Logic.ItemObtainIgnoreData ItemObtainIgnoreData { get; set; }

        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            onClick = null;
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnResChanged(int resID, long count, string reason)
        {
            // The redraw uses the stored base cost, discount and free threshold, so the
            // discount is not applied twice.
            if (resID == 1001)
            {
                Refresh(mBaseGoldCost, mPlayerLevelLimit, mDiscountCost, mShowFreeCount);
            }
        }

        /// <summary>
        /// A later UnregisterEvent clears onUnlock, so the action must be passed again after that.
        /// </summary>
        public void Refresh(long goldCost, System.Action onUnlock, int playerLevelLimit = 0, long discountCost = 0, int showFreeCount = 0)
        {
            Show();
            Refresh(goldCost, playerLevelLimit, discountCost, showFreeCount);
            onClick = onUnlock;
        }
        
        private void Refresh(long goldCost, int playerLevelLimit = 0, long discountCost = 0, int showFreeCount = 0)
        {
            mTextLevel.text = playerLevelLimit.ToString();
            
            // Examples: cost 0 with showFreeCount 0 shows Free. Cost 1000 with discount 800 shows
            // the discount panel and stores 800. A discount equal to the cost, or 0, falls back to
            // the plain panel.
            bool showFree = goldCost <= showFreeCount;
            bool showDiscount = !showFree && goldCost != discountCost && discountCost > 0;
            bool showOriginalCost = !showFree && !showDiscount;
            
            mGoFree.SetActive(showFree);
            mGoDiscount.SetActive(showDiscount);
            mGoCost.SetActive(showOriginalCost);
            
            mTextGoldCost.text = UIHelper.ThreeDigitsCommaSeparated(goldCost);
            mTextDiscountCost.text = UIHelper.ThreeDigitsCommaSeparated(discountCost);
            mTextOriginalCost.text = UIHelper.ThreeDigitsCommaSeparated(goldCost);
            
            UIHelper.SetColorToWhiteOrRed(mTextGoldCost, Logic.G.Player.GetMeta<Logic.ResMeta>().IsResEnough(1001, goldCost));
            UIHelper.SetColorToWhiteOrRed(mTextDiscountCost, Logic.G.Player.GetMeta<Logic.ResMeta>().IsResEnough(1001, discountCost));
            // With the default limit 0, any level of 0 or more hides the limit panel and passes
            // the press check.
            bool showLevelLimit = Logic.G.Player.GetMeta<Logic.BasicMeta>().Level < playerLevelLimit;
            mGoLevellimit.SetActive(showLevelLimit);
            mPlayerLevelLimit = playerLevelLimit;
            mGoldCost = showDiscount ? discountCost : goldCost;
            mBaseGoldCost = goldCost;
            mDiscountCost = discountCost;
            mShowFreeCount = showFreeCount;
        }
        
        private void OnClickTrigger(GameObject go, PointerEventData data)
        {
            if (Logic.G.Player.GetMeta<Logic.BasicMeta>().Level < mPlayerLevelLimit)
            {
                UIHelper.PopTips("Text_Player_Level_Shortage");
                return;
            }
            
            // The true flag and ItemObtainIgnoreData are passed only at press time, not by the
            // colour checks in Refresh.
            if (!Logic.G.Player.GetMeta<Logic.ResMeta>().IsResEnough(1001, mGoldCost, true, ItemObtainIgnoreData))
                return;
            
            onClick?.Invoke();
        }
    }
}
