/*
 * Shows the server segment rules as pages, one page per group of segment levels in the server
 * segment config. Each page has an icon and points range for every level in the group, plus the
 * points for cross-server battle results and kvk ranks. OnLoad binds the prefab nodes and wraps
 * the existing children of the icon root as reusable widgets. OnShown resets to the first group
 * and calls Refresh, and the left and right buttons step the group index with wraparound before
 * refreshing again.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GARBEZO.UI;
    using System;

    [UIDescribe("Assets/Res/UI/Prefab/ServerMap/UIServerRuleTips.prefab", "Window", UILabel.Window)]
    [GameCommon.Identifier(-1004493631)]
    public class UIServerRuleTips : UIBase
    {
        /// Root/SegmentRules/Middle/SegmentIcon
        protected GameObject mGoSegmentIconRoot;

        /// Root/SegmentRules/Middle/SegmentIcon/1
        protected GameObject mGoSegmentIcon;

        /// Root/SegmentRules/Middle/SegmentName
        protected GARBEZOText mTextSegmentName;

        /// Root/SegmentRules/CrossBattle/Win/Points
        protected GARBEZOText mTextInvadeWinPoints;

        /// Root/SegmentRules/CrossBattle/Lose/Points
        protected GARBEZOText mTextInvadeLosePoints;

        /// Root/SegmentRules/Kvk/1/Points
        protected GARBEZOText mTextKvk1Points;

        /// Root/SegmentRules/Kvk/23/Points
        protected GARBEZOText mTextKvk23Points;

        /// Root/SegmentRules/Kvk/48/Points
        protected GARBEZOText mTextKvkOtherPoints;

        /// Root/UITitle/Return
        protected GameObject mBtnReturn;

        /// Root/SegmentRules/Toggle/Right
        protected GameObject mBtnRight;

        /// Root/SegmentRules/Toggle/Left
        protected GameObject mBtnLeft;

        /// <summary>
        /// Binds fields and click handlers by path from the window root, so each path string must
        /// match the prefab layout or the lookup finds nothing.
        /// </summary>
        void OnAutoLoad()
        {
            mGoSegmentIconRoot = GameObject.FindByFullPath("Root/SegmentRules/Middle/SegmentIcon");
            mGoSegmentIcon = GameObject.FindByFullPath("Root/SegmentRules/Middle/SegmentIcon/1");
            mTextSegmentName = GameObject.GetComponent<GARBEZOText>("Root/SegmentRules/Middle/SegmentName");
            mTextInvadeWinPoints = GameObject.GetComponent<GARBEZOText>("Root/SegmentRules/CrossBattle/Win/Points");
            mTextInvadeLosePoints = GameObject.GetComponent<GARBEZOText>("Root/SegmentRules/CrossBattle/Lose/Points");
            mTextKvk1Points = GameObject.GetComponent<GARBEZOText>("Root/SegmentRules/Kvk/1/Points");
            mTextKvk23Points = GameObject.GetComponent<GARBEZOText>("Root/SegmentRules/Kvk/23/Points");
            mTextKvkOtherPoints = GameObject.GetComponent<GARBEZOText>("Root/SegmentRules/Kvk/48/Points");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/SegmentRules/Toggle/Right", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/SegmentRules/Toggle/Left", OnBtnLeftTrigger, out mBtnLeft);

        }


        /// <summary>
        /// Position in the config's SortedGroup2IDs list; reset to 0 on every show and kept within
        /// 0..Count-1 by the two toggle handlers.
        /// </summary>
        int mGroupIndex;
        /// <summary>
        /// Icon widgets, reused across pages; entries past the current group's level count are
        /// hidden rather than removed.
        /// </summary>
        UIWidgetList<SegmentIconUnit> mSegmentIconUnits;

        /// <summary>
        /// Widget for one segment level icon, bound to the same template node path that the window
        /// keeps in mGoSegmentIcon.
        /// </summary>
        [UINodeDescribe(typeof(UIServerRuleTips), "Root/SegmentRules/Middle/SegmentIcon/1")]
        class SegmentIconUnit : UIWidget
        {
            public SegmentIconUnit() {}
            public SegmentIconUnit(GameObject go)
            {
                GameObject = go;
            }

            GARBEZOImage mImageIcon;
            public GARBEZOImage ImageIcon
            {
                get { return mImageIcon; }
            }
            GARBEZOText mTextPoints;
            public GARBEZOText TextPoints
            {
                get { return mTextPoints; }
            }

            void OnAutoLoad()
            {
                mImageIcon = GameObject.GetComponent<GARBEZOImage>("");
                mTextPoints = GameObject.GetComponent<GARBEZOText>("PointsArea");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Takes a segment level id, looks up its config row, and fills the icon by display key
            /// and a localized text with the row's minimum and maximum points.
            /// </summary>
            public void Show(int level)
            {
                base.Show();
                var segmentCfg = GameCommon.Cfg.CServerSegment.I(level);
                UIHelper.SetImageWithDisplayKey(mImageIcon, segmentCfg.DKIcon);
                mTextPoints.text = GARBEZO.Localization.LocalizationMgr.Format("Text_ServerRuleTips_SegmentPointsArea", segmentCfg.PointsMin.ToString(), segmentCfg.PointsMax.ToString());
            }
        }

        /// <summary>
        /// 初始化及自动加载
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // The list must exist before the loop below adds the prefab's existing icon children
            // to it.
            mSegmentIconUnits = WidgetContainer.AddList<SegmentIconUnit>();

            // Every child already under the icon root becomes a widget up front, so Refresh reuses
            // those before adding more.
            foreach(Transform child in mGoSegmentIconRoot.transform)
            {
                mSegmentIconUnits.Add(child.gameObject);
            }
        }

        protected override void OnShown()
        {
            base.OnShown();

            mGroupIndex = 0;
            Refresh();
        }

        void Refresh()
        {
            // Two-step lookup: the index picks a group key from the sorted list, then Group2IDs
            // maps that key to the group's level ids.
            var levelGroupCfg = GameCommon.Cfg.CServerSegment.Instance.SortedGroup2IDs[mGroupIndex];
            var levels = GameCommon.Cfg.CServerSegment.Instance.Group2IDs[levelGroupCfg].Vals;

            // For example, with 3 widgets and a group of 5 levels, widgets 0..2 are reused and two
            // more are added from the template node, each shown with its level id.
            for(int j = 0, num = levels.Count; j < num; j++)
            {
                if(j < mSegmentIconUnits.Count)
                {
                    mSegmentIconUnits[j].Show(levels[j]);
                }
                else
                {
                    mSegmentIconUnits.Add(mGoSegmentIcon).Show(levels[j]);
                }
            }

            // For example, with 5 widgets and a group of 2 levels, widgets 2, 3 and 4 are hidden
            // so no icons from the previous page stay visible.
            for(int j = levels.Count, num = mSegmentIconUnits.Count; j < num; j++)
            {
                mSegmentIconUnits[j].Hide();
            }

            // The name and all battle points come from the group's last level id only, and
            // KvkLevelPoints is read at indices 0, 1 and 2 for the three kvk texts in order.
            var lastLevelCfg = GameCommon.Cfg.CServerSegment.I(levels[levels.Count - 1]);
            mTextSegmentName.text = lastLevelCfg.GroupName;
            mTextInvadeWinPoints.text = lastLevelCfg.CrossBattleWin.ToString();
            mTextInvadeLosePoints.text = lastLevelCfg.CrossBattleLose.ToString();
            mTextKvk1Points.text = lastLevelCfg.KvkLevelPoints[0].ToString();
            mTextKvk23Points.text = lastLevelCfg.KvkLevelPoints[1].ToString();
            mTextKvkOtherPoints.text = lastLevelCfg.KvkLevelPoints[2].ToString();
        }

        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            // Wraps forward: with 4 groups, index 3 becomes 4, and 4 % 4 gives 0.
            ++mGroupIndex;
            mGroupIndex %= GameCommon.Cfg.CServerSegment.Instance.SortedGroup2IDs.Count;
            Refresh();
        }
        void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            // Wraps backward: index 0 becomes -1, which is then replaced by Count - 1.
            --mGroupIndex;
            if(mGroupIndex < 0)
            {
                mGroupIndex = GameCommon.Cfg.CServerSegment.Instance.SortedGroup2IDs.Count - 1;
            }
            Refresh();
        }
    }
}
