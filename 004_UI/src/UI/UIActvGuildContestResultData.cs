/*
 * Input for the result window: activity and battle IDs plus each side's union result.
 */
using alteria;

namespace UI
{
    public class UIActvGuildContestResultData: UIData
    {
        public long ActivityId;
        public long BattleUniqueID;

        public UnionBattleResult LeftUnionResult;
        public UnionBattleResult RightUnionResult;
    }
}
