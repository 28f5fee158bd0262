/*
 * Shows one route entry with its background, its name and a countdown. The entry is greyed out
 * while the route's time cycle is closed. BindData stores the route id, redraws the entry and
 * attaches a red point. A click opens the route map only while the cycle is open; otherwise it
 * shows a tip with the time until the route opens.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    public class UIRouteItem : UIWidget
    {
        public UIRouteItem()
        {
        }

        public UIRouteItem(GameObject go)
        {
            base.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mImageBg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/Bg");
            mTextName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Name/Txt");
            mTextTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Time/Txt");
            mGraphicGreyModifierRoot = GARBEZO.GameObjectExtensions.GetComponent<GraphicGreyModifier>(mGo, "Root");
            GameObject result2 = mGo.FindByFullPath("Root");
            mBtnRoot = result2;
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, result2, OnBtnRootTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(int towerID)
        {
            mTowerID = towerID;
            RefreshView();

            // The red point is keyed by the Route type and this route id.
            RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.Route, mTowerID);
        }

        private void RefreshView()
        {
            // Stops the previous countdown first, so rebinding never leaves two timers on one
            // text.
            UIHelper.StopTiming(mTextTime);
            CRouteCfg cfg = CRoute.I(mTowerID);
            // With no config the method stops here, after the timer is stopped but before any
            // visuals change.
            if (cfg == null)
            {
                return;
            }
            UIHelper.SetImageWithDisplayKey(mImageBg, cfg.Icon);
            mTextName.text = cfg.Name;
            TimeCycleMeta timeCycleMeta = Logic.G.Player.GetMeta<TimeCycleMeta>();
            // Open: normal colours and a countdown to the cycle's end. Closed: grey and a
            // countdown to its start.
            if (timeCycleMeta.IsTimeCycleOpen(cfg.Time))
            {
                mGraphicGreyModifierRoot.SetToNormal();
                long endTime = timeCycleMeta.GetEndTime(cfg.Time);
                UIHelper.StartTiming(mTextTime, endTime, "Text_Route_Time");
            }
            else
            {
                mGraphicGreyModifierRoot.SetToGrey();
                long startTime = timeCycleMeta.GetStartTime(cfg.Time);
                UIHelper.StartTiming(mTextTime, startTime, "Text_Route_Open_Time");
            }
        }

        /// <summary>
        /// 按钮点击处理
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            CRouteCfg cfg = CRoute.I(mTowerID);
            if (cfg == null)
            {
                return;
            }
            TimeCycleMeta timeCycleMeta = Logic.G.Player.GetMeta<TimeCycleMeta>();
            if (!timeCycleMeta.IsTimeCycleOpen(cfg.Time))
            {
                // Time remaining until the cycle next starts. The tip appears only when that time
                // is positive, and a closed route never opens the map.
                long nextStart = timeCycleMeta.GetNextFireStartTime(cfg.Time, -1) - GameTime.Time;
                if (nextStart > 0)
                {
                    string openTime = UIHelper.GetFormatTime(nextStart, true, true, true);
                    string name = LocalizationMgr.Get(cfg.Name);
                    UIHelper.PopTips(LocalizationMgr.Format("Text_Route_Open_Tips", openTime, name));
                }
                return;
            }

            // The route map is opened only for an open route and receives this entry's route id.
            WndMgr.Show<UIRouteMap>(new UIRouteMapData { towerID = mTowerID });
        }

        private int mTowerID;
        // Auto generated code is below
        private GARBEZOImage mImageBg;
        private GARBEZOText mTextName;
        private GARBEZOText mTextTime;
        private GraphicGreyModifier mGraphicGreyModifierRoot;
        private GameObject mBtnRoot;
    }
}
