/*
 * Shows one shop tab as a window. On load it resolves prefab children and binds a recycling
 * vertical list whose cells get shop item IDs through ProvideData. RefreshView runs each time the
 * window is shown, when an item refresh event arrives, when a shop refresh event names this shop,
 * and when the countdown ends. It picks the countdown text, fills the header, background, role
 * effect and timer through UIHelper, then RefreshContent rebuilds the sorted item ID list behind
 * the cells. Hiding stops the timer and clears the cells.
 */
using GARBEZO;

namespace UI
{
    [GameCommon.Identifier(141961863)]
    [UIDescribe("Assets/Res/UI/Prefab/Shop/UIActvShop.prefab", nameof(UILayer.Window), UILabel.TURNING)]
    public class UIActvShop : UIBase<UIShopTabData>
    {
        #region  Auto-generated fields declaration
        
        protected UnityEngine.GameObject mGoUIItemShopUnit;
        protected UnityEngine.GameObject mGoTime;
        protected GARBEZO.UI.GARBEZOImage mImageBg;
        protected GARBEZO.UI.GARBEZOText mTextTitle;
        protected GARBEZO.UI.GARBEZOText mTextDesc;
        protected GARBEZO.UI.GARBEZOText mTextTime;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;
        protected Utils.EffectDisplay mEffectDisplayRole;
        
        #endregion
        
	    #region Auto-generated code
	    private void OnAutoLoad()
        {
            mGoUIItemShopUnit = GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/Content/UIItemShopUnit");
            mGoTime = GameObject.FindByFullPath("Root/Time");
            mImageBg = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/bg");
            mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/txt_title");
            mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/txtdesc");
            mTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Time/Time");
            mLoopScrollContent = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Content/LoopScroll");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/HeroMask/Role");
        }
        #endregion

        #region UIBase implement

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The list is bound once per load. ProvideData reads mShopItemIDs by index, so
            // RefreshContent fills that list before it sets totalCount and refreshes cells.
            LoopScrollFactory.Create<UIItemShopUnit>(mLoopScrollContent, mGoUIItemShopUnit, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            
            // Both the countdown started through SetShopBasicInfo and the cells are torn down
            // here; the next OnShown rebuilds them via RefreshView.
            UIHelper.StopTiming(mTextTime);
            mLoopScrollContent.ClearCells();
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnShopItemRefresh, OnShopItemRefresh, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnShopRefresh, OnShopRefresh, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        #region event callback
        private void OnShopItemBuyItem(int shopItemID)
        {
        }

        private void OnShopItemRefresh()
        {
            RefreshView();
        }

        private void OnShopRefresh(System.Collections.Generic.HashSet<int> shopIdHashSet)
        {
            // A refresh event can carry several shop IDs; only a set containing this tab's ShopID
            // triggers a rebuild.
            if(!shopIdHashSet.Contains(Data.ShopID))
            {
                return;
            }
            
            RefreshView();
        }
        #endregion

        #region private function
        /// <summary>
        /// Backing store for the scroll cells: entry i is the item ID shown in cell i.
        /// </summary>
        readonly System.Collections.Generic.List<int> mShopItemIDs = new System.Collections.Generic.List<int>();
        /// <summary>
        /// Localization key read by OnUpdateFormat on every countdown update; RefreshView resets it
        /// each time.
        /// </summary>
        private string mTimeFormat;

        
        private void RefreshView()
        {
            // This is the default key. It is replaced only when the group's first shop config has
            // RefreshType 6. A missing group config, or a shop ID with no matching config, leaves
            // the default because the is-pattern fails on null.
            mTimeFormat = "Text_Item_Shop_Refresh_Tips";
            var shopGroupCfg = GameCommon.Cfg.CShopGroupCfg.I(Data.ShopID);
            if (shopGroupCfg != null)
            {
                var shopCfg = GameCommon.Cfg.CShopCfg.I(System.Linq.Enumerable.FirstOrDefault(shopGroupCfg.Content));
                if (shopCfg is {RefreshType: 6})
                    mTimeFormat = "Text_Shop_Close_Time_Remaining";
            }

            // The countdown text is rebuilt from mTimeFormat through OnUpdateFormat, and OnTimeEnd
            // rebuilds the whole view when time runs out.
            UI.UIHelper.SetShopBasicInfo(Data.ShopID, mTextTitle, mTextDesc,
                mImageBg, mEffectDisplayRole, mTextTime, OnTimeEnd, OnUpdateFormat, mGoTime);
            RefreshContent();
        }

        private string OnUpdateFormat(long leftTime)
        {
            return GARBEZO.Localization.LocalizationMgr.Format(mTimeFormat, UIHelper.GetFormatTime(leftTime, true));
        }

        private void OnTimeEnd()
        {
            RefreshView();
        }

        private void RefreshContent()
        {
            var shopGroupCfg = GameCommon.Cfg.CShopGroupCfg.I(Data.ShopID);
            if (shopGroupCfg == null)
            {
                GARBEZO.D.I?.Error($"shopGroupCfg is null, shopID:{Data.ShopID}");
                return;
            }

            var shopMeta = Logic.G.Player.GetMeta<Logic.ShopMeta>();
            // First throws if the group's Content is empty; the null check above covers only a
            // missing group config.
            var shopID = System.Linq.Enumerable.First(shopGroupCfg.Content);

            // The list is cleared and refilled in place rather than replaced, since the scroll
            // callback ProvideData reads this same field.
            mShopItemIDs.Clear();
            var shopItemIDs = shopMeta.GetShopTypeLegalItemIDs(shopID);
            mShopItemIDs.AddRange(shopItemIDs);
            // Sorting comes before the selection lookup, so selectIndex refers to the sorted
            // order.
            mShopItemIDs.Sort(UIHelper.CompareShopItem);
            mLoopScrollContent.totalCount = mShopItemIDs.Count;
            var selectIndex = 0;
            // A pending selection is used once: its index is looked up, then the ID is reset to 0.
            // Later refreshes from events or the timer then start at index 0.
            if (Data.selectedShopItemID != 0)
            {
                selectIndex = UIShopTabData.GetItemIndex(mShopItemIDs, Data.selectedShopItemID);
                Data.selectedShopItemID = 0;
            }
            mLoopScrollContent.RefreshCells(selectIndex);
        }

        private void ProvideData(UIItemShopUnit model, int index)
        {
            model.Show(mShopItemIDs[index]);
        }
        #endregion
    }
}
