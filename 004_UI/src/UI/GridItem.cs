/*
 * Displays one island cell of a voyage activity board: the island picture, an optional level badge
 * with an experience bar, a treasure box marker and a level-up effect. BindData stores the
 * activity id, the cell's index, the current treasure index and the island's server info, looks up
 * the content id, then draws the cell. After that, two event handlers keep the cell current. A
 * treasure-index change redraws only the box marker. An island-info change for this same activity
 * and index redraws the level area, and plays the effect if the level changed. Clicking the root
 * opens a bubble window for this island.
 */
using UnityEngine;
using alteria;
using UnityEngine.UI;
using Logic;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using GameEvent;
using System;
using System.Collections.Generic;

namespace UI
{
    // Template for UIDescribeAttribute "Assets/Res/UI/Prefab/ActvVoyage/GridItem.prefab"
    [UINodeDescribe((System.Type)null, "Assets/Res/UI/Prefab/ActvVoyage/GridItem.prefab")]
    public class GridItem : UIWidget
    {
        #region Control Constructor
        public GridItem()
        {
        }

        public GridItem(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        #region Control Properties
        private GameObject mGoBoxItem;
        private GameObject mGoLv;
        private GameObject mGoEffect;
        private Slider mSliderTimeSlider;
        private GARBEZOText mGARBEZOTextTxtLv;
        private GARBEZOImage mGARBEZOImageImgIsland;
        private GameObject mBtnRoot;
        #endregion
        /// <summary>
        /// 1-based position of this cell on the board. It is compared with the treasure index and
        /// is used to pick the island config.
        /// </summary>
        private int mIndex;

        private int mTreasureIndex;

        /// <summary>
        /// Server state for this island. It may be null, in which case the level reads as 1 and the
        /// experience as 0.
        /// </summary>
        private alteria.ActivityVoyageLandInfo mIslandInfo;

        private long mActivityId;
        private int mContentId;
        private bool mShowDownArrow;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(long activityId, int index, int treasureIndex, alteria.ActivityVoyageLandInfo islandInfo)
        {
            mActivityId = activityId;
            mIndex = index;
            mTreasureIndex = treasureIndex;
            mIslandInfo = islandInfo;
            // Cached so RefreshExpInfo can resolve the island config id when events arrive later,
            // without another lookup.
            mContentId = G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityVoyageTreasureIndex,
                OnRefreshActivityVoyageTreasureIndex, this);
            EventMgr.I.RegisterEvent<long, int, alteria.ActivityVoyageLandInfo>(TEventType.OnRefreshActivityVoyageIsLandInfo,
                OnRefreshActivityVoyageIsLandInfo, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();

            // Nothing is drawn until the activity has voyage data, so an early bind leaves the
            // cell as it was.
            if (activityMeta.GetActivityData(mActivityId)?.voyageData == null)
            {
                return;
            }

            var cfg = GameCommon.Cfg.CActvVoyage.I(activityMeta.GetContentId(mActivityId));
            // The index is 1-based: with 5 islands in the group, index 5 reads Vals[4] and index 6
            // stops here.
            if (!GameCommon.Cfg.CActvVoyageIsland.Instance.Group2Ids.TryGetValue(cfg.IslandGroup, out var islandGroup) ||
                islandGroup.Vals.Count < mIndex)
            {
                return;
            }

            var islandCfg = GameCommon.Cfg.CActvVoyageIsland.I(islandGroup.Vals[mIndex - 1]);
            if (islandCfg == null)
            {
                return;
            }

            RefreshBoxItem();
            RefreshExpInfo();
        }

        private void RefreshBoxItem()
        {
            // The box marker shows only on the cell whose index equals the treasure index; for
            // example, treasure index 3 lights only cell 3.
            mGoBoxItem.SetActive(mTreasureIndex == mIndex);
        }

        private void RefreshExpInfo()
        {
            var islandCfg =
                GameCommon.Cfg.CActvVoyageIsland.I(
                    GameCommon.Activity.ActivityUtils.GetActvVoyageIsLandCfgId(mContentId, mIndex));
            if (islandCfg == null)
            {
                return;
            }
            
            int eventGroup = islandCfg.EventGroupID;
            // Island types in the level-up set use the island's level, or 1 when there is no info
            // yet. Every other type looks up its event group at level 0.
            int eventLevel =
                GameCommon.Const.ActivityConst.ACTIVITY_VOYAGE_CAN_LEVEL_UP_LAND_TYPE.Contains(islandCfg.IslandType)
                    ? mIslandInfo?.level ?? 1
                    : 0;
            int eventId =
                GameCommon.Activity.ActivityUtils.GetActvVoyageEventGroupFirstId(eventGroup,
                    eventLevel);

            var eventCfg = GameCommon.Cfg.CActvVoyageEvent.I(eventId);
            // A missing event config passes an empty display key.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgIsland,
                eventCfg?.DKImg ?? "");

            bool showLv =
                GameCommon.Const.ActivityConst.ACTIVITY_VOYAGE_CAN_LEVEL_UP_LAND_TYPE.Contains(islandCfg.IslandType);
            // Islands that cannot level up hide the badge and skip the bar below.
            mGoLv.SetActive(showLv);
            if (!showLv)
            {
                return;
            }

            if (!GameCommon.Cfg.CActvVoyageLevel.Instance.Group2Exp.TryGetValue(islandCfg.ExpGroup, out var expGroup))
            {
                return;
            }

            // The bar fills as experience over the group's value for the current level. For
            // example, exp 30 at a level whose entry is 120 gives 0.25.
            mSliderTimeSlider.value = (mIslandInfo?.exp ?? 0) * 1.0f /
                                      expGroup.Vals.GetValueOrDefault(mIslandInfo?.level ?? 1, int.MinValue);
            mGARBEZOTextTxtLv.text = (mIslandInfo?.level ?? 1).ToString();
        }

        public void OnRefreshActivityVoyageTreasureIndex(long activityId, int treasureIndex)
        {
            if (mActivityId != activityId)
            {
                return;
            }

            mTreasureIndex = treasureIndex;
            RefreshBoxItem();
        }

        public void OnRefreshActivityVoyageIsLandInfo(long activityId, int index, alteria.ActivityVoyageLandInfo islandInfo)
        {
            if (mActivityId != activityId || mIndex != index)
            {
                return;
            }

            // The levels are compared before the new info is stored, because the stored level is
            // overwritten next. When no info was held, the old level counts as 1, so a first
            // update at level 1 plays nothing.
            if ((mIslandInfo?.level ?? 1) != islandInfo.level)
            {
                PlayUIParticle();
            }

            mIslandInfo = islandInfo;
            RefreshExpInfo();
        }

        public void PlayUIParticle()
        {
            mGoEffect.Reactivate();
        }

        private void OnBtnRootTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIActvGridBubble>(new UIActvGridBubbleData()
            {
                ActivityId = mActivityId,
                IslandIndex = mIndex,
                rectTransform = go.transform as RectTransform
            });
        }

        private void OnAutoLoad()
        {
            mGoBoxItem = mGo.FindByFullPath("root/BoxItem");
            mGoLv = mGo.FindByFullPath("root/Lv");
            mGoEffect = mGo.FindByFullPath("root/Effect");
            mSliderTimeSlider = mGo.GetComponent<Slider>("root/Lv/TimeSlider");
            mGARBEZOTextTxtLv = mGo.GetComponent<GARBEZOText>("root/Lv/txt_lv");
            mGARBEZOImageImgIsland = mGo.GetComponent<GARBEZOImage>("root/Img_Island");
            mBtnRoot = mGo.FindByFullPath("root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRoot, OnBtnRootTrigger, false);
        }
    }
}
