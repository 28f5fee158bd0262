// Stand-in for the Triangle.NET library's TriangleNet.Geometry.Rectangle: an axis-aligned box.
namespace TriangleNet.Geometry
{
    public class Rectangle
    {
        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }

        public double Y { get; }

        public double Width { get; }

        public double Height { get; }
    }
}
