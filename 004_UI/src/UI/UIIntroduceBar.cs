/*
 * Guide window loaded from UIIntroduceBar.prefab that closes itself when the button at
 * content/BtnOK is clicked. Its show, hide and register overrides just call the base class, while
 * unregistering also clears the EventMgr registrations owned by this window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using GameCommon;
using alteria;
using GameEvent;

namespace UI
{
    [Identifier(1146074811)]
    [UIDescribe("Assets/Res/UI/Prefab/Guide/UIIntroduceBar.prefab", UILabel.Window)]
    public class UIIntroduceBar : UIBase
    {
        protected GameObject mBtnOK;

        private void OnAutoLoad()
        {
            // Looks up content/BtnOK under the window, attaches the click listener and hands the
            // button back through mBtnOK.
            UIHelper.AddListener(
                GARBEZO.EventTriggerType.PointerClick,
                GameObject,
                "content/BtnOK",
                OnBtnOKTrigger,
                out mBtnOK);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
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

            //反注册事件
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        private void OnBtnOKTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
