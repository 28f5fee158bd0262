/*
 * Troop-creation data for a route identified by RouteCfgID, driven by the cfg that CRoute.I
 * returns for it. Heroes are picked by strongest power. Soldiers are filled from the cfg's
 * Soldiers up to the capacity, which is either the selected ship's troop capacity or the cfg's
 * soldier total depending on RouteUtils.UseTroopCapacity. No hero or ship counts as already in a
 * troop, and SureCreateTroop submits through RouteMeta.ReqSetRouteTroop.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Utils;

namespace UI
{
    public class UITroopCreateDataRoute : UITroopCreateData
    {
        public override HeroNumType FillHeroType { get; set; } = HeroNumType.Num;
        public UITroopCreateDataRoute(int cfgId)
        {
            RouteCfgID = cfgId;
        }

        public int RouteCfgID { get; }

        public override bool NeedRecruit => true;

        public override bool NeedOneKey => false;

        /// <summary>
        /// 部队中英雄限制兵种类型
        /// </summary>
        public override int LimitHeroSoldierType
        {
            get { return RouteUtils.LimitHeroSoldierType(RouteCfgID); }
        }

        /// <summary>
        /// 是否使用赛季属性
        /// </summary>
        public override bool UseSeasonNumeric => false;

        /// <summary>
        /// 是否检查英雄重复
        /// </summary>
        public override bool IsNeedCheckHeroInTroop => false;

        /// <summary>
        /// 航路是否需要座驾
        /// </summary>
        public override bool NeedShip
        {
            get
            {
                var cfg = CRoute.I(RouteCfgID);
                if (cfg != null)
                {
                    var type = cfg.Type;
                    // Only energy and RouteTypkRelic types need a ship; a null cfg needs none.
                    if (type is (int)RouteType.RouteTypeEnergy or (int)RouteType.RouteTypkRelic)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        public override TroopBattleType GetTroopBattleType()
        {
            return TroopBattleType.Route;
        }
        public override int GetMaxHeroNum(int shipId)
        {
            return RouteUtils.GetRouteHeroNum(RouteCfgID, shipId);
        }

        /// <summary>
        /// Always false, so hero selection, including GenerateSelectHeroIDs which passes this as
        /// its filter, never excludes a hero for being in another troop.
        /// </summary>
        public override bool CheckHeroIsInTroop(long heroId)
        {
            return false;
        }

        /// <summary>
        /// 此项检查与服务器数据有关
        /// </summary>
        /// <param name="shipId"></param>
        /// <returns></returns>
        public override bool CheckShipIsInTroop(long shipId)
        {
            return false;
        }

        public override void GenerateSelectHeroIDs()
        {
            var selectHeroIDs = new List<long>();
            var curHeroNum = GetCurHeroNum(CurSelectShipID);
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            // With no hero slots for the current ship, the selection is set empty.
            if (curHeroNum > 0)
            {
                var cfg = CRoute.I(RouteCfgID);
                //选择策略:最强战力
                (var heroList, var curPowerList) = heroMeta.GetStrongestHeroInfos(curHeroNum, RecommendSceneType, selectHeroIDs, cfg.SoldierType, CheckHeroIsInTroop);

                // With a soldier-type limit, strongest heroes of another type are dropped without
                // replacement, so fewer than curHeroNum heroes may be selected.
                if (RouteUtils.LimitHeroSoldierType(RouteCfgID) > 0)
                {
                    foreach (var id in heroList)
                    {
                        if (heroMeta.GetHeroWithID(id).SoldierType == cfg.SoldierType)
                        {
                            selectHeroIDs.Add(id);
                        }
                    }
                }
                else
                {
                    selectHeroIDs.AddRange(heroList);
                }
            }
            SetSelectHeroIDs(selectHeroIDs);
        }

        public override void GenerateSelectSoldiers(int lastSoldierCapacity = 0, bool reselect = false)
        {
            var curTroopCapacity = CurTroopCapacity();
            SelectSoldiers.Clear();
            CanSelectSoldierIDs.Clear();
            var cfg = CRoute.I(RouteCfgID);
            CanSelectSoldierIDs.AddRange(cfg.Soldiers.Keys);
            //航路可以用与所有船的最大载重算出兵力
            if (RouteUtils.UseTroopCapacity(RouteCfgID))
            {
                // Here capacity becomes the ship's troop capacity, the same value CurTroopCapacity
                // returns in this case.
                curTroopCapacity = (int)G.Player.GetMeta<ShipMeta>().GetShipTroopCapacity(CurSelectShipID);
            }
            var realSum = 0;
            // Soldiers are filled greedily in the order cfg.Soldiers enumerates. Capacity 1000
            // with supplies A 600 then B 700 gives A 600 and B 400, then stops.
            foreach (var supply in cfg.Soldiers)
            {
                var canSum = curTroopCapacity - realSum;
                var newAdd = System.Math.Min(supply.Value, canSum);
                SelectSoldiers[supply.Key] = newAdd;
                realSum += newAdd;
                if (realSum >= curTroopCapacity)
                {
                    break;
                }
            }
            // The selectable IDs are all soldiers in cfg.Soldiers, then grouped by type.
            GenerateCanSelectSoldierIDsByType(CanSelectSoldierIDs, CanSelectSoldierIDsByType);
        }

        /// <summary>
        /// Capacity is the ship's when UseTroopCapacity holds; otherwise it is the cfg's soldier
        /// total.
        /// </summary>
        public override int CurTroopCapacity()
        {
            if (RouteUtils.UseTroopCapacity(RouteCfgID))
            {
                return (int)G.Player.GetMeta<ShipMeta>().GetShipTroopCapacity(CurSelectShipID);
            }
            return CRoute.I(RouteCfgID).Soldiers.Sum(v => v.Value);
        }

        public override int GetSoldierCount(int soldierID)
        {
            // Counts come from cfg.Soldiers, with 0 for soldiers it lacks.
            return CRoute.I(RouteCfgID).Soldiers.GetValueOrDefault(soldierID, 0);
        }

        /// <summary>
        /// 是否包含额外属性
        /// </summary>
        /// <returns></returns>
        public override bool IncludeOtherNumeric
        {
            get
            {
                return RouteUtils.GetUseOtherNumeric(RouteCfgID);
            }
        }

        /// <summary>
        /// The reverse of CurTroopCapacity: with UseTroopCapacity the maximum is the cfg's soldier
        /// total; otherwise it is the base maximum.
        /// </summary>
        public override int MaxTroopCapacity()
        {
            if (RouteUtils.UseTroopCapacity(RouteCfgID))
            {
                return CRoute.I(RouteCfgID).Soldiers.Sum(v => v.Value);
            }
            return base.MaxTroopCapacity();
        }

        public override bool SureCreateTroop(bool tips)
        {
            // Only positive hero IDs are sent, and the method returns true only for
            // ErrCodeSuccess.
            var heroIds = new List<long>(SelectHeroIDs.Values.Where(heroID => heroID > 0));
            var errorCode = G.Player.GetMeta<RouteMeta>().ReqSetRouteTroop(RouteCfgID, CurSelectShipID, heroIds, SelectSoldiers);
            UIHelper.CheckErrorCode(errorCode, tips);
            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
