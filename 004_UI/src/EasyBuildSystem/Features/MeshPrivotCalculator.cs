/*
 * Re-bases the vertices of the mesh in this object's MeshFilter. It can center them around their
 * average position, move their minimum corner to the origin, or replace them with a fixed 4×4
 * floor quad, and it can also print bounds or vertex data for inspection. Each editing method
 * reads the vertex array, shifts or replaces it, writes it back and then recalculates bounds. None
 * of them touch triangles, normals or UVs.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class MeshPrivotCalculator:MonoBehaviour
    {
        public Vector3 newOrigin = Vector3.zero;

        public void ResetMesh()
        {
            // MeshFilter.mesh gives this renderer its own mesh instance, so only this object is
            // changed, unlike the sharedMesh edits in the methods below.
            Mesh mesh = GetComponent<MeshFilter>().mesh;
            Vector3[] vertices = mesh.vertices;
            
            // 计算当前中心点
            Vector3 center = Vector3.zero;
            foreach (Vector3 vertex in vertices)
            {
                center += vertex;
            }
            // The center is the plain average of all vertices, so duplicated vertices pull it
            // toward themselves; it is not the center of the bounds.
            center /= vertices.Length;
        
            // 调整顶点位置
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] -= center; // 将顶点移到新的原点
            }
            
            // After both passes, a vertex at the old average lands at -newOrigin; e.g. center
            // (1,2,3) and newOrigin (0,1,0) move a vertex at (1,2,3) to (0,-1,0).
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] -= newOrigin; // 将顶点移到新的原点
            }
        
            // 更新网格
            mesh.vertices = vertices;
            mesh.RecalculateBounds();
        }
        
        public void ResetMeshToLeftBottom()
        {
            // sharedMesh edits the mesh asset itself, so every object using this mesh is shifted
            // too.
            Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
            Vector3[] vertices = mesh.vertices;
            
            // 计算最小点
            Vector3 min = Vector3.positiveInfinity;
            // The minimum is taken per axis, so it can combine coordinates from different
            // vertices.
            foreach (Vector3 vertex in vertices)
            {
                if (min.x > vertex.x)
                {
                    min.x = vertex.x;
                }
                if (min.y > vertex.y)
                {
                    min.y = vertex.y;
                }
                if (min.z > vertex.z)
                {
                    min.z = vertex.z;
                }
            }

        
            // 调整顶点位置
            for (int i = 0; i < vertices.Length; i++)
            {
                // e.g. min (-2,0,-1) moves vertex (1,3,0) to (3,3,1), which puts the min corner of
                // the bounds at the local origin.
                vertices[i] -= min; // 将顶点移到新的原点
            }

            // 更新网格
            mesh.vertices = vertices;
            mesh.RecalculateBounds();
        }
        
        public void ResetMeshToFloor()
        {
            // Replaces the whole vertex array of the shared mesh with the four corners of a 4×4
            // square on the XZ plane at y = 0.
            Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
            // 更新网格
            mesh.vertices = new[] { new Vector3(0,0,4), new Vector3(4,0,4), new Vector3(4,0,0), new Vector3(0,0,0) };
            mesh.RecalculateBounds();
        }

        public void Box()
        {
            // Logs the min corner and size that BoundCalculator reports for this object's
            // BoxCollider.
            BoundCalculator. GetBounds(GetComponent<BoxCollider>(),out var min,out var size); 
            
            Debug.Log($"min: {min}, size: {size}");
        }

        public void PrintMeshPoints()
        {
            Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
            var vertices = mesh.vertices;
            foreach (var v in vertices)
            {
                Debug.Log(v);
            }
        }
    }
}
