// Stand-in for the Triangle.NET library's TriangleNet.Geometry.Contour: a closed ring of points.
using System.Collections.Generic;

namespace TriangleNet.Geometry
{
    public class Contour
    {
        public Contour(IEnumerable<Vertex> points)
        {
            Points = new List<Vertex>(points);
        }

        public List<Vertex> Points { get; }
    }
}
