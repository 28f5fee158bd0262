/*
 * Carries the activity id the battle pass purchase popup reads.
 */
namespace UI
{
    public class UIExpdBattlePassPopData : UIData
    {
        public long ActivityId { get; set; }
    }
}
