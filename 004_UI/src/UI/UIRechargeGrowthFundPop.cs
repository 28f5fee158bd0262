/*
 * Popup that offers pack 40001. It shows the purchase button and the total growth-fund gems text,
 * and closes itself when the close button is clicked or when the purchase widget raises
 * OnBuySuccessEvent.
 */
using alteria;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    /// <summary>
    /// 成长基金
    /// </summary>
    [GameCommon.Identifier(1197750434)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeGrowthFundPop.prefab", nameof(UILayer.Window), UILabel.None)]
    public class UIRechargeGrowthFundPop : UIBase
    {
        protected UnityEngine.GameObject mGoUIBtnPurchase;
        protected GARBEZOText mGARBEZOTextGem;
        protected UnityEngine.GameObject mCloseBtn;
        private UIBtnPurchase mUIBtnPurchase;

        private void OnAutoLoad()
        {
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Content/Btn/UIBtnPurchase");
            mGARBEZOTextGem = GameObject.GetComponent<GARBEZOText>("Root/Content/GemShow/Txt");
            // Hooks the click handler on the close button and returns that button's GameObject in
            // mCloseBtn.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/CloseBtn", OnCloseBtnTrigger,
                out mCloseBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mUIBtnPurchase.Show(40001);
            UIHelper.ShowGrowthFoundTotalGems(mGARBEZOTextGem);
            // Removing before adding keeps a single CloseSelf subscription if the popup is shown
            // again without being hidden in between.
            mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
            mUIBtnPurchase.OnBuySuccessEvent += CloseSelf;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Unsubscribed on hide, so a purchase success raised while the popup is hidden does
            // not call CloseSelf.
            mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
            mUIBtnPurchase.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Drops any event handlers owned by this window, although RegisterEvent adds none
            // beyond the base call.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        private void OnCloseBtnTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
