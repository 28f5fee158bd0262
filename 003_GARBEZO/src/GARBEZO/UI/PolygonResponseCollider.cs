/*
 * Gives a sprite object a 2D hit area on the y=0 ground plane as seen through the main camera.
 * ApplyWorldPoints moves each local UVPoints entry to world space, casts a camera ray through it
 * onto that plane and keeps its x and z. It also stores their centroid and the largest squared
 * distance from it. OnEnable registers with the PolygonResponseMgr singleton and flags a recompute
 * for the next Update; with AutoApply, a transform change flags it again.
 */
using UnityEngine;

namespace GARBEZO.UI
{
    [ExecuteInEditMode()]
    [RequireComponent(typeof(SpriteRenderer))]
    public class PolygonResponseCollider : MonoBehaviour
    {
        public bool AutoApply;

        public Vector2[] WorldPoints;

        public Vector2[] UVPoints;

        public float SqrRadius;

        public Vector2 Center = Vector2.zero;

        private bool mIsApplyWorldPoints;
        private SpriteRenderer mSpriteRenderer;

        /// <summary>
        /// Circle test around the vertex centroid. The circle holds every vertex, so a point
        /// outside it cannot be inside the polygon.
        /// </summary>
        public bool FastCheckCollision(Vector2 worldPos)
        {
            if ((worldPos - Center).sqrMagnitude < SqrRadius)
            {
                return true;
            }
            return false;
        }

        public Vector2[] GetPolygon()
        {
            if (UVPoints != null && UVPoints.Length > 0)
            {
                // Points are computed only when the array is missing or its length no longer
                // matches UVPoints; otherwise the stored points are returned even if the transform
                // has moved.
                if (WorldPoints == null
                    || WorldPoints.Length != UVPoints.Length)
                {
                    WorldPoints = new Vector2[UVPoints.Length];
                    ApplyWorldPoints();
                }
            }

            return WorldPoints;
        }

        private void GetPlaneProjectionPoint(Vector3 worldSpacePoint, ref Vector3 intersection)
        {
            // The ray from the main camera through the point's viewport position hits y=0 where
            // the point appears to lie on the ground; if the ray misses, the result is the origin.
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(worldSpacePoint);
            Ray screenRay = Camera.main.ViewportPointToRay(viewportPoint);
            Plane worldPlane = new Plane(Vector3.up, Vector3.zero);
            float distance;
            if (!worldPlane.Raycast(screenRay, out distance))
            {
                intersection = Vector3.zero;
                return;
            }

            intersection = screenRay.origin + distance * screenRay.direction.normalized;
        }

        public void ApplyWorldPoints()
        {
            if (UVPoints != null && UVPoints.Length > 0)
            {
                if (WorldPoints == null
                    || WorldPoints.Length != UVPoints.Length)
                {
                    WorldPoints = new Vector2[UVPoints.Length];
                }
                // Example: projected points (0,0), (2,0), (2,2), (0,2) give Center (1,1) and
                // SqrRadius 2.
                Center = Vector3.zero;
                Vector3 projectionPoint = new Vector3();

                for (int i = 0; i < UVPoints.Length; i++)
                {
                    Vector3 wp = transform.TransformPoint(UVPoints[i]);
                    GetPlaneProjectionPoint(wp, ref projectionPoint);
                    WorldPoints[i] = new Vector2(projectionPoint.x, projectionPoint.z);
                    Center += WorldPoints[i];
                }

                Center /= UVPoints.Length;

                SqrRadius = 0f;
                for (int i = 0; i < UVPoints.Length; i++)
                {
                    float sqrMag = (WorldPoints[i] - Center).sqrMagnitude;
                    if (sqrMag > SqrRadius)
                    {
                        SqrRadius = sqrMag;
                    }
                }
            }
            else
            {
                // Empty UVPoints clear the polygon, so GetPolygon returns null and the manager
                // skips this collider.
                WorldPoints = null;
                SqrRadius = 0f;
            }
        }

        private void Awake()
        {
            mSpriteRenderer = GetComponent<SpriteRenderer>();
        }


        private void Update()
        {
            if (AutoApply
                && transform.hasChanged)
            {
                // Resetting hasChanged makes the recompute run once per change.
                transform.hasChanged = false;
                mIsApplyWorldPoints = true;
            }

            if (mIsApplyWorldPoints)
            {
                mIsApplyWorldPoints = false;
                ApplyWorldPoints();
            }
        }

        private void DebugDraw()
        {
        }

        private void OnEnable()
        {
            // The manager ignores duplicate registrations, and OnDisable removes this collider.
            mIsApplyWorldPoints = true;
            PolygonResponseMgr.GetInstance().RegisterResponseCollider(this);
        }

        private void OnDisable()
        {
            PolygonResponseMgr.GetInstance().UnregisterResponseCollider(this);
        }
    }
}
