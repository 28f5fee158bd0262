/*
 * Builds GvG sign-up troop data over a set of troop ids, each tied to a direction. The constructor
 * sorts the ids ascending and selects the troop whose direction matches the requested one, or else
 * the lowest id. Selecting a troop updates Dir and derives Slot from the troop id. If a sign-up
 * record exists, it also fills the ship and heroes from it. Occupancy checks and default hero
 * generation read the GvG records of the selected troop, and confirming sends slot, direction,
 * lineup and current power.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using Utils;

namespace UI
{
    public class UITroopCreateDataActivityGvG : UITroopCreateDataActivity
    {
        public GvGDir Dir { get; private set; }

        public int Slot { get; set; }

        public List<long> TroopIds { get; private set; }

        public Dictionary<long, GvGDir> TroopDirs { get; private set; }

        public override bool IncludeCanTryOutHero => false;

        public override HeroRecommendSceneType RecommendSceneType => HeroRecommendSceneType.GvG;

        public override bool ShowTroopRoad => TroopIds.Count > 0;

        public long SelectTroopId { get; set; }

        public override bool IsNeedCheckHeroInTroop => true;

        public UITroopCreateDataActivityGvG(long activityId, GvGDir dir, Dictionary<long, GvGDir> troopDirs)
            : base(activityId)
        {
            Dir = dir;
            TroopDirs = troopDirs;

            // Sorting makes TroopIds[0] the smallest id, which becomes the fallback selection.
            var troopIds = TroopDirs.Keys.ToList();
            troopIds.Sort();
            TroopIds = troopIds;

            // If several troops share Dir, the first one met in dictionary enumeration order is
            // selected.
            foreach (var kvp in TroopDirs)
            {
                if (kvp.Value == Dir)
                {
                    SetSelectTroopId(kvp.Key);
                    // IsCompleteDataGenerate is set only when a troop was selected; an empty
                    // troopDirs leaves it untouched and makes ShowTroopRoad false.
                    IsCompleteDataGenerate = true;
                    return;
                }
            }

            if (TroopIds.Count > 0)
            {
                SetSelectTroopId(TroopIds[0]);
                IsCompleteDataGenerate = true;
            }
        }

        public void SetSelectTroopId(long troopId)
        {
            // An id outside TroopIds is ignored, and selection, Dir and Slot stay as they were.
            if (!TroopIds.Contains(troopId))
                return;

            SelectTroopId = troopId;

            Dir = TroopDirs[SelectTroopId];

            Slot = GvGUtils.GenGvGTroopSlot(troopId);

            GvGTroopInfo gvGTroopInfo = G.Player.GetMeta<ActivityMeta>().GetGvGSignTroopInfo(ActivityID, troopId);
            // Without a saved record, ship and heroes are not filled, but SelectTroopId, Dir and
            // Slot have already changed.
            if (gvGTroopInfo?.troopInfoData == null)
                return;

            Fill(gvGTroopInfo.troopInfoData.ship.ID, gvGTroopInfo.troopInfoData.heroIDs);
        }

        public override TroopBattleType GetTroopBattleType()
        {
            return TroopBattleType.GvGAttack;
        }

        public override bool SureCreateTroop(bool tips)
        {
            var selectHeroIDs = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();

            ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
            // Power is taken from the lineup at confirm time and sent with the sign-up request.
            var power = CurPower();
            var ret = meta.ReqGvGActivityPlayerSign(ActivityID, Slot, Dir, CurSelectShipID, selectHeroIDs,
                SelectSoldiers, power);
            UIHelper.CheckErrorCode(ret, tips);

            return ret == ErrCodeCommon.ErrCodeSuccess;
        }

        public override bool CheckHeroIsInTroop(long heroId)
        {
            // Occupancy is checked within this activity against the currently selected troop id.
            return G.Player.GetMeta<ActivityMeta>().CheckGvGHeroInTroop(ActivityID, heroId, SelectTroopId);
        }

        public override bool CheckShipIsInTroop(long shipId)
        {
            return G.Player.GetMeta<ActivityMeta>().CheckGvGShipInTroop(ActivityID, shipId, SelectTroopId);
        }

        public override void GenerateSelectHeroIDs()
        {
            // The saved heroes of the selected troop take priority; base generation runs when
            // there are no troops or no saved record.
            if(TroopIds.Count > 0)
            {
                var selectTroopId = SelectTroopId;
                GvGTroopInfo gvGTroopInfo = G.Player.GetMeta<ActivityMeta>().GetGvGSignTroopInfo(ActivityID, selectTroopId);
                if (gvGTroopInfo?.troopInfoData != null)
                {
                    var heroIds = new List<long>();
                    heroIds.AddRange(gvGTroopInfo.troopInfoData.heroIDs);
                    SetSelectHeroIDs(heroIds);

                    return;
                }
            }
            base.GenerateSelectHeroIDs();
        }
    }
}
