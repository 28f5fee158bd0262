/*
 * Debug drawer kept as one static instance that outlines, with immediate-mode GL lines, a square
 * around the center of each rally refresh config entry, all sharing the config's radius and drawn
 * flat at height posY. Show creates the GameObject once and resets the draw counter, and Hide
 * destroys it. OnRenderObject can run several times per frame, so Draw counts calls and renders
 * only on the call equal to targetRenderIndex, with LateUpdate resetting the count each frame.
 */
using UnityEngine;

namespace Render.Effect { 

public class RallyMonsterGridDrawer : MonoBehaviour
{

    public static void Show()
    {
        if (sDrawer == null)
        {
            var go = new GameObject("RallyMonsterGridDrawer");
            var trans = go.transform;
            trans.position = Vector3.zero;
            trans.rotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            sDrawer = go.AddComponent<RallyMonsterGridDrawer>();
        }

        sDrawer.Set();
    }
    
    public static void Hide()
    {
        if (sDrawer != null)
        {
            Destroy(sDrawer.gameObject);
            sDrawer = null;
            return;
        }
        
    }

    public void Set()
    {
        mEnterTimes = 0;
    }


    private void Awake()
    {

    }

    private void OnRenderObject()
    {
        Draw();
    }

    private void LateUpdate()
    {
        mEnterTimes = 0;
    }

    private void Draw()
    {
        ++mEnterTimes;
        // With targetRenderIndex 1, only the first OnRenderObject call after LateUpdate draws.
        if (mEnterTimes != targetRenderIndex)
            return;

        GLBegin();
        var radius = GameCommon.Cfg.CRallyRefresh.Instance.Radius;
        foreach (var kv in GameCommon.Cfg.CRallyRefresh.Instance.Configs)
        {
            var center = kv.Value.Center;
            // Center is read as an array with element 0 as x and element 2 as z; center (10,0,20)
            // with radius 5 gives a square spanning x 5..15 and z 15..25.
            var minX = center[0] - radius;
            var maxX = center[0] + radius;
            var minZ = center[2] - radius;
            var maxZ = center[2] + radius;
            
            // GL.LINES takes vertices in pairs, so these eight vertices form the four edges of the
            // square.
            GL.Vertex(new Vector3(minX, posY, minZ));
            GL.Vertex(new Vector3(minX, posY, maxZ));
            GL.Vertex(new Vector3(minX, posY, maxZ));
            GL.Vertex(new Vector3(maxX, posY, maxZ));
            GL.Vertex(new Vector3(maxX, posY, maxZ));
            GL.Vertex(new Vector3(maxX, posY, minZ));
            GL.Vertex(new Vector3(maxX, posY, minZ));
            GL.Vertex(new Vector3(minX, posY, minZ));
            
        }
        GLEnd();
    }

    /// <summary>
    /// Vertices are taken in this object's local space; Show places it at the origin with identity
    /// rotation and unit scale, so local equals world unless it is moved. The material is made on
    /// first use with the Unlit/Color shader and render queue 4000.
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

    private static readonly int PropertyColor = Shader.PropertyToID("_Color");

    private void GLEnd()
    {
        GL.End();
        GL.PopMatrix();
    }

    [SerializeField] private float posY = 1.5f;
    [SerializeField] private Material material = null;
    [SerializeField] private Color color = Color.red;
    [SerializeField] private int targetRenderIndex = 1;

    /// <summary>
    /// Number of OnRenderObject calls since the last LateUpdate.
    /// </summary>
    private int mEnterTimes;
    private static RallyMonsterGridDrawer sDrawer;
}

}
