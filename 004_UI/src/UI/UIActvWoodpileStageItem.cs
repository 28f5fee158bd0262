/*
 * Progress bar marker under UIActvWoodpile, whose only state is the visibility of its "Img" child.
 * Refresh(true) shows that child and Refresh(false) hides it.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(typeof(UIActvWoodpile), "Root/Animation/Content/Stage/ProgressBar/UIActvWoodpileStageItem")]
    public class UIActvWoodpileStageItem : UIWidget
    {
        public UIActvWoodpileStageItem()
        {
        }

        public UIActvWoodpileStageItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(bool showComplete)
        {
            mGoImg.SetActive(showComplete);
        }
        
        void OnAutoLoad()
        {
            mGoImg = mGo.FindByFullPath("Img");
        }
        private GameObject mGoImg;
    }
}
