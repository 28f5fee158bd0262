/*
 * Shows a lair-opening entry in chat, with the custom info's Content as its text and one button.
 * The click handler is registered while the widget loads. A click opens the wonder activity list
 * and hides the chat panel, but only when the player belongs to a union. Jump returns true without
 * acting.
 */
using TGS.Chat;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using Game;
using GameCommon;
using GARBEZO.Localization;

namespace UI
{
    /// <summary> 邪穴开启Unit </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentLairOpen.prefab")]
    public class UIContentLairOpen : UIWidget, IUserDefineContentUIBase
    {
        GARBEZOText mGARBEZOTextUnit;
        GameObject mBtnButton;
       
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
        {
            mGARBEZOTextUnit.text = info.Content;
        }

        public bool Jump(RectTransform a)
        {
            return true;
        }

        void OnBtnButtonTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var unionMeta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
            // When the player has no union, a tip pops up and neither window changes.
            if (!unionMeta.HaveUnion)
            {
                // 没有联盟，不能跳转
                UIHelper.PopTips("Text_Need_Join_Alliance");
                return;
            }
            
            // The list window is shown before the chat panel is hidden.
            WndMgr.Show<UIActvWonderList>();
            WndMgr.Hide<UIChatPanel>();
        }

        public UIContentLairOpen()
        {
        }

        public UIContentLairOpen(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGARBEZOTextUnit = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Unit");
            mBtnButton = mGo.FindByFullPath("Share/Coordinate/Button");
            // Registered once at load, so the handler stays in place for the whole lifetime of the
            // widget.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnButton, OnBtnButtonTrigger, false);
        }
    }
}
