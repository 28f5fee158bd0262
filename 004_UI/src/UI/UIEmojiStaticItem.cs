/*
 * Draws one cell of the chat emoji panel's static emoji list: the sprite from an EmojiBindData. On
 * pointer up the cell reports itself through OnClickEmojiIconItem, so the owner can read BindData
 * from the sender.
 */
using UI;
using UnityEngine;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UIChatEmojiPanel),"animation/UIChatEmojiPanel/Root/EmojiRoot/Viewport/Content/UIEmojiStaticItem")]
    public class UIEmojiStaticItem : UIWidget
    {
        #region AUTO_LOAD
        private GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
        
        #endregion
        public System.Action<UIEmojiStaticItem> OnClickEmojiIconItem ;
        /// <summary>
        /// Only SetData changes this value.
        /// </summary>
        public EmojiLoadHelper.EmojiBindData BindData { get; private set; }
        
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetData(EmojiLoadHelper.EmojiBindData data)
        {
            BindData = data;
            // The sprite is read from the bound data, so data must not be null.
            mGARBEZOImageIcon.sprite = BindData.sprite;
        }

        private void OnBtnEmojiIconItemTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            OnClickEmojiIconItem?.Invoke(this);
        }

        #region UI_UTILITY
        public UIEmojiStaticItem()
        {
        }

        public UIEmojiStaticItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("icon");
            // The listener covers the whole cell, not just the icon.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mGo, OnBtnEmojiIconItemTrigger, false);
        }
        #endregion
    }
}
