/*
 * A bubble tip that lists influence cost tiers in a looping vertical scroll. It follows a target
 * RectTransform passed in its data. On show, the scroll gets one cell per configured cost ID, and
 * each cell's UIRuleItem formats its own row from that ID list. Clicking the Touch area closes the
 * tip.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIInfluenceRuleBubbleTipData : UIData
    {
        /// <summary>
        /// The tip anchors to this transform; it is read in OnShown, so it must be set before the
        /// window is shown.
        /// </summary>
        public RectTransform rectTransform;
    }


    /// <summary>
    /// 势力规则提示
    /// </summary>
    [Identifier(-619294528)]
    [UIDescribe("Assets/Res/UI/Prefab/MapExpedition/UIInfluenceRuleBubbleTip.prefab", nameof(UILayer.Window))]
    public class UIInfluenceRuleBubbleTip : UIBase<UIInfluenceRuleBubbleTipData>
    {
        protected GameObject mGoRuleItem;
        protected LoopVerticalScrollRect mScrollRule;
        protected AutoFollowBubbleTip mAutoFollowBubbleTip;

        protected GameObject mBtnTouch;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // This wires the scroll so each visible cell is a UIRuleItem filled through
            // BindRuleItemData with its row index.
            LoopScrollFactory.Create<UIRuleItem>(mScrollRule, mGoRuleItem, BindRuleItemData);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            // Positioning runs as a fire-and-forget UniTask, with the arrow on top pointing at the
            // target.
            mAutoFollowBubbleTip.DelayFollowPosition(Vector3.zero, Data.rectTransform, ArrowDir.Top).Forget();
            // There is one row per cost ID, so the index passed to each cell is always a valid
            // position in AllCostIDs.
            mScrollRule.totalCount = CKVKInfluenceCost.Instance.AllCostIDs.Count;
            mScrollRule.RefreshCells(true);
        }
        
        private void BindRuleItemData(UIRuleItem item, int idx)
        {
            item.Refresh(idx);
        }

        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoRuleItem = GameObjectExtensions.FindByFullPath(GameObject, "Touch/Root/Pages/ScrollRule/Viewport/Content/RuleItem");
            mScrollRule = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(GameObject, "Touch/Root/Pages/ScrollRule");
            mAutoFollowBubbleTip = GameObjectExtensions.GetComponent<AutoFollowBubbleTip>(GameObject, "Touch/Root");
            // Any click on the full-size Touch node closes the tip.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }
        
        
        /// <summary>
        /// A row template inside the tip's own scroll content, shown as a threshold range and the
        /// influence gained per item.
        /// </summary>
        [UINodeDescribe(typeof(UIInfluenceRuleBubbleTip), "Touch/Root/Pages/ScrollRule/Viewport/Content/RuleItem")]
        private class UIRuleItem : UIWidget
        {
            private GameObject mGoLine;
            private GARBEZOText mTextName;
            private GARBEZOText mTextValue;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Each row's range runs from its own TotalCost to one below the next row's, and the
            /// last row is open-ended. With totals 0, 1000 and 5000 in ID order, the rows read
            /// "0~999", "1,000~4,999" and "5,000+".
            /// </summary>
            public void Refresh(int idx)
            {
                // The divider is shown on odd rows only (1, 3, 5…).
                mGoLine.SetActive(idx % 2 == 1);
                var ids = CKVKInfluenceCost.Instance.AllCostIDs;
                var cost = CKVKInfluenceCost.I(ids[idx]);
                mTextValue.text =
                    LocalizationMgr.Format("Text_Text_Expd_Donate_effect_1",
                        cost.InfluencePerItem);
                if (idx == ids.Count - 1)
                {
                    mTextName.text = UIHelper.ThreeDigitsCommaSeparated(cost.TotalCost) + "+";
                }
                else
                {
                    var next = CKVKInfluenceCost.I(ids[idx+1]);
                    mTextName.text =
                        UIHelper.ThreeDigitsCommaSeparated(cost.TotalCost) + "~" + UIHelper.ThreeDigitsCommaSeparated(next.TotalCost - 1);
                }
            }

            public UIRuleItem()
            {
            }

            public UIRuleItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoLine
            {
                get { return mGoLine; }
            }

            public GARBEZOText TextName
            {
                get { return mTextName; }
            }

            public GARBEZOText TextValue
            {
                get { return mTextValue; }
            }

            private void OnAutoLoad()
            {
                mGoLine = GameObjectExtensions.FindByFullPath(mGo, "Line");
                mTextName = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Name");
                mTextValue = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Value");
            }
        }
    }
}
