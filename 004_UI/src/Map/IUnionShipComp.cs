/*
 * Union ship component with union and leader troop IDs; it is told when batches of troop unit IDs
 * enter or leave.
 */
using System.Collections.Generic;

namespace Map
{
	public interface IUnionShipComp
	{
		long UnionID { get; }
		long LeaderTroopID { get; }
		void OnTroopUnitEnter(IReadOnlyCollection<long> unitIDs);

		void OnTroopUnitLeave(IReadOnlyCollection<long> unitIDs);
	}
}
