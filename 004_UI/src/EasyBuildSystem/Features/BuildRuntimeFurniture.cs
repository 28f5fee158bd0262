/*
 * Two piece components let a piece be selected and moved through the IUnitSelect and
 * IUnitTransform members. The standing-furniture one selects its piece on click in Edit mode,
 * tints it by the placement check while selected, caches its grid position from
 * BuildSocketManager, and on deselect keeps or rolls back the changes. The wallpaper one offsets
 * its model while selected and snaps onto a wallpaper piece found by the ID held in a grid
 * position's y.
 */
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EasyBuildSystem.Features
{
    /// <summary>
    /// 立式家具组件
    /// </summary>
    public class SocketFurnitureController : BuildBehaviour, IUnitSelect, IUnitTransform
    {
        /// <summary>
        /// Tint used while CheckExternalPlacementConditions passes; the translucent red below is
        /// used when it fails.
        /// </summary>
        [SerializeField] private Color PreviewAllowedColor = new Color(1f, 1f, 1f, 1f);

        [SerializeField] private Color PreviewDeniedColor = new Color(1f, 0f, 0f, 0.5f);

        /// <summary>
        /// 格子坐标
        /// </summary>
        private Vector3? mTempGridPosition = null;

        private PieceBehaviour mPiece = null;

        /// <summary>
        /// Run on each UpdateSelect so the tint matches the latest placement check; a null piece is
        /// ignored.
        /// </summary>
        private void ResetSelectEffectPlaceState(PieceBehaviour preview)
        {
            if (preview == null)
                return;

            bool canPlace = preview.CheckExternalPlacementConditions();
            mPiece.ChangeMaterialColor(canPlace ? PreviewAllowedColor : PreviewDeniedColor);
        }

        public void CanSelectTips(bool visible) { }

        public void Select(bool replace)
        {
            mPiece.UpdateSelect(true);
        }

        public void UpdateSelect()
        {
            ResetSelectEffectPlaceState(mPiece);
        }

        /// <summary>
        /// The material is restored first. With replace true nothing else happens. Otherwise an
        /// OnlyView piece is destroyed, and any other piece keeps its changes if
        /// ApplyModificationsBehaviour accepts them, or is moved back by ResetPosition.
        /// </summary>
        public void CancelSelect(bool replace)
        {
            mPiece.ResetMaterial();
            if (replace)
            {
                return;
            }
            if (mPiece.OnlyView)
            {
                GetManager<PieceManager>().DestroyPiece(mPiece);
                return;
            }
            if (!BuildManager.ApplyModificationsBehaviour(mPiece))
            {
                BuildManager.ResetPosition(mPiece);
            }
        }

        /// <summary>
        /// Integer part of the grid position's y, so GPosition (4, 12, 1) gives 12; reading it may
        /// trigger the GPosition lookup.
        /// </summary>
        public int BelongSocketID => (int)GPosition.y;

        public void FixRotation() { }

        public Quaternion Rotation
        {
            get
            {
                return transform.rotation;
            }
            set
            {
                if (transform.rotation != value)
                {
                    transform.rotation = value;
                }
            }
        }

        /// <summary>
        /// Computed from the piece's world position and category on first read, then cached. Only
        /// the setter replaces the cached value, so moves made elsewhere are not reflected.
        /// </summary>
        public Vector3 GPosition
        {
            get
            {
                if (!mTempGridPosition.HasValue)
                {
                    mTempGridPosition = GetManager<BuildSocketManager>().GetGridPosition(mPiece.Position, mPiece.category);
                }
                return mTempGridPosition.Value;
            }
            set
            {
                // Converts the grid position to world space and moves the piece, then faces it
                // along the socket's fill vector. Finally, a PerspectiveBindData on this object or
                // a child, if present, re-checks its binding to the piece.
                Vector3 worldPos = GetManager<BuildSocketManager>().GetWorldPos(value);
                mTempGridPosition = value;
                mPiece.Position = worldPos;
                transform.forward = GetManager<BuildSocketManager>().GetFillVector(value);
                GetComponentInChildren<PerspectiveBindData>()?.CheckDependOnBindData(mPiece);
            }
        }

        public void LoadUpdate() { }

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

        /// <summary>
        /// Clicks act only in Edit mode while the build manager allows operations.
        /// </summary>
        private bool IsCanOperate => BuildBehaviour.Mgr.CurrentMode == BuildMode.Edit
            && BuildBehaviour.Mgr.CanOperation;

        private void Awake()
        {
            mPiece = GetComponent<PieceBehaviour>();
            EventTriggerListener listener = this.gameObject.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = this.gameObject.AddComponent<EventTriggerListener>();
            }
            listener.AddListener(GARBEZO.EventTriggerType.PointerClick, OnClick);
        }

        private void OnClick(GameObject arg0, PointerEventData arg1)
        {
            if (!IsCanOperate)
            {
                return;
            }
            if (!BuildBehaviour.Mgr.CanSelect)
            {
                return;
            }
            if (GetManager<BuilderSelectManager>().SelectedPiece == mPiece)
            {
                return;
            }
            GetManager<BuilderSelectManager>().SelectedPiece = mPiece;
        }
    }

    /// <summary>
    /// 壁纸家具组件
    /// </summary>
    public class WallFurnitureController : BuildBehaviour, IUnitSelect, IUnitTransform
    {
        private PieceBehaviour mPiece = null;

        private void Awake()
        {
            mPiece = GetComponent<PieceBehaviour>();
        }

        public void CanSelectTips(bool visible) { }

        public void Select(bool replace)
        {
            // Moves the model root slightly along local negative z while selected; CancelSelect
            // sets it back to zero.
            mPiece.Root.localPosition = new Vector3(0, 0, -0.01f);
        }

        public void UpdateSelect() { }

        public void CancelSelect(bool replace)
        {
            if (mPiece == null)
                return;
            mPiece.Root.localPosition = new Vector3(0, 0, 0);
            // Reloads the model asynchronously. The token cancels the load if this GameObject is
            // destroyed, and Forget drops the task without awaiting it.
            mPiece.LoadModelAsync(token: this.gameObject.GetCancellationTokenOnDestroy()).Forget();
        }

        public void FixRotation() { }

        public Quaternion Rotation
        {
            get
            {
                return transform.rotation;
            }
            set
            {
                if (transform.rotation != value)
                {
                    transform.rotation = value;
                }
            }
        }

        public Vector3 GPosition
        {
            get
            {
                return GetManager<BuildWallpaperManager>().GetGridPosition(mPiece.Position);
            }
            set
            {
                // Only y is used, as the ID of a wallpaper piece whose position and rotation are
                // copied; an unknown ID leaves the piece unchanged.
                var socket = GetManager<BuildWallpaperManager>().GetPiece((long)value.y);
                if (socket != null)
                {
                    mPiece.Position = socket.Position;
                    Rotation = socket.transform.rotation;
                }
            }
        }

        public void LoadUpdate() { }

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
