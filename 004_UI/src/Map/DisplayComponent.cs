/*
 * Load parameters for a display object (prefab key, parent, placement, layers and names), plus the
 * visible states a checker reports, with each hide reason kept as its own value.
 */
using GameCommon;
using GARBEZO;
using UnityEngine;

namespace Map
{
	public struct DisplayLoadParams
	{
		public string DkPrefab;
		public Transform Parent;
		public Vector3 Position;
		public Vector3 EulerAngles;
		public Vector3 Scale;
		public int DefaultLayer;
		public int EffectLayer;
		public string DebugName;
		public string GhostShipMaterialKey;
	}

	/// <summary>
	/// NONE is zero, the value of an unset state, distinct from SHOW and from every hide reason.
	/// </summary>
	public enum DisplayVisibleState
	{
		NONE = 0,
		SHOW,
		CHECK_NOT_MATCH_SEA_AREA_HIDE,
		CHECK_NOT_MATCH_LOD_HIDE,
		CHECK_IN_MIST_HIDE,
		EXTERNAL_HIDE,
	}

	public interface IVisibleChecker
	{
		DisplayVisibleState CheckVisible();
	}
}
