/*
 * Troop component exposing player and union IDs, the rally flag, target info, first hero config ID
 * and ship skin ID.
 */
using alteria;
using GameCommon;

namespace Map
{
	public interface ITroopComp
	{
		long PlayerID { get; }
		long UnionID { get; }
		bool IsRallyTroop { get; }
		TargetInfoData TargetInfo { get; }
		int FirstHeroCfgID { get; }
		int ShipSKinId { get;}
	}
}
