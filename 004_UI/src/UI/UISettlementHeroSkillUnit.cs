/*
 * Shows one skill row in the fight settlement panel: how often the skill triggered, its
 * description and a square icon for the unit that triggered it. OnLoad must run before Refresh,
 * because it builds the square unit that Refresh updates.
 */
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(typeof(UIFightSettlementPanel), "Root/Settlement/Group/Skill/Loop Vertical Scroll Rect/Viewport/Content/Item/Hero/Content/UISettlementHeroSkillUnit")]
    public class UISettlementHeroSkillUnit : UIWidget
    {
        /// <param name="skillID">技能ID</param>
        /// <param name="triggerCount">触发次数</param>
        /// <param name="desc">描述</param>
        /// <param name="mapUnitData">触发的英雄信息</param>
        public void Refresh(int skillID, long triggerCount, string desc, alteria.ReplayFightInfo.ReplayMapUnitData mapUnitData)
        {
            // 设置技能次数
            mGARBEZOTextSkillNum.text = triggerCount == 0 ? "Text_Hero_Skill_Null" : LocalizationMgr.Format("Text_Hero_Skill_Use_Count", triggerCount);
            // 技能描述
            mGARBEZOTextSkillDesc.text = desc;

            #region 英雄更新
            // Hero data takes priority. The unitType 6 branch is used only when there is no hero
            // data and typeId is nonzero, and any other case hides the square.
            if (mapUnitData is not null)
            {
                // 更新英雄方顶
                if (mapUnitData.mapHeroData is not null)
                {
                    mUIHeroSquareUnit.RefreshHero(heroCfgID: mapUnitData.mapHeroData.cfgID, dressID: mapUnitData.mapHeroData.dressCfgID);
                }
                // 更新怪物方顶
                else if (mapUnitData.unitType == 6 && mapUnitData.typeId != 0)
                {
                    mUIHeroSquareUnit.RefreshMonster(monsterCfgID: mapUnitData.typeId);
                }
                else
                {
                    // 都不是(理论上不会出现这种情况)隐藏方顶
                    mUIHeroSquareUnit.Hide();
                }
            }
            else
            {
                // 隐藏方顶
                mUIHeroSquareUnit.Hide();
            }
            #endregion
        }

        GameObject mGoHeroSquareTemplate;
        GARBEZOText mGARBEZOTextSkillDesc;
        GARBEZOText mGARBEZOTextSkillNum;
        UIHeroSquareUnit mUIHeroSquareUnit;

        #region 脚本工具生成的代码
        void OnAutoLoad()
        {
            mGoHeroSquareTemplate = mGo.FindByFullPath("HeroSquareTemplate");
            mGARBEZOTextSkillDesc = mGo.GetComponent<GARBEZOText>("SkillDesc");
            mGARBEZOTextSkillNum = mGo.GetComponent<GARBEZOText>("SkillNum");
        }
        #endregion

        public UISettlementHeroSkillUnit()
        { }

        public UISettlementHeroSkillUnit(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The square unit wraps the template node found in OnAutoLoad, so it exists only after
            // load.
            mUIHeroSquareUnit = new UIHeroSquareUnit(mGoHeroSquareTemplate);
        }
    }
}
