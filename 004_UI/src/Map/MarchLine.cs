/*
 * Draws one march path as a flat ribbon mesh on a pooled GameObject. Its shader scrolls a texture
 * and splits the line at the marched fraction. The constructor stores the path and style and
 * starts InitializeAsync, which waits for the pooled object. Create then extends both path ends,
 * builds the mesh and applies the stored marched percent, and InitializeAsync applies the active
 * state. Setters called before the object arrives only store their values. Destroy marks the line
 * released and cancels the load, so an object that arrives later goes straight back to the pool.
 */
using System;
using System.Threading;
using Map;
using UnityEngine;
using MapCommon;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using UI;
using UnityEngine.EventSystems;
using GARBEZO;
using Services.Pool.UObjectPool;

namespace Map
{
public class MarchLine
{
    /// <summary>
    /// The shader property ids are looked up once and shared by all lines.
    /// </summary>
    private static readonly int Split = Shader.PropertyToID("_Split");
    private static readonly int SpeedU = Shader.PropertyToID("_SpeedU");
    private static readonly int SpeedV = Shader.PropertyToID("_SpeedV");

    private CancellationTokenSource mCts;
    private bool mIsReleased;

    public GameObject gameObject;
    private MeshFilter mMeshFilter;
    private MeshRenderer mMeshRenderer;
    private float mMaxV;
    private Color mColor;
    /// <summary>
    /// Kept so that a percent set before the renderer exists can still be applied when Create runs.
    /// </summary>
    private float mMarchedPercent;
    private bool mActive;

    public MarchLine(long id, string assetDisplayKey, Material mat, Color color, Vector3[] points, LayerMask layer, float speedU = 0.0f, float speedV = 0.0f, float lineWidth = 0.5f, Action<long, GameObject, PointerEventData> clickCallback = null, Transform parent = null)
    {
        Id = id;
        mColor = color;
        Points = points;
        Width = lineWidth;
        ClickCallback = clickCallback;
        mActive = true;
        // This is the raw path length; BuildMesh recomputes it after FixEndPoint has extended both
        // ends.
        Length = GetLength(points);
        Layer = layer;
        
        mCts = new CancellationTokenSource();
        mIsReleased = false;
        InitializeAsync(assetDisplayKey, mat, speedU, speedV, mCts.Token, parent).Forget();
    }
    
    private async UniTaskVoid InitializeAsync(string displayKey, Material mat, float speedU, float speedV, CancellationToken cancellationToken, Transform parent = null)
    {
        gameObject = await GameObjectPool.Instance.GetWithDisplayKeyAsync(displayKey, 0, cancellationToken);
        gameObject.layer = (int)Layer;
        if (parent != null)
        {
            gameObject.transform.SetParent(parent);
        }
        
        // Destroy may have run while the pool request was pending. In that case the object that
        // just arrived goes back to the pool and no mesh is built.
        if (mIsReleased)
        {
            if (gameObject != null)
            {
                GameObjectPool.Instance.Release(gameObject);
                gameObject = null;
            }

            return;
        }
        
        Create(mat, speedU, speedV);
            
        // The collider shares the ribbon mesh and is added only when a callback exists, so lines
        // without a callback catch no pointer events.
        if (ClickCallback != null)
        {
            var meshCollider = UIHelper.GetAddComponent<MeshCollider>(gameObject);
            meshCollider.sharedMesh = mMeshFilter.sharedMesh;
            meshCollider.convex = false;
            meshCollider.isTrigger = false;
            UIHelper.AddListener(GARBEZO.EventTriggerType.Drag, gameObject, OnClick);
        }

        // Applies the last SetActive value, which may have been set before loading finished.
        gameObject.SetActive(mActive);
    }

    private void OnClick(GameObject obj, PointerEventData point)
    {
        ClickCallback?.Invoke(Id, obj, point);
    }

    public void SetSelfFlag(bool isSelf)
    {
        IsSelf = isSelf;
    }

    public void RefreshWidth(float newWidth)
    {
        Width = newWidth;
        if (Points != null && Points.Length > 0 && mMeshFilter != null)
        {
            // Skipped until Create has found the MeshFilter; the stored width is still used by
            // that later build.
            mMeshFilter.sharedMesh = BuildMesh(mColor, Points, 1f, newWidth);
        }
    }

    public void Destroy()
    {
        // Set first so that a still-pending InitializeAsync sees it after its await.
        mIsReleased = true;
        if (gameObject != null)
        {
            UIHelper.RemoveListener(GARBEZO.EventTriggerType.Drag, gameObject);
            GameObjectPool.Instance.Release(gameObject);
            gameObject = null;
        }
        
        // mCts is cleared before it is cancelled, so a second Destroy call does nothing more.
        var cts = mCts;
        if (cts != null)
        {
            mCts = null;
            cts.Cancel();
            cts.Dispose();
        }
    }

    public void RebuildMesh(Vector3[] pts, Color color)
    {
        mColor = color;
        Points = pts;
        if (mMeshFilter != null)
        {
            mMeshFilter.sharedMesh = BuildMesh(mColor, pts, 1f, Width);
        }
    }

    public void SetActive(bool active)
    {
        mActive = active;
        if (gameObject != null)
        {
            gameObject.SetActive(active);
        }
    }

    private void Create(Material mat, float speedU, float speedV)
    {
        gameObject.name = $"MarchLine-{Id}";
        gameObject.transform.position = new Vector3(0f, 0.3f, 0f);
        mMeshRenderer = gameObject.GetComponent<MeshRenderer>();
        mMeshFilter = gameObject.GetComponent<MeshFilter>();
        mMeshRenderer.sharedMaterial = mat;
        // The speeds are set on the shared material that was passed in, so every line using that
        // material gets the same speeds.
        mat.SetFloat(SpeedU, speedU);
        mat.SetFloat(SpeedV, speedV);
        // Changes the Points array in place, so the caller's array also ends up holding the
        // extended ends.
        FixEndPoint(Points);
        mMeshFilter.sharedMesh = BuildMesh(mColor, Points, 1f, Width);
        // Reapplies the stored percent now that mMeshRenderer and mMaxV exist.
        MarchedPercent = mMarchedPercent;
    }

    /// <summary>
    /// Builds two vertices per point, one half-width to each side in the XZ plane, and two
    /// triangles per segment, so it needs at least two points. Three points give 2 segments, 6
    /// vertices and 12 indices. V grows by one for every width / textureSizeRatio metres of path.
    /// With a length of 10 and a width of 0.5, mMaxV is 20 and the texture repeats 20 times.
    /// </summary>
    private Mesh BuildMesh(Color color, Vector3[] points, float textureSizeRatio, float width)
    {
        var mesh = new Mesh();
        Length = GetLength(points);
        var v = Length;
        var metersPerV = width / textureSizeRatio;
        mMaxV = v / metersPerV;
        var segCount = points.Length - 1;
        var verticesCount = (segCount + 1) * 2;
        var indicesCount = segCount * 3 * 2;
        var vertices = new Vector3[verticesCount];
        var uv = new Vector2[verticesCount];
        var colors = new Color[verticesCount];
        var indices = new int[indicesCount];
        float l = 0;
        Color c = color;
        for (var index = 0; index < points.Length; index++)
        {
            //处理顶点索引的index
            var p0 = index;
            var p1 = index + 1;
            var i0 = index;
            //当到达最后一个时，进行一次处理
            if (p1 >= points.Length)
            {
                p1 = points.Length - 1;
                p0 = p1 - 1;
                i0 = p1;
            }
            else
            {
                var leftDown = index * 2;
                var rightDown = index * 2 + 1;
                var leftUp = index * 2 + 2;
                var rightUp = leftUp + 1;
                indices[index * 6 + 0] = leftDown;
                indices[index * 6 + 1] = rightDown;
                indices[index * 6 + 2] = leftUp;
                indices[index * 6 + 3] = rightDown;
                indices[index * 6 + 4] = rightUp;
                indices[index * 6 + 5] = leftUp;
            }
            
            //求法线
            var direction = points[p1] - points[p0];
            var length = direction.magnitude;
            direction.Normalize();
            // An interior point averages its outgoing and incoming directions, so the two edges
            // meet in a mitre at corners.
            if (index != 0 && index != points.Length - 1)
            {
                var direction2 = (points[index] - points[index-1]).normalized;
                direction += direction2;
                direction.Normalize();
            }
            // l is the distance travelled to this point, so vv equals l / metersPerV. With
            // metersPerV at 0.5, a point 3 metres along gets V 6.
            var vv = l / v * mMaxV;
            // Turning the direction 90 degrees around Y gives the sideways offset; the Y part of
            // the direction is ignored.
            var normalDir = new Vector3(direction.z, 0, -direction.x);
            var halfWidth = width * 0.5f;
            vertices[index * 2] = points[i0] + normalDir * halfWidth;
            vertices[index * 2 + 1] = points[i0] - normalDir * halfWidth;
            colors[index * 2] = c;
            colors[index * 2 + 1] = c;
            uv[index * 2] = new Vector2(0, vv);
            uv[index * 2 + 1] = new Vector2(1, vv);

            l += length;
        }
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.colors = colors;
        mesh.triangles = indices;
        return mesh;
    }

    /// <summary>
    /// 把起点和终点延伸出去
    /// </summary>
    /// <param name="points"></param>
    private static void FixEndPoint(System.Collections.Generic.IList<Vector3> points)
    {
        if(points == null || points.Count < 2)
        {
            return;
        }
        var first = (points[1] - points[0]).normalized;
        points[0] = points[0] - first * 0.5f;
        var last = (points[^2] - points[^1]).normalized;
        points[^1] -= last * 0.5f;
    }

    /// <summary>
    /// Sums the segment lengths; an array of one point, or an empty one, gives 0.
    /// </summary>
    private static float GetLength(Vector3[] points)
    {
        var len = 0f;
        for (var i = 0; i < points.Length - 1; i++)
        {
            len += Vector3.Distance(points[i], points[i + 1]);
        }
        return len;
    }

    public long Id { get; }

    public float Length { get; private set; }

    public Vector3[] Points { get; private set; }
    public bool IsSelf { get; private set; }
    public LayerMask Layer { get; set; }
    public Action<long, GameObject, PointerEventData> ClickCallback { get; }

    /// <summary>
    /// Maps the fraction onto the mesh's V range: 0.25 with mMaxV at 20 sets _Split to 5. Going
    /// through material rather than sharedMaterial gives this renderer its own material instance,
    /// so other lines are not split.
    /// </summary>
    public float MarchedPercent
    {
        set
        {
            mMarchedPercent = value;
            if (mMeshRenderer != null)
            {
                mMeshRenderer.material.SetFloat(Split, value * mMaxV);
            }
        }
    }
    
    public float Width { get; private set; }
}
}
