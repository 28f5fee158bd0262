/*
 * Lets the selected floor piece be dragged and resized inside build areas, but only in edit mode.
 * An EventTriggerListener routes its pointer and drag events here. Press and drag start turn
 * camera control off, and release and drag end turn it back on. BeginDrag stores the offset from
 * the touch to the piece's Min corner, and Drag uses it to move Min, snapped by the nearest area
 * and pinned to a fixed height while selected. Scale changes are clamped to area 1 and kept only
 * when the area finds a fitting grid point; the material tiling then follows the new size.
 * GPosition holds a grid position back until the model exists, and LoadUpdate applies it.
 */
using UnityEngine;
using GARBEZO;
using Tween;

namespace EasyBuildSystem.Features
{
    public class AreaFloorController : BuildBehaviour, IUnitSelect, IUnitTransform
    {
        private PieceBehaviour mPiece;
        /// <summary>
        /// Lower bound for the footprint in FormatScale: x limits scale.x and y limits scale.z.
        /// </summary>
        private Vector2 MinSize = Vector2.one;
        /// <summary>
        /// An existing listener is reused as is; the long-press timings are set only on a listener
        /// created here.
        /// </summary>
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
            listener.AddListener(EventTriggerType.BeginDrag, BeginDrag);
            listener.AddListener(EventTriggerType.Drag, Drag);
            listener.AddListener(EventTriggerType.EndDrag, EndDrag);
            listener.AddListener(EventTriggerType.PointerDown, Down);
            listener.AddListener(EventTriggerType.PointerUp, Up);
        }

        /// <summary>
        /// Floor pieces react to pointer input only in edit mode, and only while the manager allows
        /// operation.
        /// </summary>
        private bool IsCanOperation => Mgr.CurrentMode == BuildMode.Edit && Mgr.CanOperation;

        private void Down(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperation)
                return;

            // A press on a floor piece that is not selected leaves the camera free, so the view
            // can still be panned over it.
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, false);
        }
        private void Up(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperation)
                return;
            // Unlike the other handlers, this one does not check selection, so any release in edit
            // mode turns camera control back on.
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, true);
        }
        private void BeginDrag(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperation)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;
            // Keeps the grab point under the finger. If the touch is at (5,0,3) and Min at
            // (4,0,2), the offset is (1,0,1); a later touch at (7,0,6) then moves Min toward
            // (6,0,5) before snapping.
            previewOffsetPos = this.GetManager<BuildRayManager>().GetTouchPosition(0) - mPiece.Min;
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, false);
        }
        private void Drag(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperation)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;
            // The offset is null when this piece got no accepted BeginDrag, for example when the
            // drag started before the piece was selected.
            if (previewOffsetPos != null)
            {
                UpdateFreeMovement(mPiece, previewOffsetPos.Value);
                UpdateMaterialScaleAndOffset();
            }
        }
        private void EndDrag(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (!IsCanOperation)
                return;
            if (this.GetManager<BuilderSelectManager>().SelectedPiece != this.mPiece)
                return;

            // Clearing the offset makes further Drag events do nothing until the next BeginDrag.
            previewOffsetPos = null;
            UpdateMaterialScaleAndOffset();
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, true);
        }

        private Vector3? previewOffsetPos;

        /// <summary>
        /// The new Min comes from touch minus offset, snapped by the nearest area for the piece's
        /// category. The range check uses the scale cut to whole cells (2.7 becomes 2) as width and
        /// depth. Out of range, Min stays where it was.
        /// </summary>
        private void UpdateFreeMovement(PieceBehaviour piece, Vector3 offset = default)
        {
            Vector3 pos = this.GetManager<BuildRayManager>().GetTouchPosition(0) - offset;
            BuildAreaBehaviour area = this.GetManager<AreaManager>().GetNearestArea(pos, (CategoryName)piece.category);
            pos = area.FormatPosition(pos);
            Vector3 offsetScale = piece.UnitTransform.Scale;
            if (area.CheckIsInRange(false, new AreaRectData(pos, (int)offsetScale.x, (int)offsetScale.z)))
            {
                mPiece.Min = FormatPosition(pos);
                UpdateMaterialScaleAndOffset();
            }
        }

        private TweenMaterialAlpha mTweenMaterialAlpha;
        /// <summary>
        /// Built lazily on the piece root, and null before Awake has found the piece. An existing
        /// component is reused without changes; a new one loops from opaque white to alpha 0.8 over
        /// 2 seconds.
        /// </summary>
        public TweenMaterialAlpha TweenMaterialAlpha
        {
            get
            {
                if (mPiece == null)
                    return null;
                if (this.mTweenMaterialAlpha == null)
                {
                    this.mTweenMaterialAlpha = this.mPiece.Root.GetComponent<TweenMaterialAlpha>();
                    if (this.mTweenMaterialAlpha == null)
                    {
                        this.mTweenMaterialAlpha = this.mPiece.Root.gameObject.AddComponent<TweenMaterialAlpha>();
                        this.mTweenMaterialAlpha.style = UITweener.Style.Loop;
                        this.mTweenMaterialAlpha.duration = 2f;
                        this.mTweenMaterialAlpha.from = Color.white;
                        this.mTweenMaterialAlpha.to = new Color(1, 1, 1, 0.8f);
                        // Created disabled so it does not run until Select plays it.
                        this.mTweenMaterialAlpha.enabled = false;
                    }
                }
                return this.mTweenMaterialAlpha;
            }
        }

        public void CanSelectTips(bool visible)
        {
        }
        public void Select(bool replace)
        {
            gameObject.SetActive(true);
            // While this height is set, FormatPosition pins every new Min to y = 0.1.
            mCurHeight = 0.1f;
            mPiece.Collider.enabled = true;
            BuildAreaBehaviour curArea = this.GetManager<AreaManager>().GetAreaByID(1);
            // The collider becomes one grid cell of area 1, flat at 0.1 high.
            this.mPiece.Collider.size = new Vector3(curArea.perSize.x, 0.1f, curArea.perSize.y);

            TweenMaterialAlpha material = TweenMaterialAlpha;
            if (material != null)
            {
                material.Reset();
                material.ResetToBegin();
                material.Play();
            }
        }
        public void UpdateSelect()
        {
        }
        public void CancelSelect(bool replace)
        {
            // With the height cleared, later positions keep the y they are computed with.
            mCurHeight = null;
            TweenMaterialAlpha material = TweenMaterialAlpha;
            if (material != null)
            {
                material.ResetToBegin();
                material.Reset();
            }
            // When selection passes to another piece (replace), the piece is never destroyed;
            // otherwise a view-only piece is removed on deselect.
            if (replace)
                return;
            if (mPiece.OnlyView)
            {
                this.GetManager<PieceManager>().DestroyPiece(mPiece);
            }
        }
        public void FixRotation()
        {
        }
        private Vector3 FormatPosition(Vector3 pos)
        {
            if (mCurHeight != null)
                pos.y = mCurHeight.Value;
            return pos;
        }
        private float? mCurHeight;
        private Vector3? mDefaultGridPos;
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
                // Converts the Min corner into grid coordinates of the piece's category. The
                // setter writes Min only once the model exists and otherwise keeps the value for
                // LoadUpdate.
                return this.GetManager<AreaManager>().GetGridPosition(mPiece.Min, mPiece.category);
            }
            set
            {
                if (mPiece.IsExitsModel)
                {
                    mPiece.Min = FormatPosition(this.GetManager<AreaManager>().GetWorldPos(value));
                }
                else
                {
                    mDefaultGridPos = value;
                }
            }
        }
        public void LoadUpdate()
        {
            // Applies the deferred grid position once the model exists, then clears it so it is
            // applied only once.
            if (this.mDefaultGridPos != null && mPiece.IsExitsModel)
            {
                this.GPosition = mDefaultGridPos.Value;
                this.mDefaultGridPos = null;
            }
        }

        /// <summary>
        /// Only x and z are clamped; y passes through. With area 1 sized (10,8) and MinSize (1,1),
        /// the scale (12,1,0.5) becomes (10,1,1).
        /// </summary>
        public Vector3 FormatScale(Vector3 scale)
        {
            Vector2Int size = this.GetManager<AreaManager>().GetAreaByID(1).size;
            scale.x = Mathf.Clamp(scale.x, MinSize.x, size.x);
            scale.z = Mathf.Clamp(scale.z, MinSize.y, size.y);
            return scale;
        }
        public Vector3 Scale
        {
            get
            {
                return this.mPiece.transform.localScale;
            }
            set
            {
                Vector3 destScale = FormatScale(value);
                if (this.mPiece.transform.localScale != destScale)
                {
                    BuildAreaBehaviour curArea = this.GetManager<AreaManager>().GetNearestArea(mPiece.Position, (CategoryName)mPiece.category);
                    // Looks for a grid point that fits the new footprint, starting from the
                    // current Min, in the area nearest the piece. When none is found, both scale
                    // and Min stay as they were.
                    if (curArea.FindMinGridPointRoundPoint(new AreaRectData(mPiece.Min, (int)(destScale.x), (int)(destScale.z)), mPiece.category, out Vector3 minGridPos, null))
                    {
                        this.mPiece.transform.localScale = destScale;
                        mPiece.Min = FormatPosition(curArea.GetWorldPos(minGridPos));
                        UpdateMaterialScaleAndOffset();
                    }
                }
            }
        }
        private void UpdateMaterialScaleAndOffset()
        {
            Vector3 scale = this.Scale;
            mPiece.pieceBindData.GetMaterialTilingAndOffset((CategoryName)mPiece.category, out Vector4 value, out int curFloorIndex);
            // Multiplies the base tiling by the footprint in whole cells. A tiling of (0.5,0.5)
            // with scale (3,1,4) gives (1.5,2), so the texture keeps its size per cell as the
            // floor grows.
            mPiece.ModelLoadTools.MaterialTools.ChangeMaterialScale(new Vector2(value.x * (int)scale.x, value.y * (int)scale.z), default);
        }
    }
}
