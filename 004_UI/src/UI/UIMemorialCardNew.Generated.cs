/*
 * Shows a sequence of memorial cards in a popup, one at a time, using the IDs in
 * Data.memorialCardIDs. A single UIMemorialCardTemplate wraps the UIMemoryCard node and is rebound
 * for each card. mIndex tracks the current position in the list. Clicks on the root or the close
 * button advance mIndex and call ShowNext, which closes the window once the list is used up.
 * OnLoad must run OnAutoLoad first, because the template is built from the node that OnAutoLoad
 * finds.
 */
using GARBEZO.UI;
using GARBEZO;
using UnityEngine.UI;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using DG.Tweening;
using GARBEZO.Localization;
using UnityEngine.EventSystems;
using Coffee.UIExtensions;

namespace UI {
  [GameCommon.Identifier(-650086721)]
  [UIDescribe("Assets/Res/UI/Prefab/MemorialCard/UIMemorialCardNew.prefab", "Window", UILabel.Popup)]
  public class UIMemorialCardNew : UIBase<UIMemorialCardNewData> {

    /// <summary>
    /// One template reused for every card in the sequence; ShowNext rebinds it and never creates a
    /// new one.
    /// </summary>
    private UIMemorialCardTemplate mMemoryCardTemplate;
    /// <summary>
    /// Position in Data.memorialCardIDs of the card on screen; OnShown resets it to 0.
    /// </summary>
    private int mIndex;

    /// <summary>
    /// UIMemoryCard
    /// </summary>
    protected GameObject mGoUIMemoryCard;
    /// <summary>
    /// FinishEffect
    /// </summary>
    protected GameObject mGoFinishEffect;
    /// <summary>
    /// Appear_FX_1
    /// </summary>
    protected UIParticle mUIParticleAppearFX1;
    /// <summary>
    /// Root
    /// </summary>
    protected GameObject mBtnClose;
    /// <summary>
    /// BtnClose
    /// </summary>
    protected GameObject mBtnBtnClose;


    protected override void OnLoad() {
      OnAutoLoad();
      // Depends on mGoUIMemoryCard, which OnAutoLoad has just looked up.
      mMemoryCardTemplate = new UIMemorialCardTemplate(mGoUIMemoryCard);
    }
    protected override void OnShown() {
      base.OnShown();
      // Resetting before ShowNext makes every opening start from the first card; with an empty ID
      // list, ShowNext closes the window at once.
      mIndex = 0;
      ShowNext();
    }

    private void ShowNext() {
      // For example, with 3 IDs the third click raises mIndex to 3, which fails the bound, so the
      // window closes.
      if(mIndex >= Data.memorialCardIDs.Count){
        CloseSelf();
        return;
      }
      // Binds with a big image (isSmall false) and as a new card (isNew true), so the template
      // shows the buff panel and hides the level badge.
      mMemoryCardTemplate.BindData(Data.memorialCardIDs[mIndex], false, true);
    }

    /// <summary>
    /// Clicking anywhere on the root advances to the next card, the same way the close button does.
    /// </summary>
    private void OnBtnCloseTrigger(GameObject go, PointerEventData data) {
      mIndex++;
      ShowNext();
    }

    private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data) {
      mIndex++;
      ShowNext();
    }
    #region Generated

    private void OnAutoLoad() {
      mGoUIMemoryCard = GameObject.FindByFullPath("Root/UIMemoryCard");
      mGoFinishEffect = GameObject.FindByFullPath("Root/UIMemoryCard/Root/FinishEffect");
      mUIParticleAppearFX1 = GameObject.GetComponent<UIParticle>("Root/UIMemoryCard/Root/FinishEffect/Appear_FX_1");
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root", OnBtnCloseTrigger, out mBtnClose);
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
    }
    #endregion
  }
}
