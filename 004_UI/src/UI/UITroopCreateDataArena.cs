/*
 * Sets the player's arena troop. It reuses the activity data with id -1, so no activity config is
 * loaded and the battle type is Arena. The buff config id is read live from ArenaMeta on each
 * access, and confirming requires the Arena function to be unlocked.
 */
using System.Linq;
using GameCommon;
using GameCommon.Const;
using Logic;

namespace UI
{
    public class UITroopCreateDataArena : UITroopCreateDataActivity
    {
        /// <summary>
        /// An id of -1 makes the base constructor skip the activity config lookup.
        /// </summary>
        public UITroopCreateDataArena() : base(-1)
        {
        }

        public int ArenaBuffCfgID
        {
            get { return G.Player.GetMeta<ArenaMeta>().ArenaBuffCfgID; }
        }

        public override alteria.TroopBattleType GetTroopBattleType()
        {
            return alteria.TroopBattleType.Arena;
        }

        public override HeroRecommendSceneType RecommendSceneType => HeroRecommendSceneType.Arena;
        public override bool SureCreateTroop(bool tips)
        {
            // The tips flag is passed to the unlock check, so the lock check follows the same tip
            // setting as the request.
            if(!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Arena, tips))
            {
                return false;
            }
            var selectHeroIDs = SelectHeroIDs.Values.Where(heroID => heroID > 0).ToList();
            ErrorCode errorCode = G.Player.GetMeta<ArenaMeta>().ReqSetArenaTroop(CurSelectShipID, selectHeroIDs, SelectSoldiers);
            UIHelper.CheckErrorCode(errorCode, tips);

            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
