/*
 * Boss unit component: it restores its boss record from unit data, seeds a numeric attribute from
 * the monster config's power, writes the record back when the unit is serialized, and shows a
 * monster HUD while in the scene.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;

namespace Map
{
    public sealed class BossComp : UnitComp, IBattleUnitDead
    {
        BossUnitInfo mBossUnitInfo;

        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            // A missing boss record is replaced by an empty one, so GetUnitInfo never writes null
            // back.
            mBossUnitInfo = unitInfo.bossUnitInfo ?? new BossUnitInfo();

            var cfg = CUnitConfigMonster.I(unitInfo.typeID);
            // Without a monster config, the attribute is seeded with 0.
            var power = cfg?.Power ?? 0;
            if (Master.CreateFromDB)
            {
                _ = GetComponent<NumericComp>().HP;
            }

            GetComponent<NumericComp>().SetInitAttr(11L, power);
        }

        public override void GetUnitInfo(alteria.UnitInfo unitInfo, bool isPersistent = false)
        {
            base.GetUnitInfo(unitInfo, isPersistent);
            unitInfo.bossUnitInfo = mBossUnitInfo;
        }

        public override void EnterScene()
        {
            base.EnterScene();
            OnEnterScene();
        }

        public override void ExitScene()
        {
            OnExitScene();
            base.ExitScene();
        }

        public void OnUnitDead()
        {
        }

        #region 场景显示

        void OnEnterScene()
        {
            GetComponent<DisplayComp>().ShowHUD(UI.HudTypes.Monster);
        }

        void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
        }

        #endregion
    }
}
