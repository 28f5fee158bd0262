/*
 * Draws one memorial card from the player's MemorialCardMeta data. BindData stores the card ID and
 * two display flags, then calls Refresh. For an owned card, Refresh fills the image, name,
 * description, unlock date and level; for a new card it also fills the level-1 buff. For a card
 * not owned, it shows the locked overlay with the padded ID. The widget listens for single and
 * batch upgrade events; when an event names its card, it reactivates the finish effect and
 * refreshes. BindDataByCfg draws only the config fields, with no player data.
 */
using GARBEZO.UI;
using GARBEZO;
using UnityEngine.UI;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO.Localization;
using UnityEngine.EventSystems;
using Network;
using Red;

namespace UI {
  [UINodeDescribe(null, "Assets/Res/UI/Prefab/MemorialCard/UIMemorialCardTemplate.prefab")]
  public class UIMemorialCardTemplate : UIWidget {
    /// <summary>
    /// ID from the last BindData call; Refresh and both upgrade handlers compare against it.
    /// </summary>
    private int mMemorialCardID;
    /// <summary>
    /// Chooses the small image over the big one. A bind with this flag set also adds the upgrade
    /// red point.
    /// </summary>
    private bool mIsSmall;
    /// <summary>
    /// When true, Refresh shows the buff panel instead of the level badge.
    /// </summary>
    private bool mIsNew;
    /// <summary>
    /// locked
    /// </summary>
    private GameObject mGoLocked;
    /// <summary>
    /// Buff
    /// </summary>
    private GameObject mGoBuff;
    /// <summary>
    /// FinishEffect
    /// </summary>
    private GameObject mGoFinishEffect;
    /// <summary>
    /// bg_lv
    /// </summary>
    private GameObject mGoBgLv;
    /// <summary>
    /// txt_order
    /// </summary>
    private GARBEZOText mGARBEZOTextTxtOrder;
    /// <summary>
    /// TextLeft
    /// </summary>
    private GARBEZOText mGARBEZOTextBuffTitle;
    /// <summary>
    /// TextRight
    /// </summary>
    private GARBEZOText mGARBEZOTextBuffValue;
    /// <summary>
    /// TxtDate
    /// </summary>
    private GARBEZOText mGARBEZOTextTxtDate;
    /// <summary>
    /// TxtDesc
    /// </summary>
    private GARBEZOText mGARBEZOTextTxtDesc;
    /// <summary>
    /// TxtName
    /// </summary>
    private GARBEZOText mGARBEZOTextTxtName;
    /// <summary>
    /// Img
    /// </summary>
    private GARBEZOImage mGARBEZOImageImg;
    /// <summary>
    /// TxtLv
    /// </summary>
    private GARBEZOText mGARBEZOTextTxtLv;


    protected override void OnLoad() {
      OnAutoLoad();
      // Both start hidden; Refresh turns on the buff panel for new cards, and the upgrade handlers
      // reactivate the effect.
      mGoBuff.SetActive(false);
      mGoFinishEffect.SetActive(false);
    }

    protected override void RegisterEvent() {
      // Both events are registered with this widget as owner, so the single UnregisterEvent call
      // removes them.
      GameEvent.EventMgr.I.RegisterEvent<int, int, int>(GameEvent.TEventType.UpgradeMemorialCard, UpgradeMemorialCard, this);
      GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.UpgradeAllMemorialCard, UpgradeAllMemorialCard, this);
    }

    protected override void UnregisterEvent() {
      GameEvent.EventMgr.I.UnregisterEvent(this);
    }

    public void BindData(int memorialCardID, bool isSmall = false, bool isNew = false){
      mMemorialCardID = memorialCardID;
      mIsSmall = isSmall;
      mIsNew = isNew;
      Refresh();
      if(isSmall) {
        // The red point goes on the widget root, keyed by this card ID.
        RedPointComponentHelper.AddRedPoint(mGo, RedPointType.MemorialCanUpgrade, mMemorialCardID, redPointMode: RedPointMode.GreenArrow);
      }
    }

    private void Refresh() {
      // Returns true only for cards the player owns; cardData then supplies unlockTime and level.
      if(G.Player.GetMeta<MemorialCardMeta>().GetMemorialCard(mMemorialCardID, out var cardData)){
        mGoLocked.SetActive(false);
        var cfg = GameCommon.Cfg.CMemorialCard.I(mMemorialCardID);
        // If the config row is missing, a null display key is passed.
        UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, mIsSmall ? cfg?.DKImageSmall : cfg?.DKImageBig);
        mGARBEZOTextTxtName.text = cfg?.Name;
        mGARBEZOTextTxtDesc.text = cfg?.Desc;
        mGARBEZOTextTxtDate.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Memorial_Card_Get_Date", UIHelper.FormatDateTime(cardData.unlockTime));
        mGARBEZOTextTxtLv.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Title_Level", cardData.level);

        // A new card shows the buff panel in place of the level badge; any other card returns here
        // with the badge visible.
        mGoBuff.SetActive(mIsNew);
        mGoBgLv.SetActive(!mIsNew);
        if(!mIsNew) {
          return;
        }
        // The buff always comes from the level-1 row, whose ID is generated from the card ID and
        // level 1.
        var levelCfg = GameCommon.Cfg.CMemorialCardLevel.I(GameCommon.MemorialCard.MemorialCardUtils.GenMemorialCardLevelID(mMemorialCardID, 1));
        // If there is no level-1 row, the buff texts keep whatever values they held before.
        if(levelCfg != null) {
          var buffTitle = GARBEZO.Localization.LocalizationMgr.Get(UIHelper.GetAffixName(levelCfg.PropType));
          var buffValue = UIHelper.GetAffixShowVal(levelCfg.PropType, levelCfg.PropNum, true);
          mGARBEZOTextBuffTitle.text = buffTitle;
          mGARBEZOTextBuffValue.text = buffValue;
        }
      } else{
        mGoLocked.SetActive(true);
        // The "D3" format pads to three digits: 7 gives "007", 42 gives "042", and 1234 stays
        // "1234".
        mGARBEZOTextTxtOrder.text = mMemorialCardID.ToString("D3");
      }
    }

    private void UpgradeAllMemorialCard(List<int> memorialCardIDs) {
      // A batch upgrade redraws this card only when its ID is in the list.
      if(!memorialCardIDs.Contains(mMemorialCardID)) {
        return;
      }
      mGoFinishEffect.Reactivate();
      Refresh();
    }

    /// <summary>
    /// Only the card ID is checked; the event's level and number arguments are not read.
    /// </summary>
    private void UpgradeMemorialCard(int memorialCardID, int level, int number) {
      if(memorialCardID != mMemorialCardID) {
        return;
      }
      mGoFinishEffect.Reactivate();
      Refresh();
    }

    /// <summary>
    /// Draws from config alone, hides the lock, and clears the date. The level and buff nodes are
    /// left as they were, and mMemorialCardID does not change, so upgrade events still match the ID
    /// last given to BindData.
    /// </summary>
    public void BindDataByCfg(int memorialCfgId, bool isSmall = false) {
      mGoLocked.SetActive(false);
      var cfg = GameCommon.Cfg.CMemorialCard.I(memorialCfgId);
      UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, isSmall ? cfg?.DKImageSmall : cfg?.DKImageBig);
      mGARBEZOTextTxtName.text = cfg?.Name;
      mGARBEZOTextTxtDesc.text = cfg?.Desc;
      mGARBEZOTextTxtDate.text = "";
    }
    #region Generated
    public UIMemorialCardTemplate(){}

    public UIMemorialCardTemplate(GameObject go) {
      GameObject = go;
    }

    private void OnAutoLoad() {
      mGoLocked = mGo.FindByFullPath("Root/locked");
      mGoBuff = mGo.FindByFullPath("Info/Buff");
      mGoFinishEffect = mGo.FindByFullPath("Root/FinishEffect");
      mGoBgLv = mGo.FindByFullPath("Root/Animation/bg_lv");
      mGARBEZOTextTxtOrder = mGo.GetComponent<GARBEZOText>("Root/locked/txt_order");
      mGARBEZOTextBuffTitle = mGo.GetComponent<GARBEZOText>("Info/Buff/UIBuffInfoItem/TextLeft");
      mGARBEZOTextBuffValue = mGo.GetComponent<GARBEZOText>("Info/Buff/UIBuffInfoItem/TextRight");
      mGARBEZOTextTxtDate = mGo.GetComponent<GARBEZOText>("Root/Animation/TxtDate");
      mGARBEZOTextTxtDesc = mGo.GetComponent<GARBEZOText>("Info/TxtDesc");
      mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("Root/Animation/TxtName");
      mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Root/Animation/Img");
      mGARBEZOTextTxtLv = mGo.GetComponent<GARBEZOText>("Root/Animation/bg_lv/TxtLv");
    }
    #endregion
  }
}
