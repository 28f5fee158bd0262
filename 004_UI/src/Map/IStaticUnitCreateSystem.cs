/*
 * Checks whether a static unit config ID is a valid persistent unit ID for a unit type.
 */
namespace Map
{
	public interface IStaticUnitCreateSystem
	{
		bool IsValidPersistentUnitId(int unitType, long staticUnitCfgID);
	}
}
