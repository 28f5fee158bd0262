/*
 * Shows a popup listing buff comparisons in a recycling vertical scroll list.
 * Data.buffCompareDatas supplies the rows. OnLoad sets up the list to build BuffItem widgets from
 * the template item, and showing the window sets the row count and redraws the cells. BindItemData
 * fills each visible row, and the return button closes the window. Each row shows the buff name
 * and a left and a right value, and colors the larger value by magnitude green.
 */
using System;
using DG.Tweening;
using GARBEZO;
using GameCommon;
using GameEvent;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1011705849)]
    [UIDescribe("Assets/Res/UI/Prefab/Mail/UIBuffPopMore.prefab", "Window", UILabel.Null)]
    public class UIBuffPopMore : UIBase<UIBuffPopMoreData>
    {
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GameObject mBtnReturn;
        
        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Root/Loop Vertical Scroll Rect/Viewport/Content/Item");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Loop Vertical Scroll Rect");
            // Also assigns the return button's GameObject to mBtnReturn through the out parameter.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject,
                "Root/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The factory clones mGoItem as BuffItem cells and calls BindItemData with each cell's
            // index.
            LoopScrollFactory.Create<BuffItem>(mLoopScrollContent, mGoItem, BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every EventMgr registration keyed to this window.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            // The count is read only when the window is shown, so later changes to the list appear
            // only the next time it is shown.
            mLoopScrollContent.totalCount = Data.buffCompareDatas.Count;
            mLoopScrollContent.RefreshCells();
        }

        private void BindItemData(BuffItem model, int index)
        {
            // An index past the end is skipped, and the row keeps whatever it showed before.
            if (Data.buffCompareDatas.Count > index)
            {
                var compareData = Data.buffCompareDatas[index];
                model.SetData(compareData);
            }
        }

        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        [UINodeDescribe(typeof(UIBuffPopMore), "Root/Loop Vertical Scroll Rect/Viewport/Content/Item")]
        class BuffItem : UIWidget
        {
            private GARBEZOText mTextTitle;
            private GARBEZOText mTextLeftNum;
            private GARBEZOText mTextRightNum;
            
            public BuffItem() { }

            public BuffItem(GameObject go) { GameObject = go; }

            public GARBEZOText TextTitle => mTextTitle;

            public GARBEZOText TextLeftNum => mTextLeftNum;

            public GARBEZOText TextRightNum => mTextRightNum;

            private void OnAutoLoad()
            {
                mTextTitle = mGo.GetComponent<GARBEZOText>("Title");
                mTextLeftNum = mGo.GetComponent<GARBEZOText>("LeftNum");
                mTextRightNum = mGo.GetComponent<GARBEZOText>("RightNum");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(BuffCompareData buff)
            {
                var buffName = LocalizationMgr.Get(UIHelper.GetAffixName(buff.buffId));
                
                var showVal1 = UIHelper.GetAffixShowVal(buff.buffId,buff.buffValLeft,true);
                var showVal2 = UIHelper.GetAffixShowVal(buff.buffId,buff.buffValRight,true);
                
                mTextTitle.text = buffName;
                mTextLeftNum.text = showVal1;
                // Magnitudes are compared and ties go to the left value: left -5 against right 3
                // gives 5 ≥ 3, so left is green and right is red.
                var isLeftWin = Math.Abs(buff.buffValLeft) >= Math.Abs(buff.buffValRight);
                var colors = UIHelper.GameColors;
                mTextLeftNum.color = isLeftWin ? colors.mailGreen : colors.mailRed;
                mTextRightNum.text = showVal2;
                mTextRightNum.color = !isLeftWin ? colors.mailGreen : colors.mailRed;
            }
        }
    }
}
