// Stand-in for the Triangle.NET library's TriangleNet.Mesh: the triangles made from a polygon.
using System;
using System.Collections.Generic;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;

namespace TriangleNet
{
    public class Mesh
    {
        readonly List<Triangle> mTriangles;

        public Mesh(List<Triangle> triangles)
        {
            mTriangles = triangles;
        }

        public ICollection<Triangle> Triangles => mTriangles;

        // The box around every vertex.
        public Rectangle Bounds
        {
            get
            {
                double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
                foreach (var triangle in mTriangles)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        var v = triangle.GetVertex(i);
                        minX = Math.Min(minX, v.X);
                        minY = Math.Min(minY, v.Y);
                        maxX = Math.Max(maxX, v.X);
                        maxY = Math.Max(maxY, v.Y);
                    }
                }
                return mTriangles.Count == 0 ? new Rectangle(0, 0, 0, 0) : new Rectangle(minX, minY, maxX - minX, maxY - minY);
            }
        }

        // Splits every triangle larger than the maximum area into four, at its edges' midpoints, until none is.
        public void Refine(QualityOptions quality, bool delaunay = false)
        {
            // The delaunay argument is ignored here. Each oversized triangle is split alone,
            // leaving its neighbours untouched, while Triangle.NET refines by inserting new
            // vertices and keeping the mesh a conforming triangulation.
            if (quality == null || quality.MaximumArea <= 0) return;
            for (int i = 0; i < mTriangles.Count; i++)
            {
                var t = mTriangles[i];
                Vertex a = t.GetVertex(0), b = t.GetVertex(1), c = t.GetVertex(2);
                double area = Math.Abs((b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y)) / 2;
                if (area <= quality.MaximumArea) continue;
                var ab = new Vertex((a.X + b.X) / 2, (a.Y + b.Y) / 2);
                var bc = new Vertex((b.X + c.X) / 2, (b.Y + c.Y) / 2);
                var ca = new Vertex((c.X + a.X) / 2, (c.Y + a.Y) / 2);
                mTriangles[i] = new Triangle(ab, bc, ca);
                mTriangles.Add(new Triangle(a, ab, ca));
                mTriangles.Add(new Triangle(ab, b, bc));
                mTriangles.Add(new Triangle(ca, bc, c));
                i--;
            }
        }
    }
}
