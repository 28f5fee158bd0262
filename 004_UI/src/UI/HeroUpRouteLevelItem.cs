/*
 * Draws one level node of a hero-upgrade route activity: the route background icon, the level
 * number, a marker for the next level to reach, and a finished mark. BindData looks up the content
 * config and then the route level config. If either is missing, it leaves the widget untouched.
 */
using UnityEngine;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    // Template for UIDescribeAttribute "Assets/Res/UI/Prefab/Activity/HeroUpRouteLevelItem.prefab"
    [UINodeDescribe((System.Type)null, "Assets/Res/UI/Prefab/Activity/HeroUpRouteLevelItem.prefab")]
    public class HeroUpRouteLevelItem : UIWidget
    {
        #region Control Constructor
        public HeroUpRouteLevelItem()
        {
        }

        public HeroUpRouteLevelItem(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        #region Control Properties
        private GameObject mGoLvBgNow;
        private GameObject mGoFinish;
        private GARBEZOText mGARBEZOTextLvTxt;
        private GARBEZOImage mGARBEZOImageIcon;
        private GameObject mBtnTouch;
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(long activityId, int level, int contentId)
        {
            var contentCfg = GameCommon.Cfg.CActvHeroUpRoute.I(contentId);
            if (contentCfg == null)
            {
                return;
            }

            var cfg = GameCommon.Cfg.CRouteLevels.I(Utils.RouteUtils.GetRouteLevelCfgId(contentCfg.RouteID, level));
            if (cfg == null)
            {
                return;
            }

            // The widget is shown only after both configs resolve.
            if (!IsActive)
            {
                this.Show();
            }
                
            
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, contentCfg.RouteBg);
            mGARBEZOTextLvTxt.text = level.ToString();

            // An activity with no hero-up-route data counts as level 0.
            int curLevel = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId).heroUpRouteData?.routeLevel ?? 0;
            // With a current level of 4, node 5 gets the next-level marker and nodes 1 to 4 get
            // the finished mark.
            mGoLvBgNow.SetActive(curLevel == level - 1);
            mGoFinish.SetActive(curLevel >= level);
        }

        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnAutoLoad()
        {
            mGoLvBgNow = mGo.FindByFullPath("LvBgNow");
            mGoFinish = mGo.FindByFullPath("Finish");
            mGARBEZOTextLvTxt = mGo.GetComponent<GARBEZOText>("LvTxt");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
            mBtnTouch = mGo.FindByFullPath("Touch");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnTouch, OnBtnTouchTrigger, false);
        }
    }
}
