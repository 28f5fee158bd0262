// Stand-in for the Triangle.NET library's TriangleNet.Geometry.Vertex: a point of a polygon or mesh.
namespace TriangleNet.Geometry
{
    public class Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public override string ToString()
        {
            return "[" + X + ", " + Y + "]";
        }
    }
}
