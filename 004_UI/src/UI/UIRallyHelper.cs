/*
 * Static helpers around rally actions. One gives a flat distance from the player's city. One
 * blocks or confirms joining a monster that another rally already targets. One wraps an attack in
 * a protection-stage confirmation. Two look up rally info on defended buildings. Those lookups
 * return (null, 0) whenever nothing local can be read, and GetRallyInfo then asks UnionMeta to
 * pull defend troops instead.
 */
using GARBEZO;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using UnityEngine;
using Logic;
using Map;
using Const = GameCommon.Const;

namespace UI
{
    public class UIRallyHelper
    {
        public static int GetDistance(Vector3 position)
        {
            var cityPos = G.CityPosition;
            // Y is zeroed on both points so height is ignored; e.g. city (0, 5, 0) and position
            // (3, 0, 4) give 5, and the int cast truncates any fraction.
            cityPos.y = 0;
            position.y = 0;
            return (int)Vector3.Distance(cityPos, position);
        }

        public static bool CheckRallyMonster(long rallyUnitID, bool tips, System.Action sureEvent = null)
        {
            if (G.CurScene == null) 
                return false;
            
            // Rally troops already aimed at this unit; with none, sureEvent runs at once and the
            // result is true.
            var rallys = UnitHelper.FindRallyTroopByTarget(G.CurScene, rallyUnitID);
            if (rallys.Count > 0)
            {
                var hasSelf = false;
                // Only the first rally troop's TroopComp supplies the names in the prompt; the
                // loop below checks every troop for the player's own.
                var comp = rallys[0].GetComponent<TroopComp>();
                var id = G.PlayerID;
                foreach (var rally in rallys)
                {
                    if (rally.GetComponent<TroopComp>().PlayerID == id)
                    {
                        hasSelf = true;
                        break;
                    }
                }

                // The player already rallies this target: optionally show a tip and return false
                // without running sureEvent.
                if (hasSelf)
                {
                    if (tips)
                    {
                        UIHelper.PopTips("Text_Rally_Attack_Same_Monster");
                    }

                    return false;
                }

                if (comp != null)
                {                   
                    var monsterName =
                        LocalizationMgr.Get(CUnitConfigMonster.I(comp.TargetTypeID).Name); //目标怪物的名称
                    var unionWithPlayerName = UIHelper.GetUnionWithPlayerName(comp.UnionNickName, comp.PlayerName);
                    var tipsContent = LocalizationMgr.Format("Text_Rally_Attack_Monster_Tips", unionWithPlayerName, monsterName);

                    // sureEvent is handed to the message box rather than run here, so a true
                    // result means the action was either run or left to the player's confirmation.
                    UIHelper.ShowMsgBoxOptions(null,tipsContent,sureEvent);
                    return true;
                }

                return false;
            }

            sureEvent?.Invoke();

            return true;
        }
        
        public static void HandleProtectStageAttack(System.Action onConfirm)
        {
            // During the protection stage onConfirm runs only after the player confirms the
            // message box; otherwise it runs at once, and a null onConfirm is tolerated either
            // way.
            if (G.InProtectStage)
            {
                UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", "Text_protect_promotion",
                    () => { onConfirm?.Invoke(); });
            }
            else
            {
                onConfirm?.Invoke();
            }
        }

        public static (SpecialUnionWarRallyInfo, long) GetRallyInfo(int unitType,long unitId,EntityUnitMailBox mailBox)
        {
            // Only the CITY type and building troop types are served; any other type yields (null,
            // 0) without a request.
            if (unitType != Const.CUnitType.CITY &&
                !Const.CUnitType.BuildingTroopTypes.Contains(unitType))
            {
                return (null, 0);
            }

            // A city always triggers a defend troop pull request and returns (null, 0); nothing
            // city-specific is read here.
            if (unitType == Const.CUnitType.CITY)
            {
                G.Player.GetMeta<UnionMeta>().ReqPullDefendTroops(unitType,mailBox);
                return (null, 0);
            }
            var scene = G.GetScene(mailBox.sceneId);
            var unit = scene?.GetSystem<UnitSystem>().GetUnit(unitId);
            // When the scene is missing or the unit is not found in it, request defend troops
            // instead; a found unit is read through GetRallyInfoByUnit.
            if (unit == null)
            {
                G.Player.GetMeta<UnionMeta>().ReqPullDefendTroops(unitType,mailBox);
                return (null, 0);
            }

            return GetRallyInfoByUnit(unitType,unitId,mailBox);
        }


        public static (SpecialUnionWarRallyInfo, long) GetRallyInfoByUnit(int unitType, long unitId, EntityUnitMailBox mailBox)
        {
            // Repeats the type and unit checks without making any request; the long returned is
            // the building troop component's DefendUnionId, and a unit lacking
            // BuildingBattleTroopComp also yields (null, 0).
            if (!Const.CUnitType.BuildingTroopTypes.Contains(unitType))
            {
                return (null, 0);
            }
            var scene = G.GetScene(mailBox.sceneId);
            var unit = scene?.GetSystem<UnitSystem>().GetUnit(unitId);
            if (unit == null)
            {
                return (null, 0);
            }

            var troopComp = unit.GetComponent<BuildingBattleTroopComp>();
            if (troopComp != null)
            {
                return (troopComp.GetSpecialUnionWarRallyInfo(), troopComp.DefendUnionId);
            }
            return (null, 0);
        }
    }
}
