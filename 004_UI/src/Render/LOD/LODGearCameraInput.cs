/*
 * Chooses an LOD gear index from the camera's height and reports each change through the callback
 * given to Initialize. Initialize reports the first gear with -1 as the previous gear. Update does
 * nothing before Initialize, after Deinitialize, or while the height is unchanged.
 */
using System;
using UnityEngine;

namespace Render.LOD
{
	public class LODGearCameraInput : MonoBehaviour, ILODGearInput
	{
		public int Priority => priority;
		public int CurrentGear { get; private set; }

		public void Initialize(LODConfig lodConfig, Action<int, int> onGearChanged)
		{
			mLODConfig = lodConfig;
			CurrentGear = CalculateGear(-1, inputCamera.transform.position.y);
			mOnGearChanged = onGearChanged;
			mOnGearChanged?.Invoke(-1, CurrentGear);
		}

		public void Deinitialize()
		{
			mLODConfig = null;
			mOnGearChanged = null;
		}

		private void Update()
		{
			if (mLODConfig == null)
				return;

			var zoom = inputCamera.transform.position.y;
			if (Mathf.Approximately(mLastZoom, zoom))
				return;

			var newGear = CalculateGear(CurrentGear, zoom);
			if (newGear != CurrentGear)
			{
				var prevGear = CurrentGear;
				CurrentGear = newGear;
				mOnGearChanged?.Invoke(prevGear, newGear);
			}
		}

		/// <summary>
		/// The result is the last gear whose changeZoom is not above zoom. Gear 0 is chosen even
		/// below the first threshold, and an empty list gives -1. Only a one-step drop gets
		/// hysteresis. With changeZoom values [0, 50, 100] and gear 2's keepThreshold at 10, zoom
		/// 95 stays at gear 2 because 95 ≥ 90, while zoom 85 drops to gear 1.
		/// </summary>
		private int CalculateGear(int curGear, float zoom)
		{
			var gears = mLODConfig.gears;
			if (gears == null || gears.Count <= 0)
				return -1;

			var newGear = 0;
			for (var i = 0; i < gears.Count; i++)
			{
				if (zoom < gears[i].changeZoom)
					break;
				newGear = i;
			}

			if (newGear == curGear - 1)
			{
				var curGearConfig = mLODConfig.GetGearConfig(curGear);
				if (curGearConfig != null && zoom >= curGearConfig.changeZoom - curGearConfig.keepThreshold)
					newGear = curGear;
			}

			mLastZoom = zoom;
			return newGear;
		}

		[SerializeField]
		private int priority;
		[SerializeField]
		private Camera inputCamera;

		private LODConfig mLODConfig;
		private float mLastZoom;
		private Action<int, int> mOnGearChanged;
	}
}
