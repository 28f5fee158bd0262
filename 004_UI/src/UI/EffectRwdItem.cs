/*
 * Shows one hero sticker points reward as an item icon with a received marker and a claimable
 * effect. BindData takes the reward item and the points level, refreshes the icon and reads both
 * states from HeroStickerMeta. A click on the icon sends a receive request for that level. When
 * the level cannot be received at that moment, the click instead shows a bubble tip describing the
 * item.
 */
using alteria;
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Activity/EffectRwdItem.prefab")]
    public class EffectRwdItem : UIWidget
    {
        // Auto Generated Code Start
        private GameObject   mGoReceive                = null;
        private GameObject   mGoEffect                 = null;
        private ItemUnitView mItemUnitViewUIItemTemplate = null;

        private void OnAutoLoad()
        {
            mGoReceive                = mGo.FindByFullPath("Receive");
            mGoEffect                 = mGo.FindByFullPath("Effect");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
        }
        // Auto Generated Code End
        #region 变量

        private int mPointsLevel;
        #endregion

        #region 构造/析构
        public EffectRwdItem()
        {

        }

        public EffectRwdItem(GameObject go)
        {
            GameObject = go;
        }
        #endregion
        #region UIBase
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #endregion
        #region 注册事件

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // After the base cleanup, this drops any EventMgr registrations held by this widget.
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        public void BindData(EndowItemData data,int pointsLevel)
        {
            mPointsLevel = pointsLevel;
            
            mItemUnitViewUIItemTemplate.Refresh(data);

            // Removing before adding keeps a single handler even when BindData runs several times
            // on the same widget, so one click sends one request.
            mItemUnitViewUIItemTemplate.onClick -= OnBtnReceiveReward;
            mItemUnitViewUIItemTemplate.onClick += OnBtnReceiveReward;
            
            // Received and claimable are read separately, so the marker and the effect can each be
            // on or off on their own.
            var hasReceived = G.Player.GetMeta<HeroStickerMeta>().CheckHasReceivedHeroStickerPointRewards(mPointsLevel);
            var canReceive = G.Player.GetMeta<HeroStickerMeta>().CheckCanReceiveHeroStickerPointReward(mPointsLevel);
            
            
            mGoReceive.SetActive(hasReceived);
            mGoEffect.SetActive(canReceive);
        }

        private void OnBtnReceiveReward(ItemUnitView itemUnitView)
        {
            // State is read again at click time, so a level that cannot be received now shows the
            // item tip instead of sending a request.
            if (!G.Player.GetMeta<HeroStickerMeta>().CheckCanReceiveHeroStickerPointReward(mPointsLevel))
            {
                var tran = itemUnitView.iconImage.transform as RectTransform;
                 // The tip is anchored to the icon's RectTransform with a downward arrow and lists
                 // the item held by the clicked view.
                 WndMgr.Show<UIBubbleTip>(new BubbleTipData()
                {
                    title         = "",
                    arrowDir      = ArrowDir.Down,
                    rectTransform = tran,
                    itemsData     = new List<Logic.IIDVal> { itemUnitView.tempIDValView }
                });
                return;
            }
            
            var errorCode = G.Player.GetMeta<HeroStickerMeta>().ReqReceiveHeroStickerPointRewardReq(mPointsLevel);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
    }
}
