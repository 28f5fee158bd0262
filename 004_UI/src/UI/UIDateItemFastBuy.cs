/*
 * Shows a confirmation panel for buying a set number of date items with gems. OnShown reads the
 * count from the panel data and shows it in a localized tip. It prices the gem button at the shop
 * item's unit price times that count. Pressing the gem button buys that many units and closes the
 * panel only on success. The other two buttons close the panel, and one of them opens the date
 * pack list afterwards.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine.EventSystems;
using Text = UnityEngine.UI.Text;
using GameEvent;
using GameCommon;
using Logic;
using DataModel;
using Spine;
using UnityEngine.SceneManagement;
using GARBEZO;
using GARBEZO.UI;
using Cfg = GameCommon.Cfg;

namespace UI
{
    public class UIDateItemFastBuyData : UIData
    {
        /// <summary>
        /// Number of units to buy. OnShown copies it into mItemNum, so a change made after the
        /// panel is shown has no effect until the next show.
        /// </summary>
        public int count = 0;
    }

    [Identifier(1610175540)]
    [UIDescribe("Assets/Res/UI/Prefab/Memory/UIDateItemFastBuy.prefab")]
    public class UIDateItemFastBuy : UIBase<UIDateItemFastBuyData>
    {
        private int mItemNum;
        private UIBtnGemUnlock mBtnGem;

        protected GameObject mGoUIBtnGem;
        protected GARBEZOText mTextTips;
        protected GameObject mBtnNormal;
        protected GameObject mBtnReturn;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must run after OnAutoLoad, which is where mGoUIBtnGem is found.
            mBtnGem = new UIBtnGemUnlock(mGoUIBtnGem);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mItemNum = Data.count;
            mTextTips.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Date_FastBuy", mItemNum);
            // Total gem cost: for example, a unit price of 50 and a count of 3 gives 150.
            int cost = GameCommon.Cfg.CShopItemCfg.I(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop).Price * mItemNum;
            mBtnGem.ShowGem(cost, OnGemBuy);
        }

        protected override void OnHidden()
        {
            mBtnGem.Hide();
            base.OnHidden();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnGemBuy()
        {
            ErrorCode ret = Logic.G.Player.GetMeta<ShopMeta>().BuyItem(GameCommon.Cfg.CConstCfg.Instance.DateItemInShop, mItemNum);
            // On failure the error is reported and the panel stays open, so the player can retry
            // or cancel.
            if (!ret)
            {
                UIHelper.CheckErrorCode(ret);
                return;
            }
            CloseSelf();
        }

        private void OnBtnNormalTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
            // The panel closes before the pack list opens.
            WndMgr.Show<UIDatePackList>();
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoUIBtnGem = GameObject.FindByFullPath("Root/Btns/UIBtnGemUnlock");
            mTextTips = GameObject.GetComponent<GARBEZOText>("Root/Tips");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Btns/UIBtnNormal/BtnNormal", OnBtnNormalTrigger, out mBtnNormal);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
    }
}
