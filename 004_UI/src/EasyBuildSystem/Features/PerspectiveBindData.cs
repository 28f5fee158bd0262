/*
 * Decides whether a building object is drawn normally or faded by dithering. The test is whether
 * points on the object, seen from the main camera, fall inside given rectangles on the ground.
 * Awake gathers the MeshRenderers and computes three check points from the children's bounds, and
 * OnEnable registers the component with PerspectiveManager. Setting RenderVisible toggles the
 * piece's or the object's own box collider and pushes the same value to dependents added through
 * AddDependOnBindData. In play mode it also registers the renderers with RenderManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyBuildSystem.Features.Scripts.Extensions;
using Logic;
using RenderSystem;
using TriangleNet.Geometry;
using UnityEngine;

namespace EasyBuildSystem.Features
{

    public class PerspectiveBindData : BuildBehaviour
    {
        [SerializeField]
        private bool bAutoUpdate = true;
        public bool AutoUpdate => bAutoUpdate;

        /// <summary>
        /// Fraction of the bounds' height at which the check points sit: 0 is the bottom, 1 the
        /// top.
        /// </summary>
        [SerializeField]
        private float heightFactor = 0.5f;
        public GameObject[] PerspectiveObjects;
        [SerializeField]
        public PerspectiveType perspectiveType;
        private List<MeshRenderer> MeshRenderers { get; set; }
        private Vector3 min;
        private Vector3 max;
        private Vector3 center;
        private Vector3[] checkPoints;
        Bounds bounds;
        //用来调试显示围栏的时候lagacy能看到box 防止挡住视线
        private bool? mNeedHideBox = null;
        /// <summary>
        /// Worked out once and then cached. It is true if a parent PieceBehaviour exists (stored in
        /// mBindPiece), and otherwise true only if this object has a BoxCollider (stored in
        /// mBoxCollider).
        /// </summary>
        private bool NeedHideBox
        {
            get
            {
                if (mNeedHideBox != null)
                {
                    return mNeedHideBox.Value;
                }

                // 检查是否有父级 PieceBehaviour
                mBindPiece = GetComponentInParent<PieceBehaviour>();
                if (mBindPiece != null)
                {
                    mNeedHideBox = true;
                }
                else
                {
                    // 检查是否有自身的 BoxCollider
                    mBoxCollider = GetComponent<BoxCollider>();
                    mNeedHideBox = mBoxCollider != null;
                }
                return mNeedHideBox.Value;
            }
        }

        private PieceBehaviour mBindPiece = null;
        private BoxCollider mBoxCollider = null;

        /// <summary>
        /// The show argument carries the requested visibility: colliders are enabled while visible
        /// and disabled while hidden.
        /// </summary>
        private void HideBox(bool show)
        {
            if (!NeedHideBox)
            {
                return;
            }
            // 场景的 Piece 情况处理
            if (mBindPiece != null)
            {
                // 合并后的碰撞器默认是开启的
                mBindPiece.Collider.enabled = show;
            }

            if (mBoxCollider != null)
            {
                mBoxCollider.enabled = show;
            }
        }

        private void OnValidate()
        {
            bounds = gameObject.GetChildrenBounds();
        }
        
        protected override void DrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(transform.position + bounds.center, bounds.size);
        }

        public void ResetBounds()
        {
            bounds = gameObject.GetChildrenBounds();
            // Bounds with any zero extent are replaced by a 1-unit cube at the object's position.
            if (bounds.size.x == 0 || bounds.size.y == 0 || bounds.size.z == 0)
            {
                bounds = new Bounds(transform.position, Vector3.one);
            }
            var min = bounds.min;
            var max = bounds.max;
            var center = bounds.center;
            // All three points are moved to one height; e.g. min.y 0, max.y 3 and heightFactor 0.5
            // put them at 1.5.
            min.y = max.y = center.y = (max.y - min.y) * heightFactor + min.y;
            if (checkPoints == null)
            {
                checkPoints = new Vector3[3];
            }
            checkPoints[0] = min;
            checkPoints[1] = max;
            checkPoints[2] = center;
        }

        private void Awake()
        {
            MeshRenderers = new List<MeshRenderer>();
            // With no configured objects, this object itself supplies the renderers.
            if (PerspectiveObjects == null || PerspectiveObjects.Length == 0)
            {
                PerspectiveObjects = new[] { gameObject };
            }
            foreach (var go in PerspectiveObjects)
            {
                MeshRenderers.AddRange(go.GetComponentsInChildren<MeshRenderer>());
            }
            ResetBounds();
        }

        public void CheckDependOnBindData(PieceBehaviour piece)
        {
            // Only furniture placed in a socket on a wall (wall ID above 0) is linked. The piece's
            // own PerspectiveBindData and the wall's are then passed to
            // PerspectiveManager.CheckBelongTo.
            if (piece.UnitTransform is SocketFurnitureController controller)
            {
                var socketId = controller.BelongSocketID;
                var manager = this.GetManager<BuildSocketManager>();
                var socket = manager.GetSocketByID(socketId);
                int wallId = socket?.IDParser.wallID ?? 0;
                if (wallId > 0)
                {
                    var wallManager = this.GetManager<WallManager>();
                    var wallBY = wallManager?.GetWall(wallId)?.GetComponentInChildren<PerspectiveBindData>();
                    var pc = piece.GetComponentInChildren<PerspectiveBindData>();
                    var perspectiveManager = this.GetManager<PerspectiveManager>();
                    if (wallBY != null) perspectiveManager.CheckBelongTo(pc, wallBY);
                }
            }
        }
        
        /// <summary>
        /// Casts a ray from cameraPoint through targetPos down to the horizontal plane y = h; e.g.
        /// camera (0,10,0), target (2,5,0) and h 0 give (4,0,0).
        /// </summary>
        private static Vector3 GetViewPosition(Vector3 targetPos, Vector3 cameraPoint,float h = 0)
        {
            var delta = (targetPos - cameraPoint).normalized;
            var t = Mathf.Abs(cameraPoint.y - h) / Mathf.Abs(delta.y);
            return delta * t + cameraPoint;
        }
        
        /// <summary>
        /// Returns the point where the camera's forward ray meets the plane y = h.
        /// </summary>
        public Vector3 GetViewPosition(Transform cam,float h = 0)
        {
            var t = Mathf.Abs(cam.position.y - h) / Mathf.Abs(cam.forward.y);
            return cam.forward * t + cam.position;
        }
        
        public void UpdateRange(List<Rectangle> ranges)
        {
            // Requires at least one rectangle.
            Debug.Assert(ranges.Count >= 1);
            var mainCam = G.MainCamera;
            var cameraPosition = mainCam.transform.position;
            // The camera height used here is at least 2.
            cameraPosition.y = Mathf.Max(cameraPosition.y, 2);
            
            // Moves the camera back horizontally from the point it looks at, to 1.2 times that
            // distance. For a camera at (0,10,-10) looking at (0,0,0), the view point is lifted to
            // (0,10,0) and the camera becomes (0,10,-12).
            var viewPosition = GetViewPosition(mainCam.transform);
            viewPosition.y = cameraPosition.y;
            
            var delta = cameraPosition - viewPosition;
            var dir = delta.normalized;
            float len = Vector3.Distance(cameraPosition, viewPosition);
            cameraPosition = viewPosition + dir * (len * 1.2f);
            
            int targetCount = 1;
            int matchCount = 0;
            if(checkPoints != null && checkPoints.Length>0)
            {
                var localPosition = transform.position;
                foreach (var rect in ranges)
                {
                    foreach (var point in checkPoints)
                    {
                        // Each check point, offset by the object's world position, is projected
                        // from the adjusted camera onto the ground at y = 0 and tested in X and Z.
                        var pos =GetViewPosition(point + localPosition, cameraPosition);
                        if(rect.Contains(pos.x,pos.z))
                        {
                            matchCount++;
                            // With targetCount 1 the first hit is enough. The break only leaves
                            // the inner loop; the outer loop keeps running but cannot change the
                            // result.
                            if(matchCount>=targetCount)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            // The object is hidden when any point projects into any rectangle, and visible
            // otherwise, including when there are no check points.
            RenderVisible = matchCount < targetCount;
        }
        
        public void UpdateRange(Rectangle rectangle)
        {
            var cameraPosition =G.MainCamera.transform.position;
            // A camera inside the bounds, taken relative to the object's position, hides the
            // object at once.
            if (bounds.Contains(cameraPosition - transform.position))
            {
                RenderVisible = false;
                return;
            }
            int targetCount = 1;
            int matchCount = 0;
            if(checkPoints != null && checkPoints.Length>0)
            {
                foreach (var point in checkPoints)
                {
                    // Unlike the list overload, check points are used without adding the object's
                    // position, and the camera is not adjusted.
                    var pos =GetViewPosition(point, cameraPosition);
                    if(rectangle.Contains(pos.x,pos.z))
                    {
                        matchCount++;
                        if(matchCount>=targetCount)
                        {
                            break;
                        }
                    }
                }
            }
            RenderVisible = matchCount < targetCount;
        }

        private void OnEnable()
        {
            mBindPiece = GetComponentInParent<PieceBehaviour>();
            // View-only pieces are never registered, but OnDisable removes the component
            // unconditionally.
            bool isBindPieceViewOnly = mBindPiece != null && mBindPiece.OnlyView;
            if (!isBindPieceViewOnly)
            {
                this.GetManager<PerspectiveManager>()?.AddPerspectiveBindData(this);
            }
        }
        
        private void OnDisable()
        {
            this.GetManager<PerspectiveManager>()?.RemovePerspectiveBindData(this);
        }

        public void AddDependOnBindData(PerspectiveBindData perspectiveBindData)
        {
            if(dependOnBindData.Contains(perspectiveBindData))
            {
                return;
            }
            else{
                dependOnBindData.Add(perspectiveBindData);
                // A new dependent takes the current visibility at once.
                perspectiveBindData.RenderVisible = RenderVisible;
            }  
        }

        public void RemoveDependOnBindData(PerspectiveBindData perspectiveBindData)
        {
            if(!dependOnBindData.Contains(perspectiveBindData))
            {
                return;
            }
            else{
                dependOnBindData.Remove(perspectiveBindData);
            }  
        }

        
        private bool mRenderVisible = true;

        public bool RenderVisible
        {
            get => mRenderVisible;
            set
            {
                // The setter acts only on a change, which also stops propagation at dependents
                // that already hold the value.
                if (value != mRenderVisible)
                {
                    // 防止挡住 选装佩戴发呆件的 Box 碰撞
                    if (mBindPiece != null && mBindPiece.OnlyView)
                    {
                        mRenderVisible = true;
                    }
                    else
                    {
                        mRenderVisible = value; 
                    }
                    HideBox(value);
                    foreach (var bindData in dependOnBindData)
                    {
                        bindData.RenderVisible = value;
                    }
                    // PC上osgb的打开会有问题
                    if (Application.isPlaying)
                    {
                        // Uses the stored value, so view-only pieces are always registered as
                        // visible.
                        RegisterDitherObjects(mRenderVisible);
                    }
                }
            }
        }
        
        private void RegisterDitherObjects(bool renderVisible)
        {
            foreach (var meshRenderer in MeshRenderers)
            {
                if (meshRenderer != null)
                {
                    Singleton<RenderManager>.Instance.RegisterDitherObjects(meshRenderer, renderVisible);
                }
            }
        }

        
        private List<PerspectiveBindData> dependOnBindData = new List<PerspectiveBindData>();
    }
}
