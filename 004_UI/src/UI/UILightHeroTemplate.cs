/*
 * Represents one cell of the light condition list. BindData stores a condition id and RefreshUI
 * reads its config to show a hero card image and, for star conditions, the required star count.
 * RefreshUI also grays the card when the player does not meet the condition and builds the tooltip
 * text shown on click. The stored condition type lets the event handlers skip events that cannot
 * affect this cell: hero gain refreshes type 1 when the hero id matches, skin unlock refreshes
 * type 2 when its skin maps to -1, and a successful star up refreshes type 3.
 */
using GameCommon;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using UnityEngine.EventSystems;
using Cfg = GameCommon.Cfg;

namespace UI
{
[UINodeDescribe("Assets/Res/UI/Prefab/Role/UILightHeroTemplate.prefab")]
public class UILightHeroTemplate : UIWidget {

    private GameObject mGoNeedStar;
    public GameObject GoNeedStar
    {
        get { return mGoNeedStar; }
    }
    
    private GameObject mGoRedStar;
    public GameObject GoRedStar
    {
        get { return mGoRedStar; }
    }
    
    private GameObject mGoYellowStar;
    public GameObject GoYellowStar
    {
        get { return mGoYellowStar; }
    }
    
    private GameObject mGoHeroTemplate;
    public GameObject GoHeroTemplate
    {
        get { return mGoHeroTemplate; }
    }
    
    private GARBEZOText mGARBEZOTextTitleText;
    public GARBEZOText GARBEZOTextTitleText
    {
        get { return mGARBEZOTextTitleText; }
    }
    
    private GARBEZOText mGARBEZOTextTitleText1;
    public GARBEZOText GARBEZOTextTitleText1
    {
        get { return mGARBEZOTextTitleText1; }
    }
    
    private GARBEZOImage mGARBEZOImageImgHead;
    public GARBEZOImage GARBEZOImageImgHead
    {
        get { return mGARBEZOImageImgHead; }
    }
    
    private GameObject mBtnRoot;
    public GameObject BtnRoot
    {
        get { return mBtnRoot; }
    }

    public UILightHeroTemplate(){
    }

    public UILightHeroTemplate(GameObject go){
        GameObject = go;
    }

    private void OnAutoLoad() {
        mGoNeedStar = mGo.FindByFullPath("Root/NeedStar");
        mGoRedStar = mGo.FindByFullPath("Root/NeedStar/RedStar");
        mGoYellowStar = mGo.FindByFullPath("Root/NeedStar/YellowStar ");
        mGoHeroTemplate = mGo.FindByFullPath("Root/HeroTemplate");
        mGARBEZOTextTitleText = mGo.GetComponent<GARBEZOText>("Root/NeedStar/titleText");
        mGARBEZOTextTitleText1 = mGo.GetComponent<GARBEZOText>("Root/NeedStar/titleText (1)");
        mGARBEZOImageImgHead = mGo.GetComponent<GARBEZOImage>("Root/HeroTemplate/Img_head");
        mBtnRoot = mGo.FindByFullPath("Root");
        // The whole Root node is clickable and opens the tooltip built by RefreshUI.
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger, false);
    }

    protected override void OnLoad() {
        OnAutoLoad();
    }

    protected override void RegisterEvent() {
        base.RegisterEvent();
        // Each cell registers for itself and filters the events in the handlers below, so only
        // affected cells redraw.
        GameEvent.EventMgr.I.RegisterEvent<ErrorCode, int, long>(GameEvent.TEventType.GainHero, OnGainHero,this);
        GameEvent.EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(GameEvent.TEventType.HeroStarUp, OnHeroStarUp,this);
        GameEvent.EventMgr.I.RegisterEvent<Dictionary<int, long>>(GameEvent.TEventType.RefreshHeroSkinUI, OnRefreshHeroSkinUI,this);
    }

    protected override void UnregisterEvent() {
        base.UnregisterEvent();
        GameEvent.EventMgr.I.UnregisterEvent(this);
    }
    
    //解锁英雄皮肤
    private void OnRefreshHeroSkinUI(Dictionary<int,long> unlockSkins)
    {
        // mConditionType is 0 until RefreshUI first runs, so a cell that has never been bound
        // ignores all three events.
        if (mConditionType!= 2)
        {
            return;
        }
        var cfg = Cfg.CLightConditionGroup.I(mLightConditionId);
        // Refreshes only when the map holds this condition's HeroSkinId with value -1; a missing
        // skin or any other value is ignored.
        if (!unlockSkins.TryGetValue(cfg.HeroSkinId,out long isUnlock) || isUnlock != -1)
        {
            return;
        }
        RefreshUI();
    }
    
    //英雄升星
    private void OnHeroStarUp(long heroID,ErrorCode errorCode, int fromStar, int toStar)
    {
        if (!errorCode)
        {
            return;
        }
        // Any successful star up refreshes a star-type cell, whichever hero rose, because heroID
        // is not compared.
        if (mConditionType != 3)
        {
            return;
        }
        RefreshUI();
    }
    
    //获得英雄
    private void OnGainHero(ErrorCode errorCode, int heroCfgId, long heroID)
    {
        if (!errorCode)
        {
            return;
        }
        if (mConditionType != 1)
        {
            return;
        }
        // Refreshes only when the gained hero's config id equals this condition's HeroUnlock.
        if (Cfg.CLightConditionGroup.I(mLightConditionId).HeroUnlock != heroCfgId)
        {
            return;
        }
        RefreshUI();
    }
    
    
    /// <summary>
    /// 条件类型
    /// 1 解锁英雄
    /// 2 解锁皮肤
    /// 3 英雄星级
    /// </summary>
    private int mConditionType;

    /// <summary>
    /// Tooltip text built by RefreshUI and read by OnBtnRootTrigger; null until the first bind.
    /// </summary>
    private string mConditionDesc;
    
    /// <summary>
    /// 点亮条件Id
    /// CLightConditionGroupCfg
    /// </summary>
    private int mLightConditionId;
    

    public void BindData(int lightConditionId)
    {
        mLightConditionId = lightConditionId;
        RefreshUI();
    }

    private void RefreshUI()
    {
        var cfg = Cfg.CLightConditionGroup.I(mLightConditionId);
        // Whether the player meets this condition; it drives the gray state and which star count
        // text is visible.
        var isUnlock = G.Player.GetMeta<HeroStickerMeta>().CheckLightCondition(mLightConditionId);
        mConditionType = cfg.ConditionType;
        // A type outside 1 to 3 matches no case and leaves the text and images from the previous
        // bind; only the gray state below still updates.
        switch (cfg.ConditionType)
        {
            case 2:
                mGoNeedStar.SetActive(false);
                mGARBEZOImageImgHead.SetImageWithDisplayKey(Cfg.CHeroSkin.I(cfg.HeroSkinId).DKHeroCard);
                mConditionDesc=GARBEZO.Localization.LocalizationMgr.Format("Text_HeroStickers_HeroTips2",
                    GARBEZO.Localization.LocalizationMgr.Get(Cfg.CHeroSkin.I(cfg.HeroSkinId).Name));
                break;
            case 1:
                mGoNeedStar.SetActive(false);
                mGARBEZOImageImgHead.SetImageWithDisplayKey(Cfg.CHeroSkin.I(cfg.HeroUnlock).DKHeroCard);
                mConditionDesc=GARBEZO.Localization.LocalizationMgr.Format("Text_HeroStickers_HeroTips2",
                    GARBEZO.Localization.LocalizationMgr.Get(Cfg.CHero.I(cfg.HeroUnlock).Name));
                break;
            case 3:
                mGoNeedStar.SetActive(true);
                mGARBEZOImageImgHead.SetImageWithDisplayKey(Cfg.CHeroSkin.I(cfg.HeroStarId).DKHeroCard);
                // Both texts get the same "x{HeroStar}" value, and only one shows: with HeroStar
                // 6, titleText shows "x6" when the condition is met, and titleText (1) shows it
                // otherwise.
                mGARBEZOTextTitleText.text = $"x{cfg.HeroStar}";
                mGARBEZOTextTitleText.gameObject.SetActive(isUnlock);
                mGARBEZOTextTitleText1.text = $"x{cfg.HeroStar}";
                mGARBEZOTextTitleText1.gameObject.SetActive(!isUnlock);
                // A required star count up to 5 shows the yellow star and anything above 5 shows
                // the red one, so 5 is yellow and 6 is red.
                mGoYellowStar.SetActive(cfg.HeroStar<=5);
                mGoRedStar.SetActive(cfg.HeroStar>5);
                mConditionDesc=GARBEZO.Localization.LocalizationMgr.Format("Text_HeroStickers_HeroTips1",
                    GARBEZO.Localization.LocalizationMgr.Get(Cfg.CHero.I(cfg.HeroStarId).Name), cfg.HeroStar);
                break;
        }
        mGoHeroTemplate.SetGray(!isUnlock);
    }
    
    private void OnBtnRootTrigger(GameObject go, PointerEventData data)
    {
        // Opens the bubble tip beside the clicked cell with this condition's text, letting the tip
        // choose its own arrow direction.
        WndMgr.Show<UIBubbleTip>(new BubbleTipData()
        {
            title = "",
            arrowDir = ArrowDir.Auto,
            rectTransform = go.transform as RectTransform,
            desc = mConditionDesc,
        });
    }
}
}
