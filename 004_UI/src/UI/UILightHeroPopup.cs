/*
 * Shows one hero sticker from a list of sticker config ids in the window data, with Previous and
 * Next buttons that step through the list by index. RefreshView reads the sticker's config and
 * fills the name, description, points, a horizontal list of light conditions (each a
 * UILightHeroTemplate cell), the optional buff line, the light-points background and a reward
 * preview list. It then sets the light button from the player's unlock check. Hero gain, star up
 * and skin unlock events, and unlocks of the sticker on screen, all re-run RefreshView, so the
 * view follows the player's progress while open. The light button sends an unlock request and
 * shows a tip if sending fails.
 */
using GameCommon;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GameCommon.Cfg;
using alteria;
using Logic;
using Red;
using UnityEngine.EventSystems;
using Utils;
using Cfg = GameCommon.Cfg;
using GameEvent;

namespace UI
{
/// <summary>
/// 英雄点亮奖励界面
/// </summary>
[GameCommon.Identifier(990878053)]
[UIDescribe("Assets/Res/UI/Prefab/Role/UILightHeroPopup.prefab", "Window")]
public class UILightHeroPopup : UIBase<UILightHeroPopupData> {

    protected GameObject mGoRewardList;
    protected GameObject mGoUILightHeroTemplate;
    protected GameObject mGoBtnFinishLight;
    protected GameObject mGoBGLightReward;
    protected GameObject mGoUIItemTemplate;
    protected UnityEngine.UI.LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
    protected GARBEZOImage mGARBEZOImageSticker;
    protected UnityEngine.UI.LoopHorizontalScrollRect mLoopHorizontalScrollRectHeroList;
    protected GARBEZOText mGARBEZOTextTxtName;
    protected GARBEZOText mGARBEZOTextTxtDesc;
    protected GARBEZOText mGARBEZOTextTxtBuff;
    protected GARBEZOText mGARBEZOTextTxtPoints;
    protected GARBEZOImage mGARBEZOImageBgPoint;
    protected GameObject mBtnBtnClose;
    protected GameObject mBtnBtnLight;
    protected GameObject mBtnBtnTips;
    protected GameObject mBtnBtnPrevious;
    protected GameObject mBtnBtnNext;
    private void OnAutoLoad() {
        mGoRewardList = mGameObject.FindByFullPath("Root/RewardList");
        mGoUILightHeroTemplate = mGameObject.FindByFullPath("Root/HeroList/Viewport/Content/UILightHeroTemplate");
        mGoBtnFinishLight = mGameObject.FindByFullPath("Root/Btn/BtnFinishLight");
        mGoBGLightReward = mGameObject.FindByFullPath("Root/BG_LightReward");
        mGoUIItemTemplate = mGameObject.FindByFullPath("Root/RewardList/viewport/ItemList/UIItemTemplate");
        mLoopHorizontalScrollRectRewardList = mGameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/RewardList");
        mGARBEZOImageSticker = mGameObject.GetComponent<GARBEZOImage>("Root/Top/UIStickerTemplate (3)/Root/Sticker");
        mLoopHorizontalScrollRectHeroList = mGameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/HeroList");
        mGARBEZOTextTxtName = mGameObject.GetComponent<GARBEZOText>("Root/Top/txt_name");
        mGARBEZOTextTxtDesc = mGameObject.GetComponent<GARBEZOText>("Root/Top/txt_desc");
        mGARBEZOTextTxtBuff = mGameObject.GetComponent<GARBEZOText>("Root/txt_buff");
        mGARBEZOTextTxtPoints = mGameObject.GetComponent<GARBEZOText>("Root/Top/LightPointBtn/Txt_Points");
        mGARBEZOImageBgPoint = mGameObject.GetComponent<GARBEZOImage>("Root/Top/LightPointBtn/Bg_Point");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/HeroList/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/Btn/BtnLight", OnBtnBtnLightTrigger, out mBtnBtnLight);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/HeroList/BG_LightCondition/BtnTips", OnBtnBtnTipsTrigger, out mBtnBtnTips);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/Top/BtnSwitch/BtnPrevious", OnBtnBtnPreviousTrigger, out mBtnBtnPrevious);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/Top/BtnSwitch/BtnNext", OnBtnBtnNextTrigger, out mBtnBtnNext);
    }
    protected override void OnLoad() {
        OnAutoLoad();
        // Both lists share WidgetContainer; condition cells bind through BindHeroItemData and
        // reward cells through BindItemData, each reading a list that RefreshView fills.
        LoopScrollFactory.Create<UILightHeroTemplate>(mLoopHorizontalScrollRectHeroList, mGoUILightHeroTemplate, BindHeroItemData, WidgetContainer);
        LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, BindItemData, WidgetContainer);
    }
    
    /// <summary>
    /// Sticker config ids that the arrows step through; filled with a copy of Data's ids on every
    /// show, so later changes to Data's list do not reach it.
    /// </summary>
    public List<int> mHeroStickerCfgIds = new List<int>();

    protected override void OnShown() {
        base.OnShown();
        // Data.index chooses the first sticker and must be a valid index into heroStickerCfgIds,
        // since RefreshView indexes the list directly.
        mIndex = Data.index;
        mHeroStickerCfgIds.Clear();
        mHeroStickerCfgIds.AddRange(Data.heroStickerCfgIds);
        RefreshView();
    }

    /// <summary>
    /// mIndex is the position in mHeroStickerCfgIds; mStickerId is the config id at that position,
    /// which the handlers compare against and send.
    /// </summary>
    private int mIndex;
    private int mStickerId;

    private void RefreshView()
    {
        // mIndex must lie between 0 and Count-1 here; the arrow handlers keep it inside that
        // range.
        mStickerId = mHeroStickerCfgIds[mIndex];
        // Attaches the unlock red point for the sticker now on screen; repeated on every refresh
        // because the sticker can change.
        mBtnBtnLight.AddRedPoint(RedPointType.HeroStickerUnlock, mStickerId);
        // The arrows hide at the ends. With 3 stickers, index 0 shows only Next, index 2 shows
        // only Previous, and index 1 shows both.
        mBtnBtnPrevious.SetActive(mIndex > 0);
        mBtnBtnNext.SetActive(mIndex < mHeroStickerCfgIds.Count - 1);
        CHeroStickersCfg cfg = Cfg.CHeroStickers.I(mStickerId);
        mLightConditionIds.Clear();
        // Looks up the condition ids of the sticker's LightCondition group; a group that is not in
        // the table leaves the list empty, so no condition cells appear.
        if (CLightConditionGroup.Instance.Group2ItemIds.TryGetValue(cfg.LightCondition, out CListInt32InnerMessage val))
        {
            mLightConditionIds.AddRange(val.Vals);
        }

        // Setting totalCount and then calling RefreshCells rebinds the visible cells through
        // BindHeroItemData.
        mLoopHorizontalScrollRectHeroList.totalCount = mLightConditionIds.Count;
        mLoopHorizontalScrollRectHeroList.RefreshCells();
        mGARBEZOImageSticker.SetImageWithDisplayKey(cfg.DKSticker);
        mGARBEZOTextTxtName.text = cfg.Name;
        mGARBEZOTextTxtDesc.text = cfg.Desc;
        mGARBEZOTextTxtPoints.text = cfg.LightRewardPoints.ToString();
        // The reward background shows when either LightReward or LightRewardBuff is above 0, while
        // the buff line depends only on LightRewardBuff.
        mGARBEZOTextTxtBuff.gameObject.SetActive(cfg.LightRewardBuff>0);
        mGoBGLightReward.SetActive(cfg.LightReward>0 || cfg.LightRewardBuff>0);
        if (cfg.LightRewardBuff > 0)
        {
            var stickerBuffCfgId = cfg.LightRewardBuff;
            var stickerBuffCfg = CStickerBuff.I(stickerBuffCfgId);
            // Turns the buff's property type and amount into display text.
            mGARBEZOTextTxtBuff.text = UIHelper.GetAffixInfo(stickerBuffCfg.PropType, stickerBuffCfg.PropNum, true);
        }
        // The background reflects the player's total light points rather than this sticker: the
        // points map to a light points level config, whose DKBG image is used.
        var stickerPointCfgId = HeroStickerUtils.GetStickerPointCfgId(G.Player.GetMeta<HeroStickerMeta>().HeroStickerPoints);
        mGARBEZOImageBgPoint.SetImageWithDisplayKey(CLightPointsLevel.I(stickerPointCfgId).DKBG);
        mGoRewardList.SetActive(cfg.LightReward>0);
        // Cleared on every refresh; when LightReward is 0 the whole list object is hidden and its
        // cell count is not updated.
        mEndowItemDatas.Clear();
        if (cfg.LightReward > 0)
        {
            // Preview items for the reward id, one per cell through BindItemData.
            mEndowItemDatas.AddRange(GameCommon.Endow.EndowHelper.GetPreviewEndowItems(cfg.LightReward));
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells(true);
        }
        // Runs last so that the button reflects the current unlock status.
        RefreshBtnLight();
    }

    protected override void OnHidden() {
        base.OnHidden();
    }
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        // Each of these can change whether a condition is met; the condition cells also subscribe
        // to the first three on their own.
        EventMgr.I.RegisterEvent<ErrorCode, int, long>(TEventType.GainHero, OnGainHero,this);
        EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroStarUp, OnHeroStarUp,this);
        EventMgr.I.RegisterEvent<Dictionary<int, long>>(TEventType.RefreshHeroSkinUI, OnRefreshHeroSkinUI,this);
        EventMgr.I.RegisterEvent<int, int>(TEventType.HeroStickerUnlock, OnHeroStickerUnlock,this);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        EventMgr.I.UnregisterEvent(this);
    }
    
    //解锁英雄皮肤
    private void OnRefreshHeroSkinUI(Dictionary<int,long> unlockSkins)
    {
        RefreshView();
    }
    
    //英雄升星
    private void OnHeroStarUp(long heroID,ErrorCode errorCode, int fromStar, int toStar)
    {
        // The error code is tested as a bool; when it converts to false, no refresh happens.
        if (!errorCode)
        {
            return;
        }
        RefreshView();
    }
    
    //获得英雄
    private void OnGainHero(ErrorCode errorCode, int heroCfgId, long heroID)
    {
        if (!errorCode)
        {
            return;
        }
        RefreshView();
    }
    
    //解锁图鉴
    private void OnHeroStickerUnlock(int heroStickerId,int a)
    {
        // Only an unlock of the sticker on screen refreshes the view; the second argument is not
        // read.
        if (heroStickerId != mStickerId)
        {
            return;
        }
        RefreshView();
    }
    
    /// <summary>
    /// 点亮条件Id集合
    /// </summary>
    private List<int> mLightConditionIds = new List<int>();

    /// <summary>
    /// Reward preview items rebuilt by RefreshView; index i fills reward cell i.
    /// </summary>
    private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();
    
    /// <summary>
    /// 刷新点亮按钮状态
    /// </summary>
    private void RefreshBtnLight()
    {
        // There are three outcomes. Already unlocked shows the finish marker in place of the
        // button; success shows the button normally; any other code shows it grayed out.
        var ret = G.Player.GetMeta<HeroStickerMeta>().CheckCanUnlockHeroSticker(mStickerId);
        if (ret == ErrCode.ErrCodeHeroStickerIsUnlock)
        {
            mGoBtnFinishLight.SetActive(true);
            mBtnBtnLight.SetActive(false);
            return;
        }
        mGoBtnFinishLight.SetActive(false);
        mBtnBtnLight.SetActive(true);
        mBtnBtnLight.SetGray(ret != ErrCodeCommon.ErrCodeSuccess);
    }
    
    private void BindItemData(UIItemTemplate item, int index)
    {
        if (index < 0 || index >= mEndowItemDatas.Count)
        {
            return;
        }
        item.ItemUnitView.Refresh(mEndowItemDatas[index]);
        // The received mark comes from the sticker as a whole, so every reward cell shares one
        // received state.
        item.ItemUnitView.SetReceived(G.Player.GetMeta<HeroStickerMeta>().CheckHasReceivedHeroSticker(mStickerId));
    }
    
    private void BindHeroItemData(UILightHeroTemplate item, int index)
    {
        if (index < 0 || index >= mLightConditionIds.Count)
        {
            return;
        }
        item.BindData(mLightConditionIds[index]);
    }
    
    private void OnBtnBtnPreviousTrigger(GameObject go,PointerEventData data)
    {
        // Guards the index even though the button is hidden at 0, keeping mIndex valid for
        // RefreshView; Next does the same at the last index.
        if (mIndex <= 0)
        {
            return;
        }
        mIndex -= 1;
        RefreshView();
    }
    private void OnBtnBtnNextTrigger(GameObject go,PointerEventData data)
    {
        if (mIndex >= mHeroStickerCfgIds.Count - 1)
        {
            return;
        }
        mIndex += 1;
        RefreshView();
    }
    private void OnBtnBtnCloseTrigger(GameObject go,PointerEventData data)
    {
        CloseSelf();
    }
    private void OnBtnBtnTipsTrigger(GameObject go, PointerEventData data)
    {
        // Anchors a tip to the clicked button, with an empty title and a fixed text key.
        WndMgr.Show<UIBubbleTip>(new BubbleTipData()
        {
            title = "",
            arrowDir = ArrowDir.YAxis,
            rectTransform = go.transform as RectTransform,
            desc = "Text_HeroStickers_Tips",
        });
    }
    private void OnBtnBtnLightTrigger(GameObject go,PointerEventData data)
    {
        // Only the send result is checked; the view is not refreshed here and changes only through
        // the event handlers above, such as OnHeroStickerUnlock.
        var msgBack = G.Player.GetMeta<HeroStickerMeta>().ReqUnlockHeroStickerReq(mStickerId);
        if (!msgBack)
        {
            UIHelper.PopTips("Text_HeroStickers_Tips2");
            return;
        }
    }
}
}
