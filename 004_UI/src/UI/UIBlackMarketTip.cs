/*
 * Shows a bubble tip for one black market item with its name, star count, series and valued price.
 * The tip is placed next to the position and rect given in the data, with the arrow direction
 * given there, and touching the Touch node closes it.
 */
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.Localization;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIBlackMarketTipData : UIData
    {
        public alteria.BmItemInfo bmItemInfo;
        public ArrowDir arrowDir;
        public RectTransform rectTransform;
        public Vector3 pos;
    }

    [GameCommon.Identifier(1599133640)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketTip.prefab", "Window", UILabel.None)]
    public class UIBlackMarketTip : UIBase<UIBlackMarketTipData>
    {
        protected GARBEZOText mTextName;
        protected ChildGroupController mChildGroupStar;
        protected GARBEZOText mTextSeries;
        protected GARBEZOText mTextPrice;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GameObject mBtnTouch;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private void RefreshView()
        {
            // If the item config is missing, the text fields keep what they showed before, but the
            // tip is still positioned.
            var cfg = CBlackMarketItem.I(Data.bmItemInfo.id);
            if (cfg != null)
            {
                this.mTextName.text = cfg.Name;
                this.mTextPrice.text = LocalizationMgr.Format("Text_BlackMarket_Valuation", UIHelper.ThreeDigitsCommaSeparated(Data.bmItemInfo.price));
                // Stars are shown by setting the group's child count, one child per star.
                this.mChildGroupStar.RefreshChildCount(cfg.Star);
                var seriesCfg = CBlackMarketSeriesWelfare.I(cfg.Series);
                if (seriesCfg != null)
                {
                    string name = LocalizationMgr.Get(seriesCfg.Name);
                    this.mTextSeries.text = LocalizationMgr.Format("Text_BlackMarket_Tip_Series", name);
                }
            }
            // Positioning runs asynchronously and its task is not awaited, so RefreshView returns
            // before the tip has moved.
            this.mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
        }
        
        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        private void OnAutoLoad()
        {
            this.mTextName = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Name");
            this.mChildGroupStar = this.GameObject.GetComponent<ChildGroupController>("Touch/Root/Star/Group/StarGroup");
            this.mTextSeries = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Series");
            this.mTextPrice = this.GameObject.GetComponent<GARBEZOText>("Touch/Root/Price");
            this.mAutoFollowBubbleTipRoot = this.GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, this.GameObject, "Touch", OnBtnTouchTrigger, out this.mBtnTouch);
        }
    }
}
