/*
 * Shows a suggestion line naming one research and a button that acts on it. ShowSuggest makes the
 * widget visible if needed, stores the research ID and rewrites the text. Clicking the button
 * reuses that stored ID both to broadcast a move-to-target event and to open the tech popup.
 */
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Research/SuggestWidget.prefab")]
    public class SuggestWidget : UIWidget
    {
        private GARBEZOText mTextSuggest;
        private GameObject mBtnGo;

        private int mResearchID;

        public SuggestWidget()
        {

        }

        public SuggestWidget(GameObject go)
        {
            this.GameObject = go;
        }
        private void OnAutoLoad()
        {
            mTextSuggest = this.mGo.GetComponent<GARBEZOText>("SuggestText");
            mBtnGo = this.mGo.FindByFullPath("BtnGo");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void ShowSuggest(int researchID)
        {
            if (!this.IsActive)
                Show();

            // The ID is stored before RefreshView runs, so the text and any later click refer to
            // the same research.
            mResearchID = researchID;
            RefreshView();
        }

        private void RefreshView()
        {
            string name = Utils.TechUtils.GetResearchName(mResearchID);
            mTextSuggest.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Tech_suggest_desc", name);
        }

        /// <summary>
        /// Uses mResearchID as last set by ShowSuggest, which is zero before any call.
        /// </summary>
        private void OnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            EventMgr.I.FireEvent<int>(TEventType.TechMoveToTarget, mResearchID);
            WndMgr.Show<UITechPopup>(new UITechPopupData() { ResearchID = mResearchID });
        }
    }
}
