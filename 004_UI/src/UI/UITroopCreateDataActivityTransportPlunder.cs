/*
 * Prepares an attack on another player's transport troop in an activity, optionally as revenge. It
 * holds the target troop id and power. TipContent compares the current lineup's power with the
 * target power to pick an outcome-prediction text key. Confirming requires the activity to be open
 * and sends the target id, lineup, ship and revenge flag.
 */
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;

namespace UI
{
    public class UITroopCreateDataActivityTransportPlunder : UITroopCreateData
    {
        public long ActivityID { get; set; }
        private long mPlunderTroopId { get; }
        
        private long mPlunderTroopPower { get; }
        
        private bool mIsRevenge { get; }

        public override bool ShowShipStatus => true;
        public override HeroRecommendSceneType RecommendSceneType => HeroRecommendSceneType.None;

        public UITroopCreateDataActivityTransportPlunder(long activityId, long plunderTroopId, long plunderTroopPower, bool isRevenge)
        {
            mPlunderTroopId = plunderTroopId;
            mIsRevenge = isRevenge;
            ActivityID = activityId;
            mPlunderTroopPower = plunderTroopPower;
        }

        public override alteria.TroopBattleType GetTroopBattleType()
        {
            return alteria.TroopBattleType.AttackTransport;
        }

        public override bool SureCreateTroop(bool tips)
        {
            if (!G.Player.GetMeta<ActivityMeta>().CheckIsActivityOpen(ActivityID)) return false;

            var selectHeroIDs = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();
            ErrorCode errorCode = G.Player.GetMeta<ActivityMeta>()
                .ReqPlunderShipIdReq(ActivityID, mPlunderTroopId, selectHeroIDs, SelectSoldiers, CurSelectShipID, mIsRevenge);
            UIHelper.CheckErrorCode(errorCode, tips);
            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }

        public override string TipContent
        {
            get
            {
                var power = CurPower();
                // The ratio is computed in double. A target power of 0 gives infinity, or NaN when
                // both are 0, and both of those fail every comparison below and fall through to
                // Tips4.
                double fraction = (double)power / mPlunderTroopPower;
                // The bands are: below 0.95 gives Tips1, 0.95 up to 1 gives Tips2, 1 up to 1.5
                // gives Tips3, and 1.5 or more gives Tips4. For example, 9000 against 10000 is 0.9
                // and gives Tips1, while 12000 is 1.2 and gives Tips3.
                if (fraction < 1)
                {
                    if (fraction < 0.95f)
                    {
                        return "Text_War_Outcome_Prediction_Tips1";
                    }
                    else if (fraction >= 0.95f)
                    {
                        return "Text_War_Outcome_Prediction_Tips2";
                    }
                }
                else
                {
                    if (fraction < 1.5)
                    {
                        return "Text_War_Outcome_Prediction_Tips3";
                    }
                }

                return "Text_War_Outcome_Prediction_Tips4";
            }
        }
    }
}
