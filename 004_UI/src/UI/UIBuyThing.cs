/*
 * Implements two popups: a quantity picker for buying extra counts and a star rating dialog. In
 * UIBuyThing, OnShown picks the count bounds from a player meta chosen by ThingType. The slider
 * and the add and reduce buttons all change mCurNum and then call Refresh, which syncs the slider,
 * the count label and the gem button's cost. The gem button calls ConfirmBuy, which sends the
 * purchase and closes the popup on success. UIGameScore lights stars up to the clicked one, stores
 * that rating in its data, and submits it through BasicMeta.
 */
using System;
using Logic;
using Cysharp.Threading.Tasks;
using GameCommon;
using ECode = GameCommon.ErrorCode;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

namespace UI
{
    
    [Identifier(-1809257664)]
    [UIDescribe("Assets/Res/UI/Prefab/Intelligence/UIIntelligenceBuyPop.prefab", "Window")]
    
    public class UIBuyThing : UIBase<UIBuyThingData>
    {
        /// <summary>
        /// Chooses which player meta supplies the bounds, the cost and the purchase request;
        /// OnShown, Refresh and ConfirmBuy each switch on it.
        /// </summary>
        public enum ThingType
        {
            IntelligenceStoreNum,
            BlackMarketExtraIdentifyCount

        }
        
        
        /// <summary>
        /// Built from mGoBuyButton in OnLoad, so OnLoad must run before OnShown or Refresh use it.
        /// </summary>
        private UIBtnGemUnlock mBtnGem;
        
        private int mPrice;
        
        /// <summary>
        /// The add and reduce handlers keep mCurNum within these bounds, and OnShown starts it at
        /// mMinNum.
        /// </summary>
        private int mMinNum;
        private int mMaxNum;
        private int mCurNum;

        protected   GameObject    mGoBuyButton;
        protected   GARBEZOText       mTextTitle;
        protected   Slider        mSlider;
        protected   GARBEZOText       mTextNum;
        protected   GARBEZOText       mTextDesc;
        protected   GameObject    mBtnReturn;
        protected   GameObject    mBtnAdd;
        protected   GameObject    mBtnReduce;

        /// <summary>
        /// OnAutoLoad must run first, because it assigns mGoBuyButton and mSlider, which the next
        /// two lines use.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mBtnGem = new UIBtnGemUnlock(mGoBuyButton);
            mSlider.onValueChanged.AddListener(OnSliderValueChanged);
        }

        protected override void OnShown()
        {
            base.OnShown();

            switch(this.Data.thingType)
            {
                case ThingType.IntelligenceStoreNum:
                {
                    mTextTitle.text = "Text_Intelligence_Task_Buy_Title_Pop";
                    mTextDesc.text = "Text_Intelligence_Task_Buy_Title_Desc";
                    // Both bounds come back through out parameters from the intelligence meta.
                    G.Player.GetMeta<IntelligenceMeta>().GetBuyStoreTaskNumLimit(out mMinNum, out mMaxNum);

                    mCurNum = mMinNum;

                    mSlider.minValue = mMinNum;
                    mSlider.maxValue = mMaxNum;
                    Refresh();
                    break;
                }
                case ThingType.BlackMarketExtraIdentifyCount:
                {
                    mTextTitle.text = "Text_BlackMarket_Identify_Buy_Title";
                    mTextDesc.text = "Text_BlackMarket_Identify_Buy_Desc";
                    var blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();
                    if(blackMarketMeta.HaveBuyIdentifyCount)
                    {
                        mMinNum = 1;
                        // The upper bound is the size of the configured price list minus
                        // ExtraCount; for example, 5 entries and ExtraCount 2 give a range of 1 to
                        // 3.
                        mMaxNum = GameCommon.Cfg.CConstCfg.Instance.BlackMarketIdentificationNumPrice.Count - blackMarketMeta.ExtraCount;
                    }
                    else
                    {
                        // When HaveBuyIdentifyCount is false, both bounds are 0, so the picker
                        // stays at 0 and the add button does nothing.
                        mMinNum = 0;
                        mMaxNum = 0;
                    }
                    mCurNum = mMinNum;

                    mSlider.minValue = mMinNum;
                    mSlider.maxValue = mMaxNum;
                    Refresh();
                    break;
                }
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            
            mBtnGem.Hide();
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            // The upper bound is checked before incrementing, so repeated clicks at the maximum
            // only leave the state unchanged.
            if (mCurNum < mMaxNum)
            {
                mCurNum++;
                Refresh();
            }
        }
        
        private void OnBtnReduceTrigger(GameObject go, PointerEventData data)
        {
            if (mCurNum > mMinNum)
            {
                mCurNum--;
                Refresh();
            }
        }
        
        private void OnSliderValueChanged(float value)
        {
            // Fractional slider values are floored, so 2.7 becomes 2. The equality check skips a
            // redundant Refresh, and it also ends the round trip when Refresh writes mSlider.value
            // back.
            int num = (int)Mathf.Floor(value);
            if (num != mCurNum)
            {
                mCurNum = num;
                Refresh();
            }
        }

        private void Refresh()
        {
            // Writing the slider value can raise onValueChanged again, but OnSliderValueChanged
            // then sees the same number and returns without refreshing.
            mSlider.value = mCurNum;
            mTextNum.text = $"x{mCurNum}";
            switch (this.Data.thingType)
            {
                case ThingType.IntelligenceStoreNum:
                {
                    var cost = G.Player.GetMeta<IntelligenceMeta>().CalcBuyStoreTaskNumCost(mCurNum);
                    // Each refresh passes the gem button the cost for the current count, with
                    // ConfirmBuy as its action.
                    mBtnGem.ShowGem(cost, ConfirmBuy);
                    break;
                }
                case ThingType.BlackMarketExtraIdentifyCount:
                {
                    int num = G.Player.GetMeta<BlackMarketMeta>().CalBuyIdentifyCountCost(mCurNum);
                    mBtnGem.ShowGem(num, ConfirmBuy);
                    break;
                }
                default:
                {
                    int price = mPrice * mCurNum;
                    mBtnGem.ShowGem(price, ConfirmBuy);
                    break;
                }
            }

        }

        /// <summary>
        /// The popup closes only when CheckErrorCode accepts the result; otherwise it stays open
        /// with the same count.
        /// </summary>
        private void ConfirmBuy()
        {
            switch (this.Data.thingType)
            {
                case ThingType.IntelligenceStoreNum:
                {
                    ECode result = G.Player.GetMeta<IntelligenceMeta>().RequestBuyStoreTaskNum(mCurNum);
                    if (UIHelper.CheckErrorCode(result, true))
                    {
                        CloseSelf();
                    }
                    break;
                }
                case ThingType.BlackMarketExtraIdentifyCount:
                {
                    ECode result = G.Player.GetMeta<BlackMarketMeta>().BuyIdentifyCount(mCurNum);
                    if (UIHelper.CheckErrorCode(result, true))
                    {
                        CloseSelf();
                    }
                    break;
                }
            }

        }

        /// <summary>
        /// Looks up each widget by its path under the prefab root, and registers pointer-click
        /// handlers that also return the button objects through out.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBuyButton        = GameObject.FindByFullPath($"Root/blow_btn/UIBtnGemUnlock");
            mTextTitle          = GameObject.GetComponent<GARBEZOText>($"Root/UITitle/UITitle/Title");
            mSlider             = GameObject.GetComponent<Slider>($"Root/Num/Slider");
            mTextNum            = GameObject.GetComponent<GARBEZOText>($"Root/Num/Num/Txt");
            mTextDesc            = GameObject.GetComponent<GARBEZOText>($"Root/Txt");
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,$"Root/UITitle/UITitle/Return",OnBtnReturnTrigger,out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,$"Root/Num/BtnAdd",OnBtnAddTrigger,out mBtnAdd);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,$"Root/Num/BtnReduce",OnBtnReduceTrigger,out mBtnReduce);
        }
    }
    /// <summary>
    /// Carries the open context into the score popup: openWay is passed through to ReqGameScore,
    /// score is written by the popup, and isSubmitted is set after a successful submit.
    /// </summary>
    public class UIGameScoreData : UIData
    {
        
        public int  openWay;
        public int score;
        public bool isSubmitted;
        
    }
    [UIDescribe("Assets/Res/UI/Prefab/Common/UIGameScore.prefab", "Floats")]
    [Identifier(0x59C01F88)]
    public class UIGameScore : UIBase<UIGameScoreData>
    {
        /// <summary>
        /// One unit per child of mGoStarRoot, indexed in child order.
        /// </summary>
        private StarUnit[] mStarUnits;

        protected   GameObject    mGoStar;
        protected   GameObject    mGoStarRoot;
        
        protected   EmojiText     mTextRewardTips;
        protected   GameObject    mBtnClose;
        protected   GameObject    mBtnSubmit;

        protected override void OnLoad()
        {
            OnAutoLoad();

            var tf = mGoStarRoot.transform;
            int cnt = tf.childCount;
            mStarUnits = new StarUnit[cnt];
            for (int i = 0; i < cnt; i++)
            {
                var go = tf.GetChild(i).gameObject;
                // Index and OnClick are init-only, so they can be set only here in the object
                // initializer.
                mStarUnits[i] = new StarUnit(go)
                {
                    Index = i,
                    OnClick= OnStarClick
                };
            }
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Each time the popup is shown, every star is lit and the score is reset to the star
            // count, so the default rating is the maximum; five children give a score of 5.
            foreach (var unit in mStarUnits)
            {
                unit.Light = true;
            }

            Data.score = mStarUnits.Length;
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }


        private void OnBtnSubmitTrigger(GameObject go, PointerEventData data)
        {
            // Sends the current rating together with the openWay the caller supplied in the data.
            ECode code = G.Player.GetMeta<BasicMeta>().ReqGameScore(Data.score, Data.openWay, true);
            if (UIHelper.CheckErrorCode(code, true))
            {
                Data.isSubmitted = true;
                // For example, with a threshold of 4, a score of 5 opens the app review before the
                // popup closes, while a score of 3 closes it without opening the review.
                if (Data.score >= CConstCfg.Instance.UserScoreStarJump)
                    UIHelper.OpenAppReview();
                CloseSelf();
            }
        }

        private void OnStarClick(int index)
        {
            for (int i = 0; i < mStarUnits.Length; i++)
            {
                // Lights every star up to and including the clicked one; clicking index 2 lights
                // stars 0, 1 and 2 and sets the score to 3.
                mStarUnits[i].Light = i <= index;
            }

            Data.score = index + 1;
        }

        private void OnAutoLoad()
        {

            mGoStar                      = GameObject.FindByFullPath($"Animation/Star/1");
            mGoStarRoot                  = GameObject.FindByFullPath($"Animation/Star");
            mTextRewardTips              = GameObject.GetComponent<EmojiText>($"Animation/TIps4");
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,$"Animation/btn_close",OnBtnCloseTrigger,out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,$"Animation/UIBtnCommon",OnBtnSubmitTrigger,out mBtnSubmit);
        }

        /// <summary>
        /// Widget for a single star: Light shows or hides its highlight image, and a click reports
        /// the star's Index through OnClick.
        /// </summary>
        class StarUnit : UIWidget
        {
            public int Index { get; init; }
            public Action<int> OnClick { get; init; }

            /// <summary>
            /// Reads and writes the enabled flag of mImgLight, which exists only after this
            /// widget's OnLoad has run.
            /// </summary>
            public bool Light
            {
                get      => mImgLight.enabled;
                set => mImgLight.enabled = value;
            }
            
            
            private GARBEZOImage mImgLight;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            private void OnBtnSelfTrigger(GameObject go, PointerEventData data)
            {
                // The null-conditional call makes a star without a handler ignore clicks.
                OnClick?.Invoke(Index);
            }

            public StarUnit() {}

            public StarUnit(GameObject go)
            {
                GameObject =  go;
            }

            public GARBEZO.UI.GARBEZOImage ImgLight => mImgLight;

            private void OnAutoLoad()
            {

                mImgLight                          = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>($"Light");
                // The click listener is attached to the star's own object instead of to a child
                // path.
                UIHelper.AddListener(EventTriggerType.PointerClick,mGo,OnBtnSelfTrigger,false);
            }
        }
    }
}
