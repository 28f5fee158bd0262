// Stand-in for the Triangle.NET library's TriangleNet.Geometry.Rectangle: an axis-aligned box.
namespace TriangleNet.Geometry
{
    public class Rectangle
    {
        public Rectangle()
        {
        }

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

        double Right => X + Width;

        double Top => Y + Height;

        // Whether the point is inside or on the border.
        public bool Contains(double x, double y)
        {
            return x >= X && x <= Right && y >= Y && y <= Top;
        }

        // Whether the other box lies wholly inside this one.
        public bool Contains(Rectangle other)
        {
            return X <= other.X && other.Right <= Right && Y <= other.Y && other.Top <= Top;
        }

        // Whether the boxes overlap.
        public bool Intersects(Rectangle other)
        {
            return X < other.Right && other.X < Right && Y < other.Top && other.Y < Top;
        }
    }
}
