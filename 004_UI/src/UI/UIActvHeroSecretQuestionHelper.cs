/*
 * Holds the open arguments for the hero secret question window and the widget code behind it.
 * UIActvHeroSecretQuestionData carries the hero and activity ids that OnShown reads. ContentItem
 * is one answer row: BindData fills its text and clears its mark, and a tap anywhere on the row
 * sends its index back to the window's SelectOption. The window's partial fields are looked up by
 * full path in OnAutoLoad, and the buttons are wired to the handlers the window defines.
 */
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Filled by whoever opens the question window; OnShown copies both ids.
    /// </summary>
    public class UIActvHeroSecretQuestionData : UIData
    {
        public int      heroCfgId = 0;
        public long     activityId = 0;
    }

    public partial class UIActvHeroSecretQuestion
    {
        [UINodeDescribe(typeof(UIActvHeroSecretQuestion), "Root/Pages/ExistQuestion/Task/TaskList/View/Content/UIQuestionTemplate/Des/QuestionList/ContentA")]
        private partial class ContentItem : UIWidget
        {
            /// <summary>
            /// Row position 0 to 3, which is sent back on tap and is also the answer index that is
            /// committed.
            /// </summary>
            private int                     mIndex;
            private long                    mActivityId;
            private int                     mQuestionOptionId = 0;
            private int                     mQuestionId = 0;
            private System.Action<int>      mSelectOption;

            public ContentItem()
            {
            }

            public ContentItem(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            /// <summary>
            /// Called by RefreshView for each option of the active question; it replaces all
            /// earlier bound values.
            /// </summary>
            public void BindData(int index, int questionOptionId, long activityId, System.Action<int> selectOption)
            {
                mIndex = index;
                mActivityId = activityId;
                mQuestionOptionId = questionOptionId;
                mSelectOption = selectOption;
                GARBEZOTextTxtDES.text = CHeroQuestionOptions.I(mQuestionOptionId).Desc;
                // The option's Group is the id of the question it belongs to.
                mQuestionId = CHeroQuestionOptions.I(questionOptionId).Group;
                // A freshly bound row always starts unselected; the window tracks which row is
                // selected.
                GoImgIcon1.SetActive(false);
            }

            /// <summary>
            /// OnUnSelect and OnSelect only toggle the mark; the selected index is kept by the
            /// window.
            /// </summary>
            public void OnUnSelect()
            {
                GoImgIcon1.SetActive(false);
            }

            public void OnSelect()
            {
                GoImgIcon1.SetActive(true);
            }

            private void OnBtnContentTrigger(GameObject go, PointerEventData data)
            {
                // Null-safe, so a row that was never bound ignores taps.
                mSelectOption?.Invoke(mIndex);
            }
        }
    }
    
    public partial class UIActvHeroSecretQuestion
    {
        private partial class ContentItem
        {
            public GameObject GoImgIcon1 { get; private set; }
            public GARBEZOText GARBEZOTextTxtDES { get; private set; }
            public GARBEZOText GARBEZOTextTxtTitle { get; private set; }
            private void OnAutoLoad()
            {
                // This child is the selection mark that OnSelect and OnUnSelect toggle.
                GoImgIcon1 = mGo.FindByFullPath("Img_icon/Img_icon (1)");
                GARBEZOTextTxtDES = mGo.GetComponent<GARBEZOText>("txt_DES");
                GARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("txt_title");
                // The listener is on the row's root object, so the whole row is tappable.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnContentTrigger);
            }
        }
    }
    
    public partial class UIActvHeroSecretQuestion
    {
        protected GameObject mGoAddQuestion;
        protected GameObject mGoExistQuestion;
        protected GameObject mGoTXTEmpty;
        protected GameObject mGoQuestionList;
        protected GameObject mGoContentA;
        protected GameObject mGoHeroHeadTemplate;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTXTEmpty;
        protected EmojiText mEmojiTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTimer;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTXTAddQuestion1;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTitle;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnShare;
        protected GameObject mBtnBtnUse;
        protected GameObject mBtnBtnGO;
        protected GameObject mBtnBtnCommit;
        
        private void OnAutoLoad()
        {
            mGoAddQuestion = this.GameObject.FindByFullPath("Root/Pages/AddQuestion");
            mGoExistQuestion = this.GameObject.FindByFullPath("Root/Pages/ExistQuestion");
            mGoTXTEmpty = this.GameObject.FindByFullPath("Root/Pages/TXT_Empty");
            // Looked up by its own path, while the option rows are found by name under
            // mGoQuestionList in OnLoad.
            mGoContentA = this.GameObject.FindByFullPath("Root/Pages/ExistQuestion/Task/TaskList/View/Content/UIQuestionTemplate/Des/QuestionList/ContentA");
            mGoQuestionList = this.GameObject.FindByFullPath("Root/Pages/ExistQuestion/Task/TaskList/View/Content/UIQuestionTemplate/Des/QuestionList");
            mGoHeroHeadTemplate = this.GameObject.FindByFullPath("Root/Pages/HeroHeadTemplate");
            mGARBEZOTextTXTEmpty = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/TXT_Empty");
            mEmojiTextTxtTitle = this.GameObject.GetComponent<EmojiText>("Root/Pages/ExistQuestion/txt_title");
            mGARBEZOTextTimer = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/ExistQuestion/Timer");
            mGARBEZOTextTXTAddQuestion1 = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/AddQuestion/TXT_AddQuestion (1)");
            mItemUnitViewUIItemTemplate = this.GameObject.GetComponent<ItemUnitView>("Root/Pages/AddQuestion/Meterial/UIItemTemplate");
            mGARBEZOTextTitle = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/Title /txt");
            // Each AddListener call also returns the button object through out, and RefreshView
            // toggles mBtnBtnUse and mBtnBtnGO.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/ExistQuestion/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/AddQuestion/BtnUse", OnBtnBtnUseTrigger, out mBtnBtnUse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/AddQuestion/BtnGO", OnBtnBtnGOTrigger, out mBtnBtnGO);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/ExistQuestion/BtnCommit", OnBtnBtnCommitTrigger, out mBtnBtnCommit);
        }
    }
}
