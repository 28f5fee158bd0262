/*
 * Audio content widget for a chat row. Refresh keeps the payload cast to AudioPayloadVal, which is
 * null for any other payload type. Jump always reports the click as handled, and the explicit Show
 * and Hide forward to UIWidget.
 */
using GARBEZO;
using UnityEngine;
using TGS.Chat;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    public class UIContentAudioUnit : UIWidget, IContentUIBase
    {
        private AudioPayloadVal audioContent;
        private GameObject		mBtnBtnMore;

        public UIContentAudioUnit()
        {
        }

        public UIContentAudioUnit(GameObject go)
        {
            GameObject = go;
        }
		
        protected override void OnLoad()
        {
			OnAutoLoad();
        }

        private void OnAutoLoad()
        {
            mBtnBtnMore = mGo.FindByFullPath("btnMore");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnMore, OnBtnBtnMoreTrigger, false);
        }

        /// <summary>
        /// Returns true for any rectangle, so the row's onClickUnit always receives true for audio
        /// messages.
        /// </summary>
        public bool Jump(RectTransform a)
        {
            return true;
        }
        
        public void Refresh(PayloadValueBase valueBase, bool bTranslate)
        {
            audioContent = valueBase as AudioPayloadVal;
        }
		
		private void OnBtnBtnMoreTrigger(GameObject go, PointerEventData data)
		{
			
		}

        /// <summary>
        /// The explicit interface members route the IContentUIBase calls made by the message row to
        /// the widget base.
        /// </summary>
        void IContentUIBase.Show()
        {
            base.Show();
        }

        void IContentUIBase.Hide()
        {
            base.Hide();
        }
  }
}
