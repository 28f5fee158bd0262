/*
 * Shows the result of a hero-secret answer: the page for a right answer when Success is true, and
 * the page for a wrong answer otherwise, until the close button closes the window.
 */
using GARBEZO;
using UnityEngine;
using GameCommon;

namespace UI
{
    public class UIActvHeroSecretAnswerResultData : UIData
    {
        public bool Success { get; set; }
    }

    [Identifier(378629832)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSecretAnswerResult.prefab", "Window", UILabel.Window)]
    public class UIActvHeroSecretAnswerResult : UIBase<UIActvHeroSecretAnswerResultData>
    {
        protected GameObject mGoAnswerRight;
        protected GameObject mGoAnswerFalse;
        protected GameObject mBtnBtnClose;


        protected override void OnLoad()
        {
            OnAutoLoad();
        }


        protected override void OnShown()
        {
            base.OnShown();
            // The two pages are set as opposites, so exactly one of them is visible on each show.
            mGoAnswerFalse.SetActive(!Data.Success);
            mGoAnswerRight.SetActive(Data.Success);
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
            // Drops any event handlers registered against this window.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoAnswerRight = GameObject.FindByFullPath("Root/Pages/AnswerRight");
            mGoAnswerFalse = GameObject.FindByFullPath("Root/Pages/AnswerFalse");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Pages/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
