/*
 * Holds references to the nodes of the HeroHeadMaskTemplate prefab: a hero head template, a cycle
 * mask, a NeedStar node with its text, and the head image inside the head template. OnLoad
 * resolves them once through OnAutoLoad. BindData takes a light condition id and reads its
 * ConditionType from CLightConditionGroup.
 */
using GameCommon.Cfg;
using Logic;

namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using alteria;
    using GARBEZO.UI;
    using GARBEZO;

    [UINodeDescribe("Assets/Res/UI/Prefab/Map/HeroHeadMaskTemplate.prefab")]
    public class HeroHeadMaskTemplate : UIWidget
    {
        // Auto Generated Code Start
        private GameObject   mGoHeroHeadTemplate  = null;
        private GameObject   mGoCycleMask         = null;
        private GameObject   mGoNeedStar          = null;
        private GARBEZOText      mGARBEZOTextTxt             = null;
        private GARBEZOImage     mGARBEZOImageImgHead        = null;

        private void OnAutoLoad()
        {
            mGoHeroHeadTemplate  = mGo.FindByFullPath("Root/HeroHeadTemplate");
            mGoCycleMask         = mGo.FindByFullPath("Root/CycleMask");
            mGoNeedStar          = mGo.FindByFullPath("Root/NeedStar");
            mGARBEZOTextTxt             = mGo.GetComponent<GARBEZOText>("Root/NeedStar/Txt");
            // The head image path runs through the nested head template, so it depends on that
            // prefab's Root/Frame/mask layout.
            mGARBEZOImageImgHead        = mGo.GetComponent<GARBEZOImage>("Root/HeroHeadTemplate/Root/Frame/mask/Img_head");
        }
        // Auto Generated Code End

        #region 构造/析构
        public HeroHeadMaskTemplate()
        {

        }

        public HeroHeadMaskTemplate(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        #region UIBase
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #endregion
        #region 注册事件

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // After the base cleanup, this drops any EventMgr registrations held by this widget,
            // so a hidden template gets no further events.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        public void BindData(int lightConditionId)
        {
            var conditionType = CLightConditionGroup.I(lightConditionId).ConditionType;
        }
    }

}
