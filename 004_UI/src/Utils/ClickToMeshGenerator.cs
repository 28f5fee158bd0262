/*
 * Triangulates the outline given by points with Triangle.NET, turns the result into a Unity Mesh
 * and hands that mesh to each listed MeshCollider. GenerateMesh has to run first, so that the
 * colliders get the new mesh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Render.Expedition.Helper;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Contour = TriangleNet.Geometry.Contour;

namespace Utils
{
    public class ClickToMeshGenerator : MonoBehaviour
    {
        //传入的几个点
        public List<Vector3> points = new List<Vector3>();
        public List<MeshCollider> colliders = new List<MeshCollider>();

        public Mesh mesh;

        /// <summary>生成三角形Mesh</summary>
        public void GenerateMesh()
        {
            // 清理旧 Mesh
            Destroy(mesh);

            // 构建 Polygon
            var polygon = new Polygon();
            // Only x and z are used, so the points are projected onto the XZ plane and taken in
            // list order as the contour.
            var contour = new Contour(points.Select(p => new Vertex(p.x, p.z)));
            polygon.Add(contour);
            var tMesh = (TriangleNet.Mesh)polygon.Triangulate();

            mesh = ExpdTileHelper.CreateMesh(tMesh);
            mesh.name = this.name + "_GenMesh";
        }

        public void FillMeshToColliders()
        {
            foreach (var mc in colliders)
            {
                if (mc != null)
                {
                    mc.sharedMesh = mesh;
                }

            }
        }
    }
}
