/*
 * Debug drawer kept as one static instance that draws a square grid of GL lines on the XZ plane at
 * height posY, centered on the origin and covering at least the given scene width and height. Show
 * creates the GameObject once and forwards the sizes to Set, which stores them and lets Calc
 * derive half row and column counts and the grid extents. Draw then emits one line per row
 * boundary and one per column boundary. OnRenderObject can run several times per frame, so Draw
 * renders only on the call equal to targetRenderIndex, and LateUpdate resets that count each
 * frame.
 */
using UnityEngine;

namespace Render.Effect { 

/// <summary>
/// 场景网格绘制器，负责调试用绘制场景网格的小工具
/// </summary>
public class SceneGridDrawer : MonoBehaviour
{
    /// <summary>
    /// 创建一个 SceneGridDrawer 设置场景范围
    /// </summary>
    /// <param name="sceneWidth">场景宽度</param>
    /// <param name="sceneHeight">场景高度</param>
    /// <param name="cellSize">格子大小</param>
    public static void Show(int sceneWidth, int sceneHeight, int cellSize)
    {
        if (sDrawer == null)
        {
            var go = new GameObject("SceneGridDrawer");
            var trans = go.transform;
            trans.position = Vector3.zero;
            trans.rotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            sDrawer = go.AddComponent<SceneGridDrawer>();
        }

        sDrawer.Set(sceneWidth, sceneHeight, cellSize);
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public static void Hide()
    {
        if (sDrawer != null)
        {
            Destroy(sDrawer.gameObject);
            sDrawer = null;
            return;
        }
        
    }

    /// <summary>
    /// 设置场景范围
    /// </summary>
    /// <param name="sceneWidth">场景宽度</param>
    /// <param name="sceneHeight">场景高度</param>
    /// <param name="cellSize">格子大小</param>
    public void Set(int sceneWidth, int sceneHeight, int cellSize)
    {
        this.sceneWidth = sceneWidth;
        this.sceneHeight = sceneHeight;
        this.cellSize = cellSize;
        Calc();
    }


    private void Awake()
    {
        // With the default sizes of 0 Calc returns early here, so nothing is derived until Set
        // supplies positive values.
        Calc();
    }

    private void OnRenderObject()
    {
        Draw();
    }

    private void LateUpdate()
    {
        mEnterTimes = 0;
    }

    private void Calc()
    {
        // Any non-positive value leaves the previous extents untouched.
        if (sceneWidth <= 0 || sceneHeight <= 0 || cellSize <= 0)
            return;

        var halfHeight = sceneHeight / 2;
        // Half counts round up so the grid covers at least half the scene; sceneHeight 100 and
        // cellSize 30 give half 50, 50/30 is 1 remainder 20, so mHalfRow is 2 and z spans -60..60.
        // Integer division drops odd remainders: height 101 also gives half 50.
        mHalfRow = 0 == halfHeight % cellSize ? halfHeight / cellSize : halfHeight / cellSize + 1;
        var halfWidth = sceneWidth / 2;
        mHalfCol = 0 == halfWidth % cellSize ? halfWidth / cellSize : halfWidth / cellSize + 1;
        mMinX = -(mHalfCol * cellSize);
        mMaxX = mHalfCol * cellSize;
        mMinZ = -(mHalfRow * cellSize);
        mMaxZ = mHalfRow * cellSize;
    }

    private void Draw()
    {
        ++mEnterTimes;
        // With targetRenderIndex 1, only the first OnRenderObject call after LateUpdate draws.
        if (mEnterTimes != targetRenderIndex)
            return;

        GLBegin();

        // Emits 2*mHalfRow+1 lines parallel to X, one at each row boundary, each running the full
        // width from mMinX to mMaxX.
        for (var i = -mHalfRow; i <= mHalfRow; i++)
        {
            var z = cellSize * i;
            GL.Vertex(new Vector3(mMinX, posY, z));
            GL.Vertex(new Vector3(mMaxX, posY, z));
        }

        // Emits 2*mHalfCol+1 lines parallel to Z, one at each column boundary, each running the
        // full depth.
        for (var i = -mHalfCol; i <= mHalfCol; i++)
        {
            var x = cellSize * i;
            GL.Vertex(new Vector3(x, posY, mMinZ));
            GL.Vertex(new Vector3(x, posY, mMaxZ));
        }

        GLEnd();
    }

    /// <summary>
    /// Vertices are taken in this object's local space, which Show places at the origin; the
    /// material is made on first use with Unlit/Color and render queue 4000.
    /// </summary>
    private void GLBegin()
    {
        GL.PushMatrix();
        GL.MultMatrix(transform.localToWorldMatrix);

        if (material == null)
        {
            material = new Material(Shader.Find("Unlit/Color"));
            material.renderQueue = 4000;
        }

        material.SetPass(0);
        GL.Begin(GL.LINES);
        material.SetColor(PropertyColor, color);
    }

    /// <summary>
    /// ShaderLab 中属性 _Color 的 PropertyToID
    /// </summary>
    private static readonly int PropertyColor = Shader.PropertyToID("_Color");

    private void GLEnd()
    {
        GL.End();
        GL.PopMatrix();
    }

    [SerializeField] private float posY = 1.5f;
    [SerializeField] private int sceneWidth = 0;
    [SerializeField] private int sceneHeight = 0;
    [SerializeField] private int cellSize = 0;
    [SerializeField] private Material material = null;
    [SerializeField] private Color color = Color.green;
    [SerializeField] private int targetRenderIndex = 1;

    /// <summary>
    /// Stay 0 until Calc succeeds, in which case Draw emits only zero-length lines at the origin.
    /// </summary>
    private int mHalfRow = 0;
    private int mHalfCol = 0;
    private float mMinX;
    private float mMaxX;
    private float mMinZ;
    private float mMaxZ;

    private int mEnterTimes;
    private static SceneGridDrawer sDrawer;
}

}
