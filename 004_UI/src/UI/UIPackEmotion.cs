/*
 * Runs a single-gift popup for emoticon packs. On show it closes if the gift is gone, and
 * otherwise fills the reward list, the countdown and the header from the pack config. The reward
 * list's first entry is the pack's main item. That item's config points to an emoticon whose
 * resource is played in the gif preview. The window closes when the countdown ends, when the end
 * time has already passed, or when an SDK purchase of the current gift is reported.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using Cysharp.Threading.Tasks;
using alteria;
using Logic;
using GameEvent;

namespace UI
{
    [Identifier(-2108985466)]
    [UIDescribe(PrefabFullPath = "Assets/Res/UI/Prefab/Package/UIPackEmotion.prefab", BundlePath = "UI", Label = UILabel.Window)]
    public class UIPackEmotion : UIBase<UIPackCommonData>
    {
        #region 组件声明

        protected GameObject mGoUIBtnPurchase;  //UIBtnPurchase
        protected GameObject mGoLimit;  //Limit
        protected GameObject mGoDiscount;  //Discount
        protected GameObject mGoEmotionGif;   //EmotionGif
        protected GameObject mGoTime;   //Time
        protected GameObject mGoUIItemTemplate;   //UIItemTemplate

        protected GARBEZOText mGARBEZOTextLimitTxt;  //Root/Middle/Limit/Txt
        protected Utils.EffectDisplay mEffectDisplayEffect;  //Root/Middle/Content/EmotionGif/Effect
        protected ImageBindGifTools mImageBindGifToolsImageEmotion;  //Root/Middle/Content/EmotionGif/image_Emotion
        protected GARBEZOText mGARBEZOTextTextTime;  //Root/Top/Time/text_time
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;  //Root/Middle/Content/RewardList
        protected GARBEZOImage mGARBEZOImageBg;  //Root/Middle/Bg
        protected GARBEZOImage mGARBEZOImageBgDown;  //Root/Middle/BgDown

        #endregion

        private UIBtnPurchase mUIBtnPurchase;

        private void OnAutoLoad()
        {
            mGoUIBtnPurchase = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Btn/UIBtnPurchase");
            mGoLimit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Limit");
            mGoDiscount = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Discount");
            mGoEmotionGif = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Content/EmotionGif");
            mGoTime = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/Time");
            mGoUIItemTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Content/RewardList/Viewport/UIItemTemplate");

            mGARBEZOTextLimitTxt = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Middle/Limit/Txt");
            mEffectDisplayEffect = GARBEZO.GameObjectExtensions.GetComponent<Utils.EffectDisplay>(this.GameObject, "Root/Middle/Content/EmotionGif/Effect");
            mImageBindGifToolsImageEmotion = GARBEZO.GameObjectExtensions.GetComponent<ImageBindGifTools>(this.GameObject, "Root/Middle/Content/EmotionGif/image_Emotion");
            mGARBEZOTextTextTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Top/Time/text_time");
            mLoopHorizontalScrollRectRewardList = GARBEZO.GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(this.GameObject, "Root/Middle/Content/RewardList");
            mGARBEZOImageBg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/Middle/Bg");
            mGARBEZOImageBgDown = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/Middle/BgDown");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Purchase widget attached once; RefreshContentView shows it for the current gift.
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            // Reward cells read from mEndowItemDatas through ProvideData.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshContentView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private void OnCloseSelf()
        {
            WndMgr.Hide<UIPackEmotion>();
        }

        /// <summary>
        /// Closes when GiftMeta has no entry for CurGiftID; otherwise refreshes the rewards, the
        /// timer and the pack's discount, limit and background art.
        /// </summary>
        private void RefreshContentView()
        {
            var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(Data.CurGiftID);
            if (giftInfo == null)
            {
                CloseSelf();
                return;
            }

            mUIBtnPurchase.Show(Data.CurGiftID);
            RefreshReward(giftInfo);
            RefreshTime(giftInfo);
            mUIBtnPurchase.Show(Data.CurGiftID);
            UIHelper.SetPackBasicInfo(Data.CurCfgID, 0, null, null, null, null,
                    mGoDiscount, null, null, mGARBEZOTextLimitTxt, null, mGARBEZOImageBg, null, null, mGARBEZOImageBgDown, null);
        }

        private void RefreshReward(GiftInfo giftInfo)
        {
            if(giftInfo == null)
            {
                return;
            }

            // The main item is placed first in the reward list, followed by the other pack items.
            mEndowItemDatas.Clear();
            UIHelper.GetPackFirstAndEndowItems(Data.CurCfgID, out EndowItemData mainItemData, out List<EndowItemData> endowItemDatas);
            if(mainItemData != null)
            {
                mEndowItemDatas.Add(mainItemData);
            }

            mEndowItemDatas.AddRange(endowItemDatas);
           
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells();

            // The gif preview is hidden at each failed step: no main item, a missing item config,
            // or a first use parameter that is absent or not positive.
            if(mainItemData == null)
            {
                mGoEmotionGif.SetActive(false);
                return;
            }

            mGoEmotionGif.SetActive(true);
            var itemCfg = CItem.I(mainItemData.itemID);
            if (itemCfg == null || itemCfg.UseParameter.Count <= 0 || itemCfg.UseParameter[0] <= 0)
            {
                mGoEmotionGif.SetActive(false);
                return;
            }

            // 表情包道具使用方式：使用参数 一个ID列表，将道具设置成表情包道具，就会赠送对应的表情列表
            var emotionCfg = CEmoticons.I(itemCfg.UseParameter[0]);
            // The preview also stays hidden when the emoticon config is missing or has an empty
            // resource.
            if(emotionCfg == null || string.IsNullOrEmpty(emotionCfg.Res))
            {
                mGoEmotionGif.SetActive(false);
                return;
            }

            // Setting DisplayKey hands the emoticon resource to the gif component on the shown
            // node.
            mImageBindGifToolsImageEmotion.DisplayKey = emotionCfg.Res;
        }

        private void RefreshTime(GiftInfo giftInfo)
        {
            if(giftInfo == null)
            {
                return;
            }

            // The timer is reset first, so a gift without an end time shows no leftover countdown.
            UIHelper.StopTiming(mGARBEZOTextTextTime);
            mGoTime.SetActive(false);
            var endTime = giftInfo.endTime;
            // No countdown for gifts with no end time (0 or negative) or with the fixed end value
            // checked here.
            if (endTime <= 0 || endTime == 253402300799999)
            {
                return;
            }

            // A future end time starts the countdown, which closes the window through OnTimeEnd;
            // an end time already passed closes it at once.
            if (endTime > GameTime.Time)
            {
                mGoTime.SetActive(true);
                UIHelper.StartTiming(mGARBEZOTextTextTime, endTime, null, null, true, OnTimeEnd);
            }
            else
            {
                CloseSelf();
            }
        }

        private void OnTimeEnd()
        {
            CloseSelf();
        }

        private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

        private void ProvideData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Purchase results arrive through the SDK success event, carrying the gift ID and gift
            // config ID.
            EventMgr.I.RegisterEvent<long, int>(TEventType.SdkBuySucess, OnSdkBuySuccess, this);
        }
        /// <summary>
        /// Ignores events with a non-positive gift or config ID, or for another gift, and closes
        /// the window once the shown gift is bought.
        /// </summary>
        private void OnSdkBuySuccess(long giftId, int giftConfigId)
        {
            if (giftId <= 0 || giftConfigId <= 0)
            {
                return;
            }

            if(giftId != Data.CurGiftID)
            {
                return;
            }

            CloseSelf();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
