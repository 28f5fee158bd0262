/*
 * Places a guide arrow on a target, either a UI element or a scene object, and keeps it there
 * frame by frame. SetTarget stores the target with its IGuideTargetCfg and hides the widget. The
 * per-frame OnUpdate registered in RegisterEvent then calls UpdatePos, which moves the root onto
 * the target, lets CalOffset push the arrow toward the configured side by half the target's size,
 * rotates it and shows the widget. callBack fires on the first placement and whenever the target
 * has moved. uiCanvas must be set before a scene target is tracked, since positions are mapped
 * into its rect.
 */
using UnityEngine;
using GARBEZO;
using System;
using GameCommon.Guide;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Guide/GuideArrow.prefab")]
    public class GuideArrow : UIWidget
    {
        // Auto Generated Code Start
        private GameObject mGoOffset   = null;
        private GameObject mGoArrow    = null;
        private GameObject mGoEffectClick = null;
		private GameObject mGoEffectGuide = null;
        private GARBEZOImage   mImageGuideEvent = null;

        private void OnAutoLoad()
        {
            mGoOffset        = mGo.FindByFullPath("Offset");
            mGoArrow         = mGo.FindByFullPath("Offset/Arrow");
            mGoEffectClick   = mGo.FindByFullPath("Particle/Fx_UIGuide_001");
			mGoEffectGuide   = mGo.FindByFullPath("Particle/Fx_UIGuide_002");
            mImageGuideEvent = mGo.GetComponent<GARBEZOImage>("GuideEvent");
        }

		public GameObject guideParticle
		{
			get { return mGoEffectGuide; }
		}

        public GameObject clickParticle
        {
            get { return mGoEffectClick; }
        }

        public GARBEZOImage imageGuideEvent
		{
			get { return mImageGuideEvent;}
		}
		// Auto Generated Code End

		#region Property
		public Canvas uiCanvas;
		/// <summary>
		/// Local offset from the target centre to the arrow; CalOffset recomputes it and
		/// unregistering clears it.
		/// </summary>
		public Vector3 offset = Vector3.zero;
		/// <summary>
		/// Set once the first placement has happened; UpdatePos uses it to show the whole widget or
		/// keep it hidden.
		/// </summary>
		public bool isActive;
		public Action callBack;
		public Canvas guideParticleCanvas;
        public Canvas clickParticleCanvas;

        #endregion Property

        #region 变量
        private IGuideTargetCfg   mTargetCfg;
        private GameObject        mTargetGo;
        private RectTransform     mTargetTransform;
        private Transform         mTransform;
        /// <summary>
        /// False until the first placement for the current target, which forces UpdatePos to place
        /// the arrow and fire callBack even if the position did not change.
        /// </summary>
        private bool              mIsInvoke;
        /// <summary>
        /// Gate for OnUpdate: SetTarget sets it and OnHide clears it, so a hidden arrow stops
        /// tracking until a new target is set.
        /// </summary>
        private bool              mIsUpdate;
        #endregion

        #region 构造/析构
        public GuideArrow()
        {
        }

        public GuideArrow(GameObject go)
        {
            GameObject = go;
        }
        #endregion
        #region UIBase
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTransform = mGo.transform;
            guideParticleCanvas = mGoEffectGuide.GetComponent<Canvas>();
            clickParticleCanvas = mGoEffectClick.GetComponent<Canvas>();
        }

        protected override void RegisterEvent()
        {
            FrameUpdateRegistry.RegisterUpdate(this, OnUpdate);
        }

        protected override void UnregisterEvent()
        {
            // Clearing the target fields here stops a reused arrow from tracking an old target
            // after it is unregistered.
            FrameUpdateRegistry.UnregisterUpdate(this);
            offset           = Vector3.zero;
            mTargetGo        = null;
            mTargetTransform = null;
            mTargetCfg       = null;
        }
        #endregion

        protected override void OnShow()
        {
          
        }
        protected override void OnHide()
        {
            mIsUpdate = false;
        }

        public void SetTarget(GameObject targetGo, IGuideTargetCfg targetCfg)
        {
            isActive   = false;
            mIsInvoke  = false;
            mIsUpdate  = true;
            mTargetGo  = targetGo;
            mTargetCfg = targetCfg;
			mGoEffectGuide.SetActive(mTargetCfg.Extra != 6);
            mTargetTransform = targetGo.transform as RectTransform;
            // The widget stays hidden until UpdatePos has placed it on the target, so it does not
            // appear at its previous position.
            GameObject.SetActive(isActive);
        }
        private void OnUpdate(float time)
        {
            if (!mIsUpdate)
            {
                return;
            }
            if (mTargetGo != null)
            {
                UpdatePos();
            }
        }

        private void UpdatePos()
        {
            // ObjectType 1 takes the UI path, which uses the target's rect centre in world space;
            // any other value treats the target as a scene object projected through the main
            // camera.
            if (mTargetCfg.ObjectType == 1)
            {
                var preLocalPos = mTransform.position;
                var pos         = AdjustCenterPos(mTargetTransform);
                
                // A squared distance of 1e-6 means a move of more than 0.001 units; smaller drifts
                // skip repositioning, the offset update and callBack.
                if (Vector3.SqrMagnitude(preLocalPos - pos) > 1e-6 || !mIsInvoke)
                {
                    mIsInvoke           = true;
                    mTransform.position = pos;
                    CalOffset();
                    mGoOffset.transform.localPosition = offset;
                    // Rotation turns -90 degrees for each step above 1: ArrowOffset 1 gives 0, 2
                    // gives -90 and 3 gives -180.
                    mGoOffset.transform.localRotation = Quaternion.Euler(0, 0, -90 * (mTargetCfg.ArrowOffset - 1));
                    
                    callBack?.Invoke();
                    isActive           = true;
                }
            }
            else
            {
                var preLocalPos       = mTransform.localPosition;
                Vector2 prePos        = new Vector2(preLocalPos.x, preLocalPos.y);
                // The target's world position goes to the screen through the main camera, then to
                // a local point in uiCanvas's rect as seen by the UI camera.
                var     screenPos     = Logic.G.MainCamera.WorldToScreenPoint(mTargetGo.transform.position);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(uiCanvas.transform as RectTransform,
                    screenPos, WndMgr.UICamera, out var pos);

                if (Vector3.SqrMagnitude(prePos - pos) > 1e-6 || !mIsInvoke)
                {
                    mIsInvoke = true;
                    callBack?.Invoke();
                    isActive = true;
                }
                // Unlike the UI path, position and offset are applied every frame here; only
                // callBack and isActive depend on the move check.
                mTransform.localPosition = pos;
                CalOffset();
                mGoOffset.transform.localPosition = offset;
                mGoOffset.transform.localRotation = Quaternion.Euler(0, 0, -90 * (mTargetCfg.ArrowOffset - 1));
            }
            // ArrowOffset 0 hides only the arrow's offset node, while the root and its particles
            // still follow the target.
            mGoOffset.SetActive(mTargetCfg.ArrowOffset != 0);
            GameObject.SetActive(isActive);
        }

        private  void CalOffset()
        {
            var offsetX = 0f;
            var offsetY = 0f;
            var targetWidth  = 0f;
            var targetHeight = 0f;
            if (mTargetTransform != null)
            {
                var rect = mTargetTransform.rect;
                targetWidth  = rect.width;
                targetHeight = rect.height;
                // --------------------------地图HUD的特殊处理------------------------
                if (mTargetCfg.OwnerName == "UIHUDMapWorldWidgets")
                {
                    targetWidth  = 120;
                    targetHeight = 120;
                }
            }
            else
            {
                // A null mTargetTransform means the target is not a RectTransform, so its size
                // comes from its collider bounds instead.
                var col = mTargetGo.GetComponent<Collider>();
                if (col == null)
                {
                    Debug.LogWarning("Guide scene object " + mTargetGo.name + ", No collider attached");
                    // Without a collider the previous offset is kept, since this returns before
                    // offset is written.
                    return;
                }
                var                     bounds = col.bounds;
                var                     minPos = bounds.min;
                var                     maxPos = bounds.max;
                var                     screenMinPos = Logic.G.MainCamera.WorldToScreenPoint(minPos);
                var                     screenMaxPos = Logic.G.MainCamera.WorldToScreenPoint(maxPos);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(uiCanvas.transform as RectTransform,
                    screenMinPos, WndMgr.UICamera, out var localMinPos);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(uiCanvas.transform as RectTransform,
                    screenMaxPos, WndMgr.UICamera, out var localMaxPos);
                // The difference of the projected min and max corners gives the width and height
                // in canvas units.
                var pos = localMaxPos - localMinPos;
                targetWidth  = pos.x;
                targetHeight = pos.y;
            }

            // The arrow sits on the named side at half the target's extent. For a 200 by 80
            // target, Right gives (-100, 0) and Bottom gives (0, -40); any other value leaves the
            // offset at zero.
            switch ((GuideArrowDir) mTargetCfg.ArrowOffset)
            {
                case GuideArrowDir.Right:
                    offsetX = -targetWidth / 2;
                    break;
                case GuideArrowDir.Top:
                    offsetY = targetHeight / 2;
                    break;
                case GuideArrowDir.Left:
                    offsetX = targetWidth / 2;
                    break;
                case GuideArrowDir.Bottom:
                    offsetY = -targetHeight / 2;
                    break;
            }
            this.offset = new Vector3(offsetX, offsetY, 0);
        }

        private static Vector3 AdjustCenterPos(RectTransform rectTrans)
        {
            var pivot = rectTrans.pivot;
            var rect  = rectTrans.rect;
            var scale = rectTrans.lossyScale;
            var pos   = rectTrans.position;
            
            // This moves from the pivot to the rect centre in world units; pivot (0, 1), width
            // 100, height 40 and scale 1 give offX 50 and offY -20.
            var offX  = (0.5f - pivot.x)  * rect.width  * scale.x;
            var offY  = (0.5f - pivot.y)  * rect.height * scale.y;
            
            var x     = offX + pos.x;
            var y     = offY + pos.y;
            
            return new Vector3(x, y, pos.z);
        }
    }
}
