/*
 * Shows an activity panel with the activity's title, description, time and background, filled by
 * UIHelper.SetActivityBaseInfo from the activity id. OnShown reads the activity and config ids
 * from Data on every show and then refreshes. The HeroList button opens
 * UIActvExpdSeasonHeroOverview without passing any data.
 */
using UnityEngine.Events;
using GameEvent;
using GameCommon.Hero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GameCommon;

namespace UI
{
    [GameCommon.Identifier(180493991)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpd/UIActvExpdSeasonHero.prefab", "Window", UILabel.LabelOnly)]
    public class UIActvExpdSeasonHero : UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Looked up from the CActvOnline config in OnShown; RefreshView passes only mActivityId to
        /// SetActivityBaseInfo.
        /// </summary>
        private int mContentID;

        protected UnityEngine.GameObject mGoTime;
        protected GARBEZO.UI.GARBEZOImage mImageBG;
        protected GARBEZO.UI.GARBEZOText mTextTitle;
        protected GARBEZO.UI.GARBEZOText mTextTime;
        protected GARBEZO.UI.GARBEZOText mTextDesc;
        protected UnityEngine.GameObject mBtnHeroList;

        #region Unity
        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        /// <summary>
        /// The ids must be set before RefreshView, which reads mActivityId.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            this.mActivityId = this.Data.ActivityId;
            this.mActivityCfgId = this.Data.CfgId;
            this.mContentID = GameCommon.Cfg.CActvOnline.I(mActivityCfgId).ContentID;

            this.RefreshView();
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

            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        #region Ui Logic
        /// <summary>
        /// Passes null for the two arguments after the background image, and passes mGoTime, the
        /// parent of the time text, as the last argument.
        /// </summary>
        private void RefreshView()
        {
            UIHelper.SetActivityBaseInfo(this.mActivityId, this.mTextTitle, this.mTextDesc, this.mTextTime, this.mImageBG, null, null, this.mGoTime);
        }
        #endregion

        #region EventListener
        /// <summary>
        /// The overview window gets no data, because it reads the season itself from ExpdMeta.
        /// </summary>
        private void OnBtnHeroListTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvExpdSeasonHeroOverview>();
        }
        #endregion

        #region auto generate region，don't modify
        /// <summary>
        /// Paths must match the prefab; the HeroList button object is returned through
        /// mBtnHeroList.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/Top/Time");
            mImageBG = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/BG");
            mTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Animation/Top/txt_title");
            mTextTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Animation/Top/Time/txt");
            mTextDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Animation/Top/Des/txt_desc");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Top/HeroList", this.OnBtnHeroListTrigger, out mBtnHeroList);
        }
        #endregion
    }
}
