/*
 * Drives one page of ten level slots, found as children Level1 to Level10 of the prefab. OnLoad
 * wraps each slot in a LevelItem. LevelItem forwards its data to a HeroUpRouteLevelItem
 * sub-widget. BindData turns a zero-based page index into level numbers and assigns them to the
 * slots in order.
 */
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/Activity/UIHeroUpRouteLevel.prefab")]
    public class UIHeroUpRouteLevel : UIWidget
    {
        #region BIND_MEMBER

        protected UnityEngine.GameObject mGoLevel1;

        /// <summary>
        /// Wrapper for one level slot. It holds the HeroUpRouteLevelItem widget found under the
        /// slot object.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UIHeroUpRouteLevel), "Level1")]
        private class LevelItem : UIWidget
        {
            protected HeroUpRouteLevelItem mHeroUpRouteLevelItem;
            protected UnityEngine.GameObject mGoHeroUpRouteLevelItem;

            protected override void OnLoad()
            {
                OnAutoLoad();
                mHeroUpRouteLevelItem = WidgetContainer.AddSingle<HeroUpRouteLevelItem>(mGoHeroUpRouteLevelItem);
            }

            #region Bind Variable
            public UnityEngine.GameObject GoHeroUpRouteLevelItem { get { return mGoHeroUpRouteLevelItem; } }
            #endregion
            #region Bind Internal
            private void OnAutoLoad()
            {
                mGoHeroUpRouteLevelItem = mGo.FindByFullPath("HeroUpRouteLevelItem");
            }
            #endregion
            public LevelItem()
            {
            }

            public LevelItem(UnityEngine.GameObject go)
            {
                GameObject = go;
            }

            public void BindData(long activityId, int level, int contentId)
            {
                mHeroUpRouteLevelItem.BindData(activityId, level, contentId);
            }
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Adds slots in the order Level1 to Level10, so list position 0 holds Level1. BindData
            // relies on exactly this order and count.
            for (int i = 0; i < 10; i++)
            {
                string levelPath = string.Format("Level{0}", i + 1);
                var goLevelItem = mGo.FindByFullPath(levelPath);
                mLevelItems.Add(new LevelItem(goLevelItem));
            }
        }

        #endregion BIND_MEMBER


        private List<LevelItem> mLevelItems = new List<LevelItem>();

        public UIHeroUpRouteLevel()
        {
        }

        public UIHeroUpRouteLevel(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Binds a run of ten consecutive levels. For example, index 2 gives startLevel 21 and
        /// endLevel 30, so level 21 goes to slot 0 and level 30 goes to slot 9.
        /// </summary>
        public void BindData(long activitId, int chapterInfoId, int index, int contentId)
        {
            int startLevel = index * 10 + 1;
            int endLevel = (index + 1) * 10;
            for (var i = startLevel; i <= endLevel; i++)
            {
                mLevelItems[i - startLevel].BindData(activitId, i, contentId);
            }
        }

        private void OnAutoLoad()
        {
            mGoLevel1 = mGo.FindByFullPath("Level1");
        }

    }
}
