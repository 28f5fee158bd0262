/*
 * Numeric component reporting whether the unit is dead and its maximum combat power.
 */
namespace Map
{
	public interface INumericComp
	{
		bool IsDie { get; }
		long MaxCombatPower { get; }
	}
}
