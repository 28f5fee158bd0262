/*
 * Moves a furniture unit through click selection, press-and-drag movement and release inside build
 * areas. A click makes it the selected piece and plays a short squash tween. Pressing the selected
 * piece lifts and tilts it and raises its collider. Dragging moves its Min with the touch, snapped
 * to the nearest area, and release commits it only when placement conditions pass. A highlight
 * effect is tinted with the allowed, denied or not-selected color, and the tint is refreshed every
 * 0.1 seconds while UpdateSelect's coroutine runs. FixRotation animates a turn about a pivot
 * chosen from the grid footprint.
 */
using UnityEngine;
using GARBEZO;
using Tween;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;

namespace EasyBuildSystem.Features
{
    public class AreaUnitController : BuildBehaviour, IUnitSelect, IUnitTransform
    {
        private PieceBehaviour mPiece;
        private void Awake()
        {
            mPiece = GetComponent<PieceBehaviour>();
            EventTriggerListener listener = this.gameObject.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = gameObject.AddComponent<EventTriggerListener>();
                listener.LongPressBeginTime = 0.1f;
                listener.LongPressEndTime = 0.999999e6f;
            }
            listener.AddListener(EventTriggerType.Click, OnClick);
            listener.AddListener(EventTriggerType.BeginDrag, BeginDrag);
            listener.AddListener(EventTriggerType.Drag, Drag);
            listener.AddListener(EventTriggerType.EndDrag, EndDrag);
            listener.AddListener(EventTriggerType.PointerDown, Down);
            listener.AddListener(EventTriggerType.PointerUp, Up);
            // Records the collider's starting height as the default that Up and CancelSelect
            // restore.
            ResetColliderSize();
        }
        private void OnDisable()
        {
            // Releasing here removes the highlight and stops the color loop along with the object.
            ReleaseSelectEffect();
        }
        [SerializeField] private TweenScale mSelectTween;
        /// <summary>
        /// Created on the piece root the first time it is read. The scale goes from the root's
        /// current scale toward 90% of it, and the curve rises from 0 to 1 at the midpoint and
        /// falls back to 0, so over 0.2 seconds the piece dips to 0.9 and returns.
        /// </summary>
        private TweenScale SelectTween
        {
            get
            {
                if (mSelectTween == null)
                {
                    var gameObject = mPiece.Root.gameObject;
                    this.mSelectTween = mPiece.Root.GetComponent<TweenScale>();
                    if (this.mSelectTween == null)
                    {
                        this.mSelectTween = gameObject.AddComponent<TweenScale>();
                        Vector3 scale = this.mSelectTween.transform.localScale;
                        this.mSelectTween.from = scale;
                        this.mSelectTween.to = scale * 0.9f;
                        this.mSelectTween.duration = 0.2f;
                        this.mSelectTween.tweenType = TweenType.animationCurve;
                        this.mSelectTween.animationCurve = new
                            AnimationCurve(
                                new Keyframe(0.0f, 0.0f, 2.0f, 2.0f, 0.0f, 0.3333333f)
                              , new Keyframe(0.5f, 1.0f, 0.0f, 0.0f, 0.3333333f, 0.3333333f)
                              , new Keyframe(1.0f, 0.0f, -2.0f, -2.0f, 0.3333333f, 0.0f));
                    }
                }
                return this.mSelectTween;
            }
        }

        [SerializeField] private TweenRotation mPickUpTween;
        /// <summary>
        /// Rocks the root between +8 and -8 degrees about X in a 1-second linear ping-pong while
        /// the piece is held.
        /// </summary>
        private TweenRotation PickUpTween
        {
            get
            {
                if (mPickUpTween == null)
                {
                    var gameObject = mPiece.Root.gameObject;
                    this.mPickUpTween = gameObject.GetComponent<TweenRotation>();
                    if (this.mPickUpTween == null)
                    {
                        this.mPickUpTween = gameObject.AddComponent<TweenRotation>();
                        this.mPickUpTween.from = new Vector3(8, 0, 0);
                        this.mPickUpTween.to = new Vector3(-8, 0, 0);
                        this.mPickUpTween.duration = 1f;
                        this.mPickUpTween.tweenType = TweenType.linear;
                        this.mPickUpTween.style = UITweener.Style.PingPong;
                    }
                }
                return this.mPickUpTween;
            }
        }

        [SerializeField] private TweenPosition mPickUpPositionTween;
        /// <summary>
        /// Goes from the root's local position at first read to that position plus PreviewOffset,
        /// for example (0,0,0) to (0,1.5,0) over 0.3 seconds. Play lifts the piece and PlayReverse
        /// lowers it.
        /// </summary>
        private TweenPosition PickUpPositionTween
        {
            get
            {
                if (mPickUpPositionTween == null)
                {
                    Transform transform = mPiece.Root;
                    this.mPickUpPositionTween = transform.GetComponent<TweenPosition>();
                    if (this.mPickUpPositionTween == null)
                    {
                        this.mPickUpPositionTween = transform.gameObject.AddComponent<TweenPosition>();
                        Vector3 scale = transform.localPosition;
                        this.mPickUpPositionTween.from = scale;
                        this.mPickUpPositionTween.to = scale + PreviewOffset;
                        this.mPickUpPositionTween.duration = 0.3f;
                        this.mPickUpPositionTween.tweenType = TweenType.easeOutCirc;
                        this.mPickUpPositionTween.style = UITweener.Style.Once;
                        this.mPickUpPositionTween.worldSpace = false;
                    }
                }
                return this.mPickUpPositionTween;
            }
        }

        [SerializeField]
        Vector3 PreviewOffset = new Vector3(0, 1.5f, 0);
        /// <summary>
        /// Collider height while the piece is held or selected in placement mode, so the raised,
        /// tilted model stays easy to hit.
        /// </summary>
        [SerializeField] float selectBoxHeight = 6f;

        [SerializeField]
        Color PreviewNoSelectColor = new Color(165f / 255, 129f / 255, 104f / 255, 25f / 255);
        [SerializeField]
        Color PreviewAllowedColor = new Color(0, 1, 0, 0.5f);
        [SerializeField]
        Color PreviewDeniedColor = new Color(1, 0, 0, 0.5f);
        Services.Effect.EffectManager.EffectHandler mSelectEffect;
        Coroutine mSelectCoroutine;
        /// <summary>
        /// Unlike floor pieces, units can be operated in every mode except Expansion and None.
        /// </summary>
        private bool IsCanOperate => Mgr.CurrentMode != BuildMode.Expansion && Mgr.CurrentMode != BuildMode.None && Mgr.CanOperation;
        private float mDefaultColliderHeight;
        private void ResetColliderSize()
        {
            this.mDefaultColliderHeight = this.mPiece.Collider.size.y;
        }
        /// <summary>
        /// Clicks are ignored in Placement and Expansion, for floor furniture when no mode is
        /// active, when selection is disallowed, and for the piece that is already selected, so the
        /// squash tween does not replay.
        /// </summary>
        private void OnClick(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (Mgr.CurrentMode == BuildMode.Placement)
                return;
            if (Mgr.CurrentMode == BuildMode.Expansion)
                return;
            if (Mgr.CurrentMode == BuildMode.None && this.mPiece.Category == FurnitureCategory.floorfurniture)
                return;

            if (!Mgr.CanSelect)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece == this.mPiece)
                return;
            this.GetManager<BuilderSelectManager>().SelectedPiece = this.mPiece;
            SelectTween.ResetToBegin();
            SelectTween.Play();
        }

        private void Down(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperate)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, false);
            PickUpPositionTween.Play();
            // Records the default height again only when the collider is not already raised. If a
            // release left it at 6 because placement failed, a second press would otherwise store
            // 6 as the default.
            if (!Mathf.Approximately(this.mPiece.Collider.size.y, selectBoxHeight))
                ResetColliderSize();
            Vector3 scale = this.mPiece.Collider.size;
            this.mPiece.Collider.size = new Vector3(scale.x, selectBoxHeight, scale.z);
            PickUpTween.ResetToBegin();
            PickUpTween.Play();
        }
        private void Up(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperate)
                return;
            // Only a valid spot ends the pick-up. The tilt is cleared, the piece is lowered, the
            // collider goes back to its default height and the change is applied. On a failed
            // check the piece stays lifted, but the camera is turned back on either way.
            if (mPiece.CheckExternalPlacementConditions())
            {
                PickUpTween.ResetToBegin();
                this.PickUpTween.transform.localRotation = Quaternion.identity;
                // Writes GPosition back to itself, so Min is rebuilt from its own grid coordinates
                // through GetWorldPos.
                mPiece.UnitTransform.GPosition = mPiece.UnitTransform.GPosition;
                PickUpPositionTween.PlayReverse();
                Vector3 scale = this.mPiece.Collider.size;
                this.mPiece.Collider.size = new Vector3(scale.x, this.mDefaultColliderHeight, scale.z);
                BuildManager.ApplyModificationsBehaviour(mPiece);
            }
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, true);
        }
        private void BeginDrag(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperate)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;
            // Same grab offset as on the floor: touch (5,0,3) with Min (4,0,2) stores (1,0,1).
            previewOffsetPos = this.GetManager<BuildRayManager>().GetTouchPosition(0) - mPiece.Min;
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, false);
        }

        private Vector3? previewOffsetPos;
        private void Drag(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperate)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;
            if (previewOffsetPos != null)
            {
                // Min follows the snapped touch with no range check; validity shows only in the
                // highlight color and in Up's check.
                mPiece.Min = UpdateFreeMovement(mPiece, previewOffsetPos.Value);
            }
            // The color is refreshed on every drag event, even when no offset was stored.
            CheckPlace();
        }
        private void EndDrag(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperate)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;

            previewOffsetPos = null;
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, true);
        }

        /// <summary>
        /// Returns the snapped position without writing it, so Drag assigns it.
        /// </summary>
        private Vector3 UpdateFreeMovement(PieceBehaviour piece, Vector3 offset = default)
        {
            Vector3 pos = this.GetManager<BuildRayManager>().GetTouchPosition(0) - offset;
            BuildAreaBehaviour area = this.GetManager<AreaManager>().GetNearestArea(pos, (CategoryName)piece.category);
            pos = area.FormatPosition(pos);
            return pos;
        }

        void AcquireSelectEffect()
        {
            // A piece holds one highlight at a time, shared by its selection and its selectable tip.
            if (mSelectEffect.IsValid)
                return;
            // The effect covers the collider's footprint with a fixed height of 1 and sits 0.05
            // above the piece.
            var size = mPiece.Collider.size;
            size.y = 1f;
            mSelectEffect = Singleton<Services.Effect.EffectManager>.Instance
                .CreateEffect("DK_FurnitureSelect", transform, size, -1f);
            mSelectEffect.LocalPosition = new Vector3(0, 0.05f, 0);
        }

        void ReleaseSelectEffect()
        {
            // Resetting the handle and the coroutine lets a later select or tip start fresh.
            if (mSelectEffect.IsValid)
            {
                mSelectEffect.Release(true);
                mSelectEffect = default;
            }

            if (mSelectCoroutine != null)
            {
                StopCoroutine(mSelectCoroutine);
                mSelectCoroutine = null;
            }
        }

        public void UpdateSelect()
        {
            // Starts the refresh loop once; further calls do nothing while the coroutine reference
            // is held.
            if (mSelectCoroutine == null)
            {
                mSelectCoroutine = StartCoroutine(CheckPlaceContinuously());
            }
        }
        /// <summary>
        /// Loops until ReleaseSelectEffect stops it, which also happens in OnDisable and
        /// CancelSelect.
        /// </summary>
        IEnumerator CheckPlaceContinuously()
        {
            while (true)
            {
                CheckPlace();
                yield return WaitForSecondsCache.Wait(0.1f);
            }
        }
        private void CheckPlace()
        {
            // Nothing is tinted without a highlight. The sprite is looked up asynchronously, and
            // the color is applied when it arrives.
            if (!mSelectEffect.IsValid)
                return;
            mSelectEffect.GetComponentInChildrenAsync<SpriteRenderer>(false).
                ContinueWith(RefreshSelectColor);
        }

        /// <summary>
        /// Runs after the async lookup, by which time the piece or its selection manager may be
        /// gone, hence the null checks.
        /// </summary>
        private void RefreshSelectColor(SpriteRenderer sp)
        {
            if (sp == null)
                return;
            if (mPiece == null)
                return;
            BuilderSelectManager builder = this.GetManager<BuilderSelectManager>();
            if (builder == null)
                return;
            if (builder.SelectedPiece == this.mPiece)
            {
                // The selected piece shows whether its current spot passes the placement
                // conditions; other pieces get the neutral color.
                bool enable = this.mPiece.CheckExternalPlacementConditions();
                sp.color = enable ? PreviewAllowedColor : PreviewDeniedColor;
            }
            else
            {
                sp.color = PreviewNoSelectColor;
            }
        }

        public void CanSelectTips(bool visible)
        {
            // Tips are ignored for the selected piece, so hiding tips cannot release its selection
            // highlight.
            if (this.GetManager<BuilderSelectManager>().SelectedPiece == this.mPiece)
                return;

            if (visible)
            {
                AcquireSelectEffect();
                CheckPlace();
            }
            else
                ReleaseSelectEffect();
        }

        public void Select(bool replace)
        {
            AcquireSelectEffect();
            CheckPlace();
            // Only in placement mode does selection move the camera to the piece and raise the
            // collider.
            if (BuildBehaviour.CurrentMode == BuildMode.Placement)
            {
                Render.Scene.SceneCameraManager.I?.Current.MoveToLookTarget(this.mPiece.Position);
                var scale = this.mPiece.Collider.size;
                this.mPiece.Collider.size = new Vector3(scale.x, selectBoxHeight, scale.z);
            }
        }
        public void CancelSelect(bool replace)
        {
            if (this.mPiece == null)
                return;

            // Undoes the press state before anything else: highlight, squash, tilt, lift and
            // collider height.
            ReleaseSelectEffect();
            SelectTween.ResetToBegin();
            PickUpTween.ResetToBegin();
            this.PickUpTween.transform.localRotation = Quaternion.identity;
            PickUpPositionTween.PlayReverse();
            Vector3 scale = this.mPiece.Collider.size;
            this.mPiece.Collider.size = new Vector3(scale.x, mDefaultColliderHeight, scale.z);
            if (replace)
                return;
            // A view-only piece is destroyed. Otherwise the move is applied, and if applying fails
            // the piece goes back to its earlier position.
            if (mPiece.OnlyView)
            {
                this.GetManager<PieceManager>().DestroyPiece(mPiece);
            }
            else if (!BuildManager.ApplyModificationsBehaviour(mPiece))
            {
                BuildManager.ResetPosition(mPiece);
            }
        }
        Sequence mSequence;
        [SerializeField] private float rotationAnimDuration = 0.2f;
        [SerializeField] private Ease rotationAnimEase = Ease.Linear;
        public void FixRotation()
        {
            mPiece?.UpdateSelect(true);
            UpdatePreview(mPiece);
        }
        private void UpdatePreview(PieceBehaviour preview)
        {
            // A turn is ignored while the previous one is still animating, so turns never overlap.
            if (preview == null || mSequence?.active == true)
                return;
            Bounds bounds = preview.Collider.bounds;
            Transform previewTransform = preview.transform;
            Vector3 offset = bounds.center;
            offset.y = previewTransform.position.y;

            var curArea = this.GetManager<AreaManager>().GetNearestArea(offset, (CategoryName)preview.category);
            Vector2 gridSize = curArea.GetGirdSize(preview.Collider.size.x, preview.Collider.size.z);
            // When the footprint has one even and one odd cell count, the pivot shifts half a cell
            // along each even axis. For a 2×3 footprint it moves half a cell along local x, so the
            // rotated piece stays on grid lines; 2×2 and 3×3 keep the center.
            if (!Mathf.Approximately(gridSize.x % 2f, gridSize.y % 2f))
            {
                if (gridSize.x % 2f == 0)
                {
                    offset -= previewTransform.rotation * new Vector3(curArea.perSize.x / 2, 0, 0);
                }
                if (gridSize.y % 2f == 0)
                {
                    offset -= previewTransform.rotation * new Vector3(0, 0, curArea.perSize.y / 2);
                }
            }

            Vector3 pos = previewTransform.position;
            // Turns the piece's offset from the pivot by rotationAxis.y about its up axis. The
            // move and the rotation then run side by side from time 0 over rotationAnimDuration.
            Vector3 newPos =
                Quaternion.AngleAxis(preview.rotationAxis.y, previewTransform.up) * (pos - offset);
            mSequence?.Kill();
            mSequence = DOTween.Sequence();
            mSequence.Insert(0, previewTransform.DOMove(offset + newPos, rotationAnimDuration)
                .SetEase(rotationAnimEase));
            mSequence.Insert(0, previewTransform.DORotate(previewTransform.eulerAngles + preview.rotationAxis,
                rotationAnimDuration).SetEase(rotationAnimEase));
        }

        public Quaternion Rotation
        {
            get
            {
                return this.transform.rotation;
            }
            set
            {
                if (this.transform.rotation != value)
                {
                    this.transform.rotation = value;
                }
            }
        }
        public Vector3 GPosition
        {
            get
            {
                return this.GetManager<AreaManager>().GetGridPosition(mPiece.Min, mPiece.category);
            }
            // Unlike the floor controller, this writes Min at once, with no deferral and no pinned
            // height.
            set => mPiece.Min = this.GetManager<AreaManager>().GetWorldPos(value);
        }
        public void LoadUpdate()
        {

        }
        /// <summary>
        /// Reads and writes the root's local scale directly, with no clamping or grid check.
        /// </summary>
        public Vector3 Scale
        {
            get
            {
                return mPiece.Root.localScale;
            }
            set
            {
                if (mPiece.Root.localScale != value)
                {
                    mPiece.Root.localScale = value;
                }
            }
        }
    }
}
