/*
 * Shows a troop's heroes and soldiers in one widget. Each of the three Refresh overloads turns its
 * hero source into a shared list of HeroShowData and its soldier dictionaries into a shared list
 * of UISoldierShowData. The first hero goes to a fixed captain unit and the rest fill a scrolled
 * list, whose controller calls RefreshHeroBar for each row it draws; the soldier list works the
 * same way through RefreshSoldierBar. OnLoad must run before any Refresh, because it finds the
 * child objects and registers both row callbacks. UITroopSoldierItem draws one soldier row.
 */
using alteria;
using GameCommon.Cfg;
using System.Linq;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UITroopMember : UIWidget
    {
        #region 界面组件定义

        private GameObject mGoHeroRoot;                           // 英雄列表
        private GameObject mLeaderHero;                           // 指挥官英雄模板

        private GameObject mGoUITroopSoldierGroup;                // 部队列表

        /// <summary>
        /// Scrolled list for every hero after the first; its row index is one less than the
        /// matching index in mHeroDatas.
        /// </summary>
        private ChildGroupController mGroupControllerHero;        // 用于英雄列表滚动的ChildGroup代码
        private ChildGroupController mTroopSoldierGroup;          // 用于英雄士兵列表滚动的ChildGroup代码

        /// <summary>
        /// Built from mLeaderHero in OnLoad; RefreshHeroInfo makes it show mHeroDatas[0], or a
        /// blank portrait when the list is empty.
        /// </summary>
        private UIHeroSquareUnit mLeaderUnit;                     // 指挥官英雄单元
        #endregion

        /// <summary>
        /// Rebuilt by each Refresh overload and read by RefreshHeroBar whenever the controller
        /// draws a row, so it must match the child count set in RefreshHeroInfo.
        /// </summary>
        private List<HeroShowData> mHeroDatas = new List<HeroShowData>();  // 显示的英雄数据类型
        /// <summary>
        /// A flat copy of the hero fields the square unit needs, so the three input types can share
        /// one display path.
        /// </summary>
        private struct HeroShowData
        {
            public long id;
            public int heroCfgID;
            public int level;
            public int star;
            public int step;
            public int dressID;
        }

        /// <summary>
        /// Passed to UISoldierShowData.TranslateShowData and then indexed by RefreshSoldierBar.
        /// </summary>
        private List<UISoldierShowData> mSoldierShowDatas = new List<UISoldierShowData>();    // 显示的士兵数据类型

        /// <summary>
        /// Star flag passed to each hero unit; RefreshHeroInfo sets it, so rows drawn later by
        /// scrolling reuse the value from the last call.
        /// </summary>
        bool mIsShowStart = true;             // 显示星星


        #region 初始化
        public UITroopMember() { }
        public UITroopMember(GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Looks up each child by its path under the root; OnLoad needs these fields set before it
        /// registers the list callbacks.
        /// </summary>
        void OnAutoLoad()
        {
            mGoHeroRoot = mGo.FindByFullPath("HeroRoot");
            mLeaderHero = mGo.FindByFullPath("HeroRoot/Group/Captain/HeroSquareTemplate");

            mGoUITroopSoldierGroup = mGo.FindByFullPath("UITroopSoldierGroup");
            mGroupControllerHero = mGo.GetComponent<ChildGroupController>("HeroRoot/Group/HeroPage");
            mTroopSoldierGroup = mGo.GetComponent<ChildGroupController>("UITroopSoldierGroup");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Row callbacks are registered once here; each later refresh only changes the child
            // count.
            mGroupControllerHero.AddRefreshBarEvent<UIHeroSquareUnit>(RefreshHeroBar);
            mTroopSoldierGroup.AddRefreshBarEvent<UITroopSoldierItem>(RefreshSoldierBar);
            mLeaderUnit = new UIHeroSquareUnit(mLeaderHero);
        }
        #endregion

        #region 数据传入

        #region 传入英雄ID：（传入ID）放在最下面

        /// <summary>
        /// 传入含英雄队伍类型的结构数据
        /// </summary>
        /// <param name="data"></param>
        public void Refresh(TroopInfoData data)
        {
            // Forwards the four fields of the troop data to the ID-based overload.
            Refresh(data.soldiers, data.minorHurtSoldiers, data.heroIDs, data.heroDatas);
        }
        /// <summary>
        /// TroopInfoData传入
        /// </summary>
        /// <param name="mSoldiers">士兵数据</param>
        /// <param name="minorHurtSoldiers">轻伤士兵数据</param>
        /// <param name="heroIDs">英雄ID数据</param>
        /// <param name="heroDatas">英雄数据</param>
        public void Refresh(IReadOnlyDictionary<int, int> mSoldiers, Dictionary<int, int> minorHurtSoldiers, List<long> heroIDs = null,
            Dictionary<long, MapHeroData> heroDatas = null)
        {
            // The hero area is shown whenever IDs are given, but heroes are rebuilt only when both
            // heroIDs and heroDatas are given.
            mGoHeroRoot.SetActive(heroIDs != null);

            RefreshSoldierInfo(mSoldiers, minorHurtSoldiers);

            if (heroIDs != null && heroDatas != null)
            {
                mHeroDatas.Clear();
                foreach (var heroId in heroIDs)
                {
                    // IDs missing from heroDatas are skipped, and order follows heroIDs, which
                    // decides the captain; for IDs [7, 9, 4] with 9 missing, 7 is captain and 4
                    // fills the only list row.
                    var data = heroDatas.GetValueOrDefault(heroId);

                    if (data != null)
                    {
                        mHeroDatas.Add(new HeroShowData()
                        {
                            heroCfgID = data.cfgID,
                            level = data.level,
                            star = data.starLevel,
                            step = data.starStep,
                            dressID = data.DressID,
                        });
                    }
                }

                RefreshHeroInfo(mHeroDatas);
            }
        }

        /// <summary>
        /// MapStarteamResult传入
        /// </summary>
        /// <param name="mSoldiers">士兵数据</param>
        /// <param name="minorHurtSoldiers">轻伤士兵数据</param>
        /// <param name="heroDatas">英雄数据</param>
        public void Refresh(Dictionary<int, int> mSoldiers, Dictionary<int, int> minorHurtSoldiers, List<MapHeroData> heroDatas)
        {
            // Here a null list hides the hero area and leaves the previous hero data in place.
            mGoHeroRoot.SetActive(heroDatas != null);

            RefreshSoldierInfo(mSoldiers, minorHurtSoldiers);

            if (heroDatas != null)
            {
                mHeroDatas.Clear();
                foreach (var heroData in heroDatas)
                {
                    mHeroDatas.Add(new HeroShowData()
                    {
                        heroCfgID = heroData.cfgID,
                        level = heroData.level,
                        star = heroData.starLevel,
                        step = heroData.starStep,
                        dressID = heroData.dressCfgID,
                    });
                }

                RefreshHeroInfo(mHeroDatas);
            }
        }

        /// <summary>
        /// 通用士兵数据传入
        /// </summary>
        /// <param name="mSoldiers">士兵数据</param>
        /// <param name="minorHurtSoldiers">轻伤士兵数据</param>
        /// <param name="heroDatas">英雄数据</param>
        public void Refresh(Dictionary<int, int> mSoldiers, Dictionary<int, int> minorHurtSoldiers, List<HeroData> heroDatas, bool showStart = true)
        {
            // Same as the MapHeroData overload, but the caller can also turn star display off.
            mGoHeroRoot.SetActive(heroDatas != null);

            RefreshSoldierInfo(mSoldiers, minorHurtSoldiers);

            if (heroDatas != null)
            {
                mHeroDatas.Clear();
                foreach (var heroData in heroDatas)
                {
                    mHeroDatas.Add(new HeroShowData()
                    {
                        heroCfgID = heroData.cfgID,
                        level = heroData.level,
                        star = heroData.starLevel,
                        step = heroData.starStep,
                        dressID = heroData.dressCfgID,
                    });
                }

                RefreshHeroInfo(mHeroDatas, showStart);
            }
        }
        #endregion

        #endregion
        #region 界面显示

        //Hero第1个在指挥官单元处理，后面的走RefreshBar更新
        void RefreshHeroBar(int index, UIHeroSquareUnit unit)
        {
            // Rows are offset by one because mHeroDatas[0] belongs to the captain; with 4 heroes
            // the controller asks for rows 0 to 2, which map to entries 1 to 3. A row past that
            // range is left unchanged.
            if (index + 1 >= mHeroDatas.Count)
            {
                return;
            }

            var heroData = mHeroDatas[(index + 1)];
            unit.RefreshHero(heroData.heroCfgID, heroData.level, heroData.star, heroData.step, true, mIsShowStart, true, false, heroData.dressID);
        }

        void RefreshHeroInfo(List<HeroShowData> heroDatas, bool showStart = true)
        {
            // Stored before the units refresh, so rows drawn later by scrolling use the same flag.
            mIsShowStart = showStart;
            // The callers pass mHeroDatas itself, so this keeps the same list.
            mHeroDatas = heroDatas;

            // An empty list shows a blank captain with the star flag forced on and no scrolled
            // rows.
            if (mHeroDatas.Count <= 0)
            {
                mLeaderUnit.RefreshHero(0, 0, 0, 0, false, true, true, false, 0);     // 显示空白头像
                mGroupControllerHero.RefreshChildCount(0);

                return;
            }

            var heroData = mHeroDatas.First();
            mLeaderUnit.RefreshHero(heroData.heroCfgID, heroData.level, heroData.star, heroData.step, true, mIsShowStart, true, false, heroData.dressID);
            // One less than the count, because the first hero already sits in the captain slot.
            mGroupControllerHero.RefreshChildCount(mHeroDatas.Count - 1);
        }

        void RefreshSoldierInfo(IReadOnlyDictionary<int, int> soldiers, Dictionary<int, int> minorHurtSoldiers)
        {
            // The shared list is passed in and its count then sets the child count, so
            // RefreshSoldierBar indexes the same list.
            UISoldierShowData.TranslateShowData(soldiers, minorHurtSoldiers, mSoldierShowDatas);
            mTroopSoldierGroup.RefreshChildCount(mSoldierShowDatas.Count);
        }

        void RefreshSoldierBar(int index, UITroopSoldierItem unit)
        {
            var soldierData = mSoldierShowDatas[index];
            // The row shows the minor-hurt marker from the entry's isMinorHurt flag.
            unit.Refresh(soldierData.soldierID, soldierData.soldierNum, soldierData.isMinorHurt);
        }

        public void SetSoliderVisible(bool bVisible)
        {
            // Shows or hides only the soldier list; the hero area is set by the Refresh overloads.
            mGoUITroopSoldierGroup.SetActive(bVisible);
        }
        #endregion
    }

    /// <summary>
    /// 带轻伤的士兵单条
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Map/UITroopSoldierItem.prefab")]
    public class UITroopSoldierItem : UIWidget
    {
        #region 属性定义
        private GameObject mGoHurt;
        private GARBEZO.UI.GARBEZOImage mGARBEZOImageAtkIcon;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTextName;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTextNum;
        #endregion

        #region 初始化
        public UITroopSoldierItem() { }
        public UITroopSoldierItem(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoHurt = mGo.FindByFullPath("Hurt");
            mGARBEZOImageAtkIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("AtkIcon");
            mGARBEZOTextTextName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("TextName");
            mGARBEZOTextTextNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("TextNum");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #endregion

        #region 数据显示

        /// <summary>
        /// 界面显示
        /// </summary>
        /// <param name="cfgID">兵种配置ID</param>
        /// <param name="num">数量</param>
        public void Refresh(int cfgID, int num, bool isMinorHurt = false)
        {
            // When the soldier config is missing nothing is set, so the row keeps whatever it
            // showed before.
            var cfgSoldier = CSoldier.I(cfgID);
            if (cfgSoldier != null)
            {
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageAtkIcon, cfgSoldier.DKHeadIcon);
                mGARBEZOTextTextName.text = cfgSoldier.Name;
                mGARBEZOTextTextNum.text = UIHelper.ThreeDigitsCommaSeparated(num);
                mGoHurt.SetActive(isMinorHurt);
            }
        }
        #endregion
    }
}
