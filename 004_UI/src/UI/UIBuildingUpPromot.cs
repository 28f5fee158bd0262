/*
 * Bubble text for a building's discount. It compares the building score against three thresholds
 * in the discount config and shows the localized stage text for the highest threshold reached. It
 * also shows the score against the third threshold. Show(buildingID) stores the ID and refreshes,
 * and IsShow reports whether the GameObject is active so UIBuildingUpDiscount can toggle it.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 建筑升级折扣Tips子界面
    /// </summary>
    [UINodeDescribe(typeof(UIBuildingPopup), "Root/Dynamic/Animation/pageinfo/ContentNotMax/Cost/Discount/InfoPromot")]
    public class UIBuildingUpPromot : UIWidget
    {
        private int mBuildingID;
        
        /// <summary>
        /// Localization keys for stage texts 0 to 3. Only the stage 0 text is shown without
        /// arguments.
        /// </summary>
        private const string KEY_DISCOUNT_STAGE0 = "Text_Discount_stage0";
        private const string KEY_DISCOUNT_STAGE1 = "Text_Discount_stage1";
        private const string KEY_DISCOUNT_STAGE2 = "Text_Discount_stage2";
        private const string KEY_DISCOUNT_STAGE3 = "Text_Discount_stage3";
        private const string KEY_DISCOUNT_PROGRESS = "Text_Discount_Progress";
        
        private GARBEZOText mTextDiscount;
        private GARBEZOText mTextScore;
        private GARBEZOText mTextTips;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Reflects only this object's own active flag, not its parents'.
        /// </summary>
        public bool IsShow => GameObject.activeSelf;
        
        public void Show(int buildingID)
        {
            Show();
            mBuildingID = buildingID;
            RefreshView();
        }

        /// <summary>
        /// 刷新视图
        /// </summary>
        private void RefreshView()
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg cbuildingCfg = buildingMeta.GetBuildingCfg(mBuildingID);
            CBuildingDiscountCfg discountCfg = CBuildingDiscount.I(cbuildingCfg.Discount);
            int buildingScore = buildingMeta.GetBuildingScore(mBuildingID);
            // Thresholds are checked from the third downward, so the first match wins. With
            // thresholds 10, 50 and 120, a score of 60 picks stage 2, and a score below 10 falls
            // through to stage 0.
            if (buildingScore >= discountCfg.RequireScore3)
            {
                // Every stage text above 0 receives all three discount values, each formatted with
                // a percent sign.
                mTextDiscount.text = LocalizationMgr.Format(KEY_DISCOUNT_STAGE3, $"{discountCfg.Discount1}%",
                    $"{discountCfg.Discount2}%", $"{discountCfg.Discount3}%");
            }
            else if (buildingScore >= discountCfg.RequireScore2)
            {
                mTextDiscount.text = LocalizationMgr.Format(KEY_DISCOUNT_STAGE2, $"{discountCfg.Discount1}%",
                    $"{discountCfg.Discount2}%", $"{discountCfg.Discount3}%");
            }
            else if (buildingScore >= discountCfg.RequireScore1)
            {
                mTextDiscount.text = LocalizationMgr.Format(KEY_DISCOUNT_STAGE1, $"{discountCfg.Discount1}%",
                    $"{discountCfg.Discount2}%", $"{discountCfg.Discount3}%");
            }
            else
            {
                mTextDiscount.text = LocalizationMgr.Get(KEY_DISCOUNT_STAGE0);
            }

            // Progress text pairs the score with the third threshold, for example 60 and 120.
            mTextScore.text = LocalizationMgr.Format(KEY_DISCOUNT_PROGRESS, buildingScore, discountCfg.RequireScore3);
        }

        public UIBuildingUpPromot()
        {
        }

        public UIBuildingUpPromot(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextDiscount = mGo.GetComponent<GARBEZOText>("TxtDiscount");
            mTextScore = mGo.GetComponent<GARBEZOText>("TxtScore");
            mTextTips = mGo.GetComponent<GARBEZOText>("TxtTips");
        }
    }
}
