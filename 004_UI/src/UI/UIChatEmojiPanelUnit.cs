/*
 * Shows the emoji list inside a recycling vertical scroll view and reports each clicked emoji to
 * its owner. OnLoad registers RefreshEmojiBar as the cell filler for the scroll rect and uses the
 * item template found by path. Each OnShow rereads the shared EmojiLoadHelper.EmojiSprites list,
 * sets the cell count to its length and refreshes the cells, so the list follows the current
 * sprite set every time the panel opens.
 */
using System;
using System.Collections.Generic;
using DataModel;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribeAttribute(typeof(UIChatEmojiPanel), "animation/UIChatEmojiPanel")]
    public class UIChatEmojiPanelUnit : UIWidget
    {
        private IReadOnlyList<EmojiLoadHelper.EmojiBindData> mEmojiList;
        
        public Action<EmojiLoadHelper.EmojiBindData> onClickEmojiUnit;

        private GameObject mGoEmojiIconItem;
        private LoopVerticalScrollRect mLoopVerticalScrollRectEmojiRoot;

        public UIChatEmojiPanelUnit()
        {
        }

        public UIChatEmojiPanelUnit(GameObject go)
        {
            this.GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIEmojiStaticItem>(mLoopVerticalScrollRectEmojiRoot, mGoEmojiIconItem,
                RefreshEmojiBar, this.WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoEmojiIconItem = mGo.FindByFullPath("Root/EmojiRoot/Viewport/Content/UIEmojiStaticItem");
            mLoopVerticalScrollRectEmojiRoot = mGo.GetComponent<LoopVerticalScrollRect>("Root/EmojiRoot");
        }

        protected override void OnShow()
        {
            mEmojiList = EmojiLoadHelper.EmojiSprites;
            mLoopVerticalScrollRectEmojiRoot.totalCount = mEmojiList.Count;
            mLoopVerticalScrollRectEmojiRoot.RefreshCells();
            base.OnShow();
        }

        private void RefreshEmojiBar(UIEmojiStaticItem unit, int index)
        {
            // A cell index outside 0..Count-1 leaves the cell untouched; with 10 emojis, index 10
            // returns here.
            if (index < 0 || index >= mEmojiList.Count)
            {
                return;
            }
            
            var data = mEmojiList[index];
            unit.SetData(data);
            // The handler is set on every fill because a recycled cell can come back for a
            // different index.
            unit.OnClickEmojiIconItem = OnClickEmojiIconItem;
        }

        private void OnClickEmojiIconItem(UIEmojiStaticItem unit)
        {
            onClickEmojiUnit?.Invoke(unit.BindData);
        }
    }
}
