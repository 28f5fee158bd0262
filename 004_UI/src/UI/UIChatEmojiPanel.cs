/*
 * Hosts two tabbed chat pickers, one for emojis and one for GIFs, and passes whichever item the
 * user clicks on to outside listeners. OnLoad first resolves the child objects by path, then binds
 * the two child panel widgets and the tab group to them, so the lookups must run before the
 * bindings. A tab click writes the chosen index to the shared record
 * PanelTabRecord.TabIndex.ChatEmojiIndex and swaps which child panel is visible. OnShow reads that
 * record back, so the panel reopens on the tab used last. A click in either child reaches this
 * panel through the child's callback and is forwarded to the matching public action, which does
 * nothing when no one has subscribed.
 */
using System;
using GARBEZO;
using UnityEngine;

namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/Chat/UIChatEmojiPanel.prefab")]
    public class UIChatEmojiPanel : UIWidget
    {
        private UIChatEmojiPanelUnit mEmojiPanelUnit;
        private UIChatGifPanelUnit mGifPanelUnit;
        public Action<EmojiLoadHelper.EmojiBindData> onClickEmojiUnit;
        
        public Action<int> onClickGifUnit;

        private GameObject mGoEmojiList;
        private GameObject mGoUIChatGifPanel;
        private TabGroupController mTabGroupControllerTab;

        public UIChatEmojiPanel()
        {
        }

        public UIChatEmojiPanel(GameObject go)
        {
            this.GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mEmojiPanelUnit = (UIChatEmojiPanelUnit)WidgetContainer.AddSingle<UIChatEmojiPanelUnit>(mGoEmojiList);
            mEmojiPanelUnit.onClickEmojiUnit = OnClickEmojiUnit;
            mGifPanelUnit = (UIChatGifPanelUnit) WidgetContainer.AddSingle<UIChatGifPanelUnit>(mGoUIChatGifPanel);
            mGifPanelUnit.onClickGifUnit = OnClickGifUnit;
            mTabGroupControllerTab.AddAnyButtonClickEvent(OnClickTab);
        }

        private void OnAutoLoad()
        {
            mGoEmojiList = mGo.FindByFullPath("animation/UIChatEmojiPanel");
            mGoUIChatGifPanel = mGo.FindByFullPath("animation/UIChatGifPanel");
            mTabGroupControllerTab = mGo.GetComponent<TabGroupController>("animation/Tab");
        }

        private void OnClickTab(int index)
        {
            // The index is stored before the switch, so a later OnShow restores it even when it
            // matches neither case below.
            PanelTabRecord.TabIndex.ChatEmojiIndex = index;
            var type = (UIEmojiTab)index;
            // An index other than Emoji or Gif matches no case, and both child panels stay as they
            // were.
            switch (type)
            {
                case UIEmojiTab.Emoji:
                    mGifPanelUnit.Hide();
                    mEmojiPanelUnit.Show();
                    break;
                case UIEmojiTab.Gif:
                    mEmojiPanelUnit.Hide();
                    mGifPanelUnit.Show();
                    break;
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            mTabGroupControllerTab.SwitchTab(PanelTabRecord.TabIndex.ChatEmojiIndex, true);
        }
        
        private void OnClickEmojiUnit(EmojiLoadHelper.EmojiBindData data)
        {
            onClickEmojiUnit?.Invoke(data);
        }
        
        private void OnClickGifUnit(int cfgId)
        {
            onClickGifUnit?.Invoke(cfgId);
        }
    }
}
