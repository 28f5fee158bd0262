/*
 * Shows a building's hero head icon, and optionally a required worker level that turns red when
 * the building's current level is lower. SetData(id) shows only the icon and hides the level,
 * while SetData(id, level) stores the level and shows it; both calls redraw through RefreshView.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Logic;

namespace UI
{
    public class UIWorkerItem : UIWidget
    {
        private GARBEZOImage mImageIcon; //图标
        private GARBEZOText mTextLevel; //工人等级
        private GARBEZOImage mImageBg; //背景碎图
        private int mBuildingID = 0; //建筑ID
        private long mLevel = 0; //工人等级

        /// <summary>
        /// Localization key whose format is filled with mLevel.
        /// </summary>
        private const string mKeyXLevel = "Text_Workers_Level";

        /// <summary>
        /// 基础属性
        /// </summary>
        public UIWorkerItem() { }
        public UIWorkerItem(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        #region 内部函数

        private void OnAutoLoad()
        {
            mImageIcon = GameObject.GetComponent<GARBEZOImage>("WorkerIcon/Img");
            mTextLevel = GameObject.GetComponent<GARBEZOText>("WorkerIcon/Level");
            mImageBg = GameObject.GetComponent<GARBEZOImage>("WorkerIcon/Bg");
        }
        #endregion

        #region 界面基础函数-生命周期

        /// <summary>
        /// 加载
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// 设置图标数据
        /// </summary>
        /// <param name="id"></param>
        public void SetData(int id)
        {
            // Any level from an earlier SetData call stays in mLevel, but its text is hidden.
            mBuildingID = id;
            RefreshView();
        }

        /// <summary>
        /// 设置图标数据
        /// </summary>
        /// <param name="id">建筑Id</param>
        /// <param name="level">等级</param>
        public void SetData(int id, long level)
        {
            mBuildingID = id;
            mLevel = level;
            RefreshView(true);
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="showLevel">显示等级</param>
        private void RefreshView(bool showLevel = false)
        {
            CBuildingCfg buildingConfig = CBuilding.I(mBuildingID);
            // The icon is the head icon of the hero named in the building's config.
            UIHelper.SetImageWithDisplayKey(mImageIcon, CHero.I(buildingConfig.HeroID).DKHeadIcon);

            // The level text node is optional; without it, only the icon is set.
            if (mTextLevel != null)
            {
                mTextLevel.gameObject.SetActive(showLevel);

                // The text is written even when the level is hidden.
                mTextLevel.text = LocalizationMgr.Format(mKeyXLevel, mLevel);

                long heroLevel = G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(mBuildingID);
                // For example, with a building level of 3 and a required level of 5 the text turns
                // red; at 5 or above it turns white.
                if (heroLevel < mLevel)
                {
                    UIHelper.SetColorToRed(mTextLevel);
                }
                else
                {
                    UIHelper.SetColorToWhite(mTextLevel);
                }
            }
        }

        #endregion 界面基础函数-生命周期
    }
}
