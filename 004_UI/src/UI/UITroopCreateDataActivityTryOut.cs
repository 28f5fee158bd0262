/*
 * Sets up a hero power verification battle against a monster, with try-out heroes allowed and
 * injured heroes included. Confirming rejects a lineup with more than one try-out hero. It then
 * asks StrengthVerifyMeta to compute the result from the recommended soldier type, monster, ship,
 * heroes and soldiers.
 */
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;

namespace UI
{
    public class UITroopCreateDataActivityTryOut : UITroopCreateDataActivity
    {
        public int MonsterID { get; set; }

        public override bool IncludeCanTryOutHero => true;
        
        public UITroopCreateDataActivityTryOut(long activityId, int monsterID) : base(activityId)
        {
            MonsterID = monsterID;
            IncludeInInjured = true;
        }

        public override alteria.TroopBattleType GetTroopBattleType()
        {
            return alteria.TroopBattleType.HeroPowerVerify;
        }

        public override bool SureCreateTroop(bool tips)
        {
            //目前只能加一个试用英雄
            int tryOutNum = 0;
            var selectHeroIDs = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();
            HeroMeta meta = G.Player.GetMeta<HeroMeta>();
            foreach (var it in selectHeroIDs)
            {
                // Any selected id that HeroMeta cannot find among owned heroes counts as a try-out
                // hero.
                if (meta.GetHeroWithID(it) == null)
                {
                    tryOutNum++;
                }
            }

            // Two or more try-out heroes fail locally before any request is sent; the tip shows
            // only when tips is true.
            if (tryOutNum > 1)
            {
                if (tips)
                {
                    UIHelper.PopTips("Text_TryOut_Hero_Only_One");
                }

                return false;
            }

            ErrorCode errorCode = G.Player.GetMeta<StrengthVerifyMeta>().ReqCalcVerifyReplayInfoResultReq(RecommendSoldierType, 
                MonsterID, CurSelectShipID, selectHeroIDs, SelectSoldiers);
            UIHelper.CheckErrorCode(errorCode, tips);
            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
