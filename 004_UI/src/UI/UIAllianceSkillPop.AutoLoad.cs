/*
 * Looks up the popup's child objects and components by fixed hierarchy paths and caches them in
 * fields. It does the same for the log row widget and the alliance symbol widget, whose lookups
 * are relative to their own object. Each OnAutoLoad is called from the matching OnLoad in the
 * class's other part, so these fields stay null until that call. Click handlers are attached in
 * the same step, so the use button, the close button and the symbol background route straight to
 * the trigger methods in the rest of each class. Renaming or moving a prefab node breaks the
 * matching path string.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    partial class UIAllianceSkillPop
    {
        /// <summary>
        /// mGoRecord and mGoSkill are the two tab pages, and RefreshView keeps only one of them
        /// active at a time.
        /// </summary>
        protected GameObject mGoRecord;
        protected GameObject mGoSkill;
        protected GameObject mGoItem;
        /// <summary>
        /// Template cell that the horizontal skill list clones; OnLoad passes it to
        /// LoopScrollFactory.
        /// </summary>
        protected GameObject mGoHeroMainSkillTemplate;
        /// <summary>
        /// RefreshLogView shows this only when the log list is empty.
        /// </summary>
        protected GameObject mGoNullTips;
        protected TabGroupController mTabGroup;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollLogs;
        protected UnityEngine.UI.LoopHorizontalScrollRect mLoopScrollSkills;
        protected GARBEZOText mTextSkillName;
        protected GARBEZOImage mImageCostIcon;
        protected GARBEZOText mTextCostNum;
        protected GARBEZOText mTextSkillDesc;
        protected GARBEZOText mTextSkillTips;
        /// <summary>
        /// mBtnUse is filled by the out parameter of AddListener rather than by a lookup, and
        /// RefreshSkillView switches its visibility after the permission and scene checks.
        /// </summary>
        protected GameObject mBtnUse;
        protected GameObject mBtnClose;

        private void OnAutoLoad()
        {
            mGoRecord = GameObject.FindByFullPath("Root/Animation/Content/Record");
            mGoSkill = GameObject.FindByFullPath("Root/Animation/Content/Skill");
            mGoItem = GameObject.FindByFullPath("Root/Animation/Content/Record/Loop Vertical Scroll Rect/Viewport/Item");
            mGoHeroMainSkillTemplate = GameObject.FindByFullPath("Root/Animation/Content/Skill/Loop Horizontal Scroll Rect/Viewport/Content/HeroMainSkillTemplate");
            mGoNullTips = GameObject.FindByFullPath("Root/Animation/Content/Record/NullTips");
            mTabGroup = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopScrollLogs = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/Content/Record/Loop Vertical Scroll Rect");
            mLoopScrollSkills = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/Animation/Content/Skill/Loop Horizontal Scroll Rect");
            mTextSkillName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Skill/Details/Name");
            mImageCostIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Content/Skill/Details/Cost/Icon");
            mTextCostNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Skill/Details/Cost/Num");
            mTextSkillDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Skill/Details/Desc");
            mTextSkillTips = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Skill/State/Tips");
            // The use button sits under Skill/State next to the tips text, which RefreshSkillView
            // shows in its place when the skill can't be used.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Skill/State/UIBtnCommon", OnBtnUseTrigger, out mBtnUse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BG/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        partial class LogItem
        {
            private GARBEZOText mTextLogTime;
            private GARBEZOText mTextLogDesc;

            public LogItem()
            {
            }

            /// <summary>
            /// Takes an existing row object as this widget's GameObject; OnAutoLoad later resolves
            /// Time and Desc relative to mGo.
            /// </summary>
            public LogItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText TextLogTime
            {
                get { return mTextLogTime; }
            }

            public GARBEZOText TextLogDesc
            {
                get { return mTextLogDesc; }
            }

            private void OnAutoLoad()
            {
                mTextLogTime = mGo.GetComponent<GARBEZOText>("Time");
                mTextLogDesc = mGo.GetComponent<GARBEZOText>("Desc");
            }
        }
    }

    partial class UIAllianceSymbolUnit
    {
        private GARBEZOImage mImageBg;
        private GARBEZOImage mImageBgColor;
        private GARBEZOImage mImageSymbol;
        private GameObject mBtnShow;

        public UIAllianceSymbolUnit()
        {
        }

        public UIAllianceSymbolUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mImageBg = mGo.GetComponent<GARBEZOImage>("Bg");
            mImageBgColor = mGo.GetComponent<GARBEZOImage>("BgColor");
            mImageSymbol = mGo.GetComponent<GARBEZOImage>("Symbol");
            // BgColor is both the colour image and the click target, so tapping the flag
            // background reaches OnBtnShowTrigger and raises OnClick.
            mBtnShow = mGo.FindByFullPath("BgColor");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnShow, OnBtnShowTrigger);

        }
    }
}
