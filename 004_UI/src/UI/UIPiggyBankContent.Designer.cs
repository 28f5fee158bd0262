using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using alteria;
using GameCommon;
using GameEvent;
using Logic;

namespace UI
{
    [ UINodeDescribe(null, "Assets/Res/UI/Prefab/ItemObtain/UIPiggyBankContent.prefab")]
    public partial class UIPiggyBankContent: UIPart<UIPiggyBankContentData>
    {
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoSliderValFull;
        protected GARBEZOImage mImageBg;
        protected GARBEZOText mTextName;
        protected GARBEZOImage mImageResIcon;
        protected GARBEZOText mTextResNum;
        protected Slider mSliderTimer;
        protected GARBEZOText mTextSliderVal;
        protected LoopHorizontalScrollRect mLoopScrollReward;
        protected GARBEZOText mTextTag;
        protected GARBEZOImage mImageMainPigBg;
        protected GARBEZOText mTextBreakDesc;
        protected GameObject mBtnLeft;
        protected GameObject mBtnRight;
        protected GameObject mBtnInfo;

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = this.GameObject.FindByFullPath("LoopList/Viewport/Content/UIItemTemplate");
            mGoUIBtnPurchase = this.GameObject.FindByFullPath("UIBtnPurchase");
            mGoSliderValFull = this.GameObject.FindByFullPath("Slider/ValFull");
            mImageBg = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Bg");
            mTextName = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Name");
            mImageResIcon = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("ResIcon");
            mTextResNum = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("ResourceNum/Num");
            mSliderTimer = this.GameObject.GetComponent<Slider>("Slider");
            mTextSliderVal = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Slider/Val");
            mLoopScrollReward = this.GameObject.GetComponent<LoopHorizontalScrollRect>("LoopList");
            mTextTag = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("ValueText/Txt");
            mImageMainPigBg = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("MainPigBg");
            mTextBreakDesc = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("DescText");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Arrow/Left", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Arrow/Right", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Info", OnBtnInfoTrigger, out mBtnInfo);
        }

        protected override UIVisibilityMode VisibilityMode => UIVisibilityMode.Overlay;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnPurchase = (UIBtnPurchase) WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, ProvideItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            PrefixData();
            RefreshContent();
        }

        protected override void OnHidden()
        {
            mUIBtnPurchase.Hide();
            // 关闭倒计时定时器
            UIHelper.StopTiming(mTextSliderVal);
            
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshPackGiftUI(long packID)
        {
            RefreshContent();
        }
    }
}
