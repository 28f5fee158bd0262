/*
 * Defines the open arguments for the send-question notice and binds its widgets by full path. The
 * title and content texts are filled by OnShown, the head template feeds UIMapTroopHead, and the
 * close and go buttons are wired to the handlers the window defines.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Both ids default to 0, and an activity id of 0 makes OnShown skip all binding.
    /// </summary>
    public class UIActvHeroSecretSendQuestionData : UIData
    {
        public int      heroCfgId   = 0;
        public long     activityId  = 0;
    }
    
    public partial class UIActvHeroSecretSendQuestion
    {
        protected GameObject mGoHeroHeadTemplate;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextContent;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnGo;
        
        private void OnAutoLoad()
        {
            mGoHeroHeadTemplate = this.GameObject.FindByFullPath("Root/Pages/HeroHeadTemplate");
            mGARBEZOTextTxt = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/Title /txt");
            mGARBEZOTextContent = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/TXT (1)");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/BtnGo", OnBtnBtnGoTrigger, out mBtnBtnGo);
        }
    }
}
