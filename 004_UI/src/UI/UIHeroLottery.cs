/*
 * Shows the gacha pools the player can open and lets them switch between pools with a scrolling
 * tab list or the left and right buttons. It also sends single or ten-card draw requests. The open
 * pool list in mCardPoolTypes and the position mIndex are the shared state read by every refresh,
 * tab and button handler. RefreshLottery rebuilds the list and keeps the index in range,
 * RefreshView redraws the selected pool, and RefreshButton redraws the draw costs. A successful
 * draw plays the feedback and sets mMMFPlaying, which blocks drawing, pool switching and closing.
 * The OnGacha event stores the result, and the result window opens right away if nothing is
 * playing, or when the feedback completes. Ticket, storage, exchange and time-cycle events trigger
 * the matching refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Red;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Utils;
using MoreMountains.Feedbacks;

namespace UI
{
  [GameCommon.Identifier(205756622)]
  [UIDescribe("Assets/Res/UI/Prefab/Gacha/UIHeroLottery.prefab", "Window", (UILabel)3)]
  public class UIHeroLottery: UIBase<UIHeroLotteryData>
  {
    /// <summary>
    /// Set by a successful draw request and cleared when the play feedback completes. While it is
    /// true, draw, left, right and back clicks are ignored and OnGetFocus skips the reset feedback.
    /// </summary>
    private bool mMMFPlaying; 
    private MMF_Player mMMFPlayerPlay;
    private MMF_Player mMMFPlayerReset;

    /// <summary>
    /// The last result received through OnGacha. Draw handlers set it to null before each request,
    /// so ShowResult opens nothing until a new result arrives.
    /// </summary>
    private UIHeroLotteryShowData mUIHeroLotteryShowData;
    /// <summary>
    /// Pool types that are currently open, in tab order. mIndex is a position in this list.
    /// </summary>
    private List<int> mCardPoolTypes = new List<int>();

    /// <summary>
    /// The cost label's original color, captured in OnLoad. It is handed to SetColorToSpecialOrRed
    /// for both the single and the ten-draw cost labels.
    /// </summary>
    private Color mOriColor;
    /// <summary>
    /// Position of the selected pool in mCardPoolTypes. Tabs, the left and right buttons, and every
    /// refresh read it.
    /// </summary>
    private int mIndex;
    private UIBtnGift mUIBtnGift;
    #region control binding fields
    #pragma warning disable 0169, 0649

    protected GameObject mGoTab;
    protected GameObject mGoMMFPlay;
    protected GameObject mGoMMFReset;
    protected GameObject mGoTime;
    protected GameObject mGoGift;
    protected GameObject mGoUIBtnGift;
    protected FancySelectScrollView mFancyScrollTab;
    protected GARBEZOText mTextNumDraw1;
    protected GARBEZOImage mImageIconDraw1;
    protected GARBEZOText mTextDraw1Name;
    protected GARBEZOText mTextDraw10Name;
    protected GARBEZOImage mImageIconDraw10;
    protected GARBEZOText mTextNumDraw10;
    protected GARBEZOText mTextpurpleCount;
    protected GARBEZOText mTextOrangeCount;
    protected EffectDisplay mEffectDisplayRole;
    protected GARBEZOText mTextTime;
    protected GARBEZOText mTextHeroName;
    protected GARBEZOText mTextDesc;
    protected GARBEZOImage mImageHeroIcon;
    protected GARBEZOImage mImageBg;
    protected GARBEZOText mTextNextTime;
    protected GARBEZOText mTextGiftTime;
    protected GameObject mBtnDraw1;
    protected GameObject mBtnDraw10;
    protected GameObject mBtnBack;
    protected GameObject mBtnInfo;
    protected GameObject mBtnLeft;
    protected GameObject mBtnRight;
    protected GameObject mBtnHero;
    protected GameObject mBtnShop;
    #pragma warning restore 0169, 0649
    #endregion
    /// <summary>
    /// Controls are bound first because the following lines use mFancyScrollTab, mGoMMFPlay and
    /// mTextNumDraw1. OnProvideTab fills each tab view, and OnTabIdxSelected receives the scroll
    /// view's selection.
    /// </summary>
    protected override void OnLoad()
    {
      OnAutoLoad();
      FancySelectScrollHelper.Create<GachaCardPoolTab>(mFancyScrollTab, mGoTab, OnProvideTab, OnTabIdxSelected);
      mMMFPlayerPlay = mGoMMFPlay.GetComponent<MMF_Player>();
      mMMFPlayerReset = mGoMMFReset.GetComponent<MMF_Player>();
      mOriColor = mTextNumDraw1.color;

      mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
    }

    /// <summary>
    /// Clears the playing flag and the index, plays the reset feedback, then calls
    /// RefreshLottery(true) so the pool in Data.selectedDrawCardID is preselected when it is open.
    /// </summary>
    protected override void OnShown()
    {
      base.OnShown();

      mMMFPlaying = false;
      mIndex = 0;
      mMMFPlayerReset?.PlayFeedbacks();

      RefreshLottery(true);
    }

    /// <summary>
    /// Stops the three countdowns RefreshView may have started and hides the gift button before the
    /// base hide runs.
    /// </summary>
    protected override void OnHidden()
    {
      UIHelper.StopTiming(mTextTime);
      UIHelper.StopTiming(mTextNextTime);
      UIHelper.StopTiming(mTextGiftTime);
      mUIBtnGift.Hide();
      base.OnHidden();
    }

    protected override void RegisterEvent()
    {
      base.RegisterEvent();

      // OnMMFComplete is the only route that shows a result held back while the draw feedback
      // played.
      mMMFPlayerPlay?.Events.OnComplete.AddListener(OnMMFComplete);

      EventMgr.I.RegisterEvent<int, List<int>, List<bool>>(TEventType.OnGacha, OnGacha, this);
      EventMgr.I.RegisterEvent(TEventType.OnGachaExchange, OnGachaExchange, this);
      EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
      EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
      EventMgr.I.RegisterEvent<int, int, long, long>(TEventType.OnTimeCycleStart, OnTimeCycleStart, this);
      EventMgr.I.RegisterEvent<int, int, long>(TEventType.OnTimeCycleEnd, OnTimeCycleEnd, this);
    }

    /// <summary>
    /// Removes the feedback listener and every EventMgr registration made with this window as
    /// owner.
    /// </summary>
    protected override void UnregisterEvent()
    {
      base.UnregisterEvent();

      mMMFPlayerPlay?.Events.OnComplete.RemoveListener(OnMMFComplete);

      EventMgr.I.UnregisterEvent(this);
    }

    /// <summary>
    /// When the window regains focus, the reset feedback replays, but not during a draw animation,
    /// where it would cut the animation short.
    /// </summary>
    protected override void OnGetFocus()
    {
      if( false == mMMFPlaying )
      {
        mMMFPlayerReset?.PlayFeedbacks();
      }
    }

    protected override void OnDestroyed()
    {
    }

    private void OnGachaExchange()
    {
      RefreshView();
    }

    /// <summary>
    /// Only changes to items that are draw tickets affect the cost labels, so other resources are
    /// ignored.
    /// </summary>
    private void OnResChanged(int resID, long count, string reason)
    {
      if( CDrawCards.Instance.AllTicketItemIDs.Contains(resID) )
      {
        RefreshView();
      }
    }

    private void OnStorageChanged(HashSet<int> itemIDs)
    {
      RefreshView();
    }
    /// <summary>
    /// A pool tied to a time cycle can open or close here, so the whole pool list is rebuilt, not
    /// just the view.
    /// </summary>
    private void OnTimeCycleStart(int seaArea, int cfgID, long startTime, long endTime)
    {
      if( CDrawCards.Instance.AllTimeCycleIDs.Contains(cfgID) )
      {
        RefreshLottery();
      }
    }

    private void OnTimeCycleEnd(int seaArea, int cfgID, long endTime)
    {
      if( CDrawCards.Instance.AllTimeCycleIDs.Contains(cfgID) )
      {
        RefreshLottery();
      }
    }

    /// <summary>
    /// Rebuilds the pool list, resizes the tab list and forces mIndex back into range. For example,
    /// index 3 with only 2 pools becomes 0. With checkSelect, the index then moves to
    /// Data.selectedDrawCardID if that pool is in the list. The pool is selected and the view is
    /// redrawn.
    /// </summary>
    private void RefreshLottery(bool checkSelect = false)
    {
      mCardPoolTypes = G.Player.GetMeta<GachaMeta>().GetOpenCardPoolTypes();
      mFancyScrollTab.RefreshChildCount(mCardPoolTypes.Count);
      if( mIndex < 0 || mIndex >= mCardPoolTypes.Count )
      {
        mIndex = 0;
      }

      if( checkSelect )
      {
        var idx = mCardPoolTypes.IndexOf(Data.selectedDrawCardID);
        if( idx != -1 )
        {
          mIndex = idx;
        }
      }
      mFancyScrollTab.Select(mIndex);

      RefreshView();
    }

    /// <summary>
    /// Shows the result that OnGacha stored while the animation played, if any. It then clears the
    /// flag and plays the reset feedback.
    /// </summary>
    private void OnMMFComplete()
    {
      ShowResult();
      mMMFPlaying = false;
      mMMFPlayerReset?.PlayFeedbacks();
    }

    /// <summary>
    /// Fills the tab at this position with its pool type and passes OnTabIdSelected, so a click on
    /// the tab reports the pool id, not the position.
    /// </summary>
    private void OnProvideTab(GachaCardPoolTab model, int index)
    {
      model.Refresh(mCardPoolTypes[index], OnTabIdSelected);
    }

    /// <summary>
    /// Selection callback from the scroll view. It carries a position, so it is stored directly.
    /// </summary>
    private void OnTabIdxSelected(int index)
    {
      mIndex = index;

      RefreshView();
    }

    /// <summary>
    /// A tab click reports a pool id, which is turned back into a position and pushed to the scroll
    /// view so both stay in step.
    /// </summary>
    private void OnTabIdSelected(int poolID)
    {
      mIndex = mCardPoolTypes.IndexOf(poolID);
      mFancyScrollTab.Select(mIndex);
      RefreshView();
    }

    /// <summary>
    /// Countdowns are stopped first so restarting them below does not stack. If the pool has no
    /// current config, the method returns early and the rest of the view keeps its previous
    /// content.
    /// </summary>
    private void RefreshView()
    {
      UIHelper.StopTiming(mTextTime);
      UIHelper.StopTiming(mTextNextTime);

      mBtnLeft.SetActive(mCardPoolTypes.Count > 1);
      mBtnRight.SetActive(mCardPoolTypes.Count > 1);

      var gachaMeta = G.Player.GetMeta<GachaMeta>();
      var poolType = mCardPoolTypes[mIndex];
      var gachaGfg = gachaMeta.GetCurrentGachaCfg(poolType);
      if( gachaGfg == null )
      {
        return;
      }

      // FirstOrDefault yields the default when the config's activity has no running instance. The
      // checks below treat any value not above 0 as "no gift".
      var activeID = G.Player.GetMeta<ActivityMeta>().GetActivityIdsByCfgID(gachaGfg.ActvID).FirstOrDefault();
      mUIBtnGift.Hide();
      UIHelper.StopTiming(mTextGiftTime);
      mGoGift.SetActive(activeID > 0);
      if( activeID > 0 )
      {
        mUIBtnGift.ShowGift(activeID);
        var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activeID);
        if( null != activityData )
        {
          var endTime = activityData.endTime;
          if( endTime > GameTime.Time )
          {
            // The gift countdown starts only for an end time still in the future, and the gift
            // button hides when it runs out.
            UIHelper.StartTiming(mTextGiftTime, endTime, onEnd: () => { mUIBtnGift.Hide(); });
          }
        }
      }

      // The info button appears only when the odds table has a group for this config's Odds key.
      mBtnInfo.SetActive(CDrawCardsOdds.Instance.GroupIDs.ContainsKey(gachaGfg.Odds));
      mTextDesc.text = gachaGfg.Slogan;
      UIHelper.SetImageWithDisplayKey(mImageBg, gachaGfg.BgImg);
      mEffectDisplayRole.DisplayKey = gachaGfg.Spine;

      mBtnHero.SetActive(false);
      var cHero = CHero.I(gachaGfg.Hero);
      if( cHero != null )
      {
        mBtnHero.SetActive(true);
        mTextHeroName.text = cHero.Name;
        UIHelper.SetImageWithDisplayKey(mImageHeroIcon, cHero.DKHeadIcon);
      }

      // The pool countdown shows only when both Time and PoolsType are non-zero. The cycle id
      // comes from ServerTimeCycles for the player's server and falls back to Time.
      mGoTime.SetActive(false);
      if( gachaGfg.Time != 0 && gachaGfg.PoolsType != 0 )
      {
        var serverID = G.Player.GetMeta<BasicMeta>().ServerID;
        var cycleID = gachaGfg.ServerTimeCycles.GetValueOrDefault(serverID, gachaGfg.Time);
        var endTime = G.Player.GetMeta<TimeCycleMeta>().GetEndTime(cycleID);
        if( GameTime.Time < endTime )
        {
          mGoTime.SetActive(true);
          UIHelper.StartTiming(mTextTime, endTime, "Text_Hero_DrawCard_Time");
        }
      }

      var gachaInfo = gachaMeta.GetGachaInfo(poolType);
      mTextpurpleCount.text = string.Empty;
      if( gachaGfg.Floors1.Count > 1 )
      {
        // Draws left until the guarantee, never below 1. For example, Floors1[0]=10 with
        // purpleCount 7 shows 3, and purpleCount 10 or more shows 1. The hint is blank unless
        // Floors1 holds more than one entry.
        var tipIndex = Mathf.Max(1, gachaGfg.Floors1[0] - gachaInfo.purpleCount);
        mTextpurpleCount.text = LocalizationMgr.Format("Text_Hero_Card_Draw_Guaranteed_Epic", tipIndex);
      }

      mTextOrangeCount.text = string.Empty;
      if( gachaGfg.Floors2.Count > 1 )
      {
        // Same calculation as the purple hint, using Floors2 and orangeCount.
        var tipIndex = Mathf.Max(1, gachaGfg.Floors2[0] - gachaInfo.orangeCount);
        mTextOrangeCount.text = LocalizationMgr.Format("Text_Hero_Card_Draw_Guaranteed_Legend", tipIndex);
      }

      RefreshButton();

      mTextNextTime.text = string.Empty;
      // The next-free countdown runs only when no free draw is available, the pool has a free
      // interval, and that interval has not yet passed. For example, lastFreeTime 1000 and
      // TimeFree 3600 count down to 4600. When it ends, the buttons are redrawn and a HeroGacha
      // red-point refresh is fired.
      if( false == gachaMeta.CheckHaveFreeCount(poolType) && gachaGfg.TimeFree > 0 && gachaInfo.lastFreeTime + gachaGfg.TimeFree > GameTime.Time )
      {
        UIHelper.StartTiming(mTextNextTime, gachaInfo.lastFreeTime + gachaGfg.TimeFree, "Text_Hero_DrawCard_Free_Time", string.Empty, true,
        ()=>
        {
          RefreshButton();
          EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGacha);
        });
      }

      // Both draw buttons show the icon of the config's cost item, and it is left unchanged when
      // CItem has no entry.
      var cItem = CItem.I(gachaGfg.CostType);
      if( cItem != null )
      {
        UIHelper.SetImageWithDisplayKey(mImageIconDraw1, cItem.DKIcon);
        UIHelper.SetImageWithDisplayKey(mImageIconDraw10, cItem.DKIcon);
      }
    }

    /// <summary>
    /// Compares the stored cost item count with CostNum and CostNum times 10. For example, with 25
    /// held and CostNum 3, the single draw shows "25/3" and the ten draw shows "25/30", colored red
    /// because 25 is less than 30. When a free draw is available, the single button hides its icon
    /// and shows the Text_free_unlock_title text instead of a count.
    /// </summary>
    private void RefreshButton()
    {
      var gachaMeta = G.Player.GetMeta<GachaMeta>();
      var poolType = mCardPoolTypes[mIndex];
      var gachaGfg = gachaMeta.GetCurrentGachaCfg(poolType);
      if( gachaGfg == null )
      {
        return;
      }

      var res = G.Player.GetMeta<StorageMeta>().GetItemNum(gachaGfg.CostType);
      var cost1 = gachaGfg.CostNum;
      var cost10 = gachaGfg.CostNum * 10;
      if( gachaMeta.CheckHaveFreeCount(poolType) )
      {
        mImageIconDraw1.gameObject.SetActive(false);
        mTextNumDraw1.text = "Text_free_unlock_title";
        UIHelper.SetColorToSpecialOrRed(mTextNumDraw1, mOriColor,true);
      }
      else
      {
        mImageIconDraw1.gameObject.SetActive(true);
        mTextNumDraw1.text = string.Format("{0}/{1}", res, cost1);
        UIHelper.SetColorToSpecialOrRed(mTextNumDraw1, mOriColor, res >= cost1);
      }

      mTextNumDraw10.text = string.Format("{0}/{1}", res, cost10);
      UIHelper.SetColorToSpecialOrRed(mTextNumDraw10, mOriColor, res >= cost10);
    }

    /// <summary>
    /// Stores the draw result and redraws, because counts and guarantee progress changed. The
    /// result window opens now only if no animation is playing; otherwise OnMMFComplete opens it.
    /// </summary>
    private void OnGacha(int gachaID, List<int> rewardIDs, List<bool> rewardNews)
    {
      mUIHeroLotteryShowData = new UIHeroLotteryShowData
      {
        GachaID = gachaID, 
        RewardIDs = rewardIDs, 
        RewardNews = rewardNews
      };
      RefreshView();

      if( !mMMFPlaying )
      {
        ShowResult();
      }
    }

    /// <summary>
    /// Opens the result window only when a result is stored, so finishing an animation without a
    /// result does nothing.
    /// </summary>
    private void ShowResult()
    {
      if( null != mUIHeroLotteryShowData )
      {
        WndMgr.Show<UIHeroLotteryShow>(mUIHeroLotteryShowData);
      }
    }

    #region 事件监听列表

    [UINodeDescribe(typeof(UIHeroLottery), "Root/CollectContent/Faded/Pools/List/Viewport/Tab")]
    private class GachaCardPoolTab : UIWidget
    {
      private int mPoolID;
      private Action<int> mOnSelected;

      private GameObject mGoRoot;
      private GARBEZOText mTextNameNor;
      private GARBEZOText mTextNameSel;
      private GARBEZOImage mImageBgSel;
      private GARBEZOImage mImageBgNor;

      #region 构造方法

      public GachaCardPoolTab() {}

      public GachaCardPoolTab(GameObject go)
      {
        GameObject = go;
      }

      #endregion

      #region 构件的属性

      public GameObject GoRoot { get => mGoRoot; }
      public GARBEZOText TextNameNor { get => mTextNameNor; }
      public GARBEZOText TextNameSel { get => mTextNameSel; }
      public GARBEZOImage ImageBgSel { get => mImageBgSel; }
      public GARBEZOImage ImageBgNor { get => mImageBgNor; }

      #endregion

      protected override void OnLoad()
      {
        OnAutoLoad();
      }

      /// <summary>
      /// Dropping the callback on hide means a click that arrives before the next Refresh does
      /// nothing.
      /// </summary>
      protected override void OnHide()
      {
        mOnSelected = null;
        base.OnHide();
      }


      public void Refresh(int poolID, Action<int> onSelected)
      {
        mPoolID = poolID;
        mOnSelected = onSelected;

        var gachaMeta = G.Player.GetMeta<GachaMeta>();
        var gachaGfg = gachaMeta.GetCurrentGachaCfg(poolID);

        // Refresh uses the config without a null check, unlike RefreshView. A null PoolsName
        // becomes an empty label.
        UIHelper.SetImageWithDisplayKey(mImageBgNor, gachaGfg.ThemeImg);
        UIHelper.SetImageWithDisplayKey(mImageBgSel, gachaGfg.ThemeImg);
        mTextNameNor.text = gachaGfg.PoolsName ?? "";
        mTextNameSel.text = gachaGfg.PoolsName ?? "";

        mGoRoot.AddRedPoint(RedPointType.HeroGacha, poolID);
      }

      private void OnBtnTabTrigger(GameObject go, PointerEventData data)
      {
        mOnSelected?.Invoke(mPoolID);
      }

      /// <summary>
      /// 对控件的一些和业务无关的初始化操作应该放在OnAutoLoad()中
      /// 比如 : xxx.onValueChanged.AddListener(OnXXXChanged);
      /// </summary>
      private void OnAutoLoad()
      {
        // Paths are relative to the tab object. The click listener covers the whole tab object,
        // not one child.
        mGoRoot = mGo.FindByFullPath("Root");
        mTextNameNor = mGo.GetComponent<GARBEZOText>("Root/Normal/Txt");
        mTextNameSel = mGo.GetComponent<GARBEZOText>("Root/Select/Txt");
        mImageBgSel = mGo.GetComponent<GARBEZOImage>("Root/Select/BgBound");
        mImageBgNor = mGo.GetComponent<GARBEZOImage>("Root/Normal/Bg");
        UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnTabTrigger);
      }
    }
    /// <summary>
    /// Steps one pool back and wraps around: index 0 with 4 pools becomes 3. Only the scroll view
    /// selection is changed here.
    /// </summary>
    private void OnBtnLeftTrigger(GameObject go, PointerEventData data)
    {
      if( mMMFPlaying )
      {
        return;
      }

      mIndex--;
      if( mIndex < 0 )
      {
        mIndex = mCardPoolTypes.Count - 1;
      }
      mFancyScrollTab.Select(mIndex);
    }

    /// <summary>
    /// Steps one pool forward and wraps around: index 3 with 4 pools becomes 0.
    /// </summary>
    private void OnBtnRightTrigger(GameObject go, PointerEventData data)
    {
      if( mMMFPlaying )
      {
        return;
      }

      mIndex++;
      if( mIndex >= mCardPoolTypes.Count )
      {
        mIndex = 0;
      }
      mFancyScrollTab.Select(mIndex);
    }

    /// <summary>
    /// Costs are checked only when no free draw is available. A shortfall opens the item-obtain
    /// window for one CostNum and sends no request. An error code shows a tip and starts no
    /// animation. On success the result arrives separately through OnGacha.
    /// </summary>
    private void OnBtnDraw1Trigger(GameObject go, PointerEventData data)
    {
      if( mMMFPlaying )
      {
        return;
      }

      mUIHeroLotteryShowData = null;
      var poolType = mCardPoolTypes[mIndex];
      var gachaMeta = G.Player.GetMeta<GachaMeta>();
      if( false == gachaMeta.CheckHaveFreeCount(poolType) )
      {
        var gachaGfg = gachaMeta.GetCurrentGachaCfg(poolType);
        if( !G.Player.GetMeta<GachaMeta>().IsGachaResEnough(poolType, false) )
        {
          var num = gachaGfg.CostNum;
          UIHelper.ShowItemObtain(gachaGfg.CostType, num);
          return;
        }
      }

      var code = G.Player.GetMeta<GachaMeta>().Gacha(poolType);
      if( code != GameCommon.ErrCodeCommon.ErrCodeSuccess )
      {
        UIHelper.PopErrCodeTips(code);
        return;
      }
      mMMFPlayerPlay?.PlayFeedbacks();
      mMMFPlaying = true;
    }
    /// <summary>
    /// Unlike the single draw, no free draw is considered here. The cost is always checked against
    /// CostNum times 10, and that amount is what the item-obtain window asks for on a shortfall.
    /// </summary>
    private void OnBtnDraw10Trigger(GameObject go, PointerEventData data)
    {
      if( mMMFPlaying )
      {
        return;
      }

      mUIHeroLotteryShowData = null;
      var poolType = mCardPoolTypes[mIndex];
      var gachaGfg = G.Player.GetMeta<GachaMeta>().GetCurrentGachaCfg(poolType);
      if( !G.Player.GetMeta<GachaMeta>().IsGachaResEnough(poolType, true) )
      {
        var num = gachaGfg.CostNum * 10;
        UIHelper.ShowItemObtain(gachaGfg.CostType, num);
        return;
      }

      var code = G.Player.GetMeta<GachaMeta>().Gacha(poolType, true);
      if( code != GameCommon.ErrCodeCommon.ErrCodeSuccess )
      {
        UIHelper.PopErrCodeTips(code);
        return;
      }
      mMMFPlayerPlay?.PlayFeedbacks();
      mMMFPlaying = true;
    }

    /// <summary>
    /// Opens the odds window for the current config's ID when the selected pool has a current
    /// config.
    /// </summary>
    private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
    {
      var gachaGfg = G.Player.GetMeta<GachaMeta>().GetCurrentGachaCfg(mCardPoolTypes[mIndex]);
      if( gachaGfg != null )
      {
        WndMgr.Show<UIHeroLotteryOdds>(new UIHeroLotteryOddsData
        {
          gachaID = gachaGfg.ID
        });
      }
    }

    /// <summary>
    /// The hero preview comes from the CDrawCards entry for the selected pool type. Nothing happens
    /// if there is none.
    /// </summary>
    private void OnBtnHeroTrigger(GameObject go, PointerEventData data)
    {
      var cDrawCards = CDrawCards.I(mCardPoolTypes[mIndex]);
      if( null == cDrawCards )
      {
        return;
      }
      UIHelper.ShowHeroPreview(cDrawCards.Hero);
    }

    private void OnBtnShopTrigger(GameObject go, PointerEventData data)
    {
      WndMgr.Show<UIShop>(new UIShopData()
      {
        SelectedShopID = 106
      });
    }

    /// <summary>
    /// Closing is blocked while the draw feedback plays, so the window stays open until
    /// OnMMFComplete shows the result.
    /// </summary>
    private void OnBtnBackTrigger(GameObject go, PointerEventData data)
    {
      if( mMMFPlaying )
      {
        return;
      }

      CloseSelf();
    }


    /// <summary>
    /// 对控件的一些和业务无关的初始化操作应该放在OnAutoLoad()中
    /// 比如 : xxx.onValueChanged.AddListener(OnXXXChanged);
    /// </summary>
    private void OnAutoLoad()
    {
      // Binds controls by prefab hierarchy path, so renaming a node in the prefab breaks the
      // binding. The out parameters of AddListener fill the button fields that RefreshView
      // toggles, such as mBtnLeft, mBtnInfo and mBtnHero.
      mGoTab = mGameObject.FindByFullPath("Root/CollectContent/Faded/Pools/List/Viewport/Tab");
      mGoMMFPlay = mGameObject.FindByFullPath("Root/Feedbacks");
      mGoMMFReset = mGameObject.FindByFullPath("Root/Reset");
      mGoTime = mGameObject.FindByFullPath("Root/CollectContent/Faded/Time");
      mGoGift = mGameObject.FindByFullPath("Root/CollectContent/Faded/Gift");
      mGoUIBtnGift = mGameObject.FindByFullPath("Root/CollectContent/Faded/Gift/UIBtnGift");
      mFancyScrollTab = mGameObject.GetComponent<FancySelectScrollView>("Root/CollectContent/Faded/Pools/List");
      mTextNumDraw1 = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/DrawBtn/1/Cost/bg/Num");
      mImageIconDraw1 = mGameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Faded/DrawBtn/1/Cost/bg/Icon");
      mTextDraw1Name = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/DrawBtn/1/Draw1Name");
      mTextDraw10Name = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/DrawBtn/10/Draw10Name");
      mImageIconDraw10 = mGameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Faded/DrawBtn/10/Cost/bg/Icon");
      mTextNumDraw10 = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/DrawBtn/10/Cost/bg/Num");
      mTextpurpleCount = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/Title/Desc");
      mTextOrangeCount = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/Title/Desc2");
      mEffectDisplayRole = mGameObject.GetComponent<EffectDisplay>("Root/CollectContent/Faded/mask/Role");
      mTextTime = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/Time/Txt");
      mTextHeroName = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/HeroShow/HeroBtn/Txt");
      mTextDesc = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/Desc");
      mImageHeroIcon = mGameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Faded/HeroShow/HeroBtn/Icon");
      mImageBg = mGameObject.GetComponent<GARBEZOImage>("Root/CollectContent/BackGround/Bg");
      mTextNextTime = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/DrawBtn/1/NextTime");
      mTextGiftTime = mGameObject.GetComponent<GARBEZOText>("Root/CollectContent/Faded/Gift/UIBtnGift/Time");
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Faded/DrawBtn/1", OnBtnDraw1Trigger, out mBtnDraw1);
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Faded/DrawBtn/10", OnBtnDraw10Trigger, out mBtnDraw10);
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Faded/BackBtn", OnBtnBackTrigger, out mBtnBack);
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Info", OnBtnInfoTrigger, out mBtnInfo);
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Faded/Pools/BtnLeft", OnBtnLeftTrigger, out mBtnLeft);
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Faded/Pools/BtnRight", OnBtnRightTrigger, out mBtnRight);
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Faded/HeroShow/HeroBtn", OnBtnHeroTrigger, out mBtnHero);
      UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/CollectContent/Faded/Shop/ShopBtn", OnBtnShopTrigger, out mBtnShop);
    }

    #endregion
  }
}
