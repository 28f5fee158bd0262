// Stand-in for the Triangle.NET library's TriangleNet.Topology.Triangle: a triangle of a mesh, corners counterclockwise.
using TriangleNet.Geometry;

namespace TriangleNet.Topology
{
    public class Triangle
    {
        readonly Vertex[] mVertices;

        public Triangle(Vertex v0, Vertex v1, Vertex v2)
        {
            mVertices = new[] { v0, v1, v2 };
        }

        public Vertex GetVertex(int index)
        {
            return mVertices[index];
        }
    }
}
