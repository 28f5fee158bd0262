/*
 * Shows the player's displayable emoticons as a recycled scroll list inside the chat emoji panel,
 * but with no selection state. Tapping a cell forwards its config id through onClickGifUnit
 * straight away. The list is reloaded from SocialMeta each time the widget is shown and whenever
 * the emotion-unlock event fires. The scroll's cell count is set to the list length before each
 * refresh.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using TGS.Chat;
using UnityEngine;


namespace UI
{


    [UINodeDescribe(typeof(UIChatEmojiPanel),"animation/UIChatGifPanel")]
    public class UIChatGifPanelUnit: UIWidget
    {
        #region AUTO_LOAD
        private GameObject mGoUIEmoticonsItem;
        private UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectEmojiRoot;
        
        #endregion
        
        private List<int> mEmoticonsList = new List<int>();
        /// <summary>
        /// Receives the config id of a tapped cell; when unset, taps do nothing.
        /// </summary>
        public System.Action<int> onClickGifUnit;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Unlike the popup, the cells are created through this widget's WidgetContainer,
            // passed as the extra argument.
            LoopScrollFactory.Create<UIEmoticonsItem>(mLoopVerticalScrollRectEmojiRoot,mGoUIEmoticonsItem,RefreshEmojiBar,WidgetContainer);
        }

        protected override void OnShow()
        {
            base.OnShow();
            RefreshEmoticonsList();
        }



        private void RefreshEmoticonsList()
        {
            Logic.G.Player.GetMeta<Logic.SocialMeta>().GetShowEmojis(mEmoticonsList);
            // Set the count first so the scroll never asks for more cells than the refilled list
            // holds.
            mLoopVerticalScrollRectEmojiRoot.totalCount = mEmoticonsList.Count;
            mLoopVerticalScrollRectEmojiRoot.RefreshCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.OnUnlockEmotion, OnUnlockEmotion, this);
        }

        private void OnUnlockEmotion(List<int> ids)
        {
            RefreshEmoticonsList();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshEmojiBar(UIEmoticonsItem unit, int index)
        {
            // Out-of-range indices leave the cell untouched.
            if (index < 0 || index >= mEmoticonsList.Count)
            {
                return;
            }
            unit.BindData(mEmoticonsList[index]);
            // This panel never shows a selection; every cell is drawn unselected.
            unit.SetSelectState(false);
            unit.onClickItem = OnClickItem;
        }

        private void OnClickItem(UIEmoticonsItem item)
        {
            onClickGifUnit?.Invoke(item.ConfigId);
        }
        
        #region UI_UTILITY
        public UIChatGifPanelUnit()
        {
        }

        public UIChatGifPanelUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            // Paths are relative to this widget's own root object.
            mGoUIEmoticonsItem = mGo.FindByFullPath("Root/EmojiRoot/Viewport/Content/UIEmoticonsItem");
            mLoopVerticalScrollRectEmojiRoot = mGo.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/EmojiRoot");
        }


        #endregion
    }
}
