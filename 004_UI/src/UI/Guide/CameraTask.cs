/*
 * Waits for the camera that matches the target kind to exist and be enabled: the UI camera for
 * type 1, the main camera for type 2.
 */
using GameCommon.Cfg;
using UnityEngine;

namespace UI.Guide
{
	public class CameraTask : UIGuideTask
	{
		private Camera m_Camera;

		public Camera camera => m_Camera;

		protected override void OnStart()
		{
			guideStatus = TaskStatus.None;
		}

		protected override void OnUpdate()
		{
			if (guideStatus == TaskStatus.Success)
			{
				return;
			}

			guideStatus = TaskStatus.Running;
			// Other ObjectType values leave m_Camera unchanged, which is null after dispose.
			switch (targetCfg.ObjectType)
			{
				case 1:
					m_Camera = WndMgr.UICamera;
					break;
				case 2:
					m_Camera = Camera.main;
					break;
			}

			// A missing or disabled camera leaves the task Running, so the next update tries
			// again.
			if (m_Camera != null && m_Camera.enabled)
			{
				guideStatus = TaskStatus.Success;
			}
		}

		public override void OnDispose()
		{
			base.OnDispose();

			guideStatus = TaskStatus.None;
			m_Camera = null;
		}
	}
}
