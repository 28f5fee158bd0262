/*
 * Prepares a troop for an activity's hero-upgrade route battle. The constructor uses the
 * activity's content id to load the route config. That config fixes both the unlocked and the
 * maximum hero count, and its featured hero cfg id is added to the recommendations. Default
 * generation puts the featured hero first if it is owned and not injured. It then fills the
 * remaining slots with the strongest heroes, filtered by the route's soldier type when the route
 * limits it. If the featured hero ends up selected, affixes from a strengthen entry keyed on its
 * star level and step are copied into ExtraData.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using Utils;

namespace UI
{
    public class UITroopCreateDataActivityHeroUpRoute : UITroopCreateDataRoute
    {
        private int mHeroUpRouteCfgID = 0;
        private int mHeroCfgID = 0;
        public long ActivityID { get; set; }
        public CActvHeroUpRouteCfg ActvHeroUpRouteCfg { get; set; }
        public UITroopCreateDataActivityHeroUpRoute(long activityId, int cfgId)
            : base(cfgId)
        {
            ActivityID = activityId;

            // Injured heroes are left out of automatic selection for this route.
            IncludeInInjured = false;

            ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
            var activityCfg = meta.GetActivityCfg(ActivityID);
            // A missing activity config yields content id 0, and the featured hero cfg id then
            // stays 0 and is not recommended.
            mHeroUpRouteCfgID = activityCfg?.ContentID ?? 0;
            ActvHeroUpRouteCfg = CActvHeroUpRoute.I(mHeroUpRouteCfgID);

            if (activityCfg != null)
            {
                mHeroCfgID = ActvHeroUpRouteCfg.HeroID;
                RecommendHeroCfgIds.Add(mHeroCfgID);
            }
        }

        public override alteria.TroopBattleType GetTroopBattleType()
        {
            return alteria.TroopBattleType.Route;
        }
        
        public override int GetUnlockHeroNum(int shipId)
        {
            return ActvHeroUpRouteCfg.HeroNum;
        }

        public override int GetMaxHeroNum(int shipId)
        {
            return ActvHeroUpRouteCfg.HeroNum;
        }

        public override void GenerateSelectHeroIDs()
        {
            var heroIds = new List<long>();

            // num is the target hero count, and the featured hero counts toward it.
            int num = GetCurHeroNum(CurSelectShipID);

            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            ActivityMeta aMeta = G.Player.GetMeta<ActivityMeta>();
            alteria.ActivityItem activityData = aMeta.GetActivityData(ActivityID);
            alteria.HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(mHeroCfgID);
            if (heroData != null)
            {
                if (!heroMeta.IsInjured(heroData.id))
                {
                    heroIds.Add(heroData.id);
                }
            }

            // Extra heroes are picked only when slots remain and the activity data exists.
            if (num > heroIds.Count && activityData != null)
            {
                // Creates heroUpRouteData on the activity data if it is missing.
                activityData.heroUpRouteData ??= new alteria.ActivityHeroUpRouteData();
                var routeCfg = CRoute.I(RouteCfgID);
                // Asks for as many heroes as slots remain; for example, num 5 with the featured
                // hero already held requests 4.
                var result = heroMeta.GetStrongestHeroInfos(num - heroIds.Count, RecommendSceneType, heroIds, routeCfg.SoldierType, CheckHeroIsInTroop, IncludeInInjured);
                // When the route limits soldier type, results of any other soldier type are
                // dropped, so fewer than num heroes may be selected.
                if(RouteUtils.LimitHeroSoldierType(RouteCfgID) > 0)
                {
                    foreach(var id in result.Item1)
                    {
                        var heroInfo = heroMeta.GetHeroWithID(id);
                        if(heroInfo.SoldierType == routeCfg.SoldierType)
                        {
                            heroIds.Add(id);
                        }
                    }
                }
                else
                {
                    heroIds.AddRange(result.Item1);  
                }            
            }

            SetSelectHeroIDs(heroIds);

            if (SelectHeroIDs.Count > 0 && heroData != null)
            {
                if (SelectHeroIDs.Values.Contains(heroData.id))
                {
                    mHeroCfgID = ActvHeroUpRouteCfg.HeroID;

                    // The key packs star level and step at six steps per level; level 3 step 2
                    // gives 20.
                    int calcKey = heroData.starLevel * 6 + heroData.starStep;

                    CHeroStrengthenCfg heroStrengthenCfg =
                        CHeroStrengthen.I(
                            ActivityHotfixUtils.GetActivityHeroUpRouteStrengthen(
                                ActvHeroUpRouteCfg.HeroStrengthenGroupID, calcKey));
                    if (heroStrengthenCfg != null)
                    {
                        // ExtraData is created on demand, and each affix overwrites any earlier
                        // value under the same key instead of adding to it.
                        ExtraData ??= new alteria.TroopCalcNumericExtraData();

                        foreach (var kv in heroStrengthenCfg.AffixInfos)
                        {
                            ExtraData.otherAffixInfos[kv.Key] = kv.Value;
                        }
                    }
                }
            }
        }

        public override bool SureCreateTroop(bool tips)
        {
            ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
            // A closed activity returns false without sending a request or showing a tip.
            if (!meta.CheckIsActivityOpen(ActivityID))
                return false;

            var selectHeroIDs = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();
            ErrorCode errorCode = meta.ReqSetActivityHeroUpRouteTroopReq(ActivityID, selectHeroIDs, SelectSoldiers);
            UIHelper.CheckErrorCode(errorCode, tips);

            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
