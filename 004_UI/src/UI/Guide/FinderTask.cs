/*
 * Finds the GameObject the guide should point at, and records its EventTriggerListener or UIDrag
 * so clicks or drags can be forwarded. UI targets are resolved by owner window and path. Scene
 * targets are resolved by tag, or by tag plus name. Each update repeats the search until it
 * succeeds.
 */
using Demo.UIComponent;
using GameCommon.Cfg;
using GARBEZO;
using UnityEngine;

namespace UI.Guide
{
	/// <summary>
	/// 引导遮罩查找
	/// </summary>
	public class FinderTask : UIGuideTask
	{
		private GameObject mGo;
		private EventTriggerListener mEventTrigger;
		private UIDrag mDrag; //没有EventTrigger 只有UIDrag响应时，使用此变量响应此事件

		/// <summary>
		/// 获取查找到的Go对象
		/// </summary>
		public GameObject gameObject => mGo;

		/// <summary>
		/// 获取查找到的事件监听器
		/// </summary>
		public EventTriggerListener triggerListener => mEventTrigger;

		public UIDrag Drag => mDrag;

		protected override void OnStart()
		{
			guideStatus = TaskStatus.None;
		}

		protected override void OnUpdate()
		{
			// Only Success stops the search; after Failure or no match it runs again on the next
			// update.
			if (guideStatus == TaskStatus.Success)
			{
				return;
			}

			guideStatus = TaskStatus.Running;
			if (targetCfg.ObjectType == 1)
			{
				FindUiTarget();
			}
			else
			{
				FindSceneTarget();
			}
		}

		public override void OnDispose()
		{
			base.OnDispose();

			guideStatus = TaskStatus.None;
			mGo = null;
			mEventTrigger = null;
		}

		/// <summary>
		/// 查找当前界面组件
		/// </summary>
		private void FindUiTarget()
		{
			mGo = UIGuideMgr.FindGameObject(targetCfg.OwnerName, targetCfg.TargetPath);
			if (mGo == null)
			{
				return;
			}

			GetComputeListener();
		}

		private void FindSceneTarget()
		{
			// Map world widgets live in the HUD, so they are found like UI targets. With
			// ClearText, the object at the ExtraData path is also activated.
			if (targetCfg.OwnerName == "UIHUDMapWorldWidgets")
			{
				FindUiTarget();
				if (mGo != null && targetCfg.Extra == (int)GuideExtraEnum.ClearText)
				{
					var go = UIGuideMgr.FindGameObject(targetCfg.OwnerName, targetCfg.ExtraData);
					if (go != null)
					{
						go.SetActive(true);
					}
				}
				return;
			}
			
			// TargetPath may be "tag|name|childPath". For example, "NPC|Guard01" picks the first
			// object tagged NPC that is named Guard01.
			var paths = targetCfg.TargetPath.Split("|");
			if (paths.Length > 1)
			{
				var tag = paths[0].Trim();
				var id = paths[1].Trim();
				var fullPath = paths.Length > 2 ? paths[2].Trim() : string.Empty;

				var targets = GameObject.FindGameObjectsWithTag(tag);
				foreach (var target in targets)
				{
					if (target.name != id)
					{
						continue;
					}

					mGo = target;
					// The third part is used only when it equals "DK_Role_Thief"; then the child
					// at that path replaces the match if it exists.
					if (!string.Equals(fullPath, "DK_Role_Thief"))
					{
						break;
					}

					var fullGo = mGo.FindByFullPath(fullPath);
					if (fullGo != null)
					{
						mGo = fullGo;
					}

					break;
				}
			}
			else
			{
				// Without '|', the whole TargetPath is used as a tag.
				mGo = GameObject.FindWithTag(targetCfg.TargetPath);
			}

			if (mGo == null)
			{
				return;
			}

			GetComputeListener();
		}

		private void GetComputeListener()
		{
			// A listener, a UIDrag or a scene target counts as success. A UI target with neither
			// is marked Failure and logged, and is searched again on the next update.
			mEventTrigger = mGo.GetComponent<EventTriggerListener>();
			if (mEventTrigger == null)
			{
				mDrag = mGo.GetComponent<UIDrag>();
				if (mDrag != null)
				{
					guideStatus = TaskStatus.Success;
				}
				else if (targetCfg.ObjectType == 2)
				{
					guideStatus = TaskStatus.Success;
				}
				else
				{
					guideStatus = TaskStatus.Failure;
                    D.I?.Error("引导的元素:" + targetCfg.OwnerName + " " + targetCfg.TargetPath + " 没有点击事件传递~");
				}
			}
			else
			{
				guideStatus = TaskStatus.Success;
			}
		}
	}
}
