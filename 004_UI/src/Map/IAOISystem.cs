/*
 * Scene-level AOI contract: reports a unit move by position and maps a view ID to a unit ID.
 */
using GameCommon;
using UnityEngine;

namespace Map
{
	public interface IAOISystem
	{
		void UpdateAOIMove(long id, Vector3 position);
		long GetUnitIDByViewID(long viewID);
	}
}
