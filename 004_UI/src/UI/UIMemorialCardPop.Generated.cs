/*
 * Shows a paged gallery of every memorial card listed in the CMemorialCard config, nine per page,
 * inside a loop vertical scroll rect. RefreshView copies the current page's IDs into mMemorialIDs,
 * sets the scroll's cell count, and shows or hides the Previous and Next buttons. The scroll
 * factory calls BindMemorialCardData for each visible cell, and that method hands the page entry
 * to a MemorialCardItem. Each item draws its card through a small UIMemorialCardTemplate. It shows
 * a tip line only for cards the player does not own, and opens the UIMemorialCard detail window
 * when an owned card is clicked.
 */
using GARBEZO.UI;
using GARBEZO;
using UnityEngine.UI;
using System;
using GameCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Cinemachine;
using DataModel;
using Spine.Unity;
using DG.Tweening;
using GameCommon.Cfg;
using Logic;
using GARBEZO.Localization;
using UnityEngine.EventSystems;

namespace UI {
  [GameCommon.Identifier(661630833)]
  [UIDescribe("Assets/Res/UI/Prefab/MemorialCard/UIMemorialCardPop.prefab", "Window", 0)]
  public class UIMemorialCardPop : UIBase {

    /// <summary>
    /// Zero-based page number; OnShown sets it to 0 and the Previous and Next handlers change it.
    /// </summary>
    private int mIndex;
    /// <summary>
    /// IDs of the current page only. RefreshView rebuilds the list, and BindMemorialCardData reads
    /// it by cell index.
    /// </summary>
    private List<int> mMemorialIDs = new List<int>();
    /// <summary>
    /// Page size; a page covers config indices mIndex*9 through mIndex*9+8.
    /// </summary>
    private const int SHOW_NUM = 9;


    /// <summary>
    /// CardItem
    /// </summary>
    protected GameObject mGoCardItem;

    [UINodeDescribe(typeof(UIMemorialCardPop), "Animation/Loop Vertical Scroll Rect/Viewport/CardItem")]
    /// <summary>
    /// CardItem
    /// </summary>
    private class MemorialCardItem : UIWidget {
      private UIMemorialCardTemplate mMemoryCardTemplate;
      private int mMemorialCardID;
      /// <summary>
      /// UIMemoryCard
      /// </summary>
      private GameObject mGoUIMemoryCard;
      /// <summary>
      /// Txtdesc
      /// </summary>
      private GARBEZOText mGARBEZOTextTxtdesc;
      /// <summary>
      /// Root
      /// </summary>
      private GameObject mBtnMemoricalCard;


      protected override void OnLoad() {
        OnAutoLoad();
        // The template is attached through the widget container, not constructed directly.
        mMemoryCardTemplate = (UIMemorialCardTemplate)WidgetContainer.AddSingle<UIMemorialCardTemplate>(mGoUIMemoryCard);
      }

      public void BindData(int memorialCardID) {
        mMemorialCardID = memorialCardID;
        // The template is shown before it is bound, with isSmall true so the small image and the
        // upgrade red point are used.
        mMemoryCardTemplate.Show();
        mMemoryCardTemplate.BindData(memorialCardID, true);
        // The tip is visible only when GetMemorialCard reports the card is not owned; owned cards
        // hide it.
        mGARBEZOTextTxtdesc.gameObject.SetActive(!G.Player.GetMeta<MemorialCardMeta>().GetMemorialCard(mMemorialCardID, out var cfg));
        // If the config row is missing, the null-conditional sets the text to null.
        mGARBEZOTextTxtdesc.text = GameCommon.Cfg.CMemorialCard.I(memorialCardID)?.GetTips;
      }

      private void OnBtnMemoricalCardTrigger(GameObject go, PointerEventData data) {
        // Clicks on cards the player does not own do nothing.
        if(G.Player.GetMeta<MemorialCardMeta>().GetMemorialCard(mMemorialCardID, out var cfg)){
          WndMgr.Show<UIMemorialCard>(new UIMemorialCardData(){memorialCardID = mMemorialCardID});
        }
      }
      #region Generated
      public MemorialCardItem(){}

      public MemorialCardItem(GameObject go) {
        GameObject = go;
      }
      public GameObject GoUIMemoryCard {
        get{ return mGoUIMemoryCard;}
      }

      public GARBEZOText GARBEZOTextTxtdesc {
        get{ return mGARBEZOTextTxtdesc;}
      }

      public GameObject BtnMemoricalCard {
        get{ return mBtnMemoricalCard;}
      }


      private void OnAutoLoad() {
        mGoUIMemoryCard = mGo.FindByFullPath("UIMemoryCard");
        mGARBEZOTextTxtdesc = mGo.GetComponent<GARBEZOText>("Txtdesc");
        mBtnMemoricalCard = mGo.FindByFullPath("UIMemoryCard/Root");
        UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnMemoricalCard, OnBtnMemoricalCardTrigger, false);
      }
      #endregion
    }
    /// <summary>
    /// Loop Vertical Scroll Rect
    /// </summary>
    protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
    /// <summary>
    /// Previous
    /// </summary>
    protected GameObject mBtnPrevious;
    /// <summary>
    /// Next
    /// </summary>
    protected GameObject mBtnNext;
    /// <summary>
    /// Btn_close
    /// </summary>
    protected GameObject mBtnBtnClose;


    protected override void OnLoad() {
      OnAutoLoad();
      // Cells are cloned from mGoCardItem, and each cell bind goes through BindMemorialCardData.
      LoopScrollFactory.Create<MemorialCardItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoCardItem, BindMemorialCardData);
    }

    protected override void OnShown() {
      base.OnShown();
      mIndex = 0;
      RefreshView();
    }
    protected override void OnHidden() {
      base.OnHidden();
    }

    protected override void RegisterEvent() {
      base.RegisterEvent();
    }

    protected override void UnregisterEvent() {
      base.UnregisterEvent();
      // Drops every event handler registered with this window as owner.
      GameEvent.EventMgr.I.UnregisterEvent(this);
    }

    private void RefreshView(){
      mMemorialIDs.Clear();
      // For example, mIndex 1 gives start 9 and end 18. With 20 config IDs the loop takes indices
      // 9 to 17; with 12 it stops after 11.
      var start = mIndex * SHOW_NUM;
      var end = (mIndex + 1) * SHOW_NUM;
      for (int i = start; i < end && i < CMemorialCard.Instance.PropIDs.Count; i++)
      {
        mMemorialIDs.Add(CMemorialCard.Instance.PropIDs[i]);
      }
      // The cell count must be set before RefreshCells so the scroll lays out exactly the current
      // page.
      mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mMemorialIDs.Count;
      mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells(true);
      // Previous shows on every page except the first.
      mBtnPrevious.SetActive(start != 0);
      // Next shows only if more IDs lie past this page: with 18 IDs, page 1 ends at 18 and Next
      // hides; with 19 IDs it stays visible.
      mBtnNext.SetActive(end < CMemorialCard.Instance.PropIDs.Count);
    }

    private void BindMemorialCardData(MemorialCardItem model, int index){
      // Ignores cell indices outside the current page list.
      if(index < 0 || index >= mMemorialIDs.Count){
        return;
      }
      model.BindData(mMemorialIDs[index]);
    }

    private void OnBtnPreviousTrigger(GameObject go, PointerEventData data) {
      if(mIndex <= 0){
        return;
      }
      mIndex--;
      RefreshView();
    }

    private void OnBtnNextTrigger(GameObject go, PointerEventData data) {
      // First config index of the following page. For example, with 18 IDs and mIndex 1, start is
      // 18, so the click is ignored.
      var start = (mIndex + 1)  * SHOW_NUM;
      if(start >= CMemorialCard.Instance.PropIDs.Count){
        return;
      }
      mIndex++;
      RefreshView();
    }

    private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data) {
      CloseSelf();
    }
    #region Generated

    private void OnAutoLoad() {
      mGoCardItem = GameObject.FindByFullPath("Animation/Loop Vertical Scroll Rect/Viewport/CardItem");
      mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Loop Vertical Scroll Rect");
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/Btn/Previous", OnBtnPreviousTrigger, out mBtnPrevious);
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/Btn/Next", OnBtnNextTrigger, out mBtnNext);
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/Btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
    }
    #endregion
  }
}
