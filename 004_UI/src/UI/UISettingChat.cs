/*
 * Dialog for chat settings. OnShown loads one toggle from the social meta's auto-translate flag
 * and the other from the VIP meta's icon flag. Nothing is written back until confirm, so the close
 * button discards edits. The block button opens the block list only when at least one player is
 * muted and shows a tip otherwise.
 */
using Logic;
using GARBEZO;
using UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Setting/UISettingChat.prefab", "Window", UILabel.UISettingChat)]
    public class UISettingChat : UIBase
    {
        protected UnityEngine.GameObject mGoCheckmark;
        protected UnityEngine.GameObject mGoVIPLevel;
        protected Toggle mToggle;
        protected Toggle mVipToggle;
        protected UnityEngine.GameObject mBtnBtnConfirm;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected UnityEngine.GameObject mBtnBtnBlock;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Toggles are reloaded on every show, so edits left by an earlier close do not persist.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mToggle.isOn = G.Player.GetMeta<SocialMeta>().Mgr.AutoTranslate;
            mVipToggle.isOn = G.Player.GetMeta<VipMeta>().ShowVipIcon;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
        
        /// <summary>
        /// Auto-translate is always written back. ChangeVipShow is called only when the toggle
        /// differs from the current flag, and it receives the negation of the toggle.
        /// </summary>
        private void OnBtnBtnConfirmTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            G.Player.GetMeta<SocialMeta>().Mgr.AutoTranslate = mToggle.isOn;
            if (G.Player.GetMeta<VipMeta>().ShowVipIcon != mVipToggle.isOn)
            {
                bool isShowFrame = !mVipToggle.isOn;
                G.Player.GetMeta<VipMeta>().ChangeVipShow(isShowFrame);
            }
            CloseSelf();
        }

        private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// A mute count of zero or less shows the empty-list tip instead of opening the list.
        /// </summary>
        private void OnBtnBtnBlockTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (G.Player.GetMeta<SocialMeta>().MutePlayerCount <= 0)
            {
                UIHelper.PopTips("Text_ChatBlock_Empty");
                return;
            }
            WndMgr.Show<UIChatBlockList>();
        }

        /// <summary>
        /// All paths are relative to the window root. The three buttons get click listeners, and
        /// AddListener also returns their GameObjects.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoCheckmark = GameObject.FindByFullPath("Root/Content/ListScroll/ViewPort/Content/AutoTranslate/Toggle/Background/Checkmark");
            mGoVIPLevel = GameObject.FindByFullPath("Root/Content/ListScroll/ViewPort/Content/VIPLevel");
            mToggle = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/AutoTranslate/Toggle");
            mVipToggle = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/VIPLevel/Toggle");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/BtnConfirm", OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/Btn_Block", OnBtnBtnBlockTrigger, out mBtnBtnBlock);
        }
    }
}
