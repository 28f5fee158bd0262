// Stand-in for the Triangle.NET library's TriangleNet.Geometry.Polygon: outlines and holes to triangulate.
using System.Collections.Generic;
using TriangleNet.Meshing;

namespace TriangleNet.Geometry
{
    public class Polygon
    {
        readonly List<Contour> mContours = new List<Contour>();
        readonly List<Contour> mHoles = new List<Contour>();

        // Adds an outline, or (hole) a ring whose inside stays out of the mesh.
        public void Add(Contour contour, bool hole = false)
        {
            (hole ? mHoles : mContours).Add(contour);
        }

        // Covers the inside of the outlines, less the holes, with triangles.
        public Mesh Triangulate()
        {
            return new Mesh(EarClipping.Triangulate(mContours, mHoles));
        }
    }
}
