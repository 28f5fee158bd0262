/*
 * Holds the window's state fields and binds its prefab parts. OnAutoLoad looks up each widget by
 * its path under the window root. It also attaches a pointer-click handler to each button node and
 * returns that node through an out field. OnLoad in the other partial calls it before anything
 * else, so every field that RefreshView and the handlers use is assigned first. If a prefab node
 * is renamed or moved, its path here must be updated.
 */
using System;
using DG.Tweening;
using GameCommon;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    public partial class UIMemoryMain : UIBase<UIMemoryMainData>
    {
        #region Member

        /// <summary>
        /// Prefix of the per-role preferences key. The memory ID is appended to it, giving one
        /// stored hint flag per memory.
        /// </summary>
        private const string kUpgradeHint = "upgrade_hint";

        /// <summary>
        /// 升级提示开关
        /// </summary>
        private bool mUpgradeHint;
        /// <summary>
        /// The value last read or written. SaveUpgradeHint compares against it to skip writes when
        /// the flag is unchanged.
        /// </summary>
        private bool mLastUpgradeHint;
        /// <summary>
        /// 数值预览
        /// </summary>
        private bool mPreview;

        /// <summary>
        /// Star row widget, built in OnLoad around mGoUIMemoryStars and refreshed with the
        /// displayed star count.
        /// </summary>
        private UIMemoryStars mUIMemoryStars;

        #endregion

        // auto generate start
        
        #region AutoGenUIMemberProperty Defination

        protected GameObject mGoOffUpgradeHint;
        /// <summary>
        /// Each toggle has paired Off and On children, which RefreshToggleUpgradeHint and
        /// RefreshTogglePreview show one at a time.
        /// </summary>
        protected GameObject mGoOffPreview;
        protected GameObject mGoOnPreview;
        protected GameObject mGoOnUpgradeHint;
        protected GameObject mGoMaxLv;
        protected GameObject mGoScoreBar;
        protected GameObject mGoPropertyPreview;
        protected GameObject mGoUpgradeHint;
        protected GameObject mGoUIMemoryStars;
        protected GARBEZOText mTextMemoryTitle;
        protected GARBEZOText mTextMemoryDesc;
        protected GARBEZOText mTextMemoryLevel;
        protected GARBEZOText mTextPower;
        protected GARBEZOText mTextPowerAdd;
        protected Slider mSliderScore;
        protected GARBEZOText mTextScore;
        /// <summary>
        /// The level cap text sits on the break button and shows the cap of the next star.
        /// </summary>
        protected GARBEZOText mTextLevelMax;
        protected GARBEZOImage mImageNeedIcon;
        protected GARBEZOText mTextNeedNum;
        protected GARBEZOImage mImageMemoryImage;
        protected GARBEZOText mTextProperty;
        protected GARBEZOText mTextPropertyAdd;
        /// <summary>
        /// UpLevel sits under the upgrade button and UpStar under the break button, which is why
        /// the next break cost is drawn on the break button.
        /// </summary>
        protected ItemUnitView mItemUnitViewUpLevel;
        protected ItemUnitView mItemUnitViewUpStar;
        protected GameObject mBtnUpgradeHint;
        protected GameObject mBtnPreview;
        protected GameObject mBtnRight;
        protected GameObject mBtnLeft;
        protected GameObject mBtnReplay;
        protected GameObject mBtnAddStar;
        protected GameObject mBtnUpgrade;
        protected GameObject mBtnBreak;
        protected GameObject mBtnClose;
        protected GameObject mBtnGroup;
        protected GameObject mBtnInfo;

        #endregion

        #region AutoGenUIMemberProperty Binding

        private void OnAutoLoad()
        {
            mGoOffUpgradeHint = GameObject.FindByFullPath("Root/Top/UpgradeHint/btn/Off");
            mGoOffPreview = GameObject.FindByFullPath("Root/Top/PropertyPreview/btn/Off");
            mGoOnPreview = GameObject.FindByFullPath("Root/Top/PropertyPreview/btn/On");
            mGoOnUpgradeHint = GameObject.FindByFullPath("Root/Top/UpgradeHint/btn/On");
            mGoMaxLv = GameObject.FindByFullPath("Root/Bottom/MaxLv");
            mGoScoreBar = GameObject.FindByFullPath("Root/Bottom/ScoreBar");
            mGoPropertyPreview = GameObject.FindByFullPath("Root/Top/PropertyPreview");
            mGoUpgradeHint = GameObject.FindByFullPath("Root/Top/UpgradeHint");
            mGoUIMemoryStars = GameObject.FindByFullPath("Root/Bottom/Level/UIMemoryStars");
            mTextMemoryTitle = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Texts/MemoryTitle");
            mTextMemoryDesc = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Texts/MemoryDesc");
            mTextMemoryLevel = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Level/Text");
            mTextPower = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/Power/TextPower");
            mTextPowerAdd = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/Power/TextPowerAdd");
            mSliderScore = GameObject.GetComponent<Slider>("Root/Bottom/ScoreBar/SliderScore");
            mTextScore = GameObject.GetComponent<GARBEZOText>("Root/Bottom/ScoreBar/TextScore");
            mTextLevelMax = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Btn_Break/LvMax/Text");
            mImageNeedIcon = GameObject.GetComponent<GARBEZOImage>("Root/Bottom/Btn_Break/NeedItem/Item/Img");
            mTextNeedNum = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Btn_Break/NeedItem/Item/Text");
            mImageMemoryImage = GameObject.GetComponent<GARBEZOImage>("Root/MemoryImage");
            mTextProperty = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/Property/TextProperty");
            mTextPropertyAdd = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/Property/TextPropertyAdd");
            mItemUnitViewUpLevel = GameObject.GetComponent<ItemUnitView>("Root/Bottom/BtnUpgrade/NeedItem");
            mItemUnitViewUpStar = GameObject.GetComponent<ItemUnitView>("Root/Bottom/Btn_Break/NeedItem/Item");
            
            // For the toggles and arrows, listeners go on the btn child nodes. SetActive on
            // mBtnLeft and mBtnRight therefore hides the clickable child, not its container.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Top/UpgradeHint/btn", OnBtnUpgradeHintTrigger, out mBtnUpgradeHint);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Top/PropertyPreview/btn", OnBtnPreviewTrigger, out mBtnPreview);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Middle/BtnRight/btn", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Middle/BtnLeft/btn", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/BtnReplay/btn", OnBtnReplayTrigger, out mBtnReplay);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/Level/BtnAddStar/btn", OnBtnAddStarTrigger, out mBtnAddStar);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/BtnUpgrade", OnBtnUpgradeTrigger, out mBtnUpgrade);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/Btn_Break", OnBtnBreakTrigger, out mBtnBreak);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            // mBtnGroup must be bound here before OnLoad adds the group red point to it.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BtnMemoryGroup/btn", OnBtnGroupTrigger, out mBtnGroup);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Frame/BtnInfo/btn", OnBtnInfoTrigger, out mBtnInfo);
        }

        #endregion
        // auto generate end
        
    }
}
