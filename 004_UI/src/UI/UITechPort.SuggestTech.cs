/*
 * Shows the suggested research in the tech window when nothing is being researched. Show(int)
 * stores the ID, shows the widget and then writes the localized suggestion text using that
 * research's name. The Go button opens the tech popup for the same ID.
 */
using DG.Tweening;
using GameCommon;
using GameCommon.Const;
using Logic;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    public partial class UITechPort
    {
        [UINodeDescribe(typeof(UITechPort),"Root/Animation/Suggest")]
        class SuggestTech: UIWidget
        {
            private GARBEZOText mTextSuggest;
            private GameObject mBtnGo;
            /// <summary>
            /// The suggested research, set by Show(int) and used by both the text and the Go
            /// button.
            /// </summary>
            private int mResearchID;

            public SuggestTech() { }
            public SuggestTech(GameObject go)
            {
                this.GameObject = go;
            }
            public GARBEZOText TextSuggest =>mTextSuggest;
            public GameObject BtnGo =>mBtnGo;
            private void OnAutoLoad()
            {
                mTextSuggest = this.mGo.GetComponent<GARBEZOText>("SuggestText");
                mBtnGo = this.mGo.FindByFullPath("BtnGo");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger);
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
       
            /// <summary>
            /// Here RefreshView runs after Show, so the text is written once the widget is visible.
            /// </summary>
            public void Show(int researchID)
            {
                mResearchID = researchID;
                Show();
                RefreshView();
            }

            void RefreshView()
            {
                var name = Utils.TechUtils.GetResearchName(mResearchID);
                mTextSuggest.text= LocalizationMgr.Format("Text_Tech_suggest_desc",name);
            }
            /// <summary>
            /// Opens the tech popup for the ID last passed to Show.
            /// </summary>
            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UITechPopup>(new UITechPopupData()
                {
                    ResearchID = mResearchID
                });
            }
        }
    }
}
