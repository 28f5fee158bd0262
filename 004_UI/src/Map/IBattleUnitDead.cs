/*
 * Callback contract a battle unit implements to react to its death.
 */
namespace Map
{
	public interface IBattleUnitDead
	{
		void OnUnitDead();
	}
}
