/*
 * Shows a payment-failure window whose message comes from the window data's tips field. The close
 * button only closes the window. The other button passes the data's type, code and msg to
 * TgsHelper.OpenAICSWithIssue and then closes the window. The text is written on every show, so
 * reopening with new data replaces the message.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1214435025)]
    [UIDescribe("Assets/Res/UI/Prefab/Common/UIPayFailed.prefab", "Window", UILabel.None)]
    public class UIPayFailed : UIBase<UIPayFailedData>
    {
        protected GARBEZOText mGARBEZOTextTxt;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnUIBtnCommon;

        private void OnAutoLoad()
        {
            mGARBEZOTextTxt = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Loop Vertical Scroll Rect/Viewport/Content/Txt");
            // The out parameter receives the button GameObject found under the given path. The
            // click handler is attached to that same object.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        protected override void OnShown()
        {
            base.OnShown();
            mGARBEZOTextTxt.text = Data.tips;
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
            // This drops every handler registered with this window as owner, which keeps the
            // behaviour the same if RegisterEvent later adds some.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
           this.CloseSelf();
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // The issue details are passed on before closing, because CloseSelf comes after the
            // call.
            Singleton<TgsHelper>.Instance.OpenAICSWithIssue(Data.type, Data.code, Data.msg);
            this.CloseSelf();
        }
    }
}
