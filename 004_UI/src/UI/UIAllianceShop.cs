/*
 * Shows a union shop as tabs of sub-shops with a scrolling item list. If UnionMeta reports no
 * union, only a join panel is shown. Otherwise the tab ids come from the group config for
 * Data.ShopID, sorted. Picking a tab stores mShopID, and RefreshContent fills mShopItemIDs, which
 * the loop scroll reads by index through ProvideData. Item-refresh events and the countdown's end
 * rebuild the whole view, while shop-refresh events rebuild only the current tab's content.
 * Data.selectedShopItemID chooses the first tab and the scroll position once, then is reset to 0.
 */
namespace UI
{
  using System;
  using System.Collections.Generic;
  using Cysharp.Threading.Tasks;

  using UnityEngine;
  using UnityEngine.EventSystems;
  using UnityEngine.UI;
  using GARBEZO;
  using GARBEZO.UI;
  using GameCommon;
  using Utils;
  using GameCommon.Cfg;
  using GameEvent;
  using UnityEngine.Rendering;
  using Logic;

  [GameCommon.Identifier(499951770)]
  [UIDescribe("Assets/Res/UI/Prefab/Shop/UIAllianceShop.prefab", "Window", UILabel.FullWindow)]
  public class UIAllianceShop : UIBase<UIShopTabData>
  {
    protected GameObject mGoUIAllianceShopTab;
    protected GameObject mGoContentJoin;
    protected GameObject mGoContent;
    protected GameObject mGoDiscount;
    protected GameObject mGoPrice;
    protected GameObject mGoUIAllianceShopItem;
    protected GameObject mGoTime;
    protected TabGroupController mTabGroup;
    protected GARBEZOText mTextTime;
    protected LoopVerticalScrollRect mLoopScrollContent;
    protected ItemUnitView mItemUnitView;
    protected GARBEZOText mTextDiscount;
    protected GARBEZOText mTextPrice;
    protected GARBEZOText mTextLimit;
    protected GARBEZOText mTextSoldout;
    protected GARBEZOImage mImageCostIcon;
    protected GARBEZOImage mImageBg;
    protected EffectDisplay mEffectDisplayRole;
    protected GARBEZOText mTextDesc;
    protected GARBEZOText mTextTitle;
    protected GameObject mBtnJoinAlliance;

    private void OnAutoLoad()
    {
      mGoUIAllianceShopTab = GameObject.FindByFullPath("Root/Tabs/tabs/UIAllianceShopTab");
      mGoContentJoin = GameObject.FindByFullPath("Root/ContentJoin");
      mGoContent = GameObject.FindByFullPath("Root/Content");
      mGoDiscount = GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/Discount");
      mGoPrice = GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/Price");
      mGoUIAllianceShopItem = GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem");
      mGoTime = GameObject.FindByFullPath("Root/Time");
      mTabGroup = GameObject.GetComponent<TabGroupController>("Root/Tabs/tabs");
      mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Time/Text");
      mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/LoopScroll");
      mItemUnitView = GameObject.GetComponent<ItemUnitView>("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/UIItemTemplate");
      mTextDiscount = GameObject.GetComponent<GARBEZOText>("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/Discount/Txt");
      mTextPrice = GameObject.GetComponent<GARBEZOText>("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/Price/Num");
      mTextLimit = GameObject.GetComponent<GARBEZOText>("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/TxtLimit");
      mTextSoldout = GameObject.GetComponent<GARBEZOText>("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/TxtSoldout");
      mImageCostIcon = GameObject.GetComponent<GARBEZOImage>("Root/Content/LoopScroll/Viewport/Content/UIAllianceShopItem/Root/Price/Img");
      mImageBg = GameObject.GetComponent<GARBEZOImage>("Root/bg");
      mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/HeroMask/Role");
      mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/txt_desc");
      mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/txt_title");
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/ContentJoin/BtnJoinAlliance", OnBtnJoinAllianceTrigger, out mBtnJoinAlliance);
    }

    protected override void OnLoad()
    {
      OnAutoLoad();
      mTabGroup.AddRefreshBarEvent<UIAllianceShopTab>(BindTabData);
      mTabGroup.AddAnyButtonClickEvent(OnClickTab);
      // Cells are bound by index into mShopItemIDs, so that list must be filled before totalCount
      // and RefreshCells are set.
      LoopScrollFactory.Create<UIShopTemplate>(mLoopScrollContent, mGoUIAllianceShopItem, ProvideData);
    }

    protected override void OnShown()
    {
      base.OnShown();
      RefreshView();
    }

    protected override void OnHidden()
    {
      base.OnHidden();
      // Hiding stops the countdown on mTextTime and clears the cells; showing again rebuilds both.
      UIHelper.StopTiming(mTextTime);
      mLoopScrollContent.ClearCells();
    }

    protected override void RegisterEvent()
    {
      base.RegisterEvent();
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
    }

    void OnShopItemRefresh()
    {
      RefreshView();
    }

    void OnShopRefresh(HashSet<int> shopIdHashSet)
    {
      // Ignores refreshes for shops other than the one whose tab is currently selected.
      if (!shopIdHashSet.Contains(mShopID)) return;
      RefreshContent();
    }

    void RefreshView()
    {
      if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
      {
        // With no union, only the join panel stays visible; the tabs, content and timer are
        // hidden.
        mGoContent.SetActive(false);
        mTabGroup.gameObject.SetActive(false);
        mGoTime.SetActive(false);
        mGoContentJoin.SetActive(true);
        return;
      }

      mGoContent.SetActive(true);
      mTabGroup.gameObject.SetActive(true);
      mGoTime.SetActive(true);
      mGoContentJoin.SetActive(false);
      DealTabIDs();

      // Starts from the tab group's active index clamped to 0, so a value of -1 becomes tab 0.
      var selectIndex = Mathf.Max(0, mTabGroup.ActivaIndexGet());
      if (Data.selectedShopItemID != 0)
      {
        var shopMeta = G.Player.GetMeta<ShopMeta>();
        // The first tab whose legal items include the requested item wins; if the item is in tabs
        // 1 and 2, tab 1 is selected.
        for (int i = 0; i < mTabIDs.Count; i++)
        {
          if (shopMeta.GetShopTypeLegalItemIDs(mTabIDs[i]).Contains(Data.selectedShopItemID))
          {
            selectIndex = i;
            break;
          }
        }
      }
      // The tab count is taken from mTabIDs before switching, since BindTabData indexes mTabIDs
      // for each tab.
      mTabGroup.RefreshChildCount(mTabIDs.Count);
      mTabGroup.SwitchTab(selectIndex, true);
    }

    /// <summary>
    /// Shop ids by tab index, rebuilt by DealTabIDs on every RefreshView and read by BindTabData
    /// and OnClickTab.
    /// </summary>
    List<int> mTabIDs = new List<int>();

    #region tab
    void DealTabIDs()
    {
      var shopCfg = CShopGroupCfg.I(Data.ShopID);
      mTabIDs.Clear();
      mTabIDs.AddRange(shopCfg.Content);
      // Sorting ascending orders the tabs by shop id rather than by their order in the config.
      mTabIDs.Sort();
    }

    void BindTabData(int index, UIAllianceShopTab model)
    {
      model.SetData(mTabIDs[index]);
    }

    /// <summary>
    /// Shop id of the selected tab; RefreshContent and OnShopRefresh read it.
    /// </summary>
    int mShopID;
    void OnClickTab(int index)
    {
      mShopID = mTabIDs[index];
      RefreshContent();
    }
    #endregion

    List<int> mShopItemIDs = new List<int>();
    void RefreshContent()
    {
      // Header, background, role effect and countdown are set before the config check, so they
      // update even if CShopCfg has no entry.
      UIHelper.SetShopBasicInfo(Data.ShopID, mTextTitle, mTextDesc, mImageBg, mEffectDisplayRole, mTextTime, OnTimeEnd, OnUpdateFormat, mGoTime, mShopID);
      var shopCfg = CShopCfg.I(mShopID);
      // A missing config logs an error and leaves the previous list and scroll untouched.
      if (shopCfg == null)
      {
        D.I?.Error($"shopCfg is null, shopID:{mShopID}");
        return;
      }

      mShopItemIDs.Clear();
      var shopMeta = G.Player.GetMeta<ShopMeta>();
      mShopItemIDs.AddRange(shopMeta.GetShopTypeLegalItemIDs(mShopID));
      mShopItemIDs.Sort(UIHelper.CompareShopItem);

      mLoopScrollContent.totalCount = mShopItemIDs.Count;
      int itemIndex = 0;
      // The requested item is used only when the list is non-empty, then cleared so later
      // refreshes don't jump back to it; an empty list leaves it pending.
      if (mShopItemIDs.Count > 0)
      {
        itemIndex = UIShopTabData.GetItemIndex(mShopItemIDs, Data.selectedShopItemID);
        Data.selectedShopItemID = 0;
      }
      mLoopScrollContent.RefreshCells(itemIndex);
    }

    private void ProvideData(UIShopTemplate model, int index)
    {
      model.Show(mShopItemIDs[index]);
    }

    /// <summary>
    /// Turns the seconds left into the localized refresh tip shown by the countdown.
    /// </summary>
    string OnUpdateFormat(long leftTime)
    {
      return GARBEZO.Localization.LocalizationMgr.Format("Text_Item_Shop_Refresh_Tips", UIHelper.GetFormatTime(leftTime, true, true, true));
    }

    /// <summary>
    /// When the countdown ends, the whole view is rebuilt, including union status and tabs.
    /// </summary>
    void OnTimeEnd()
    {
      RefreshView();
    }

    /// <summary>
    /// Tab widget that writes the shop name into both its normal and selected labels.
    /// </summary>
    class UIAllianceShopTab : UIWidget
    {
      GARBEZOText mTextNormal;
      GARBEZOText mTextSelect;

      public GARBEZOText TextNormal => mTextNormal;
      public GARBEZOText TextSelect => mTextSelect;

      public UIAllianceShopTab() { }
      public UIAllianceShopTab(GameObject go) => GameObject = go;

      private void OnAutoLoad()
      {
        mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Text");
        mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Text");
      }

      protected override void OnLoad()
      {
        OnAutoLoad();
      }

      public void SetData(int shopID)
      {
        var shopCfg = CShopCfg.I(shopID);
        mTextNormal.text = shopCfg.ShopName;
        mTextSelect.text = shopCfg.ShopName;
      }
    }

    void OnBtnJoinAllianceTrigger(GameObject go, PointerEventData data)
    {
      // Fires CloseShop before opening the union list with no data.
      EventMgr.I.FireEvent(TEventType.CloseShop);
      WndMgr.Show<UIAllianceList>(null);
    }
  }
}
