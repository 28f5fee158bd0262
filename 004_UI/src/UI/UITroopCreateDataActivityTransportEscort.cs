/*
 * Sets up an escort troop for one transport ship in an activity, chosen by index. Available
 * soldiers are the snapshot count minus those already committed to this activity's troops. Hero
 * and ship occupancy is checked against the activity's transport troops. Confirming requires the
 * activity to be open and sends the ship index with the lineup.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Const;
using Logic;

namespace UI
{
    public class UITroopCreateDataActivityTransportEscort : UITroopCreateDataActivity
    {
        private int mShipIndex { get; }

        public override bool ShowShipStatus => true;
        public override bool IsNeedCheckHeroInTroop => true;

        public UITroopCreateDataActivityTransportEscort(long activityId, int index) : base(activityId)
        {
            // The index tells the escort request which transport ship the troop guards.
            mShipIndex = index;
        }

        public override HeroRecommendSceneType RecommendSceneType => HeroRecommendSceneType.None;

        public override alteria.TroopBattleType GetTroopBattleType()
        {
            return alteria.TroopBattleType.DefendTransport;
        }

        public override bool SureCreateTroop(bool tips)
        {
            ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
            // A closed activity returns false with no request and no tip.
            if (!meta.CheckIsActivityOpen(ActivityID))
                return false;

            var selectHeroIDs = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();
            ErrorCode errorCode = meta.ReqEscortTransportShipReq(ActivityID, mShipIndex, selectHeroIDs,
                SelectSoldiers, CurSelectShipID);
            UIHelper.CheckErrorCode(errorCode, tips);

            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }

        public override void FillCanSelectSoldierIDs(List<int> idList)
        {
            TroopMeta meta = G.Player.GetMeta<TroopMeta>();
            var data = meta.GetTroopSnapshotData(ActivityID);
            if (data == null)
                return;
            
            // A soldier type is listed only while its snapshot count exceeds the committed count;
            // 100 in the snapshot with 100 committed leaves it out.
            foreach(var soldier in data.soldiers)
            {
                if(soldier.Value > G.Player.GetMeta<ActivityMeta>().GetSoldierNumInTroop(ActivityID, soldier.Key))
                {
                    idList.Add(soldier.Key);
                }
            }
        }

        public override int GetSoldierCount(int soldierID)
        {
            var totalCount = G.Player.GetMeta<TroopMeta>().GetTroopSnapshotSoldierCount(ActivityID, soldierID);
            var troopNumber = G.Player.GetMeta<ActivityMeta>().GetSoldierNumInTroop(ActivityID, soldierID);

            // For example, 100 in the snapshot minus 40 committed gives 60. The result is not
            // clamped, so it turns negative if more are committed than the snapshot holds.
            return totalCount - troopNumber;
        }

        public override bool CheckHeroIsInTroop(long heroId)
        {
            return G.Player.GetMeta<ActivityMeta>().CheckTransportHeroInTroop(ActivityID, heroId);
        }

        public override bool CheckShipIsInTroop(long shipId)
        {
            return G.Player.GetMeta<ActivityMeta>().CheckTransportShipInTroop(ActivityID, shipId);
        }
    }
}
