/*
 * Placement queries: finding a valid position near a point, and checking whether an occupant
 * overlaps another.
 */
using System;
using alteria;
using UnityEngine;

namespace Map
{
	public interface ILocationSystem
	{
		/// <summary>
		/// Defaults apply a non-random search with minimum distance 0, no auto expansion, no extra
		/// position check, ring and circle spacing 0, and the nav mesh check on.
		/// </summary>
		Vector3 FindValidPos(Vector3 pos, float maxDistance, float occupyRadius, SeaAreaFlag seaAreaFlag,
			bool random = false, float minDistance = 0, bool autoExpand = false, Func<Vector3, bool> posChecker = null,
			int ringSpace = 0, int circleSpace = 0, bool checkNavMesh = true);

		bool HasOverlappedOccupant(int occupantID);
	}
}
