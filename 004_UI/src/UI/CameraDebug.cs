/*
 * Builds a debug panel that tunes the current scene camera's operate controller at runtime and
 * shows its live gesture state. On show, UpdateList fills slider entries whose get and set
 * delegates read and write controller fields, and SetDescList fills read-only text entries. The
 * Btn child group is then sized to the slider count, and each child is bound through OnRefreshUnit
 * to UIDebugUnit.Refresh. Update rewrites the text rows every 0.2 seconds from the getStr
 * delegates. The twist and pinch handlers record whether each gesture started over UI, two text
 * rows report those flags, and a background click toggles the root tweens between expanded and
 * collapsed.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using HedgehogTeam.EasyTouch;
using Render.Scene;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils.Camera;
using Debug = UnityEngine.Debug;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;

namespace UI {
	[Identifier(-1142880700)]
	[UIDescribe("Assets/Res/UI/Prefab/Common/CameraDebug.prefab")]
	public class CameraDebug : UIBase, IUpdate {
		#region Attibute

		/// <summary>
		/// Tracks which direction the root tweens last played; true means expanded, which is the
		/// state set on show right after the tweens are reset to their start.
		/// </summary>
		private bool isForward = true;
		private List<CameraDebugParams> mCameraDebugParams = new List<CameraDebugParams>();
		private List<CameraDebugParams> mCameraDebugDescParams = new List<CameraDebugParams>();

		/// <summary>
		/// One row of the panel: slider rows use title, min, max, get and set, while text rows use
		/// only title and getStr, so either set of delegates may be null.
		/// </summary>
		public class CameraDebugParams {
			public string title;
			public float min;
			public float max;
			public Func<float> get;
			public Action<float> set;
			public Func<string> getStr;

			public CameraDebugParams() {
			}
		}

		private CameraOperateCtrl mCameraOperateCtrl;
		private float dt = 0.2f;
		

		#endregion

		#region Generated Code
		protected GameObject mGoUIDebugUnit;
		protected Tween.TweenPosition mTweenPositionRoot;
		protected Tween.TweenScale mTweenScaleRoot;
		protected ChildGroupController mChildGroupControllerBtn;
		protected ChildGroupController mChildGroupControllerRoot;

		protected GameObject mBtnBG;

		protected override void OnLoad() {
			OnAutoLoad();
			mChildGroupControllerBtn.AddRefreshBarEvent<UIDebugUnit>(OnRefreshUnit);
		}

		private void UpdateList() {
			// The lambdas below capture this controller instance, so the sliders keep driving it
			// until the panel is shown again and the list is rebuilt, even if the scene camera
			// changes in the meantime.
			var curOperationCtrl = SceneCameraManager.I?.Current?.mCameraOperateCtrl;
			// With no current controller the method returns before Clear, so the list keeps
			// whatever entries it held before.
			if (curOperationCtrl == null) {
				return;
			}

			mCameraDebugParams.Clear();
			mCameraDebugParams.Add(new CameraDebugParams {
				title = "移动速度",
				min = 0.0f, max = 3f,
				get = () => {
					return curOperationCtrl.MoveSpeedFactor;
				},
				set = p => {
					curOperationCtrl.MoveSpeedFactor = p;
				}
			});
			mCameraDebugParams.Add(new CameraDebugParams {
				title = "旋转速度",
				min = 0.0f, max = 30f,
				get = () => {
					return curOperationCtrl.RotateFactor;
				},
				set = p => {
					curOperationCtrl.RotateFactor = p;
				}
			});
			mCameraDebugParams.Add(new CameraDebugParams {
				title = "旋转最大速度",
				min = 0.0f, max = 360f,
				get = () => {
					return curOperationCtrl.RotateMaxSpeed;
				},
				set = p => {
					curOperationCtrl.RotateMaxSpeed = p;
				}
			});
			mCameraDebugParams.Add(new CameraDebugParams {
				title = "缩放速度",
				min = 0.0f, max = 20f,
				get = () => {
					return curOperationCtrl.ZoomSpeed;
				},
				set = p => {
					curOperationCtrl.ZoomSpeed = p;
				}
			});

			// The two threshold rows exist only for the touch data provider, so the slider count
			// is four or six depending on the input source.
			if (curOperationCtrl.OperateDataProvider is CameraTouchOperateDataProvider) {
				mCameraDebugParams.Add(new CameraDebugParams {
					title = "缩放阈值",
					min = 1.0f, max = 100f,
					get = () => {
						return curOperationCtrl.totalPinch;
					},
					set = p => {
						curOperationCtrl.totalPinch = p;
					}
				});
				mCameraDebugParams.Add(new CameraDebugParams {
					title = "旋转阈值",
					min = 0.0f, max = 20f,
					get = () => {
						return curOperationCtrl.totalTwist;
					},
					set = p => {
						curOperationCtrl.totalTwist = p;
					}
				});
			}
		}

		private void SetDescList() {
			var curOperationCtrl = SceneCameraManager.I?.Current?.mCameraOperateCtrl;
			if (curOperationCtrl == null) {
				return;
			}

			mCameraDebugDescParams.Clear();
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "CurOperateType",
				getStr = () => {
					return curOperationCtrl.CurOperateType.ToString();
				}
			});
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "Pinch",
				getStr = () => {
					return curOperationCtrl.OperateDataProvider.Pinch.ToString();
				}
			});
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "Twist",
				getStr = () => {
					return curOperationCtrl.OperateDataProvider.Twist.ToString();
				}
			});
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "Delta",
				getStr = () => {
					return curOperationCtrl.OperateDataProvider.Delta.ToString();
				}
			});
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "InUIPinch",
				getStr = () => {
					return inUIPinch.ToString();
				}
			});
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "InUITwist",
				getStr = () => {
					return inUITwist.ToString();
				}
			});
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "enable2FingersSwipe",
				getStr = () => {
					return EasyTouch.instance.enable2FingersSwipe.ToString();
				}
			});
			mCameraDebugDescParams.Add(new CameraDebugParams {
				title = "enable2FingersGesture",
				getStr = () => {
					return EasyTouch.instance.enable2FingersGesture.ToString();
				}
			});
		}

		/// <summary>
		/// Called by the Btn child group for each child index; the index stays in range because the
		/// child count was set to mCameraDebugParams.Count in OnShown.
		/// </summary>
		private void OnRefreshUnit(int index, UIDebugUnit arg2) {
			arg2.Refresh(mCameraDebugParams[index]);
		}

		protected override void OnShown() {
			base.OnShown();
			// The tweens are reset to their start and isForward is set to true, so the next
			// background click plays them in reverse.
			mTweenScaleRoot.ResetToBegin();
			mTweenPositionRoot.ResetToBegin();
			isForward = true;
			UpdateList();
			SetDescList();
			mChildGroupControllerBtn.RefreshChildCount(mCameraDebugParams.Count);
		}

		protected override void OnHidden() {
			base.OnHidden();
		}

		protected override void RegisterEvent() {
			base.RegisterEvent();
			EasyTouch.On_Twist += OnTwist;
			EasyTouch.On_Pinch += OnPinch;
		}

		/// <summary>
		/// Worked example: at 60 frames per second deltaTime is about 0.0167, so dt falls below
		/// zero after about 13 frames and is reset to 0.2 rather than carrying the overshoot.
		/// </summary>
		public void Update(float deltaTime) {
			dt -= deltaTime;
			if (dt < 0) {
				dt = 0.2f;
				// The child count is reapplied on each tick so the text group has one child per
				// description row before the loop fills them.
				mChildGroupControllerRoot.RefreshChildCount(mCameraDebugDescParams.Count);
				for (int i = 0; i < mCameraDebugDescParams.Count; i++) {
					var item = mCameraDebugDescParams[i];
					GameObject child = mChildGroupControllerRoot.GetChildGameObject(i);
					if (child != null) {
						GARBEZOText text = child.GetComponent<GARBEZOText>();
						if (text != null) {
							text.text = item.title + ":" + mCameraDebugDescParams[i].getStr?.Invoke();
						}
					}
				}
			}
		}

		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
			EasyTouch.On_Twist -= OnTwist;
			EasyTouch.On_Pinch -= OnPinch;

		}

		bool inUIPinch = false;
		bool inUITwist = false;

		private void OnTwist(Gesture gesture) {
			if (UIHelper.IsOverUI(gesture.startPosition)) {
				inUITwist = true;
			}
			else {
				inUITwist = false;
			}
		}

		private void OnPinch(Gesture gesture) {
			if (UIHelper.IsOverUI(gesture.startPosition)) {
				inUIPinch = true;
			}
			else {
				inUIPinch = false;
			}
		}


		private void OnBtnBGTrigger(GameObject go, PointerEventData data) {
			if (isForward) {
				mTweenScaleRoot.PlayReverse();
				mTweenPositionRoot.PlayReverse();
			}
			else {
				mTweenScaleRoot.PlayForward();
				mTweenPositionRoot.PlayForward();
			}

			isForward = !isForward;
		}

		private void OnAutoLoad() {
			mGoUIDebugUnit = GameObject.FindByFullPath("Root/Btn/UIDebugUnit");
			mTweenPositionRoot = GameObject.GetComponent<Tween.TweenPosition>("Root");
			mTweenScaleRoot = GameObject.GetComponent<Tween.TweenScale>("Root");
			mChildGroupControllerBtn = GameObject.GetComponent<ChildGroupController>("Root/Btn");
			mChildGroupControllerRoot = GameObject.GetComponent<ChildGroupController>("Root/Root");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BG", OnBtnBGTrigger, out mBtnBG);
		}
		#endregion
	}

	public class UIDebugUnit : UIWidget {

		/// <summary>
		/// Set by Refresh and read by the slider callback, so the unit must be refreshed before a
		/// user can move its slider.
		/// </summary>
		private CameraDebug.CameraDebugParams P;
		#region Generated Code
		protected Slider mSliderUIDebugUnit;
		protected GARBEZOText mGARBEZOTextTitle;
		protected GARBEZOText mGARBEZOTextText;

		protected override void OnLoad() {
			OnAutoLoad();

			mSliderUIDebugUnit.onValueChanged.AddListener(OnSliderUIDebugUnitValueChanged);
		}

		/// <summary>
		/// Writes the slider value through set, then shows what get returns afterwards rather than
		/// the raw slider value.
		/// </summary>
		private void OnSliderUIDebugUnitValueChanged(float value) {
			P.set(value);
			mGARBEZOTextText.text = P.get().ToString();
		}

		public void Refresh(CameraDebug.CameraDebugParams param) {
			P = param;
			// The listener is detached while min, max and value are assigned, so that these
			// assignments, including any clamping to the new range, do not call the entry's set;
			// it is reattached at the end, leaving exactly one listener.
			mSliderUIDebugUnit.onValueChanged.RemoveListener(OnSliderUIDebugUnitValueChanged);
			mGARBEZOTextTitle.text = param.title;
			
			mSliderUIDebugUnit.minValue = param.min;
			mSliderUIDebugUnit.maxValue = param.max;

			mSliderUIDebugUnit.value = param.get();
			mGARBEZOTextText.text = param.get().ToString();
			mSliderUIDebugUnit.onValueChanged.AddListener(OnSliderUIDebugUnitValueChanged);
		}
		
		public UIDebugUnit() { }

		public UIDebugUnit(GameObject go) {
			GameObject = go;
		}

		private void OnAutoLoad() {
			mSliderUIDebugUnit = mGo.GetComponent<Slider>("");
			mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Title");
			mGARBEZOTextText = mGo.GetComponent<GARBEZOText>("Text");
		}
		#endregion
	}
}
