/*
 * Combat score event kinds, where None is zero, so a default value means no event.
 */
namespace Map
{
	public enum CombatScoreEvent
	{
		None = 0,
		SkillTriggerCount,
		SkilFatalStrike,
	}
}
